/*
 * Edits the optical survey settings: the face order and, for stakeout, the stakeout perspective.
 * FindViews binds two spinners to label lists, and InitFields fills the lists and selects the
 * first entries. InitConfig replaces those defaults with labels derived from stored settings when
 * the survey service has any. The spinner handlers store user choices through the Selected
 * properties. OK maps the labels back to typed values, saves them through the survey service and
 * closes with Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait only. Listing keyboard, orientation and screen-size changes in ConfigurationChanges
    /// stops Android from recreating the activity on those changes.
    /// </summary>
    [Activity(Label = "OpticalSurveySettingsActivity", Icon = "@drawable/ic_action_atom",
    ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OpticalSurveySettingsActivity : AtomBaseActivity
    {
        private Spinner faceOrder;
        private Spinner stakeoutPerspective;
        private Button ok;

        private ArrayAdapter<string> faceOrderAdapter;
        private ArrayAdapter<string> stakeoutPerspectiveAdapter;

        private List<string> faceOrderItems = new List<string>();
        private List<string> stakeoutPerspectiveItems = new List<string>();
        /// <summary>
        /// Stays null until InitConfig loads stored settings. Ok_Click reuses this object, so any
        /// member not set here keeps its loaded value.
        /// </summary>
        private Services.Utils.OpticalSurveySettings opticalSurveySettings;
        /// <summary>
        /// Navigation parameter from the intent. Only isStakeout is read, in FindViews.
        /// </summary>
        private OpticalSurveySettingsParam param;

        private string selectedFaceOrderItem;
        private string selectedStakeoutPerspectiveItem;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.survey_optical_settings);
        }

        protected override void Initialize()
        {
            // FindViews reads param.isStakeout, so the parameter is loaded here ahead of
            // base.Initialize. A missing extra makes DeserializeObject throw on a null string.
            param = JsonConvert.DeserializeObject<OpticalSurveySettingsParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.menu_opticalsurveysettings), PlateauService.jobService.ActiveJob);
            }
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(faceOrderAdapter);
        }

        protected override void FindViews()
        {
            faceOrder = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.survey_optical_settings_spinner_order);
            // The adapters wrap lists that stay empty until InitFields fills them through the same
            // adapters.
            faceOrderAdapter = new ArrayAdapter<string>(this, Resource.Layout.spin_center_view, FaceOrderItems);
            faceOrderAdapter.SetDropDownViewResource(Resource.Layout.spin_dropdown_center_view);
            faceOrder.Adapter = faceOrderAdapter;

            stakeoutPerspective = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.survey_optical_settings_spinner_stakeoutperspective);
            stakeoutPerspectiveAdapter = new ArrayAdapter<string>(this, Resource.Layout.spin_center_view, StakeoutPerspectiveItems);
            stakeoutPerspectiveAdapter.SetDropDownViewResource(Resource.Layout.spin_dropdown_center_view);
            stakeoutPerspective.Adapter = stakeoutPerspectiveAdapter;

            // Outside stakeout, the row containing the perspective spinner is hidden. The spinner
            // still holds a selection, and Ok_Click saves it with the rest.
            if(!param.isStakeout)
            {
                (stakeoutPerspective.Parent as View).Visibility = ViewStates.Gone;
            }

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.outter_button_ok);
        }

        protected override void InitFields()
        {
            // Clearing first keeps the list from doubling if InitFields runs again.
            BaseCollectionMethods.CollectionViewClear<string>(FaceOrderItems, faceOrderAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(FaceOrderItems, faceOrderAdapter, Resources.GetString(Resource.String.text_faceonly));
            BaseCollectionMethods.CollectionViewAdd<string>(FaceOrderItems, faceOrderAdapter, Resources.GetString(Resource.String.text_facetoface));
            // Only face only and face to face are offered here. Setting through the property also
            // moves the spinner to the first entry.
            SelectedFaceOrderItem = FaceOrderItems[0];

            BaseCollectionMethods.CollectionViewClear<string>(StakeoutPerspectiveItems, stakeoutPerspectiveAdapter);
            BaseCollectionMethods.CollectionViewAdd<string>(StakeoutPerspectiveItems, stakeoutPerspectiveAdapter, Resources.GetString(Resource.String.text_operator));
            BaseCollectionMethods.CollectionViewAdd<string>(StakeoutPerspectiveItems, stakeoutPerspectiveAdapter, Resources.GetString(Resource.String.text_target));
            // Operator is the default perspective until InitConfig or the user changes it.
            SelectedStakeoutPerspectiveItem = StakeoutPerspectiveItems[0];
        }

        /// <summary>
        /// If nothing is stored, opticalSurveySettings stays null. Ok_Click then creates new settings
        /// before saving them.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                if (opticalSurveySettings != null)
                {
                    // Stored values become localized labels. If the spinner rejects a label, the
                    // InitFields default stays in place.
                    SelectedFaceOrderItem = AtomTypeParseMethods.GetFaceOrderSurveyString(Resources, opticalSurveySettings.FaceOrder);
                    SelectedStakeoutPerspectiveItem = AtomTypeParseMethods.GetStakeoutPerspectiveString(Resources, opticalSurveySettings.StakeoutPerspective);
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and the screen keeps its defaults.
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            faceOrder.ItemSelected += FaceOrder_ItemSelected;
            stakeoutPerspective.ItemSelected += StakeoutPerspective_ItemSelected;
            ok.Click += Ok_Click;
        }

        void StakeoutPerspective_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // after invoked by setSpinnerSelection
                if ((sender as Spinner).Tag == null || ((int)(sender as Spinner).Tag != e.Position))
                {
                    // A null tag, or a tag that differs from the reported position, marks the
                    // change as a user choice, so the label at that position is stored.
                    SelectedStakeoutPerspectiveItem = StakeoutPerspectiveItems[e.Position];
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
                    // Uses the same tag test as the perspective handler before storing the
                    // face-order label.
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
                if (opticalSurveySettings == null)
                {
                    opticalSurveySettings = new Services.Utils.OpticalSurveySettings();
                }
                // Labels are mapped back to typed values by AtomTypeParseMethods, which reverses
                // the lookup done in InitConfig.
                opticalSurveySettings.FaceOrder = AtomTypeParseMethods.GetFaceOrderSurveyType(Resources, SelectedFaceOrderItem);
                opticalSurveySettings.StakeoutPerspective = AtomTypeParseMethods.GetStakeoutPerspectiveType(Resources, SelectedStakeoutPerspectiveItem);

                // The settings are persisted before the result is set. If any step throws, the
                // error is logged and the activity stays open with no result.
                PlateauService.surveyService.SetOpticalSurveySettings(opticalSurveySettings);

                SetResult(Result.Ok);
                Close();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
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
                // The label is stored only when SetSpinnerSelection accepts its index in
                // FaceOrderItems, so the field tracks a label the spinner actually took.
                if (faceOrder.SetSpinnerSelection(FaceOrderItems.GetConstIndex(value)))
                {
                    selectedFaceOrderItem = value;
                }
            }
        }

        public List<string> StakeoutPerspectiveItems
        {
            get
            {
                return stakeoutPerspectiveItems;
            }

            set
            {
                stakeoutPerspectiveItems = value;
            }
        }

        public string SelectedStakeoutPerspectiveItem
        {
            get
            {
                return selectedStakeoutPerspectiveItem;
            }

            set
            {
                // This follows the same rule as the face-order setter: a rejected label leaves the
                // previous perspective in place.
                if (stakeoutPerspective.SetSpinnerSelection(StakeoutPerspectiveItems.GetConstIndex(value)))
                {
                    selectedStakeoutPerspectiveItem = value;
                }
            }
        }
    }
}
