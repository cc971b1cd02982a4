/*
 * Talks to the licensing server over HTTP and drives the device licensing library. UploadTrial and
 * RequestTrial build a URL from the host, the "trial" segment and a URL-safe Base64 of the serial,
 * send a GET or a JSON POST, and parse the reply into Auth. RequestDownloadTpsdkLicense creates a
 * licensing object from the Android context, asks for a product license for its serial, downloads
 * it, and reports whether the product name appears in the result. Any exception on that path is
 * logged and turns into false.
 */
using Android.Content;
using Android.Util;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Brimeto.Licensing;
using App.Droid.Utils;
using static Brimeto.Ems.Cross.Log;
using System.Text;
using Brimeto.Licensing.V1;

namespace App.Droid.License {

    public class EmsServices {
        /// <summary>
        /// Path segment between the host and the encoded serial in both trial URLs.
        /// </summary>
        protected static string Trial = "trial";

        public class UserInfo {
            public string username, organization, Province, phone;
        }
        public class Auth {
			public string utc;
		}

		public static Auth UploadTrial( string sn ) {
			// The serial is Base64-encoded with the URL-safe alphabet so that '+' and '/' in the
			// output cannot split or alter the path segment.
			var url = string.Format( CultureInfo.InvariantCulture, "{0}/{1}/{2}", LicenseConst.EmsHost, Trial, ToBase64(sn));

			// The callback is set on ServicePointManager, so it applies to every later request in
			// the process, not just this one; it accepts a certificate only when there are no SSL
			// policy errors.
			ServicePointManager.ServerCertificateValidationCallback = ( senderX, certificate, chain, sslPolicyErrors ) => {
				return sslPolicyErrors == SslPolicyErrors.None;
            };

			var request = (HttpWebRequest)WebRequest.Create (url);
			request.Method = "GET";
			// GetResponse throws a WebException on HTTP error statuses, so server failures reach
			// the caller as exceptions, not as a null Auth.
			var response = request.GetResponse ();
			var responseString = new StreamReader (response.GetResponseStream()).ReadToEnd();
			return JsonConvert.DeserializeObject<Auth>(responseString);
        }

        public static Auth RequestTrial( string sn, UserInfo userInfo ) {
            var url = string.Format( CultureInfo.InvariantCulture, "{0}/{1}/{2}", LicenseConst.EmsHost, Trial, ToBase64(sn));
            ServicePointManager.ServerCertificateValidationCallback = ( senderX, certificate, chain, sslPolicyErrors ) => {
                return sslPolicyErrors == SslPolicyErrors.None;
            };
             
            var request = (HttpWebRequest)WebRequest.Create (url);

            request.ContentType = "application/json;charset=UTF-8";
			request.Method = "POST";
			// The JSON body must be written and the request stream closed before GetResponse is
			// called, or the request is not complete.
			using (var streamWriter = new StreamWriter(request.GetRequestStream()))
			{
				streamWriter.Write(JsonConvert.SerializeObject(userInfo));
				streamWriter.Flush();
				streamWriter.Close();
			}

			var response = request.GetResponse ();
			var responseString = new StreamReader (response.GetResponseStream()).ReadToEnd();
			return JsonConvert.DeserializeObject<Auth>(responseString);
        }

		public static bool RequestDownloadTpsdkLicense(Context ctx) {
			try {
                ILicensing licensing = LicensingFactory.CreateV1Licensing(ctx);
				// With the null-conditional, a null licensing object makes the comparison false,
				// so the method returns false without throwing.
				if (licensing?.SerialNumber.Status == Status.Available) {
					// Failures inside this call are logged there and do not stop the download
					// attempt below.
					RequestCreateProductLicense (licensing);
					if (licensing.DownloadLicense ()) {
                        // A successful download alone is not enough; the default license text must
                        // also mention the SDK product name.
                        return licensing.DefaultLicense.License.Contains (LicenseConst.TpsdkProductName);
					}
				}
			}
			catch (Exception e ) {
				Logger<EmsServices>().Error( e.ToString() );
			}
			return false;
		}

		private static void RequestCreateProductLicense(ILicensing licensing) {
			try {
				licensing.AddProductLicense (LicenseConst.TpsdkUserName, LicenseConst.TpsdkPassWord, LicenseConst.TpsdkPartNumber, licensing.SerialNumber.Serial);
			}
			catch (Exception e ) {
				Logger<EmsServices>().ErrorException( "Add tpsdk product license failed: ", e );
			}
		}

        /// <summary>
        /// NoWrap keeps the output on a single line and UrlSafe uses '-' and '_', both needed for
        /// use inside a URL path.
        /// </summary>
        public static string ToBase64(string str) {
            return Base64.EncodeToString( Encoding.UTF8.GetBytes(str), Base64Flags.NoWrap | Base64Flags.UrlSafe );
        }
    }
}
