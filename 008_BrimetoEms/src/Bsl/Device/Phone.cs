/*
 * Reads cellular and SIM details from the Android telephony service and hands calls, text messages
 * and email off to the system's own apps through intents. Every property queries
 * DroidUtils.TelephonyManager afresh, so values follow the live network state rather than a cached
 * copy. Each messaging method builds a URI, wraps it in an intent and starts it through
 * DroidUtils.StartActivity. That call uses the application context and adds the new-task flag.
 */
using Android.Content;
using Android.Locations;
using Android.Media;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Telephony;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Iphone implementation
    /// </summary>
    [Export(typeof(Brimeto.Ems.Bsi.Device.IPhone))]
    [System.Composition.Shared]
    [Brimeto.Ems.Cross.Code(Brimeto.Ems.Cross.Developers.Ken)]
    class Phone : Brimeto.Ems.Bsi.Device.IPhone
    {
        public string CellularProvider { get { return Util.DroidUtils.TelephonyManager.NetworkOperatorName; } }

        /// <summary>
        /// Counts Connecting as enabled, so the value is already true while a data link is still
        /// being set up.
        /// </summary>
        public bool IsCellularDataEnabled { get { return Util.DroidUtils.TelephonyManager.DataState == DataConnectionStatus.Connected || Util.DroidUtils.TelephonyManager.DataState == DataConnectionStatus.Connecting; } }

        public bool IsCellularDataRoaming { get { return Util.DroidUtils.TelephonyManager.IsNetworkRoaming; } }

        public bool IsSimCardAvailable { get { return Util.DroidUtils.TelephonyManager.SimState == Android.Telephony.SimState.Ready; } }

        public string ICC { get { return Util.DroidUtils.TelephonyManager.SimCountryIso; } }

        /// <summary>
        /// NetworkOperator holds the country code followed by the network code. For "310260" this
        /// returns "310", and a string shorter than three characters gives an empty string.
        /// </summary>
        public string MCC
        {
            get
            {
                if (Util.DroidUtils.TelephonyManager.NetworkOperator.Length < 3)
                    return "";
                return Util.DroidUtils.TelephonyManager.NetworkOperator.Remove(3);
            }
        }/*Country code and network code*/

        /// <summary>
        /// Returns everything after the first three characters, e.g. "260" from "310260". An
        /// operator string of three characters or fewer yields an empty string.
        /// </summary>
        public string MOC
        {
            get
            {
                if (Util.DroidUtils.TelephonyManager.NetworkOperator.Length > 3)
                    return Util.DroidUtils.TelephonyManager.NetworkOperator.Remove(0, 3);
                else
                    return "";
            }
        }/*Country code and network code*/

        /// <summary>
        /// 
        /// </summary>
        /// <param name="number"></param>
        public void DialNumber(string number)
        {
            // ActionDial opens the dialer with the number filled in but does not place the call.
            Intent callIntent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + number));

            Brimeto.Ems.Bsl.Util.DroidUtils.StartActivity(callIntent);
        }

        /// <summary>
        /// Send a sms
        /// 
        /// Another way to implement this
        /// https://developer.android.com/training/basics/intents/sending
        /// </summary>
        /// <param name="number"></param>
        /// <param name="text"></param>
        public void SendSMS(string number, string text)
        {
            var smsIntent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("smsto:" + number));
            // The messaging app reads the sms_body extra to prefill the message text.
            smsIntent.PutExtra("sms_body", text);

            Util.DroidUtils.StartActivity(smsIntent);
        }

        public void Email(string to, string subject, string body)
        {
            // Recipient, subject and body are each percent-encoded so that spaces or ampersands
            // cannot break the mailto query. For to "a b" and subject "Hi" the URI becomes
            // mailto:a%20b?subject=Hi.
            var uriTxt = new System.Text.StringBuilder("mailto:" + Android.Net.Uri.Encode(to));

            if (subject != null)
            {
                uriTxt.Append("?subject=" + Android.Net.Uri.Encode(subject));
                // The body is added only inside the subject branch, because it is joined with &
                // and needs the ? that the subject supplies. A body passed with a null subject is
                // dropped.
                if (body != null)
                {
                    uriTxt.Append("&body=" + Android.Net.Uri.Encode(body));
                }
            }

            var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse(uriTxt.ToString()));

            Util.DroidUtils.StartActivity(intent);
        }
    }
}
