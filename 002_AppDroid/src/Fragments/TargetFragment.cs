/*
 * Lets the user choose a total-station target type, laser on/off, target height and prism
 * constant, then applies a new target to the instrument and stores the entered values through the
 * target service. The spinner lists the instrument's supported target types by display name, and
 * choosing one switches between the prism rows (prism constant, prism height) and the laser rows
 * (laser checkbox, DR height). OK checks the fields the chosen type needs, and then works in one
 * of two ways. Shown as a dialog, it starts SetTargetAsync without waiting, saves and closes.
 * Embedded, it waits behind a progress dialog and saves only when the call succeeds. InitConfig
 * fills targetSaved and SaveTarget updates it, and SelectedTargetTypeItem keeps the spinner and
 * the visible rows in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace App.Droid.Fragments
{
    public class TargetFragment : AtomBaseDialogFragment
    {
        #region Field
        private Spinner targetType = default(Spinner);
        private TableRow laserRow = default(TableRow);
        private CheckBox laser = default(CheckBox);
        private TableRow targetHeightPrismLayout = default(TableRow);
        private DistanceEditText targetHeightPrism = default(DistanceEditText);
        private TableRow targetHeightDRLayout = default(TableRow);
        private DistanceEditText targetHeightDR = default(DistanceEditText);
        private EditText prismConstant = default(EditText);
        private Button ok = default(Button);
        private TextView title = default(TextView);
        private Button cancel = default(Button);
        private Button next = default(Button);
        private ArrayAdapter<string> targetTypeAdapter = default(ArrayAdapter<string>);
        private ProgressDialogView progress = default(ProgressDialogView);

        /// <summary>
        /// Saved target record loaded from the target service in InitConfig and updated in place by
        /// SaveTarget, which creates it when none was loaded.
        /// </summary>
        private Services.Utils.OpticalTarget targetSaved = null;
        /// <summary>
        /// Display name of the chosen type; the setter changes it only when the spinner accepts the
        /// matching index.
        /// </summary>
        private string selectedTargetTypeItem = string.Empty;
        #endregion


        #region Controller
        /// <summary>
        /// Raised with closeId after a target is applied: in dialog mode before Dismiss, in
        /// embedded mode only after the instrument reports success.
        /// </summary>
        public event Action<int> OnClose = default(Action<int>);
        /// <summary>
        /// Caller-chosen value passed back through OnClose so the listener can tell which caller
        /// closed it; -1 unless set.
        /// </summary>
        public int closeId = -1;

        public TargetFragment() : base() { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Dialog != null)
            {
                // The window has no title, since the dialog layout has its own title view.
                Dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            }
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        #region BaseMethods
        protected override void DestroyEvents()
        {
            if (targetType != null)
            {
                targetType.ItemSelected -= TargetType_ItemSelected;
            }
            if (ok != null)
            {
                ok.Click -= ok_Click;
            }
            if (cancel != null)
            {
                cancel.Click -= Cancel_Click;
            }
            if (next != null)
            {
                next.Click -= Next_Click;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(targetTypeAdapter);
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        /// <summary>
        /// The dialog layout is the one that holds the title, cancel and next views, which
        /// FindViews looks up only when Dialog is not null.
        /// </summary>
        protected override View Inflat(ViewGroup container)
        {
            if (Dialog == null)
            {
                return inflater.Inflate(Resource.Layout.fragment_target, container, false);
            }
            return inflater.Inflate(Resource.Layout.fragment_target_dialog, container, false);
        }

        protected override void FindViews()
        {
            targetType = viewList.FindViewById<Spinner>(view, Resource.Id.f_target_targettype);
            // The adapter is built over the TargetTypeItems list, which InitConfig later refills
            // through the adapter-aware collection helpers.
            targetTypeAdapter = new ArrayAdapter<string>(context, Resource.Layout.spinner_item_t, TargetTypeItems);
            targetTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_t);
            targetType.Adapter = targetTypeAdapter;
            laserRow = viewList.FindViewById<TableRow>(view, Resource.Id.f_target_laser_row);
            laser = viewList.FindViewById<CheckBox>(view, Resource.Id.f_target_laser);
            targetHeightPrismLayout = viewList.FindViewById<TableRow>(view, Resource.Id.f_target_otherLayout);
            targetHeightPrism = viewList.FindViewById<DistanceEditText>(view, Resource.Id.f_target_otherContent);
            targetHeightDRLayout = viewList.FindViewById<TableRow>(view, Resource.Id.f_target_drLayout);
            targetHeightDR = viewList.FindViewById<DistanceEditText>(view, Resource.Id.f_target_drContent);
            prismConstant = viewList.FindViewById<EditText>(view, Resource.Id.f_target_prismConstant);
            ok = viewList.FindViewById<Button>(view, Resource.Id.f_target_ok);
            // Until a type is selected, the prism height row shows and the DR height row is
            // hidden.
            targetHeightPrismLayout.Visibility = ViewStates.Visible;
            targetHeightDRLayout.Visibility = ViewStates.Gone;
            if (Dialog != null)
            {
                // In dialog mode the OK button is hidden and the Next button calls OK instead.
                ok.Visibility = ViewStates.Gone;
                title = viewList.FindViewById<TextView>(view, Resource.Id.f_target_title);
                title.Text = Resources.GetString(Resource.String.tabtoolscfg_target);
                cancel = viewList.FindViewById<Button>(view, Resource.Id.f_target_cancel);
                next = viewList.FindViewById<Button>(view, Resource.Id.f_target_next);
            }

            // With SaveEnabled off, Android does not save or restore these widgets' own state, so
            // their contents come only from InitConfig.
            targetType.SaveEnabled = false;
            laser.SaveEnabled = false;
            targetHeightPrism.SaveEnabled = false;
            targetHeightDR.SaveEnabled = false;
            prismConstant.SaveEnabled = false;
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(context, Resource.String.atom_waitForTargetCompare);
        }

        protected override void InitConfig()
        {
            try
            {
                // When the instrument is not ready, nothing is loaded and the spinner list stays
                // as it was.
                if (!PlateauService.instrumentService.IsReady)
                {
                    return;
                }
                // Clearing first keeps repeated calls from adding the supported types twice.
                TargetTypeItems.CollectionViewClear(targetTypeAdapter);

                var targetTypes = PlateauService.totalStationService.ListSupportedTargetTypes();
                // Each supported enum value is mapped to a display name through TargetList;
                // GetRealName must map it back to the exact enum name, or Enum.Parse in the setter
                // and in OK throws.
                TargetTypeItems.CollectionViewAddRange(targetTypeAdapter, targetTypes
                    .Select(t => AtomTypeParseMethods.GetShowName(AtomConst.TargetList, Resources, t.ToString())).ToList());
                // The instrument's current target sets the first selection and the laser checkbox.
                var targetOld = (ITarget)PlateauService.totalStationService.GetTarget();
                if (targetOld != null)
                {
                    SelectedTargetTypeItem = AtomTypeParseMethods.GetShowName(AtomConst.TargetList, Resources, targetOld.TargetType.ToString());
                    // These laser-capable types expose UseLaserPointer. GreenHighPower instead
                    // stores a mode, where any value other than Off and AlwaysOff counts as the laser being on.
                    if (targetOld.TargetType == TargetType.DirectReflex ||
                        targetOld.TargetType == TargetType.DirectReflexAdvanced ||
                        targetOld.TargetType == TargetType.DirectReflexHighPowerLaser)
                    {
                        var drLaserTarget = (IDirectReflexTarget)targetOld;
                        laser.Checked = drLaserTarget.UseLaserPointer;
                    }
                    else if (targetOld.TargetType == TargetType.GreenHighPowerLaser)
                    {
                        var greenLaserTarget = (IGreenHighPowerLaserTarget)targetOld;
                        laser.Checked = greenLaserTarget.LaserMode != GreenHighPowerLaserMode.Off && greenLaserTarget.LaserMode != GreenHighPowerLaserMode.AlwaysOff;
                    }
                }
                else
                {
                    // With no current target, the first supported type is selected; an empty list
                    // makes this index throw, which the catch below logs.
                    SelectedTargetTypeItem = TargetTypeItems[0];
                }

                // Saved heights and prism constant fill the fields in invariant culture; a NaN
                // value leaves its field unchanged.
                targetSaved = PlateauService.targetService.GetTarget();
                if (targetSaved != null)
                {
                    if (!double.IsNaN(targetSaved.TargetHightPrism))
                    {
                        targetHeightPrism.DistanceText = targetSaved.TargetHightPrism.ToString(CultureInfo.InvariantCulture);
                    }
                    if (!double.IsNaN(targetSaved.TargetHightDR))
                    {
                        targetHeightDR.DistanceText = targetSaved.TargetHightDR.ToString(CultureInfo.InvariantCulture);
                    }
                    if (!double.IsNaN(targetSaved.PrismConstantDisplay))
                    {
                        prismConstant.Text = targetSaved.PrismConstantDisplay.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Logger<TargetFragment>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            targetType.ItemSelected += TargetType_ItemSelected;
            // Tapping anywhere on the laser row flips the checkbox, not only tapping the box
            // itself.
            laserRow.Click += LaserRow_Click;
            ok.Click += ok_Click;
            if (Dialog != null)
            {
                cancel.Click += Cancel_Click;
                next.Click += Next_Click;
            }
        }
        #endregion

        #region RowClick
        private void LaserRow_Click(object sender, EventArgs e)
        {
            laser.Checked = !laser.Checked;
        }
        #endregion

        #region SelectedItem
        private void TargetType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            {
                try
                {
                    // A null Tag always updates the selection; a Tag equal to the selected
                    // position skips it.
                    if ((sender as Spinner).Tag == null || (int)(sender as Spinner).Tag != e.Position)
                    {
                        SelectedTargetTypeItem = TargetTypeItems[e.Position];
                    }
                }
                catch (Exception error)
                {
                    Log.Logger<TargetFragment>(this).Error(error.ToString());
                }
            }
        }
        #endregion

        #region Target
        public List<string> TargetTypeItems
        {
            get { return targetTypeItems; }
            set { targetTypeItems = value; }
        }
        private List<string> targetTypeItems = new List<string>();

        /// <summary>
        /// The setter needs targetType to have been found, so FindViews must run before InitConfig
        /// or any selection event.
        /// </summary>
        public string SelectedTargetTypeItem
        {
            get { return selectedTargetTypeItem; }
            set
            {
                // GetConstIndex finds the display name in the list; if SetSpinnerSelection rejects
                // that index, the stored name and row visibility stay as before.
                if (targetType.SetSpinnerSelection(TargetTypeItems.GetConstIndex(value)))
                {
                    selectedTargetTypeItem = value;
                    string targetTypeString = AtomTypeParseMethods.GetRealName(AtomConst.TargetList, Resources, SelectedTargetTypeItem);
                    // Enum.Parse throws when the mapped name is not a TargetType member; every
                    // caller runs inside a try block.
                    TargetType targetTypeType = (TargetType)Enum.Parse(typeof(TargetType), targetTypeString);
                    // Only PrismId, MiniReflector and Prism show the prism constant and prism
                    // height; every other type, direct reflex and green laser included, shows the
                    // laser and DR height rows instead.
                    if (targetTypeType == TargetType.PrismId ||
                        targetTypeType == TargetType.MiniReflector || targetTypeType == TargetType.Prism)
                    {
                        prismConstant.Hint = Resources.GetString(Resource.String.atom_prismConstant);
                        ((View)prismConstant.Parent).Visibility = ViewStates.Visible;
                        ((View)laser.Parent).Visibility = ViewStates.Gone;
                        targetHeightPrismLayout.Visibility = ViewStates.Visible;
                        targetHeightDRLayout.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        ((View)prismConstant.Parent).Visibility = ViewStates.Gone;
                        ((View)laser.Parent).Visibility = ViewStates.Visible;
                        targetHeightPrismLayout.Visibility = ViewStates.Gone;
                        targetHeightDRLayout.Visibility = ViewStates.Visible;
                    }
                }
            }
        }
        #endregion

        #region Sure
        /// <summary>
        /// Next in the dialog and OK in the embedded layout both run the same OK path.
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            OK();
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // Cancel closes without applying a target and without raising OnClose.
            Dismiss();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            OK();
        }
        #endregion
        #endregion

        #region Object
        /// <summary>
        /// Builds a target for the chosen type, sets its laser option, checks the height field of
        /// the visible row and, for prism types, the prism constant, then applies and saves it. For
        /// example, Prism with a height but a blank prism constant shows the alert and returns
        /// before anything is sent.
        /// </summary>
        public void OK()
        {
            try
            {
                string selectedTarget = AtomTypeParseMethods.GetRealName(AtomConst.TargetList, Resources, SelectedTargetTypeItem);
                TargetType selectedTargetType = (TargetType)Enum.Parse(typeof(TargetType), selectedTarget);
                // Only the laser setting goes on this target object; heights and prism constant go
                // into the saved record through SaveTarget.
                ITarget target = (ITarget)PlateauService.totalStationService.CreateTarget(selectedTargetType);
                if (selectedTargetType == TargetType.DirectReflex ||
                    selectedTargetType == TargetType.DirectReflexAdvanced ||
                    selectedTargetType == TargetType.DirectReflexHighPowerLaser)
                {
                    ((IDirectReflexTarget)target).UseLaserPointer = laser.Checked;
                    // The check runs after the laser flag is set but before sending, so an early
                    // return drops the target without applying it.
                    if (targetHeightDR.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        context.AlertOK(Resource.String.atom_Please_Write_Value);
                        return;
                    }
                }
                else if (selectedTargetType == TargetType.GreenHighPowerLaser)
                {
                    ((IGreenHighPowerLaserTarget)target).LaserMode = laser.Checked ?
                                        GreenHighPowerLaserMode.CW : GreenHighPowerLaserMode.Off;
                    if (targetHeightDR.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        context.AlertOK(Resource.String.atom_Please_Write_Value);
                        return;
                    }
                }
                else
                {
                    if (targetHeightPrism.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        context.AlertOK(Resource.String.atom_Please_Write_Value);
                        return;
                    }
                }
                // A blank prism constant blocks only prism types; other types pass and SaveTarget
                // stores 0.
                if (prismConstant.Text.IsNullWhiteSpaceOrNaN())
                {
                    if (selectedTargetType == TargetType.PrismId ||
                        selectedTargetType == TargetType.MiniReflector || selectedTargetType == TargetType.Prism)
                    {
                        context.AlertOK(Resource.String.atom_Please_Write_Value);
                        return;
                    }
                }

                // In dialog mode the async call is not awaited, so the values are saved and
                // OnClose raised whatever the instrument later reports.
                if (Dialog != null)
                {
                    PlateauService.totalStationService.SetTargetAsync(target);
                    SaveTarget(selectedTarget, selectedTargetType);
                    if (OnClose != null)
                    {
                        OnClose(closeId);
                    }
                    Dismiss();
                }
                else
                {
                    // The continuation runs on the UI synchronization context, so the toast,
                    // alerts, Dismiss and OnClose all run on the UI thread.
                    PlateauService.totalStationService.SetTargetAsync(target)
                        .ContinueWith(x =>
                        {
                            progress.Dismiss();
                            // Only a task that ran to completion with a successful result saves
                            // the target; a faulted or canceled task shows the failure alert.
                            if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                            {
                                if (x.Result.IsSuccess())
                                {
                                    context.ToastShow(Resource.String.atom_setTargetSuccess);
                                    SaveTarget(selectedTarget, selectedTargetType);
                                    if (Dialog != null)
                                    {
                                        Dismiss();
                                    }
                                    if (OnClose != null)
                                    {
                                        OnClose(closeId);
                                    }
                                }
                                else
                                {
                                    context.AlertOK(Resource.String.atom_setWaypointFailed);
                                }
                            }
                            else
                            {
                                context.AlertOK(Resource.String.atom_setWaypointFailed);
                            }
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                    // The progress dialog is shown after the continuation is attached, and that
                    // continuation dismisses it whatever the outcome.
                    progress.Show();
                }
            }
            catch (Exception e)
            {
                // A parse, cast or service exception shows the same failure alert as a rejected
                // target and is logged.
                context.AlertOK(Resource.String.atom_setWaypointFailed);
                Log.Logger<TargetFragment>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Copies the form into targetSaved, creating it if none was loaded, then stores it in the
        /// target service and as a target record.
        /// </summary>
        private void SaveTarget(string selectedTarget, TargetType selectedTargetType)
        {
            if (targetSaved == null)
            {
                targetSaved = new Services.Utils.OpticalTarget();
            }
            targetSaved.TargetType = selectedTarget;
            targetSaved.IsLayserOn = laser.Checked;
            // The display constant is always taken from the field, or 0 when it is blank, even for
            // types where the field is hidden.
            targetSaved.PrismConstantDisplay = prismConstant.Text.IsNullWhiteSpaceOrNaN() ?
                                        0 : prismConstant.Text.DoubleParse();
            // GreenHighPower is saved with the DR height OK validated for it.
            if (selectedTargetType == TargetType.DirectReflex ||
                selectedTargetType == TargetType.DirectReflexAdvanced ||
                selectedTargetType == TargetType.DirectReflexHighPowerLaser ||
                selectedTargetType == TargetType.GreenHighPowerLaser)
            {
                // For laser types the effective prism constant is forced to 0 while
                // PrismConstantDisplay keeps the field's value, so a hidden value is kept for
                // display only.
                targetSaved.IsDR = true;
                targetSaved.PrismConstant = 0;
                // Only the height for the chosen type is overwritten; the other height keeps its
                // earlier saved value, which InitConfig shows again next time.
                targetSaved.TargetHightDR = targetHeightDR.DistanceText.DoubleParse();
            }
            else
            {
                targetSaved.IsDR = false;
                targetSaved.PrismConstant = prismConstant.Text.IsNullWhiteSpaceOrNaN() ?
                                            0 : prismConstant.Text.DoubleParse();
                // OK has already rejected a blank or NaN prism height for these types, so the
                // parse sees a filled field.
                targetSaved.TargetHightPrism = targetHeightPrism.DistanceText.DoubleParse();
            }
            // The service is updated before the record is written, and both get the same object.
            PlateauService.targetService.SetTarget(targetSaved);
            AtomDataMethods.SaveTargetRecord(targetSaved);
        }

        #endregion
    }
}
