/*
 * Launcher splash screen that shows the app version, asks for any missing runtime permissions
 * after a one-second delay, and then runs the startup chain. Startup sets up logging, resolves the
 * platform services into static PlateauService fields, loads system settings and the instrument
 * type, sets the language, and then hands off to either the license check or the agreement page.
 * Shared state is kept in static holders such as AtomConst, PlateauService, Setting and
 * UnitDecimal. Every permission path, including denial and exceptions, ends in OnCreateHandler, so
 * the app never stays stuck on the splash.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// MainLauncher makes this the entry activity, and NoHistory drops it from the back stack once
    /// another activity starts. The declared ConfigurationChanges route rotation and keyboard
    /// changes to OnConfigurationChanged instead of recreating the activity, so the pending delayed
    /// callback and the permission flow are not started a second time.
    /// </summary>
    [Activity(
     Theme = "@style/Theme.Splash",
     Name = "app.droid.activities.SplashScreenActivity",
     MainLauncher = true,
     NoHistory = true,
     ScreenOrientation = ScreenOrientation.Portrait,
     ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SplashScreenActivity : Activity
    {

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                // Set first, before the layout work that might throw, so the shared flag is
                // already true even if the version display fails.
                AtomConst.mainFromStartup = true;
                SetContentView(Resource.Layout.SplashScreenActivity);

                TextView versionNumber = this.FindViewById<TextView>(Resource.Id.snakeBarText);
                // The package's VersionName is passed through GetVersionNameFromPackage, and the
                // result is stored in AtomConst for other screens to read.
                AtomConst.VersionName = AtomLicenseMethod.GetVersionNameFromPackage(this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName);
                versionNumber.Text = AppMethods.SetVersionNumber(this.Resources.GetString(Resource.String.version_number), AtomConst.VersionName);
            }
            catch (Exception ex)
            {
                // Failures in the version display are only logged, so the permission step below is
                // still scheduled.
                Logger<SplashScreenActivity>(this).Error(ex.ToString());
            }


            // The handler is bound to the main looper, so the permission request runs on the UI
            // thread 1000 ms later, which leaves the splash layout visible for at least that long.
            new Handler(this.MainLooper).PostDelayed(() =>
            {
                try
                {
                    RequestPermissions();
                }
                catch (Exception ex)
                {
                    Logger<SplashScreenActivity>(this).Error(ex.ToString());
                }
            }, 1000);
        }

        /// <summary>
        /// InitPlateau must run before Startup, because CheckAgreement reads
        /// PlateauService.agreementService. If that field was never set, the resulting exception is
        /// caught there and treated as "not agreed", which sends the user to the agreement page.
        /// </summary>
        private void OnCreateHandler()
        {
            InitLog();
            InitPlateau();
            SetLanguage();
            Startup();

        }
        protected override void OnDestroy()
        {
            // Forces a garbage collection as the splash is torn down, before the base teardown
            // runs.
            System.GC.Collect();

            base.OnDestroy();
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // Only reached for the changes listed in the Activity attribute; nothing is re-laid
            // out.
            base.OnConfigurationChanged(newConfig);
        }

        private void InitLog()
        {
            try
            {
                // Uses the application context rather than the activity, together with the device
                // ids. A failure is only logged, and startup continues without it.
                MyAppCenter.Init(this.ApplicationContext, AtomLicenseMethod.GetDeviceIds(this));
            }
            catch (Exception ex)
            {
                Logger<SplashScreenActivity>(this).Error(ex.ToString());
            }
        }

        private void InitPlateau()
        {
            try
            {
                // The platform has to be started before any GetService call. Each resolved service
                // is cached in a static PlateauService field so later code can reach it directly.
                PlatBase.StartWithAssemblies(new[] { "App.Services" });

                PlateauService.jobService = PlatBase.GetService<Services.Interface.IJobService>();
                PlateauService.systemSettingService = PlatBase.GetService<Services.Interface.ISystemSettingService>();

                PlateauService.coordSysService = PlatBase.GetService<Services.Interface.ICoordSysService>();
                PlateauService.surveyService = PlatBase.GetService<Services.Interface.IAtomSurveyService>();
                PlateauService.stakeoutService = PlatBase.GetService<Services.Interface.IStakeoutService>();

                PlateauService.dataService = PlatBase.GetService<Services.Interface.IDataService>();
                PlateauService.positionService = PlatBase.GetService<Services.Interface.IPositioningService>();

                PlateauService.importExportService = PlatBase.GetService<Services.Interface.IImportExportService>();

                PlateauService.calculateService = PlatBase.GetService<Services.Interface.ICalculationService>();
                PlateauService.cogoService = PlatBase.GetService<Services.Interface.IAtomCogoService>();

                PlateauService.unitService = PlatBase.GetService<Services.Interface.IUnitService>();

                PlateauService.instrumentService = PlatBase.GetService<Services.Interface.IInstrumentService>();
                PlateauService.receiverService = PlatBase.GetService<Services.Interface.IReceiverService>();
                PlateauService.totalStationService = PlatBase.GetService<Services.Interface.ITotalStationService>();
                PlateauService.antennaService = PlatBase.GetService<Services.Interface.IAntennaService>();

                PlateauService.communicateService = PlatBase.GetService<Services.Interface.ICommunicateService>();
                PlateauService.updateService = PlatBase.GetService<Services.Interface.IUpdateService>();
                PlateauService.agreementService = PlatBase.GetService<Services.Interface.IAgreementService>();
                PlateauService.utilService = PlatBase.GetService<Services.Interface.IUtilService>();
                PlateauService.roadService = PlatBase.GetService<Services.Interface.IRoadService>();
                PlateauService.targetService = PlatBase.GetService<Services.Interface.ITargetService>();
                PlateauService.opticalAlgorithService = PlatBase.GetService<Services.Interface.IOpticalAlgorithmService>();
                PlateauService.dataEnvironmentService = PlatBase.GetService<Services.Interface.IDataEnvironmentService>();

                // Depends on systemSettingService resolved above. If this throws, the catch below
                // skips the unit, decimal and instrument steps together.
                Setting.systemSetting = GetSystemSetting();

                //Get unit and decimal
                UnitDecimal.Unit = Setting.systemSetting.Unit;
                UnitDecimal.DecimalCount = Setting.systemSetting.DecimalCount;

                //Get instrument type simulator or not
                if (PlateauService.utilService.GetInstrumentType() == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.None)
                {
                    // This branch runs only while the saved type is None, so the first launch
                    // decides the type and later launches keep it. For example, a Build.Display
                    // string that begins with AppBaseConst.SP20 gives Sp20, and any other display
                    // string gives Sp85.
                    Brimeto.Ems.Bsi.Sensors.PositionInstrumentType type = Android.OS.Build.Display.StartsWith(AppBaseConst.SP20) ? Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.Sp20 : Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.Sp85;

                    //TSM
                    if (PackageName.Contains("TSM"))
                    {
                        // A package name containing "TSM" forces Sp85, whatever the display string
                        // says.
                        type = Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.Sp85;
                    }

                    // A failed save is only logged. The type stays None, so this detection runs
                    // again on the next launch.
                    if (!PlateauService.utilService.SetInstrumentType(type))
                    {
                        Logger<SplashScreenActivity>(this).Error("Could not save instrument type");
                    }
                }

                var appInfo = PackageManager.GetPackageInfo(PackageName, 0);
                var info = PackageManager.GetApplicationInfo(ApplicationInfo.PackageName, 0);
                // Writes a banner line with the app label, the version name and the CPU
                // architecture, which marks the start of each session in the log.
                Logger<SplashScreenActivity>(this).Info("========" + PackageManager.GetApplicationLabel(info) + " " + appInfo.VersionName + " " + Java.Lang.JavaSystem.GetProperty("os.arch") + "========");
            }
            catch (Exception ex)
            {
                Logger<SplashScreenActivity>(this).Error(ex.ToString());
            }
        }

        private Services.Poco.SystemSettingPoco GetSystemSetting()
        {
            // Throws if systemSettingService was not resolved; that exception is handled by the
            // caller's catch.
            return PlateauService.systemSettingService.Open();
        }

        private void UpdateDataBase()
        {
            int versionCodePresent = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode;
            int versionCodePrev = PlateauService.utilService.GetVersionNoSaved();
        }

        private void SetLanguage()
        {
            //Set language app
            AppMethods.SetLanguage(this, false);
        }

        /// <summary>
        /// Startup of the application
        /// </summary>
        private void Startup()
        {
            // When the agreement is still valid, the license check takes over navigation, and the
            // return keeps the agreement page from opening as well.
            if (CheckAgreement())
            {
                AtomLicenseMethod.CheckAppLicense(this);
                return;
            }

            //Go to Agreement page
            Intent intentMain = new Intent(this, typeof(AgreementActivity));
            // ClearTop with SingleTop reuses an existing AgreementActivity on the task instead of
            // stacking a new one.
            intentMain.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            ActivityNavParam navParam = new ActivityNavParam()
            {
                typeActivity = this.GetType(),
            };

            // The type of this activity is passed as JSON under NavToKey, so AgreementActivity
            // receives the activity it was opened from.
            intentMain.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(navParam));

            this.StartActivity(intentMain);
            // Closes the splash so that back navigation from the agreement page does not return
            // here.
            this.Finish();
        }

        /// <summary>
        /// Check has agreemented
        /// </summary>
        /// <returns>Yes/No</returns>
        private bool CheckAgreement()
        {
            try
            {
                int versionCodePresent = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode;

                var agreementData = PlateauService.agreementService.GetVersionCheck();

                // The saved agreement has to cover the installed version. For example, with
                // installed version code 12, a stored VersionNo of 11 returns false even if Agreed
                // is true, so the agreement is shown again after an update.
                return agreementData.VersionNo >= versionCodePresent && agreementData.Agreed;
            }
            catch (Exception ex)
            {
                Logger<SplashScreenActivity>(this).Error(ex.ToString());

                // Any failure counts as "not agreed", which routes to the agreement page.
                return false;
            }
        }

        /// <summary>
        /// Request permission
        /// </summary>
        private void RequestPermissions()
        {
            try
            {
                // permissions collects every missing permission. permissionMessages collects
                // explanations only for the missing ones where Android says a rationale should be
                // shown.
                var permissionMessages = new List<string>();
                var permissions = new List<string>();

                if (RequestPermission(permissions, Manifest.Permission.AccessFineLocation))
                {
                    if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.AccessFineLocation))
                    {
                        permissionMessages.Add(Resources.GetString(Resource.String.enable_locationpermission));
                    }
                }

                // The && short-circuits, so the rationale is only checked for permissions that
                // were actually added as missing.
                if (RequestPermission(permissions, Manifest.Permission.ReadExternalStorage) && ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.ReadExternalStorage))
                {
                    permissionMessages.Add(Resources.GetString(Resource.String.enable_storagepermission));
                }

                // GET_TASKS is only requested below API 21, and it never contributes a message.
                if ((int)Build.VERSION.SdkInt < 21)
                {
                    RequestPermission(permissions, Manifest.Permission.GetTasks);
                }

                if (RequestPermission(permissions, Manifest.Permission.ReadPhoneState) && ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.ReadPhoneState))
                {
                    permissionMessages.Add(Resources.GetString(Resource.String.enable_phonestate));
                }

                if (RequestPermission(permissions, Manifest.Permission.Camera) && ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.Camera))
                {
                    permissionMessages.Add(Resources.GetString(Resource.String.enable_camera));
                }

                if (permissions.Count > 0)
                {
                    if (permissionMessages.Count > 0)
                    {
                        // The rationale texts are joined with commas into the
                        // ConstValue.StringReplaceX placeholder. The confirm action requests the
                        // permissions, and the handler passed after the nulls runs
                        // OnCreateHandler.
                        BasePopupMethods.AlertConfirm(this, Resources.GetString(Resource.String.app_warning), Resources.GetString(Resource.String.all_permission_request).Replace(ConstValue.StringReplaceX, string.Join(",", permissionMessages)),
                            () =>
                            {
                                ActivityCompat.RequestPermissions(this, permissions.ToArray<string>(), AtomConst.permissionRequestCode);
                                return true;
                            }, null, null,
                            (o, e) =>
                            {
                                OnCreateHandler();
                            }, true);
                    }
                    else
                    {
                        // No rationale is needed, so the system dialog is shown directly, and
                        // startup resumes in OnRequestPermissionsResult.
                        ActivityCompat.RequestPermissions(this, permissions.ToArray<string>(), AtomConst.permissionRequestCode);
                    }
                }
                else
                {
                    // Nothing is missing, so startup continues immediately.
                    OnCreateHandler();
                }

            }
            catch (Exception ex)
            {
                Logger<SplashScreenActivity>(this).Error(ex.ToString());
                // Continues startup even after an error, so the splash is not left waiting.
                OnCreateHandler();
            }
        }

        /// <summary>
        /// Appends the permission and returns true only when it is not granted; otherwise the list
        /// is left unchanged and the method returns false.
        /// </summary>
        private bool RequestPermission(List<string> permissions, string permission)
        {
            if (ContextCompat.CheckSelfPermission(this, permission) != Permission.Granted)
            {
                permissions.Add(permission);
                return true;
            }

            return false;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                if (requestCode == AtomConst.permissionRequestCode)
                {
                    // An empty grantResults (an interrupted request) shows no toast but still
                    // continues startup below.
                    if (grantResults != null && grantResults.Length > 0)
                    {
                        // A single denied permission is enough to show the toast.
                        if (!grantResults.All(x => x == Permission.Granted))
                        {
                            BasePopupMethods.ToastShow(this, Resource.String.msg_notifyr_permission_not_granted, ToastLength.Short);
                        }
                    }
                }
                else
                {
                    // Codes from other requests go to the base implementation.
                    base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }

                // Runs for every request code and whatever was granted, so startup proceeds even
                // when permissions are denied.
                OnCreateHandler();
            }
            catch (Exception ex)
            {
                Logger<SplashScreenActivity>(this).Error(ex.ToString());
                OnCreateHandler();
            }
        }

    }
}
