using System;
using System.IO;
using System.Text.RegularExpressions;
using Android.Content;
using App.Droid.Methods;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Utils
{
    /// <summary>
    /// App-wide steps of start-up and licensing: version text, language, agreement text, POPN key
    /// form and trial term.
    /// </summary>
    public class AppMethods
    {
        /// <summary>
        /// The version line of the splash screen: the label, then the version name ("Version V1.0.0.000").
        /// </summary>
        public static string SetVersionNumber(string label, string versionName)
        {
            return label + " " + versionName;
        }

        /// <summary>
        /// Applies the stored language to the context's resources and keeps it in CurrentLanguage.
        /// A failure is logged; with <paramref name="showError"/> (the debug switch) it is also shown.
        /// </summary>
        public static void SetLanguage(Context context, bool showError)
        {
            try
            {
                var language = PlateauService.utilService.GetLanguage();
                if (language == null)
                {
                    return;
                }
                CurrentLanguage.language = language;
                AppBaseMethods.ChangeConext(context, AppBaseMethods.GetLocaleByLanguage(language.Language, language.Country));
            }
            catch (Exception ex)
            {
                Logger<AppMethods>().Error(ex.ToString());
                if (showError)
                {
                    BasePopupMethods.ToastShow(context, ex.Message);
                }
            }
        }

        /// <summary>
        /// The agreement text (raw resource Agreement, UTF-16 little-endian).
        /// </summary>
        public static Stream GetAgreementStream(Context context)
        {
            return context.Resources.OpenRawResource(Resource.Raw.Agreement);
        }

        /// <summary>
        /// True when the key has the POPN form: four groups of 6, 5, 5 and 8 digits or upper-case
        /// letters, joined by dashes (as the licence screen checks it).
        /// </summary>
        public static bool IsValidPPPKey(string popn)
        {
            return !string.IsNullOrWhiteSpace(popn) && Regex.IsMatch(popn.Trim(), @"^[0-9|A-Z]{6}-[0-9|A-Z]{5}-[0-9|A-Z]{5}-[0-9|A-Z]{8}$");
        }

        /// <summary>
        /// The expiry of a trial licence made now: one year, the term of a licence (LicenseManager).
        /// Trial limits are counts (TrialVersionLimitation); the expiry is not checked for a trial.
        /// </summary>
        public static DateTime GetLicenseTrialDuration()
        {
            return DateTime.UtcNow.AddYears(1);
        }

        /// <summary>
        /// The user manual of this build on the update server (see Upgrade): Domain/app/NAME.pdf, asked for by version code.
        /// </summary>
        public static Android.Net.Uri GetUserManualUri(string domain, int versionCode)
        {
            return Android.Net.Uri.Parse(domain + "/app/" + AppName.SurveyMobile + ".pdf?versionCode=" + versionCode);
        }
    }
}
