/*
 * Edits the measure-rounds settings: face order, observation order, round count, backsight
 * inclusion, 2C limits, and angle and distance offsets. The screen is built in the base-class
 * steps. FindViews binds the two spinners to string lists through adapters, InitFields fills those
 * lists with localized labels and picks the first of each, and InitConfig replaces the defaults
 * with stored settings from the survey service when there are any. Spinner choices are kept as
 * label strings and are converted to and from typed values by AtomTypeParseMethods only when
 * loading and saving. OK converts every field back, writes the settings through the survey service
 * and closes with Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;
using Android.Runtime;
using System.Globalization;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. Listing keyboard, orientation and screen-size changes in ConfigurationChanges
    /// stops Android from recreating the activity on those changes, so entered values stay in the
    /// views.
    /// </summary>
    [Activity(Label = "MeasureRoundsSettingsActivity", Icon = "@drawable/ic_action_atom",
    ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MeasureRoundsSettingsActivity : AtomBaseActivity
    {
        protected Spinner faceOrder;
        protected Spinner observationOrder;
        protected RangeEditText numberOfRounds;
        protected CheckBox backsightIncluded;
        protected AngleEditText twoC;
        protected AngleEditText twoCDiscrepancy;
        protected AngleEditText angleOffsetBetweenRounds;
        protected DistanceEditText DistanceOffsetInRound;
        protected DistanceEditText DistanceOffsetBetweenRounds;
        protected Button ok;

        /// <summary>
        /// The adapters are created in FindViews over FaceOrderItems and ObservationOrderItems.
        /// InitFields changes each list and its adapter together through BaseCollectionMethods, and
        /// DestroyObjects disposes both adapters.
        /// </summary>
        private ArrayAdapter<string> faceOrderAdapter;
        private ArrayAdapter<string> observationOrderAdapter;

        private List<string> faceOrderItems = new List<string>();
        private List<string> observationOrderItems = new List<string>();
        /// <summary>
        /// Stays null until InitConfig finds stored settings. OKHandler then reuses this same
        /// object, so any member this screen does not set keeps its loaded value.
        /// </summary>
        private MeasureRoundsSettings measureRoundsSettings;
        /// <summary>
        /// Navigation parameter deserialized from the intent. Only its IsOn flag is read here, by
        /// FindOK.
        /// </summary>
        private MeasureRoundsSettingsParam paramMeasureRounds;

        /// <summary>
        /// The current spinner labels. They change only through the Selected properties, and only
        /// when the spinner accepts the label's index.
        /// </summary>
        private string selectedFaceOrderItem;
        private string selectedObservationOrderItem;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.optical_measurerounds_settings);
        }

        protected override void Initialize()
        {
            // FindOK reads paramMeasureRounds, so the parameter is loaded here before
            // base.Initialize is called.
            InitializeHandler();
            base.Initialize();
        }

        protected virtual void InitializeHandler()
        {
            // The intent extra under ConstValue.NavToKey holds the parameter as JSON. If that
            // extra is missing, DeserializeObject receives null and throws.
            paramMeasureRounds = JsonConvert.DeserializeObject<MeasureRoundsSettingsParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                // The title is set only when the activity has an action bar. It passes the
                // measure-rounds menu label and the active job to the title helper.
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.menu_opticalsurveysettings_measurerounds), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            // These null checks let teardown run even if FindViews never assigned the views.
            if (faceOrder != null)
            {
                faceOrder.ItemSelected -= FaceOrder_ItemSelected;
            }

            if (observationOrder != null)
            {
                observationOrder.ItemSelected -= ObservationOrder_ItemSelected;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(faceOrderAdapter);
            BaseDisposeMethods.DisposeAdapter(observationOrderAdapter);
        }

        protected override void FindViews()
        {
            // Each spinner gets an adapter over its backing list. The lists are still empty at
            // this point, and InitFields fills them later through the same adapters.
            faceOrder = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.measurerounds_settings_spinner_faceorder);
            faceOrderAdapter = new ArrayAdapter<string>(this, Resource.Layout.spin_center_view, FaceOrderItems);
            faceOrderAdapter.SetDropDownViewResource(Resource.Layout.spin_dropdown_center_view);
            faceOrder.Adapter = faceOrderAdapter;

            observationOrder = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.measurerounds_settings_spinner_observationorder);
            observationOrderAdapter = new ArrayAdapter<string>(this, Resource.Layout.spin_center_view, ObservationOrderItems);
            observationOrderAdapter.SetDropDownViewResource(Resource.Layout.spin_dropdown_center_view);
            observationOrder.Adapter = observationOrderAdapter;

            numberOfRounds = BaseViewMethods.FindViewById<RangeEditText>(viewList, this, Resource.Id.measurerounds_edittext_numberofrounds);
            backsightIncluded = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.measurerounds_checkbox_foresight);
            twoC = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.measurerounds_edittext_2c);
            twoCDiscrepancy = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.measurerounds_edittext_2cdiscrepancy);
            DistanceOffsetInRound = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.measurerounds_edittext_offsetinround);
            angleOffsetBetweenRounds = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.measurerounds_edittext_offsetbetweenrounds);
            DistanceOffsetBetweenRounds = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.measurerounds_edittext_distanceoffsetbetweenrounds);

            FindOK();
        }

        protected virtual void FindOK()
        {
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.outter_button_ok);
            // OK is disabled while the passed parameter's IsOn is true, so the settings cannot be
            // saved from this screen in that state.
            ok.Enabled = !paramMeasureRounds.IsOn;
        }

        protected override void InitFields()
        {
            // Clearing first keeps the list from doubling if InitFields runs again.
            BaseCollectionMethods.CollectionViewClear<string>(FaceOrderItems, faceOrderAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(FaceOrderItems, faceOrderAdapter, Resources.GetString(Resource.String.text_faceonly));
            BaseCollectionMethods.CollectionViewAdd<string>(FaceOrderItems, faceOrderAdapter, Resources.GetString(Resource.String.text_facetofaceonly));
            BaseCollectionMethods.CollectionViewAdd<string>(FaceOrderItems, faceOrderAdapter, Resources.GetString(Resource.String.text_facetoface));
            // Setting the property rather than the field also moves the spinner and applies the
            // observation-order visibility rule. For the first label, face only, that row starts
            // hidden.
            SelectedFaceOrderItem = FaceOrderItems[0];

            BaseCollectionMethods.CollectionViewClear<string>(ObservationOrderItems, observationOrderAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(ObservationOrderItems, observationOrderAdapter, Resources.GetString(Resource.String.text_one_pointing_two_face));
            BaseCollectionMethods.CollectionViewAdd<string>(ObservationOrderItems, observationOrderAdapter, Resources.GetString(Resource.String.text_two_individuals_with_one_face));
            SelectedObservationOrderItem = ObservationOrderItems[0];
        }

        protected override void InitConfig()
        {
            try
            {
                measureRoundsSettings = PlateauService.surveyService.GetMeasureRoundsSettings();
                // If no settings are stored, measureRoundsSettings stays null and OKHandler
                // creates a new object from the values on screen.
                if (measureRoundsSettings != null)
                {
                    // Stored values are turned back into localized labels. If the spinner rejects
                    // a label, the setter keeps the InitFields default.
                    SelectedFaceOrderItem = AtomTypeParseMethods.GetFaceOrderMeasureRoundsString(Resources, measureRoundsSettings.FaceOrder);
                    SelectedObservationOrderItem = AtomTypeParseMethods.GetObervationOrderString(Resources, measureRoundsSettings.ObervationOrder);
                    // Invariant culture always writes a dot as the decimal separator, whatever the
                    // device locale, so 2.5 is shown as "2.5" and not "2,5".
                    numberOfRounds.RangeText = measureRoundsSettings.NumberOfRounds.ToString(CultureInfo.InvariantCulture);
                    backsightIncluded.Checked = measureRoundsSettings.BacksightIncluded;
                    twoC.AngleText = measureRoundsSettings.Twoc.ToString(CultureInfo.InvariantCulture);
                    twoCDiscrepancy.AngleText = measureRoundsSettings.TwoCDiscrepancy.ToString(CultureInfo.InvariantCulture);
                    angleOffsetBetweenRounds.AngleText = measureRoundsSettings.AngleOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                    DistanceOffsetInRound.DistanceText = measureRoundsSettings.SDOffsetInRounds.ToString(CultureInfo.InvariantCulture);
                    DistanceOffsetBetweenRounds.DistanceText = measureRoundsSettings.SDOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged. Any view not yet filled keeps its InitFields
                // default or its layout value.
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            // DestroyEvents detaches these same three handlers.
            faceOrder.ItemSelected += FaceOrder_ItemSelected;
            observationOrder.ItemSelected += ObservationOrder_ItemSelected;
            ok.Click += Ok_Click;
        }

        void ObservationOrder_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // after invoked by setSpinnerSelection
                if ((sender as Spinner).Tag == null || ((int)(sender as Spinner).Tag != e.Position))
                {
                    // A null tag, or a tag that differs from the reported position, marks the
                    // change as a user choice, so the label at that position is stored.
                    SelectedObservationOrderItem = ObservationOrderItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        void FaceOrder_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // after invoked by setSpinnerSelection
                if ((sender as Spinner).Tag == null || ((int)(sender as Spinner).Tag != e.Position))
                {
                    // Going through the setter also reapplies the visibility rule for the
                    // observation-order row.
                    SelectedFaceOrderItem = FaceOrderItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // If OKHandler throws, the error is logged and the activity stays open with no
                // result. The settings object may already hold some of the new values in memory.
                OKHandler();
                SetResult(Result.Ok);
                Close();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected virtual void OKHandler()
        {
            if (measureRoundsSettings == null)
            {
                measureRoundsSettings = new MeasureRoundsSettings();
            }

            // Labels are mapped back to typed values by AtomTypeParseMethods, which reverses the
            // lookup done in InitConfig.
            measureRoundsSettings.FaceOrder = AtomTypeParseMethods.GetFaceOrderMeasureRoundsType(Resources, SelectedFaceOrderItem);
            // The observation order is saved even while its row is hidden.
            measureRoundsSettings.ObervationOrder = AtomTypeParseMethods.GetObervationOrderType(Resources, SelectedObservationOrderItem);
            // Text fields are parsed back with IntParse and DoubleParse, mirroring the
            // invariant-culture formatting used in InitConfig.
            measureRoundsSettings.NumberOfRounds = numberOfRounds.RangeText.IntParse();
            measureRoundsSettings.BacksightIncluded = backsightIncluded.Checked;
            measureRoundsSettings.Twoc = twoC.AngleText.DoubleParse();
            measureRoundsSettings.TwoCDiscrepancy = twoCDiscrepancy.AngleText.DoubleParse();
            measureRoundsSettings.AngleOffsetBetweenRounds = angleOffsetBetweenRounds.AngleText.DoubleParse();
            measureRoundsSettings.SDOffsetInRounds = DistanceOffsetInRound.DistanceText.DoubleParse();
            measureRoundsSettings.SDOffsetBetweenRounds =
            DistanceOffsetBetweenRounds.DistanceText.DoubleParse();

            // Only at this point are the edited settings handed to the survey service.
            PlateauService.surveyService.SetMeasureRoundsSettings(measureRoundsSettings);
        }

        public List<string> FaceOrderItems
        {
            get
            {
                return faceOrderItems;
            }

            set
            {
                faceOrderItems = value;
            }
        }

        public string SelectedFaceOrderItem
        {
            get
            {
                return selectedFaceOrderItem;
            }

            set
            {
                // GetConstIndex gives the label's position in FaceOrderItems. The stored value and
                // the row visibility change only when SetSpinnerSelection returns true, so a
                // rejected label leaves everything as it was.
                if (faceOrder.SetSpinnerSelection(FaceOrderItems.GetConstIndex(value)))
                {
                    selectedFaceOrderItem = value;
                    // Face only and face to face hide the row that holds the observation-order
                    // spinner, and face to face only shows it. Any other label leaves the
                    // visibility unchanged.
                    if (SelectedFaceOrderItem == Resources.GetString(Resource.String.text_faceonly) ||
                    SelectedFaceOrderItem == Resources.GetString(Resource.String.text_facetoface))
                    {
                        (observationOrder.Parent as View).Visibility = ViewStates.Gone;
                    }
                    else if (SelectedFaceOrderItem == Resources.GetString(Resource.String.text_facetofaceonly))
                    {
                        (observationOrder.Parent as View).Visibility = ViewStates.Visible;
                    }
                }
            }
        }

        public List<string> ObservationOrderItems
        {
            get
            {
                return observationOrderItems;
            }

            set
            {
                observationOrderItems = value;
            }
        }

        public string SelectedObservationOrderItem
        {
            get
            {
                return selectedObservationOrderItem;
            }

            set
            {
                // This follows the same acceptance rule as the face-order setter, but has no
                // visibility side effect.
                if (observationOrder.SetSpinnerSelection(ObservationOrderItems.GetConstIndex(value)))
                {
                    selectedObservationOrderItem = value;
                }
            }
        }
    }
}
