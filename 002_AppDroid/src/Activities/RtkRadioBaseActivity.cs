/*
 * Shared helpers for RTK radio settings screens that switch between base and rover modes. One
 * helper hides the broadcast-format view in rover mode. Another fills the internal and external
 * broadcast-format lists and their adapters from the mode's source lists, with RTCM 2.1, 2.2 and
 * 2.3 removed. TranslateExtRadioPort and GetPortString convert between the localized port labels
 * and the ExtRadioPort values as ints, so a port can be kept as a number and shown as text.
 * GetExtRadioPort supplies the port choices for the picker.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Content.Res;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.Activities
{
	[Activity(Label = "RtkRadioActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
	public abstract class RtkRadioBaseActivity : AppBaseActivity
	{
		/// <summary>
		/// Only Rover hides the view; for Base or None its visibility is left as it was, so a view
		/// hidden earlier stays hidden.
		/// </summary>
		protected void SetBroadcastFormatVisibility(BaseRover baseRoverMode, View broadcastFormatView)
		{
            if (baseRoverMode == BaseRover.Rover)
            {
				broadcastFormatView.Visibility = ViewStates.Gone;
			}
        }

		/// <summary>
		/// The mode selects the base or the rover source lists, and the same three RTCM 2.x formats
		/// are filtered from both. With BaseRover.None neither branch runs and nothing is added.
		/// </summary>
		protected void AddRtkRadioBroadcastFormat(BaseRover baseRoverMode, List<string> internalBroadcastFormatItems, ArrayAdapter<string> internalBroadcastFormatAdapter, List<string> internalRadioBaseDataFormat, List<string> internalRadioRoverDataFormat,
            List<string> externalBroadcastFormatItems, ArrayAdapter<string> externalBroadcastFormatAdapter, List<string> externalRadioBaseDataFormat, List<string> externalRadioRoverDataFormat)
        {
			if (baseRoverMode == BaseRover.Base)
			{
				// Filtering drops entries rather than failing. For example, a base list of four
				// formats that contains RTCM23 adds three items.
				BaseCollectionMethods.CollectionViewAddRange(internalBroadcastFormatItems, internalBroadcastFormatAdapter, internalRadioBaseDataFormat.Where(t => t != CorrectionDataFormatString.RTCM21 && t != CorrectionDataFormatString.RTCM22 && t != CorrectionDataFormatString.RTCM23).ToList());
				BaseCollectionMethods.CollectionViewAddRange(externalBroadcastFormatItems, externalBroadcastFormatAdapter, externalRadioBaseDataFormat.Where(t => t != CorrectionDataFormatString.RTCM21 && t != CorrectionDataFormatString.RTCM22 && t != CorrectionDataFormatString.RTCM23).ToList());
			}
			else if(baseRoverMode == BaseRover.Rover)
			{
				BaseCollectionMethods.CollectionViewAddRange(internalBroadcastFormatItems, internalBroadcastFormatAdapter, internalRadioRoverDataFormat.Where(t => t != CorrectionDataFormatString.RTCM21 && t != CorrectionDataFormatString.RTCM22 && t != CorrectionDataFormatString.RTCM23).ToList());
				BaseCollectionMethods.CollectionViewAddRange(externalBroadcastFormatItems, externalBroadcastFormatAdapter, externalRadioRoverDataFormat.Where(t => t != CorrectionDataFormatString.RTCM21 && t != CorrectionDataFormatString.RTCM22 && t != CorrectionDataFormatString.RTCM23).ToList());
			}
        }

		/// <summary>
		/// The text is matched exactly against the strings of the current resources, so a label
		/// saved in another language maps to Unknown (0). Unmatched input, including null, also
		/// returns Unknown.
		/// </summary>
		protected int TranslateExtRadioPort(Resources rscs, string port)
		{
			if (port == rscs.GetString(Resource.String.sdl))
				return (int)ExtRadioPort.Sdl;

			if (port == rscs.GetString(Resource.String.uhf))
				return (int)ExtRadioPort.Uhf;

			if (port == rscs.GetString(Resource.String.uhf_cellular))
				return (int)ExtRadioPort.Uhf_Cellular;

			return (int)ExtRadioPort.Unknown;
		}

		/// <summary>
		/// This is the inverse of TranslateExtRadioPort: Sdl (1) gives the sdl label, and any
		/// unmatched number, including Unknown (0), gives an empty string.
		/// </summary>
		protected string GetPortString(Resources rscs, int port)
		{
			if (port == (int)ExtRadioPort.Sdl)
				return rscs.GetString(Resource.String.sdl);

			if (port == (int)ExtRadioPort.Uhf)
				return rscs.GetString(Resource.String.uhf);

			if (port == (int)ExtRadioPort.Uhf_Cellular)
				return rscs.GetString(Resource.String.uhf_cellular);

			return "";
		}

        /// <summary>
        /// The returned list always holds the single sdl label, whatever the model. A null model
        /// throws at the ToUpperInvariant call.
        /// </summary>
        protected List<string> GetExtRadioPort(string model, Resources rscs)
        {
            model = model.ToUpperInvariant();
            List<string> retList = new List<string>();
            retList.Add(rscs.GetString(Resource.String.sdl));
            return retList;
        }
	}
}
