using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.License;
using App.Droid.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Cross;

namespace App.Droid.Methods
{
    /// <summary>
    /// License management class.
    /// </summary>
    public class AtomLicenseMethod
    {
        /// <summary>
        /// Check application license.
        /// </summary>
        /// <param name="context">Application's context</param>
        public static void CheckAppLicense(Activity context)
        {
            // The trial licence is bound to each device id with the current version name appended,
            // as "id_version".
            var deviceIdList = GetIdCombinedVersionNumber(context, AtomConst.VersionName);
            // A trial licence is only created when no licence file exists; if that creation fails
            // the app closes.
            if (!LicenseManager.Instance().HasLicenseFile &&
                !LicenseManager.Instance().CreateDevicesTrialedLicense(deviceIdList))
            {
                BasePopupMethods.AlertOK(context, Resource.String.wcbAppClosed, () => { context.Finish(); return true; });
            }
            else
            {
                // Verification uses the bare device ids without the version suffix.
                var deviceSN = GetDeviceIds(context);
                if (!LicenseManager.Instance().VerifyLicenseWithIds(deviceSN))
                {
                    Log.Logger<Activity>(context).Error("Permission file verify failed. Start license activity:" + deviceSN);
                    // Invalid license file, alert user to check.
                    BasePopupMethods.ToastShow(context, Resource.String.actvt_id_license_file_check, ToastLength.Short);

                    Intent intent = new Intent(context, typeof(LicenseActivity));
                    // Clearing the top keeps the back stack from returning to the activity being
                    // finished.
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    context.StartActivity(intent);
                    context.Finish();
                }
                else
                {
                    context.StartActivity(typeof(MainActivity));
                    context.Finish();
                }
            }
        }

        /// @cond EXCLUDE

