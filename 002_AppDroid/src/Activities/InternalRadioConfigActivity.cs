/*
 * Shows the receiver's internal radio settings in six spinners and writes the edited settings back
 * to the receiver. InitConfig reads the current parameters asynchronously and copies them into the
 * UI through the Set* helpers. The Selected*Item property setters are the single path for changing
 * a selection: each moves its spinner first and stores the value only if that succeeds. Choosing a
 * protocol reloads the speed, power and sensitivity lists for that protocol. ok_Click rebuilds a
 * GNSSRadio from the selections through the Get* helpers, checks for empty lists and sends it.
 * InitFields relies on the adapters created in FindViews.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.TotalStation;

namespace App.Droid.Activities
{
    /// <summary>
    /// The activity is locked to portrait, and the listed ConfigurationChanges make Android deliver
    /// those changes to the running activity instead of recreating it, so the spinner state and any
    /// pending load survive a rotation or locale change.
    /// </summary>
    [Activity(Label = "InternalRadioConfigActivity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection, Icon = "@drawable/ic_action_atom")]
    public class InternalRadioConfigActivity : InternalRadioConfigBaseActivity
    {
        #region fields

        /// <summary>
        /// Each spinner is bound in FindViews to an adapter built over the matching *Items list.
        /// Its surrounding parent view is shown or hidden as a unit when a parameter is not
        /// supported.
        /// </summary>
        private Spinner protocolIndex;
        private Spinner speed;
        private Spinner sensitivity;
        private Spinner scrambler;
        private Spinner errorCorrection;
        private Spinner power;
        private Button ok;        
        /// <summary>
        /// The adapters are created over the *Items lists. The BaseCollectionMethods helpers are
        /// always given both the list and its adapter, so the two are changed together.
        /// </summary>
        private ArrayAdapter<string> protocolIndexAdapter;
        private ArrayAdapter<int> speedAdapter;
        private ArrayAdapter<string> sensitivityAdapter;
        private ArrayAdapter<string> scramblerAdapter;
        private ArrayAdapter<string> errorCorrectionAdapter;
        private ArrayAdapter<string> powerAdapter;
        /// <summary>
        /// progressLoading covers the initial read in InitConfig, and progressSetting covers the
        /// write in ok_Click. Each async continuation dismisses its own dialog.
        /// </summary>
        private CustomViews.ProgressDialogView progressLoading;
        private CustomViews.ProgressDialogView progressSetting;
        /// <summary>
        /// Created when the options menu is built and disposed in DestroyObjects.
        /// </summary>
        private InstrumentPanelBase instrumentPanel;

        #endregion

        #region ActionBar

        /// <summary>
        /// Builds the instrument panel for the current instrument type into the action bar menu.
        /// The panel receives Close as a callback and the inherited decimalSeparator.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            var type = PlateauService.utilService.GetInstrumentType();
            instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(type, this.MenuInflater, menu, this, this.Close, decimalSeparator);
            return base.OnCreateOptionsMenu(menu);
        }

        #endregion

        /// <summary>
        /// The BaseRover is deserialized from the JSON string in the intent extra under
        /// ConstValue.NavToKey. This happens before base.Initialize, so the property is already set
        /// when the base class initialization runs.
        /// </summary>
        protected override void Initialize()
        {
            BaseRover = Newtonsoft.Json.JsonConvert.DeserializeObject<BaseRover>(this.Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void SetContentView()
        {
            this.SetContentView(Resource.Layout.layout_internal_radio_config);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // ActionBar can be null, for example with a theme that has no action bar, so the title
            // is set only when it exists.
            if (this.ActionBar != null)
            {
                // The title combines the screen's title string with the active job.
                AtomActionBarMethods.SetTitle(this.ActionBar, Resources.GetString(Resource.String.txtInternalRadioCfgTitle), PlateauService.jobService.ActiveJob);
            }
        }

        #region DestroyEvents

        /// <summary>
        /// Detaches the spinner and button handlers wired in InitViews. The null checks cover views
        /// that were never found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (protocolIndex != null)
            {
                protocolIndex.ItemSelected -= protocolIndex_ItemSelected;
            }
            if (speed != null)
            {
                speed.ItemSelected -= speed_ItemSelected;
            }
            if (sensitivity != null)
            {
                sensitivity.ItemSelected -= sensitivity_ItemSelected;
            }
            if (errorCorrection != null)
            {
                errorCorrection.ItemSelected -= errorCorrection_ItemSelected;
            }
            if (power != null)
            {
                power.ItemSelected -= power_ItemSelected;
            }            
            if (ok != null)
            {
                ok.Click -= ok_Click;
            }           
        }

        #endregion

        #region DestroyObjects

        /// <summary>
        /// Closes any open progress dialog and disposes the instrument panel so that nothing tied
        /// to this activity outlives it.
        /// </summary>
        protected override void DestroyObjects()
        {
            if (progressSetting != null)
            {
                progressSetting.Dismiss();
            }
            if (progressLoading != null)
            {
                progressLoading.Dismiss();
            }
            if(instrumentPanel!=null)
            {
                instrumentPanel.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Finds each spinner and attaches an adapter built over its item list, using the shared
        /// customSpinner and customSpinnerDropdown layouts. The lists are still empty here and are
        /// filled later in InitFields or in the protocol setter.
        /// </summary>
        protected override void FindViews()
        {
            protocolIndex = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_protocolIndex);
            this.protocolIndexAdapter = new ArrayAdapter<string>(this, Resource.Layout.customSpinner, this.ProtocolIndexItems);
            this.protocolIndexAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.protocolIndex.Adapter = this.protocolIndexAdapter;

            speed = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_speed);
            // The speed adapter holds raw ints, so the spinner shows each speed as its number
            // text.
            this.speedAdapter = new ArrayAdapter<int>(this, Resource.Layout.customSpinner, this.SpeedItems);
            this.speedAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.speed.Adapter = this.speedAdapter;

            sensitivity = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_sensitivity);
            this.sensitivityAdapter = new ArrayAdapter<string>(this, Resource.Layout.customSpinner, this.SensitivityItems);
            this.sensitivityAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.sensitivity.Adapter = this.sensitivityAdapter;

            scrambler = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_scrambler);
            this.scramblerAdapter = new ArrayAdapter<string>(this, Resource.Layout.customSpinner, this.ScramblerItems);
            this.scramblerAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.scrambler.Adapter = this.scramblerAdapter;

            errorCorrection = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_errorCorrection);
            this.errorCorrectionAdapter = new ArrayAdapter<string>(this, Resource.Layout.customSpinner, this.ErrorCorrectionItems);
            this.errorCorrectionAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.errorCorrection.Adapter = this.errorCorrectionAdapter;

            power = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.spinner_internal_radio_power);
            this.powerAdapter = new ArrayAdapter<string>(this, Resource.Layout.customSpinner, this.PowerItems);
            this.powerAdapter.SetDropDownViewResource(Resource.Layout.customSpinnerDropdown);
            this.power.Adapter = this.powerAdapter;

            // The OK button's Click is wired in InitViews.
            ok = BaseViewMethods.FindViewById<Button>(this.viewList, this, Resource.Id.btn_internal_radio_ok);
        }

        /// <summary>
        /// Creates the two progress dialogs and fills the lists that do not depend on the protocol.
        /// The speed, power and sensitivity lists are filled only after a protocol is selected.
        /// </summary>
        protected override void InitFields()
        {
            this.progressLoading = new CustomViews.ProgressDialogView(this, Resource.String.txtLoading);
            this.progressSetting = new CustomViews.ProgressDialogView(this, Resource.String.txtSetting);
            BaseCollectionMethods.CollectionViewClear<string>(ProtocolIndexItems, protocolIndexAdapter);
            // The receiver's supported mode strings are turned into display names by GetProtocol,
            // so a mode equal to XDLRadioAirProtocalStr.Satel appears as
            // XDLRadioAirProtocal.Satel. Any unmatched mode also becomes TransparentEOT, so two
            // entries can show the same name.
            BaseCollectionMethods.CollectionViewAddRange<string>(ProtocolIndexItems, protocolIndexAdapter, PlateauService.receiverService.ListSupportedRadioModes().Select(x => GetProtocol(x)).ToList());
            BaseCollectionMethods.CollectionViewClear<string>(ScramblerItems, scramblerAdapter);
            // Scrambler and error correction both use a fixed two-item list with Off at index 0
            // and On at index 1. The protocol setter resets both to index 0, which means Off.
            BaseCollectionMethods.CollectionViewAdd<string>(ScramblerItems, scramblerAdapter, this.Resources.GetString(Resource.String.txtOff));
            BaseCollectionMethods.CollectionViewAdd<string>(ScramblerItems, scramblerAdapter, this.Resources.GetString(Resource.String.txtOn));
            BaseCollectionMethods.CollectionViewClear<string>(ErrorCorrectionItems, errorCorrectionAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(ErrorCorrectionItems, errorCorrectionAdapter, this.Resources.GetString(Resource.String.txtOff));
            BaseCollectionMethods.CollectionViewAdd<string>(ErrorCorrectionItems, errorCorrectionAdapter, this.Resources.GetString(Resource.String.txtOn));
        }

        /// <summary>
        /// Starts the asynchronous read of the radio parameters and shows the loading dialog. The
        /// continuation runs on the scheduler captured from the calling context, so it can touch
        /// views when called from the UI thread.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                PlateauService.receiverService.GetInternalRadioParamters()
                    .ContinueWith(x =>
                    {
                        // The dialog is dismissed first, whatever the outcome.
                        progressLoading.Dismiss();
                        // RanToCompletion excludes faulted and cancelled tasks, so x.Result is
                        // read only after a successful read.
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                        {
                            // A null result or a blank Protocol counts as a failed read.
                            if (x.Result != null && !string.IsNullOrWhiteSpace(x.Result.Protocol))
                            {
                                // SetProtocol must run first. The protocol setter rebuilds the
                                // speed, power and sensitivity lists, resets every spinner to its
                                // first item and sets row visibility from the protocol's
                                // capabilities. The calls below then overwrite those defaults with
                                // the receiver's actual values and visibility.
                                SetProtocol(x.Result);
                                if (x.Result.HasSpeed)
                                {
                                    // The stored value and spinner change only if
                                    // SetSpinnerSelection accepts this speed's index in the
                                    // freshly rebuilt SpeedItems. Otherwise the first item chosen
                                    // by the protocol setter stays.
                                    this.SelectedSpeedItem = x.Result.Speed;
                                    ((Android.Views.View)this.speed.Parent).Visibility = Android.Views.ViewStates.Visible;
                                }
                                else
                                {
                                    ((Android.Views.View)this.speed.Parent).Visibility = Android.Views.ViewStates.Gone;
                                }
                                // Each optional row below follows the same rule: its Has* flag
                                // decides whether the value is copied into the spinner and the row
                                // is shown, or the row is hidden.
                                if (x.Result.HasSensitivity)
                                {
                                    SetSensitivity(x.Result);
                                    ((Android.Views.View)this.sensitivity.Parent).Visibility = Android.Views.ViewStates.Visible;
                                }
                                else
                                {
                                    ((Android.Views.View)this.sensitivity.Parent).Visibility = Android.Views.ViewStates.Gone;
                                }
                                if (x.Result.HasScrambler)
                                {
                                    SetScrambler(x.Result);
                                    ((Android.Views.View)this.scrambler.Parent).Visibility = Android.Views.ViewStates.Visible;
                                }
                                else
                                {
                                    ((Android.Views.View)this.scrambler.Parent).Visibility = Android.Views.ViewStates.Gone;
                                }
                                if (x.Result.HasFec)
                                {
                                    SetErrorCorrection(x.Result);
                                    ((Android.Views.View)this.errorCorrection.Parent).Visibility = Android.Views.ViewStates.Visible;
                                }
                                else
                                {
                                    ((Android.Views.View)this.errorCorrection.Parent).Visibility = Android.Views.ViewStates.Gone;
                                }
                                // The power row is shown only when the value is exactly 0.5 or 2.
                                // For example, HasPower with Power 1.0 hides the row, and SetPower
                                // is not called.
                                if (x.Result.HasPower)
                                {                                    
                                    if (x.Result.Power.Equals(0.5)||x.Result.Power.Equals(2d))
                                    {
                                        SetPower(x.Result);
                                        ((Android.Views.View)this.power.Parent).Visibility = Android.Views.ViewStates.Visible;
                                    }
                                    else
                                    {
                                        ((Android.Views.View)this.power.Parent).Visibility = Android.Views.ViewStates.Gone;
                                    }
                                }
                                else
                                {
                                    ((Android.Views.View)this.power.Parent).Visibility = Android.Views.ViewStates.Gone;
                                }
                            }
                            else
                            {
                                // A read that completed but returned no protocol shows the same
                                // alert as a failed task.
                                BasePopupMethods.AlertOK(this, Resource.String.txtGetInternalRadioConfigFailed);
                            }
                        }
                        else
                        {                            
                            BasePopupMethods.AlertOK(this, Resource.String.txtGetInternalRadioConfigFailed);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                // Show is called after the continuation is registered, so the dialog opens right
                // after the request starts.
                progressLoading.Show();
            }
            catch (Exception e)
            {
                // This only catches exceptions thrown while starting the request. Failures inside
                // the task reach the continuation instead.
                if (progressLoading.IsShowing)
                {
                    progressLoading.Dismiss();
                }
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// Wires the six spinners and the OK button. The protocol handler is the one that triggers
        /// a reload of dependent lists.
        /// </summary>
        protected override void InitViews()
        {
            protocolIndex.ItemSelected += protocolIndex_ItemSelected;
            speed.ItemSelected += speed_ItemSelected;
            sensitivity.ItemSelected += sensitivity_ItemSelected;
            scrambler.ItemSelected += scrambler_ItemSelected;
            errorCorrection.ItemSelected += errorCorrection_ItemSelected;
            power.ItemSelected += power_ItemSelected;
            ok.Click += ok_Click;
        }

        /// <summary>
        /// The spinner's Tag is compared with the chosen position, and the item is pushed through
        /// the property setter only when they differ or Tag is null. Any exception is logged and
        /// swallowed so a bad selection event does not crash the screen.
        /// </summary>
        private void protocolIndex_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    // Going through the setter rather than the field is required, because the
                    // setter reloads the speed, power and sensitivity lists for the new protocol.
                    this.SelectedProtocolIndexItem = this.ProtocolIndexItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// The speed, sensitivity, scrambler, error correction and power handlers use the same Tag
        /// guard, but their setters store only the value.
        /// </summary>
        private void speed_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position||(sender as Spinner).Tag == null)
                {
                    this.SelectedSpeedItem = this.SpeedItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }       

        private void sensitivity_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedSensitivityItem = this.SensitivityItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void scrambler_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedScramblerItem = this.ScramblerItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void errorCorrection_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedErrorCorrectionItem = this.ErrorCorrectionItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void power_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedPowerItem = this.PowerItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Holds protocol display names, not receiver strings. GetProtocolStr converts the selected
        /// one back.
        /// </summary>
        private List<string> protocolIndexItems = new List<string>();
        public List<string> ProtocolIndexItems
        {
            get { return protocolIndexItems; }
            set { protocolIndexItems = value; }
        }

        private string selectedProtocolIndexItem;
        /// <summary>
        /// Central protocol switch. When the spinner accepts the new value, the setter asks the
        /// receiver service what the protocol supports, shows or hides each row, rebuilds the
        /// dependent lists and selects the first item of every list.
        /// </summary>
        public string SelectedProtocolIndexItem
        {
            get { return selectedProtocolIndexItem; }
            set
            {
                // GetConstIndex finds the value's position in ProtocolIndexItems. If
                // SetSpinnerSelection rejects it, the whole setter does nothing and the previous
                // protocol stays.
                if (BaseViewMethods.SetSpinnerSelection(this.protocolIndex, BaseCollectionMethods.GetConstIndex<string>(this.ProtocolIndexItems, value)))
                {
                    selectedProtocolIndexItem = value;
                    // The field must already hold the new value, because GetProtocolStr reads
                    // SelectedProtocolIndexItem.
                    var protocol = GetProtocolStr();
                    GNSSRadio gnssRadio;
                    IEnumerable<int> speedItems;
                    IEnumerable<double> powerItems;
                    IEnumerable<string> sensitivityItems;
                    // Returns, through out parameters, a GNSSRadio whose Has* flags set the row
                    // visibility below, plus the speeds, powers and sensitivity values allowed for
                    // this protocol.
                    PlateauService.receiverService.GetInternalRadioRelatedParameters(protocol, out gnssRadio, out speedItems, out powerItems, out sensitivityItems);
                    ((Android.Views.View)this.power.Parent).Visibility = gnssRadio.HasPower ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    ((Android.Views.View)this.sensitivity.Parent).Visibility = gnssRadio.HasSensitivity ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    ((Android.Views.View)this.scrambler.Parent).Visibility = gnssRadio.HasScrambler ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    ((Android.Views.View)this.errorCorrection.Parent).Visibility = gnssRadio.HasFec ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    ((Android.Views.View)this.speed.Parent).Visibility = gnssRadio.HasSpeed ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
                    // SpeedItems is replaced entirely. If the protocol yields two speeds, the
                    // first one becomes SelectedSpeedItem. If it yields none, the previous
                    // selectedSpeedItem value is kept, and ok_Click then refuses to send.
                    BaseCollectionMethods.CollectionViewClear<int>(this.SpeedItems, this.speedAdapter);
                    BaseCollectionMethods.CollectionViewAddRange<int>(this.SpeedItems, this.speedAdapter, speedItems.ToList());
                    if (this.SpeedItems.Count>0)
                    {
                        this.SelectedSpeedItem = this.SpeedItems[0];
                    }
                    BaseCollectionMethods.CollectionViewClear<string>(this.PowerItems, this.powerAdapter);
                    // Powers are turned into labels by GetPowerStr. For example, [0.5, 1.0, 2.0]
                    // becomes [power_500mW, power_2W, power_2W], because any value other than 0.5
                    // is labelled power_2W.
                    BaseCollectionMethods.CollectionViewAddRange<string>(this.PowerItems, this.powerAdapter, powerItems.Select(x => GetPowerStr(x)).ToList());
                    if (this.PowerItems.Count > 0)
                    {
                        this.SelectedPowerItem = this.PowerItems[0];
                    }
                    BaseCollectionMethods.CollectionViewClear<string>(this.SensitivityItems, this.sensitivityAdapter);
                    // Receiver sensitivity values become localized labels. An unmatched value is
                    // shown as the Low label.
                    BaseCollectionMethods.CollectionViewAddRange<string>(this.SensitivityItems, this.sensitivityAdapter, sensitivityItems.Select(x => GetSensitivityStr(x)).ToList());
                    if (this.SensitivityItems.Count > 0)
                    {
                        this.SelectedSensitivityItem = this.SensitivityItems[0];
                    }
                    // The scrambler and error correction lists are not rebuilt, only reset to
                    // index 0, which is Off.
                    if (this.ScramblerItems.Count > 0)
                    {
                        this.SelectedScramblerItem = this.ScramblerItems[0];
                    }
                    if (this.ErrorCorrectionItems.Count > 0)
                    {
                        this.SelectedErrorCorrectionItem = this.ErrorCorrectionItems[0];
                    }                    
                }
            }
        }

        private List<int> speedItems = new List<int>();
        public List<int> SpeedItems
        {
            get { return speedItems; }
            set { speedItems = value; }
        }

        /// <summary>
        /// Stays 0 until a speed is first accepted by the spinner.
        /// </summary>
        private int selectedSpeedItem;
        public int SelectedSpeedItem
        {
            get { return selectedSpeedItem; }
            set
            {
                // Same gate as the other Selected*Item setters: the field changes only when the
                // spinner accepts the value's index.
                if (BaseViewMethods.SetSpinnerSelection(this.speed, BaseCollectionMethods.GetConstIndex<int>(this.SpeedItems, value)))
                {
                    selectedSpeedItem = value;
                }
            }
        }

        private List<string> sensitivityItems = new List<string>();
        public List<string> SensitivityItems
        {
            get { return sensitivityItems; }
            set { sensitivityItems = value; }
        }

        private string selectedSensitivityItem;
        /// <summary>
        /// Holds the localized label, not the receiver value. GetSensitivity converts it back when
        /// sending.
        /// </summary>
        public string SelectedSensitivityItem
        {
            get { return selectedSensitivityItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.sensitivity, BaseCollectionMethods.GetConstIndex<string>(this.SensitivityItems, value)))
                {
                    selectedSensitivityItem = value;
                }
            }
        }

        private List<string> scramblerItems = new List<string>();
        public List<string> ScramblerItems
        {
            get { return scramblerItems; }
            set { scramblerItems = value; }
        }

        private string selectedScramblerItem;
        /// <summary>
        /// Holds the localized Off or On label. GetScrambler compares it with the On label.
        /// </summary>
        public string SelectedScramblerItem
        {
            get { return selectedScramblerItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.scrambler, BaseCollectionMethods.GetConstIndex<string>(this.ScramblerItems, value)))
                {
                    selectedScramblerItem = value;
                }
            }
        }

        private List<string> errorCorrectionItems = new List<string>();
        public List<string> ErrorCorrectionItems
        {
            get { return errorCorrectionItems; }
            set { errorCorrectionItems = value; }
        }

        private string selectedErrorCorrectionItem;
        /// <summary>
        /// Holds the localized Off or On label. GetErrorCorrection compares it with the On label.
        /// </summary>
        public string SelectedErrorCorrectionItem
        {
            get { return selectedErrorCorrectionItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.errorCorrection, BaseCollectionMethods.GetConstIndex<string>(this.ErrorCorrectionItems, value)))
                {
                    selectedErrorCorrectionItem = value;
                }
            }
        }

        private List<string> powerItems = new List<string>();
        public List<string> PowerItems
        {
            get { return powerItems; }
            set { powerItems = value; }
        }

        private string selectedPowerItem;
        /// <summary>
        /// Holds a power label string. GetPower turns it back into 0.5 or 2.
        /// </summary>
        public string SelectedPowerItem
        {
            get { return selectedPowerItem; }
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(this.power, BaseCollectionMethods.GetConstIndex<string>(this.PowerItems, value)))
                {
                    selectedPowerItem = value;
                }
            }
        }

        /// <summary>
        /// Builds the settings to send from the receiver service's supported-items object for the
        /// selected protocol. It copies in the current selections, checks that every list needed by
        /// the protocol's capabilities is non-empty, and then writes asynchronously.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            try
            {                
                var protocol = GetProtocolStr();
                var gnssRadio = PlateauService.receiverService.GetInternalRadioSupportedItems(protocol);

                #region GNSSRadio To Set
                // Speed is copied unconditionally. The sensitivity, scrambler, FEC and power
                // helpers each return early when the matching Has* flag is false, so unsupported
                // fields keep the values from GetInternalRadioSupportedItems.
                gnssRadio.Speed = this.SelectedSpeedItem;               
                GetSensitivity(gnssRadio);
                GetScrambler(gnssRadio);
                GetErrorCorrection(gnssRadio);
                GetPower(gnssRadio);
                #endregion
                // An empty protocol or speed list blocks sending regardless of capabilities. The
                // other lists are checked only when the protocol supports them.
                if(protocolIndexAdapter.Count==0 || speedAdapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txtErrorInternalRadioCfgParaIsEmpty);
                }
                else if(gnssRadio.HasSensitivity && sensitivityAdapter.Count==0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txtErrorInternalRadioCfgParaIsEmpty);
                }
                else if(gnssRadio.HasScrambler && scramblerAdapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txtErrorInternalRadioCfgParaIsEmpty);
                }
                else if(gnssRadio.HasFec && errorCorrectionAdapter.Count == 0)
                {

                    BasePopupMethods.AlertOK(this, Resource.String.txtErrorInternalRadioCfgParaIsEmpty);
                }
                else if(gnssRadio.HasPower && powerAdapter.Count == 0)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.txtErrorInternalRadioCfgParaIsEmpty);
                }
                else
                {
                    // Sends the settings. As in InitConfig, the continuation runs on the captured
                    // context and closes progressSetting before reporting the result.
                    PlateauService.receiverService.SetInternalRadioParameters(gnssRadio)
                    .ContinueWith(x =>
                    {
                        progressSetting.Dismiss();
                        if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                        {
                            // A task that ran to completion can still report failure through
                            // IsSuccess, and that case shows the same alert as a faulted task.
                            if (x.Result.IsSuccess())
                            {
                                BasePopupMethods.ToastShow(this, Resource.String.txtSetInternalRadioSuccess, ToastLength.Short);
                            }
                            else
                            {
                                BasePopupMethods.AlertOK(this, Resource.String.txtSetInternalRadioFailed);
                            }
                        }
                        else
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.txtSetInternalRadioFailed);
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                    progressSetting.Show();
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while building or starting the request reach here. The
                // dialog may not be showing yet, hence the check.
                if (progressSetting.IsShowing)
                {
                    progressSetting.Dismiss();
                }
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts the selected display name into the receiver's protocol string. A null or
        /// unmatched selection falls back to XDLRadioAirProtocalStr.Transparent. GetProtocol is the
        /// reverse mapping.
        /// </summary>
        private string GetProtocolStr()
        {
            if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.TransparentEOT)
            {
                return XDLRadioAirProtocalStr.Transparent;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.TrimTalk_450s)
            {
                return XDLRadioAirProtocalStr.TrimTalk450S;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.Satel)
            {
                return XDLRadioAirProtocalStr.Satel;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.TRIMMARK2)
            {
                return XDLRadioAirProtocalStr.TrimMark2;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.TT450S_HW)
            {
                return XDLRadioAirProtocalStr.TT450S_HW;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.TRIMMARK3)
            {
                return XDLRadioAirProtocalStr.TrimMark3;
            }
            else if (this.SelectedProtocolIndexItem == XDLRadioAirProtocal.Transparent_FST)
            {
                return XDLRadioAirProtocalStr.TransparentFST;
            }
            else
            {
                return XDLRadioAirProtocalStr.Transparent;
            }
        }
        /// <summary>
        /// Converts a receiver protocol string into its display name. An unmatched string falls
        /// back to TransparentEOT, so a round trip through GetProtocolStr gives Transparent.
        /// </summary>
        private string GetProtocol(string protocolStr)
        {
            if(protocolStr==XDLRadioAirProtocalStr.Transparent)
            {
                return XDLRadioAirProtocal.TransparentEOT;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.TrimTalk450S)
            {
                return XDLRadioAirProtocal.TrimTalk_450s;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.Satel)
            {
                return XDLRadioAirProtocal.Satel;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.TrimMark2)
            {
                return XDLRadioAirProtocal.TRIMMARK2;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.TT450S_HW)
            {
                return XDLRadioAirProtocal.TT450S_HW;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.TrimMark3)
            {
                return XDLRadioAirProtocal.TRIMMARK3;
            }
            else if (protocolStr == XDLRadioAirProtocalStr.TransparentFST)
            {
                return XDLRadioAirProtocal.Transparent_FST;
            }
            else
            {
                return XDLRadioAirProtocal.TransparentEOT;
            }
        }

        /// <summary>
        /// Selects the receiver's protocol if its display name is in the list. The if chain matches
        /// GetProtocol's mapping, so an unknown protocol selects TransparentEOT when that entry
        /// exists.
        /// </summary>
        private void SetProtocol(GNSSRadio gnssRadio)
        {
            if (ProtocolIndexItems.Contains(GetProtocol(gnssRadio.Protocol)))
            {
                if (gnssRadio.Protocol == XDLRadioAirProtocalStr.Transparent)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TransparentEOT;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.TrimTalk450S)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TrimTalk_450s;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.Satel)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.Satel;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.TrimMark2)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TRIMMARK2;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.TT450S_HW)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TT450S_HW;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.TrimMark3)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TRIMMARK3;
                }
                else if (gnssRadio.Protocol == XDLRadioAirProtocalStr.TransparentFST)
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.Transparent_FST;
                }
                else
                {
                    this.SelectedProtocolIndexItem = XDLRadioAirProtocal.TransparentEOT;
                }
            }
            else if (ProtocolIndexItems.Count > 0)
            {
                this.SelectedProtocolIndexItem = ProtocolIndexItems[0];
            }
        }

        /// <summary>
        /// Turns the selected localized label back into a receiver sensitivity value by comparing
        /// it with each resource string. A null or unmatched selection sends Low.
        /// </summary>
        private void GetSensitivity(GNSSRadio gnssRadio)
        {
            if (!gnssRadio.HasSensitivity)
            {
                return;
            }
            if (this.SelectedSensitivityItem == this.Resources.GetString(Resource.String.txtLow))
            {
                gnssRadio.Sensitivity = XDLRadioSensitivity.Low;
            }
            else if (this.SelectedSensitivityItem == this.Resources.GetString(Resource.String.txtMedium))
            {
                gnssRadio.Sensitivity = XDLRadioSensitivity.Medium;
            }
            else if (this.SelectedSensitivityItem == this.Resources.GetString(Resource.String.txtHigh))
            {
                gnssRadio.Sensitivity = XDLRadioSensitivity.High;
            }
            else if (this.SelectedSensitivityItem == this.Resources.GetString(Resource.String.txtOff))
            {
                gnssRadio.Sensitivity = XDLRadioSensitivity.Off;
            }
            else
            {
                gnssRadio.Sensitivity = XDLRadioSensitivity.Low;
            }
        }

        /// <summary>
        /// Reverse of GetSensitivity. An unknown receiver value selects the Low label. That label
        /// must already be in SensitivityItems, or the setter leaves the selection unchanged.
        /// </summary>
        private void SetSensitivity(GNSSRadio gnssRadio)
        {
            if (gnssRadio.Sensitivity == XDLRadioSensitivity.Low)
            {
                this.SelectedSensitivityItem = this.Resources.GetString(Resource.String.txtLow);
            }
            else if (gnssRadio.Sensitivity == XDLRadioSensitivity.Medium)
            {
                this.SelectedSensitivityItem = this.Resources.GetString(Resource.String.txtMedium);
            }
            else if (gnssRadio.Sensitivity == XDLRadioSensitivity.High)
            {
                this.SelectedSensitivityItem = this.Resources.GetString(Resource.String.txtHigh);
            }
            else if (gnssRadio.Sensitivity == XDLRadioSensitivity.Off)
            {
                this.SelectedSensitivityItem = this.Resources.GetString(Resource.String.txtOff);
            }
            else
            {
                this.SelectedSensitivityItem = this.Resources.GetString(Resource.String.txtLow);
            }
        }

        /// <summary>
        /// Used when filling SensitivityItems. It must produce the same labels that GetSensitivity
        /// compares against, otherwise a selection would always be sent as Low.
        /// </summary>
        private string GetSensitivityStr(string sensitivityStr)
        {
            if(XDLRadioSensitivity.Low == sensitivityStr)
            {
                return this.Resources.GetString(Resource.String.txtLow);
            }
            else if (XDLRadioSensitivity.Medium == sensitivityStr)
            {
                return this.Resources.GetString(Resource.String.txtMedium);
            }
            else if (XDLRadioSensitivity.High == sensitivityStr)
            {
                return this.Resources.GetString(Resource.String.txtHigh);
            }
            else if (XDLRadioSensitivity.Off== sensitivityStr)
            {
                return this.Resources.GetString(Resource.String.txtOff);
            }
            else
            {
                return this.Resources.GetString(Resource.String.txtLow);
            }
        }

        /// <summary>
        /// Only the On label sets Scrambler to true. Off, null or anything else sends false.
        /// </summary>
        private void GetScrambler(GNSSRadio gnssRadio)
        {
            if (!gnssRadio.HasScrambler)
            {
                return;
            }
            if (this.SelectedScramblerItem == this.Resources.GetString(Resource.String.txtOn))
            {
                gnssRadio.Scrambler = true;
            }
            else
            {
                gnssRadio.Scrambler = false;
            }
        }
        /// <summary>
        /// Picks the On or Off label, both of which are always in ScramblerItems after InitFields.
        /// </summary>
        private void SetScrambler(GNSSRadio gnssRadio)
        {
            if (gnssRadio.Scrambler)
            {
                this.SelectedScramblerItem = this.Resources.GetString(Resource.String.txtOn);
            }
            else
            {
                this.SelectedScramblerItem = this.Resources.GetString(Resource.String.txtOff);
            }
        }

        /// <summary>
        /// Only the On label sets Fec to true. Any other selection sends false.
        /// </summary>
        private void GetErrorCorrection(GNSSRadio gnssRadio)
        {
            if (!gnssRadio.HasFec)
            {
                return;
            }
            if (this.SelectedErrorCorrectionItem == this.Resources.GetString(Resource.String.txtOn))
            {
                gnssRadio.Fec = true;
            }
            else
            {
                gnssRadio.Fec = false;
            }
        }

        /// <summary>
        /// Mirrors SetScrambler for the error correction spinner.
        /// </summary>
        private void SetErrorCorrection(GNSSRadio gnssRadio)
        {
            if (gnssRadio.Fec)
            {
                this.SelectedErrorCorrectionItem = this.Resources.GetString(Resource.String.txtOn);
            }
            else
            {
                this.SelectedErrorCorrectionItem = this.Resources.GetString(Resource.String.txtOff);
            }
        }

        /// <summary>
        /// Turns the power label back into a number. The power_500mW label gives 0.5 and power_2W
        /// gives 2. Any other label, including null, gives 0.5, while GetPowerStr and SetPower map
        /// unknown values the other way, to power_2W.
        /// </summary>
        private void GetPower(GNSSRadio gnssRadio)
        {
            if (!gnssRadio.HasPower)
            {
                return;
            }
            if (this.SelectedPowerItem == XDLRadioPower.power_500mW)
            {
                gnssRadio.Power = 0.5;
            }
            else if (this.SelectedPowerItem == XDLRadioPower.power_2W)
            {
                gnssRadio.Power = 2d;
            }
            else
            {
                gnssRadio.Power = 0.5;
            }
        }

        /// <summary>
        /// Double.Equals is exact, so only exactly 0.5 selects the 500mW label. Every other value,
        /// for example 1.0, selects power_2W.
        /// </summary>
        private void SetPower(GNSSRadio gnssRadio)
        {
            if (gnssRadio.Power.Equals(0.5))
            {
                this.SelectedPowerItem = XDLRadioPower.power_500mW;
            }
            else if (gnssRadio.Power.Equals(2d))
            {
                this.SelectedPowerItem = XDLRadioPower.power_2W;
            }
            else
            {
                this.SelectedPowerItem = XDLRadioPower.power_2W;
            }
        }

        /// <summary>
        /// Same exact comparison as SetPower. Used to build PowerItems, so every non-0.5 power
        /// shows as power_2W.
        /// </summary>
        private string GetPowerStr(double power)
        {
            if (power.Equals(0.5))
            {
                return XDLRadioPower.power_500mW;
            }
            else if (power.Equals(2d))
            {
                return XDLRadioPower.power_2W;
            }
            else
            {
                return XDLRadioPower.power_2W;
            }
        }
    }
}
