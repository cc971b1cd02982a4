/*
 * Traverse settings screen built on the measure-rounds settings screen, with an extra spinner for
 * the turn angle type and with the backsight option hidden. On start it reads a
 * TraverseSettingsParam from the intent, fills the spinner with two choices, and loads any stored
 * traverse settings into the inherited fields. OK copies every field back into a TraverseSettings
 * and stores it through the survey service. The OK button is disabled when the parameter's IsOn is
 * true, and the SelectedTurnAngleTypeItem setter moves the spinner together with the stored
 * selection.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "TraverseSettingsActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class TraverseSettingsActivity : MeasureRoundsSettingsActivity
    {
        private Spinner turnAngleType;
        private ArrayAdapter<string> turnAngleTypeAdapter;
        /// <summary>
        /// Backing list handed to turnAngleTypeAdapter in FindViews; InitFields fills the list and
        /// the adapter together through CollectionViewAdd.
        /// </summary>
        private List<string> turnAngleWayItems = new List<string>();
        /// <summary>
        /// Settings loaded in InitConfig; null when none come back, in which case OKHandler creates
        /// a new object.
        /// </summary>
        private Services.Utils.TraverseSettings traverseSettings;
        /// <summary>
        /// Parameter from the launching intent; its IsOn decides whether OK is enabled.
        /// </summary>
        private TraverseSettingsParam paramTraverse;

        public List<string> TurnAngleTypeItems
        {
            get
            {
                return this.turnAngleWayItems;
            }

            set
            {
                this.turnAngleWayItems = value;
            }
        }

        private string selectedTurnAngleTypeItem;

        public string SelectedTurnAngleTypeItem
        {
            get
            {
                return this.selectedTurnAngleTypeItem;
            }

            // Moves the spinner to the index of value in TurnAngleTypeItems and records value only
            // when SetSpinnerSelection returns true, so a value the spinner cannot be set to
            // leaves the previous selection in place.
            set
            {
                if (BaseViewMethods.SetSpinnerSelection(turnAngleType, BaseCollectionMethods.GetConstIndex(TurnAngleTypeItems, value)))
                {
                    this.selectedTurnAngleTypeItem = value;
                }
            }
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.TraverseSettingsLayout);
        }

        protected override void InitializeHandler()
        {
            // FindOK reads paramTraverse.IsOn, so it depends on this assignment having run first.
            this.paramTraverse = JsonConvert.DeserializeObject<TraverseSettingsParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, this.Resources.GetString(Resource.String.main_grid_traverse_title), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        {
            // Calls base first so the inherited handlers are removed too; the null check covers
            // the case where FindViews never assigned the spinner.
            base.DestroyEvents();
            if (turnAngleType != null)
            {
                turnAngleType.ItemSelected -= TurnAngleWay_ItemSelected;
            }
        }

        protected override void DestroyObjects()
        {
            base.DestroyObjects();
            BaseDisposeMethods.DisposeAdapter(this.turnAngleTypeAdapter);
        }

        protected override void FindViews()
        {
            // Calls base first so the inherited views exist, including backsightIncluded, whose
            // parent container is hidden below rather than only the checkbox itself.
            base.FindViews();
            turnAngleType = BaseViewMethods.FindViewById<Spinner>(this.viewList, this, Resource.Id.traSettings_turnAngleTypes);
            turnAngleTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerItem, this.TurnAngleTypeItems);
            turnAngleTypeAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropDownItem);
            turnAngleType.Adapter = turnAngleTypeAdapter;
            ((View)this.backsightIncluded.Parent).Visibility = ViewStates.Gone;//hide the backsight checkbox
        }

        /// <summary>
        /// Uses this layout's traSettings_ok id instead of the inherited lookup; when IsOn is true
        /// the button is disabled, so OKHandler cannot be reached through it.
        /// </summary>
        protected override void FindOK()
        {
            ok = BaseViewMethods.FindViewById<Button>(this.viewList, this, Resource.Id.traSettings_ok);
            ok.Enabled = !paramTraverse.IsOn;
        }

        protected override void InitFields()
        {
            base.InitFields();
            // Clears before refilling so a repeated call does not duplicate the two choices; the
            // first choice, clockwise from back or start point, becomes the default until
            // InitConfig applies stored settings.
            BaseCollectionMethods.CollectionViewClear(this.TurnAngleTypeItems, this.turnAngleTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(this.TurnAngleTypeItems, turnAngleTypeAdapter, this.Resources.GetString(Resource.String.turnAngles_clockwiseFromBackOrStartPoint));
            BaseCollectionMethods.CollectionViewAdd(this.TurnAngleTypeItems, turnAngleTypeAdapter, this.Resources.GetString(Resource.String.turnAngles_direction));
            this.SelectedTurnAngleTypeItem = this.TurnAngleTypeItems[0];
        }

        protected override void InitConfig()
        {
            try
            {
                // If no settings come back, the fields keep their defaults, and OKHandler creates a
                // new object from the values on screen.
                this.traverseSettings = PlateauService.surveyService.GetTraverseSettings();

                // Each stored value goes into the inherited fields as text: enum values become
                // display strings through AtomTypeParseMethods, and numbers are formatted with the
                // invariant culture, so 0.5 is written with a dot whatever the device locale.
                if (null != this.traverseSettings)
                {
                    this.SelectedFaceOrderItem = AtomTypeParseMethods.GetFaceOrderMeasureRoundsString(this.Resources, traverseSettings.MeasRoundsSettings.FaceOrder);
                    this.SelectedObservationOrderItem = AtomTypeParseMethods.GetObervationOrderString(this.Resources, traverseSettings.MeasRoundsSettings.ObervationOrder);
                    this.numberOfRounds.RangeText = this.traverseSettings.MeasRoundsSettings.NumberOfRounds.ToString(CultureInfo.InvariantCulture);
                    this.twoC.AngleText = this.traverseSettings.MeasRoundsSettings.Twoc.ToString(CultureInfo.InvariantCulture);
                    this.twoCDiscrepancy.AngleText = this.traverseSettings.MeasRoundsSettings.TwoCDiscrepancy.ToString(CultureInfo.InvariantCulture);
                    this.angleOffsetBetweenRounds.AngleText = this.traverseSettings.MeasRoundsSettings.AngleOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                    this.DistanceOffsetInRound.DistanceText = this.traverseSettings.MeasRoundsSettings.SDOffsetInRounds.ToString(CultureInfo.InvariantCulture);
                    this.DistanceOffsetBetweenRounds.DistanceText = this.traverseSettings.MeasRoundsSettings.SDOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                    this.SelectedTurnAngleTypeItem = AtomTypeParseMethods.GetTurnAngleString(this.Resources, this.traverseSettings.TurnAngleType);
                }
            }
            catch (System.Exception e)
            {
                // A failure while loading is logged, and the fields already assigned before it
                // keep their new values.
                this.Logger().Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            base.InitViews();
            turnAngleType.ItemSelected += TurnAngleWay_ItemSelected;
        }

        private void TurnAngleWay_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // When the spinner's Tag differs from the new position, the choice goes through
                // SelectedTurnAngleTypeItem, which moves the spinner and records the string;
                // errors are logged.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    this.SelectedTurnAngleTypeItem = this.TurnAngleTypeItems[e.Position];
                }
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void OKHandler()
        {
            // Creates settings only when none were loaded; after that every field below is
            // overwritten from the screen.
            if (traverseSettings == null)
            {
                traverseSettings = new Services.Utils.TraverseSettings();
            }

            traverseSettings.MeasRoundsSettings.FaceOrder = AtomTypeParseMethods.GetFaceOrderMeasureRoundsType(this.Resources, this.SelectedFaceOrderItem);
            traverseSettings.MeasRoundsSettings.ObervationOrder = AtomTypeParseMethods.GetObervationOrderType(this.Resources, this.SelectedObservationOrderItem);
            traverseSettings.MeasRoundsSettings.NumberOfRounds = Services.Utils.ValueParseMethods.IntParse(this.numberOfRounds.RangeText);
            // Set to true whatever the hidden backsight checkbox holds.
            traverseSettings.MeasRoundsSettings.BacksightIncluded = true;
            traverseSettings.MeasRoundsSettings.Twoc = Services.Utils.ValueParseMethods.DoubleParse(this.twoC.AngleText);
            traverseSettings.MeasRoundsSettings.TwoCDiscrepancy = Services.Utils.ValueParseMethods.DoubleParse(this.twoCDiscrepancy.AngleText);
            traverseSettings.MeasRoundsSettings.AngleOffsetBetweenRounds = Services.Utils.ValueParseMethods.DoubleParse(this.angleOffsetBetweenRounds.AngleText);
            traverseSettings.MeasRoundsSettings.SDOffsetInRounds = Services.Utils.ValueParseMethods.DoubleParse(this.DistanceOffsetInRound.DistanceText);
            traverseSettings.MeasRoundsSettings.SDOffsetBetweenRounds = Services.Utils.ValueParseMethods.DoubleParse(this.DistanceOffsetBetweenRounds.DistanceText);
            traverseSettings.TurnAngleType = AtomTypeParseMethods.GetTurnAngleType(this.Resources, this.SelectedTurnAngleTypeItem);

            // Reached only if every assignment above succeeds; if one throws, the service is not
            // updated, although the object may already hold some of the new values.
            PlateauService.surveyService.SetTraverseSettings(traverseSettings);
        }
    }
}
