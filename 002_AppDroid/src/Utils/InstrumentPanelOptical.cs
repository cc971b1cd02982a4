/*
 * Drives the optical-instrument part of a device bar. It takes the action views of the battery,
 * laser, target and total station menu items, sets their icons from the current PlateauService
 * state, and keeps them current through service events. The constructor runs InitPanel at once,
 * which wires the items in turn; an exception there is logged and leaves the later items unwired.
 * Event handlers check the shared isDisposed flag, and the laser and connection handlers post view
 * changes through RunOnUiThread. Laser clicks change the total station target asynchronously
 * behind a shared progress dialog, while the other clicks open the matching detail activity.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using App.Droid.Activities;
using App.Services.Utils;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

using static App.Droid.Methods.BaseDisposeMethods;
using static App.Droid.Methods.BaseMiscMethods;
using static App.Droid.Methods.BasePopupMethods;

namespace App.Droid.Utils
{
    public class InstrumentPanelOptical : InstrumentPanelBase
    {
        #region Private Field

        private Activity activity;
        private Android.Content.Res.ScreenLayout screenLayout;

        private Android.Views.IMenu menu;
        /// <summary>
        /// Supplied by the owner and invoked to close the current device bar detail activity, both
        /// before navigating and after a laser change on the target screen.
        /// </summary>
        private Action closeAction;

        private LinearLayout layoutBattery;

        private LinearLayout layoutLaser;

        /// <summary>
        /// A pair with exactly one of the two visible, which SetLaser and CreateLaser keep true.
        /// layoutLaser_Click reads laserOn's visibility as the current laser state.
        /// </summary>
        private ImageView laserOn;
        private ImageView laserOff;

        private LinearLayout layoutTarget;
        private LinearLayout layoutTotalStation;

        /// <summary>
        /// The same pair pattern for connection state: Connect is visible for DirectConnection or
        /// StreamingMeasurementsMode, and Disconnect otherwise.
        /// </summary>
        private ImageView totalStationConnect;
        private ImageView totalStationDisconnect;
        private char decimalSeparator;
        /// <summary>
        /// A single dialog reused for every target change. SetLaserHandler shows it, and both that
        /// method's continuation and Dispose dismiss it.
        /// </summary>
        private CustomViews.ProgressDialogView progress;

        #endregion Private Field

        #region Constructor

        /// <summary>
        /// The menu must already hold the device bar items with their action views, because
        /// InitPanel looks them up immediately.
        /// </summary>
        public InstrumentPanelOptical(Activity activity, Android.Content.Res.ScreenLayout screenLayout, Android.Views.IMenu menu, Action closeAction, char decimalSeparator)
        {
            this.activity = activity;
            this.screenLayout = screenLayout;

            this.menu = menu;
            this.closeAction = closeAction;
            this.decimalSeparator = decimalSeparator;
            this.progress = new CustomViews.ProgressDialogView(this.activity, Resource.String.TotalStation_TargetsSettingTitle, true,false,null);

            InitPanel();
        }

        #endregion Constructor

        #region Override Methods

        /// <summary>
        /// Detaches service and click handlers attached by the Create methods. Removing a C# event
        /// handler that was never added has no effect. Click handlers are skipped only when their
        /// layout field is still null.
        /// </summary>
        public override void ClearEvent()
        {
            this.activity.Logger().Info("Start to clear instrument panel event");

            if (PlateauService.receiverService != null)
            {
                PlateauService.instrumentService.OnPowerStatusChanged -= instrumentService_OnPowerStatusChanged;
                PlateauService.instrumentService.OnInstrumentStatusChanged -= instrumentService_OnInstrumentStatusChanged;
            }

            if (PlateauService.totalStationService != null)
            {
                PlateauService.totalStationService.OnTargetChanged -= TotalStationService_OnTargetChanged;
            }

            if (layoutBattery != null)
            {
                layoutBattery.Click -= layoutBattery_Click;
            }

            if (layoutLaser != null)
            {
                layoutLaser.Click -= layoutLaser_Click;
            }

            if (layoutTotalStation != null)
            {
                layoutTotalStation.Click -= layoutTotalStation_Click;
            }

            this.activity.Logger().Info("End to clear instrument panel event");
        }

        /// <summary>
        /// isDisposed is set first, so service callbacks that arrive while the views are being
        /// released return early instead of touching them. If any step throws, the exception is
        /// logged and the steps after it are skipped.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this.activity.Logger().Info("Start to dispose instrument panel");
                isDisposed = true;
                if (this.progress != null)
                {
                    this.progress.Dismiss();
                }
                ClearEvent();

                DisposeView(layoutBattery);
                DisposeBattery();

                DisposeView(layoutLaser);
                DisposeView(laserOn);
                DisposeView(laserOff);

                DisposeView(layoutTarget);

                DisposeView(layoutTotalStation);
                DisposeView(totalStationConnect);
                DisposeView(totalStationDisconnect);
                this.activity.Logger().Info("End to dispose instrument panel");
            }
            catch (Exception e)
            {
                this.activity.Logger().Error(e.ToString());
            }
        }

        #endregion Override Methods

        #region Private Methods

        /// <summary>
        /// A single try covers all four steps. If one throws, the later ones never run and their
        /// fields stay null.
        /// </summary>
        private void InitPanel()
        {
            try
            {
                CreateBattery();
                CreateLaser();
                CreateTarget();
                CreateTotalStation();
            }
            catch (Exception e)
            {
                this.activity.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Shows the last known power status at once, then subscribes for later changes.
        /// </summary>
        public void CreateBattery()
        {
            layoutBattery = menu.FindItem(Resource.Id.deviceBarActivity_battery).ActionView as LinearLayout;
            CreateBatteryImage(layoutBattery, screenLayout, activity);
            SetPowerStatus(activity, PlateauService.instrumentService.LastPowerStatus);
            PlateauService.instrumentService.OnPowerStatusChanged += instrumentService_OnPowerStatusChanged;
            layoutBattery.Click += layoutBattery_Click;
        }

        /// <summary>
        /// Ignores changes that arrive after Dispose.
        /// </summary>
        private void instrumentService_OnPowerStatusChanged(PowerStatus powerStatus)
        {
            if (isDisposed)
            {
                return;
            }
            SetPowerStatus(activity, powerStatus);
        }

        /// <summary>
        /// First closes a device bar detail screen if one is open, then opens BatteryActivity
        /// unless the current activity already is one. ClearTop with SingleTop reuses an existing
        /// BatteryActivity in the task, clearing the activities above it, instead of stacking a
        /// second copy.
        /// </summary>
        private void layoutBattery_Click(object sender, EventArgs e)
        {
            try
            {
                CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(BatteryActivity))
                {
                    Intent intent = new Intent(activity, typeof(BatteryActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// The target is read only while the instrument is connected (streaming or direct).
        /// Otherwise the laser shows off without querying the service. The subscription is made in
        /// both cases, so a later target change still updates the icon.
        /// </summary>
        public void CreateLaser()
        {
            layoutLaser = menu.FindItem(Resource.Id.deviceBarActivity_laser).ActionView as LinearLayout;
            laserOn = layoutLaser.FindViewById<ImageView>(Resource.Id.imgDeviceBarLaserOn);
            laserOff = layoutLaser.FindViewById<ImageView>(Resource.Id.imgDeviceBarLaserOff);
            if (PlateauService.instrumentService.InstrumentStatus == Brimeto.Ems.Definition.InstrumentStatus.StreamingMeasurementsMode ||
               PlateauService.instrumentService.InstrumentStatus == Brimeto.Ems.Definition.InstrumentStatus.DirectConnection)
            {
                var target = (ITarget)PlateauService.totalStationService.GetTarget();
                SetLaser(target);
            }
            else
            {
                laserOn.Visibility = ViewStates.Gone;
                laserOff.Visibility = ViewStates.Visible;
            }
            PlateauService.totalStationService.OnTargetChanged += TotalStationService_OnTargetChanged;
            layoutLaser.Click += layoutLaser_Click;
        }

        /// <summary>
        /// The payload arrives as object and must be a TargetChangedEventArgs. Anything else throws
        /// a cast exception, which is logged and leaves the icon unchanged.
        /// </summary>
        private void TotalStationService_OnTargetChanged(object obj)
        {
            try
            {
                ITarget target = ((TargetChangedEventArgs)obj).Target;
                SetLaser(target);
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps the target to the icon pair on the UI thread. Null and unlisted types show off, and
        /// the three reflector types follow UseLaserPointer. The green laser shows on for every
        /// mode except Off, so both Laser and Range show on.
        /// </summary>
        private void SetLaser(ITarget target)
        {
            if (isDisposed)
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                try
                {
                    if (target == null)
                    {
                        laserOn.Visibility = ViewStates.Gone;
                        laserOff.Visibility = ViewStates.Visible;
                        return;
                    }

                    if (target.TargetType == TargetType.Reflector || target.TargetType == TargetType.DirectReflex || target.TargetType == TargetType.MiniReflector)
                    {
                        if (((IDirectReflexTarget)target).UseLaserPointer)
                        {
                            laserOn.Visibility = ViewStates.Visible;
                            laserOff.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            laserOn.Visibility = ViewStates.Gone;
                            laserOff.Visibility = ViewStates.Visible;
                        }
                    }
                    else if (target.TargetType == TargetType.GreenHighPowerLaser)
                    {
                        if (((IGreenHighPowerLaserTarget)target).LaserMode == GreenHighPowerLaserMode.Off)
                        {
                            laserOn.Visibility = ViewStates.Gone;
                            laserOff.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            laserOn.Visibility = ViewStates.Visible;
                            laserOff.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        laserOn.Visibility = ViewStates.Gone;
                        laserOff.Visibility = ViewStates.Visible;
                    }
                }
                catch (Exception ex)
                {
                    this.activity.Logger().Error(ex.ToString());
                }
            }
          );
        }
        /// <summary>
        /// Toggles the laser by changing the total station target. For a reflector type with the on
        /// icon showing, it replaces the target with a new Prism target instead of clearing
        /// UseLaserPointer. With the off icon showing, it sets UseLaserPointer on the current
        /// target. The green laser gets a popup offering the two modes other than its current one.
        /// Any other type is replaced by a Reflector target with the pointer on. A null target
        /// throws and is only logged.
        /// </summary>
        private void layoutLaser_Click(object sender, EventArgs e)
        {
            try
            {
                ITarget target = (ITarget)PlateauService.totalStationService.GetTarget();
                if (target.TargetType == TargetType.Reflector || target.TargetType == TargetType.DirectReflex || target.TargetType == TargetType.MiniReflector)
                {
                    IDirectReflexTarget reflecTarget = (IDirectReflexTarget)target;
                    // The decision comes from the icon, which SetLaser derived from the same
                    // target, not from reflecTarget.UseLaserPointer.
                    if (laserOn.Visibility == ViewStates.Visible)
                    {
                        target = (ITarget)PlateauService.totalStationService.CreateTarget(TargetType.Prism);
                        SetLaserHandler(target);
                    }
                    else
                    {
                        reflecTarget.UseLaserPointer = true;
                        SetLaserHandler(target);
                    }
                }
                else if (target.TargetType == TargetType.GreenHighPowerLaser)
                {
                    var targetLaser = (IGreenHighPowerLaserTarget)target;
                    // The message and action lists run in parallel: entry i of one labels entry i
                    // of the other. For example, in Laser mode the first choice is Off and the
                    // second is Range.
                    var tempMessageList = new System.Collections.Generic.List<string>();
                    var tempActionList = new System.Collections.Generic.List<Action>();
                    if (targetLaser.LaserMode == GreenHighPowerLaserMode.Off)
                    {
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_On));
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_Range));

                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Laser;
                            SetLaserHandler(target);
                        });
                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Range;
                            SetLaserHandler(target);
                        });
                    }
                    else if (targetLaser.LaserMode == GreenHighPowerLaserMode.Laser)
                    {
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_Off));
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_Range));

                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Off;
                            SetLaserHandler(target);
                        });
                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Range;
                            SetLaserHandler(target);
                        });
                    }
                    else if (targetLaser.LaserMode == GreenHighPowerLaserMode.Range)
                    {
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_Off));
                        tempMessageList.Add(activity.GetString(Resource.String.TotalStation_On));

                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Off;
                            SetLaserHandler(target);
                        });
                        tempActionList.Add(() =>
                        {
                            targetLaser.LaserMode = GreenHighPowerLaserMode.Laser;
                            SetLaserHandler(target);
                        });
                    }
                    // AlertSelect only shows the choice; the mode change happens later, inside the
                    // chosen action.
                    App.Droid.Methods.BasePopupMethods.AlertSelect(activity, tempMessageList, tempActionList);

                }
                else
                {
                    target = (ITarget)PlateauService.totalStationService.CreateTarget(TargetType.Reflector);
                    // see：  SPD2-18233   default set to :useLaserPointer when TargetType = Reflector
                    ((IDirectReflexTarget)target).UseLaserPointer = true;
                    SetLaserHandler(target);
                }

                // Runs right after the change starts or the popup appears, not after
                // SetTargetAsync finishes or a choice is made.
                if (activity.GetType() == typeof(TargetActivity))
                {
                    closeAction();
                }
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Starts the asynchronous target change and then shows the progress dialog. The
        /// continuation is scheduled on the caller's synchronization context. When called on the UI
        /// thread, it therefore cannot run before Show below returns, so Dismiss follows Show.
        /// Success shows a toast. A result that is not IsSuccess, a faulted task and a cancelled
        /// task all show the same failure alert.
        /// </summary>
        private void SetLaserHandler(ITarget target)
        {
            PlateauService.totalStationService.SetTargetAsync(target).ContinueWith(x =>
            {
                progress.Dismiss();

                if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                {
                    if (x.Result.IsSuccess())
                    {
                        ToastShow(activity, Resource.String.CommonTip_SaveSuccessful, ToastLength.Short);
                    }
                    else
                    {
                        AlertOK(activity, Resource.String.CommonTip_SaveFail);
                    }
                }
                else
                {
                    AlertOK(activity, Resource.String.CommonTip_SaveFail);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

            progress.Show();
        }

        /// <summary>
        /// Navigation only; this item has no icon state to keep in sync.
        /// </summary>
        public void CreateTarget()
        {
            layoutTarget = menu.FindItem(Resource.Id.deviceBarActivity_target).ActionView as LinearLayout;
            layoutTarget.Click += LayoutTarget_Click;
        }


        /// <summary>
        /// The same close-then-navigate pattern as the battery item, for TargetActivity.
        /// </summary>
        private void LayoutTarget_Click(object sender, EventArgs e)
        {
            try
            {
                CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(TargetActivity))
                {
                    Intent intent = new Intent(activity, typeof(TargetActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Sets the initial connection icon from the current status, then subscribes to status
        /// changes.
        /// </summary>
        public void CreateTotalStation()
        {
            layoutTotalStation = menu.FindItem(Resource.Id.deviceBarActivity_totalStation).ActionView as LinearLayout;
            totalStationConnect = layoutTotalStation.FindViewById<ImageView>(Resource.Id.imgDeviceBarConnect);
            totalStationDisconnect = layoutTotalStation.FindViewById<ImageView>(Resource.Id.imgDeviceBarDisconnect);
            if (PlateauService.instrumentService.InstrumentStatus == Brimeto.Ems.Definition.InstrumentStatus.StreamingMeasurementsMode ||
               PlateauService.instrumentService.InstrumentStatus == Brimeto.Ems.Definition.InstrumentStatus.DirectConnection)
            {
                totalStationConnect.Visibility = ViewStates.Visible;
                totalStationDisconnect.Visibility = ViewStates.Gone;
            }
            else
            {
                totalStationConnect.Visibility = ViewStates.Gone;
                totalStationDisconnect.Visibility = ViewStates.Visible;
            }
            layoutTotalStation.Click += layoutTotalStation_Click;
            PlateauService.instrumentService.OnInstrumentStatusChanged += instrumentService_OnInstrumentStatusChanged;
        }

        /// <summary>
        /// The same close-then-navigate pattern, for TotalStationActivity.
        /// </summary>
        private void layoutTotalStation_Click(object sender, EventArgs e)
        {
            try
            {
                CloseDeviceBarActivity(activity, closeAction);

                if (activity.GetType() != typeof(TotalStationActivity))
                {
                    Intent intent = new Intent(activity, typeof(TotalStationActivity));
                    intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                    activity.StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Updates the connection icons on the UI thread. When the status is NoInstrument, it also
        /// shows a short toast, but only if IsTopActivity reports this activity on top.
        /// </summary>
        private void instrumentService_OnInstrumentStatusChanged(Brimeto.Ems.Definition.InstrumentStatus obj)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }
                if (activity != null && !isDisposed)
                {
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            if (obj == Brimeto.Ems.Definition.InstrumentStatus.DirectConnection ||
                                    obj == Brimeto.Ems.Definition.InstrumentStatus.StreamingMeasurementsMode)
                            {
                                totalStationConnect.Visibility = ViewStates.Visible;
                                totalStationDisconnect.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                totalStationConnect.Visibility = ViewStates.Gone;
                                totalStationDisconnect.Visibility = ViewStates.Visible;
                            }
                            if (obj == Brimeto.Ems.Definition.InstrumentStatus.NoInstrument && IsTopActivity(activity, activity.LocalClassName))
                            {
                                ToastShow(activity, Resource.String.CommonTip_SoftUnavailable, ToastLength.Short);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.activity.Logger().Error(ex.ToString());
                        }
                    }
                  );
                }
            }
            catch (Exception ex)
            {
                this.activity.Logger().Error(ex.ToString());
            }
        }

        //  Whether to close the current activity
        public void CloseDeviceBarActivity(Context context, Action closeAction)
        {
            // Matches exact runtime types, so a subclass of these activities is not closed. It
            // invokes the closeAction parameter, and callers here pass the field.
            if (context.GetType() == typeof(BatteryActivity) ||
                context.GetType() == typeof(TargetActivity) ||
                context.GetType() == typeof(TotalStationActivity))
            {
                closeAction();
            }
        }

        #endregion
    }
}