        /// <summary>
        /// Get telephony id.
        /// </summary>
        /// <param name="manager">Telephony manager</param>
        /// <param name="list">Device id lists</param>
        private static void GetTelephonyId(TelephonyManager manager, List<string> list)
        {
            // From Android O the per-slot IMEI and MEID getters are used; slot 1 is added only
            // when it differs from slot 0, so single-slot devices do not list the same id twice.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O)
            {
                // Failures here, such as a missing permission, are swallowed so the serial and
                // Android id can still be gathered.
                try
                {
                    string imei1 = manager.GetImei(0);
                    if (!string.IsNullOrWhiteSpace(imei1))
                    {
                        list.Add(imei1);
                    }

                    string imei2 = manager.GetImei(1);
                    if (!string.IsNullOrWhiteSpace(imei2) && imei2 != imei1)
                    {
                        list.Add(imei2);
                    }

                    string meid1 = manager.GetMeid(0);
                    if (!string.IsNullOrWhiteSpace(meid1))
                    {
                        list.Add(meid1);
                    }

                    string meid2 = manager.GetMeid(1);
                    if (!string.IsNullOrWhiteSpace(meid2) && meid2 != meid1)
                    {
                        list.Add(meid2);
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
            else
            {
                try
                {
                    // Before Android O getImei is looked up by reflection, because it may not
                    // exist on the device.
                    var method = manager.Class.GetMethod("getImei");
                    if (method != null)
                    {
                        string imei = method.Invoke(manager).ToString();
                        if (!string.IsNullOrWhiteSpace(imei))
                        {
                            list.Add(imei);
                        }
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }

                // DeviceId is read outside the try, so an exception here reaches the caller.
                string deviceId = manager.DeviceId;
                if (!string.IsNullOrWhiteSpace(deviceId))
                {
                    list.Add(deviceId);
                }
            }
        }

        /// @endcond

        /// <summary>
        /// Get device id list.
        /// </summary>
        /// <param name="context">Application's context</param>
        /// <returns>Device id list</returns>
        public static List<string> GetDeviceIds(Context context)
        {
            // Order of ids is telephony ids, then build serial, then Android id; a device with
            // none of them yields an empty list.
            List<string> deviceIdList = new List<string>();

            // As some of the Android device does not have device id, 
            // We use the setting secure android_id as device id
            var androidId = Settings.Secure.GetString(context.ContentResolver, Settings.Secure.AndroidId);

            TelephonyManager manager = context.GetSystemService(Context.TelephonyService) as TelephonyManager;
            if (manager != null)
            {
                GetTelephonyId(manager, deviceIdList);
            }

            if (!string.IsNullOrWhiteSpace(Build.Serial) && Build.Serial != Build.Unknown)
            {
                deviceIdList.Add(Build.Serial);
            }

            if (!string.IsNullOrWhiteSpace(androidId))
            {
                deviceIdList.Add(androidId);
            }

            return deviceIdList;
        }

        /// <summary>
        /// Get combined version string.
        /// </summary>
        /// <param name="context">Application's context</param>
        /// <param name="versionName">Version name</param>
        /// <returns>Combined version string</returns>
        public static List<string> GetIdCombinedVersionNumber(Context context, string versionName)
        {
            var deviceIds = GetDeviceIds(context);

            return CombineIdAndVersionName(deviceIds, versionName);
        }

        /// <summary>
        /// Combine id and version string
        /// </summary>
        /// <param name="ids">Id list</param>
        /// <param name="versionName">Version string</param>
        /// <returns>Id/version list</returns>
        public static List<string> CombineIdAndVersionName(List<string> ids, string versionName)
        {
            // Example: id "ABC" with version "v4.1.0" gives "ABC_v4.1.0". Every id gets the same
            // suffix.
            return ids.Select(x => x + "_" + versionName).ToList();
        }

        /// <summary>
        /// Parse id and version string from text.
        /// </summary>
        /// <param name="combinedStr">Version text</param>
        /// <param name="serialNumber">Id</param>
        /// <param name="versionName">Version name</param>
        public static void ParseIdAndVersionNameFromSN(string combinedStr, out string serialNumber,
            out string versionName)
        {
            if (string.IsNullOrWhiteSpace(combinedStr))
            {
                serialNumber = string.Empty;
                versionName = string.Empty;
                return;
            }

            if (combinedStr.Contains("_"))
            {
                // The last underscore splits the text, so ids that themselves contain underscores
                // stay whole.
                int index = combinedStr.LastIndexOf("_");
                serialNumber = combinedStr.Substring(0, index);
                versionName = combinedStr.Substring(index + 1);
            }
            else
            {
                serialNumber = combinedStr;
                // A serial with no version suffix is treated as belonging to the yearly licence
                // start version.
                versionName = AtomConst.YearlyLicenseStartVersion;
            }
        }

        /// <summary>
        /// Parse id from text.
        /// </summary>
        /// <param name="combinedStr">Version text</param>
        /// <returns>Id</returns>
        public static string ParseIdFromSN(string combinedStr)
        {
            if (string.IsNullOrWhiteSpace(combinedStr))
            {
                return string.Empty;
            }

            if (combinedStr.Contains("_"))
            {
                int index = combinedStr.LastIndexOf("_");
                return combinedStr.Substring(0, index);
            }

            return combinedStr;
        }

        /// <summary>
        /// Parse version name from text.
        /// </summary>
        /// <param name="combinedStr">Version text</param>
        /// <returns>Version name</returns>
        public static string ParseVersionNameFromSN(string combinedStr)
        {
            if (string.IsNullOrWhiteSpace(combinedStr))
            {
                return string.Empty;
            }

            if (combinedStr.Contains("_"))
            {
                int index = combinedStr.LastIndexOf("_");
                return combinedStr.Substring(index + 1);
            }

            return AtomConst.YearlyLicenseStartVersion;
        }

        /// <summary>
        /// Is the same major version
        /// </summary>
        /// <param name="versionName">Old version</param>
        /// <param name="newVersionName">New version</param>
        /// <returns>Is the same major version</returns>
        public static bool IsTheSameMajorVersion(string versionName, string newVersionName)
        {
            if(string.IsNullOrWhiteSpace(versionName) || string.IsNullOrWhiteSpace(newVersionName))
            {
                return false;
            }

            // Expects a leading character before the numbers, such as "v4.1.2"; the first
            // character is dropped and the first two numbers are compared, so "v4.1.2" and
            // "v4.1.9" match while "v4.2.0" does not.
            var parts = versionName.Substring(1).Split('.');
            var newParts = newVersionName.Substring(1).Split('.');

            return parts[0] == newParts[0] && parts[1] == newParts[1];
        }

        /// <summary>
        /// Get version name from package.
        /// </summary>
        /// <param name="packageVersionName">Version text</param>
        /// <returns>Version name</returns>
        public static string GetVersionNameFromPackage(string packageVersionName)
        {
            if (string.IsNullOrWhiteSpace(packageVersionName))
            {
                return string.Empty;
            }

            // Package text is "version_yyyyMMdd"; this keeps the part before the last underscore.
            if (packageVersionName.Contains("_"))
            {
                int index = packageVersionName.LastIndexOf("_");
                return packageVersionName.Substring(0, index);
            }

            return packageVersionName;
        }

        /// <summary>
        /// Get version created date from package.
        /// </summary>
        /// <param name="packageVersionName">Version text</param>
        /// <returns>Version created date</returns>
        public static string GetVersionCreatedDateExactlyFromPackage(string packageVersionName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(packageVersionName))
                {
                    return string.Empty;
                }

                if (packageVersionName.Contains("_"))
                {
                    int index = packageVersionName.LastIndexOf("_");
                    var date = packageVersionName.Substring(index + 1);
                    // Example: "v4.1.0_20200315" gives "2020.03". A bad date is logged and yields
                    // an empty string.
                    return DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy.MM", CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
            catch(Exception e)
            {
                Log.Logger("GetVersionCreatedDateExactlyFromPackage").Error(e.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Get version created date from package.
        /// </summary>
        /// <param name="packageVersionName">Version text</param>
        /// <returns>Version created date</returns>
        public static DateTime GetVersionCreatedDateFromPackage(string packageVersionName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(packageVersionName))
                {
                    // A blank package name gives a date near the minimum, which is before any
                    // activation date plus one year.
                    return DateTime.MinValue.AddYears(1);
                }

                if (packageVersionName.Contains("_"))
                {
                    int index = packageVersionName.LastIndexOf("_");
                    var date = packageVersionName.Substring(index + 1);
                    // Moves the build date two months earlier, which widens the one-year window in
                    // CheckVersions; "_20200315" becomes 15 January 2020.
                    return DateTime.ParseExact(date, "yyyyMMdd", CultureInfo.InvariantCulture).ToUniversalTime().AddMonths(-2);
                }

                // Without a date, or when parsing fails, the maximum date is returned, so the date
                // check in CheckVersions never passes.
                return DateTime.MaxValue.ToUniversalTime();
            }
            catch (Exception e)
            {
                Log.Logger("GetVersionCreatedDateFromPackage").Error(e.ToString());
                return DateTime.MaxValue.ToUniversalTime();
            }
        }

        /// <summary>
        /// Check software license is expired
        /// </summary>
        /// <param name="positionDateTime">Date time</param>
        /// <param name="packageVersionName">Package version name</param>
        /// <returns>Is license expired</returns>
        public static bool IsLicenseExpired(DateTime positionDateTime, string packageVersionName)
        {
            // The app counts as expired only when the licence and the warranty are both expired
            // and neither serial allows this package version.
            if(!LicenseManager.Instance().IsExpired(positionDateTime))
            {
                return false;
            }

            if(!LicenseManager.Instance().WarrantyIsExpiredOrInvalid(positionDateTime))
            {
                return false;
            }

            if(ContinueUseLicense(packageVersionName))
            {
                return false;
            }

            if (ContinueUseWarranty(packageVersionName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Check is trialed license or license of major version
        /// </summary>
        /// <param name="packageVersionName">Version name</param>
        /// <returns>Is license of this version</returns>
        private static bool ContinueUseLicense(string packageVersionName)
        {
            // No licence serial, as with a trial, lets use continue.
            if(string.IsNullOrWhiteSpace(LicenseManager.Instance().SN))
            {
                return true;
            }

            var currentLicenseVersion = ParseVersionNameFromSN(LicenseManager.Instance().SN);

            return CheckVersions(packageVersionName, currentLicenseVersion);
        }

        /// <summary>
        /// Check is trialed license or license of major version
        /// </summary>
        /// <param name="packageVersionName">Version name</param>
        /// <returns>Is license of this version</returns>
        private static bool ContinueUseWarranty(string packageVersionName)
        {
            if(string.IsNullOrWhiteSpace(LicenseManager.Instance().WarrantySN))
            {
                return true;
            }

            var currentLicenseVersion = ParseVersionNameFromSN(LicenseManager.Instance().WarrantySN);
            return CheckVersions(packageVersionName, currentLicenseVersion);
        }

        /// <summary>
        /// Check versions to see if expired
        /// </summary>
        /// <param name="packageVersionName">Version name from package</param>
        /// <param name="activateVersionName">Version name of the activated license</param>
        /// <returns>Is the version out of the license</returns>
        private static bool CheckVersions(string packageVersionName, string activateVersionName)
        {
            string currentVersionName = AtomConst.VersionName;
            // A package without a date suffix is compared as the yearly licence start version
            // instead of the current version name.
            if(!packageVersionName.Contains("_"))
            {
                // package version carries no date, use the yearly license start version
                currentVersionName = AtomConst.YearlyLicenseStartVersion;
            }

            // Use the major version number
            // If the version number in License file is of the same major number, then it can use
            if(IsTheSameMajorVersion(activateVersionName, currentVersionName))
            {
                return false;
            }

            // Otherwise the package must have been built, less two months, within one year of
            // activation.
            if(GetVersionCreatedDateFromPackage(packageVersionName) < LicenseManager.Instance().ActivationDate.AddYears(1))
            {
                // Version created within one year of license activation
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replace license to trialed users.
        /// </summary>
        /// <param name="context">Application's context</param>
        public static void SwitchToTrialVersion(Context context)
        {
            var deviceIdList = GetIdCombinedVersionNumber(context, AtomConst.VersionName);
            LicenseManager.Instance().CreateDevicesTrialedLicense(deviceIdList);
        }
    }
}
