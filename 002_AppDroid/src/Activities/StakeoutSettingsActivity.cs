/*
 * Lets the user choose a stakeout guide type, points or line, from a spinner and returns the
 * choice to the calling activity. The class overrides the hooks of AtomBaseActivity. Initialize
 * reads the navigation parameter. FindViews binds the spinner to GuideTypeItems through an
 * adapter. InitFields fills the two localized labels, InitConfig preselects the type stored in the
 * stakeout service, and InitViews attaches the handlers. Pressing OK saves the chosen type in the
 * service, serializes it into a result intent and closes the activity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Widget;
using Android.OS;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;

using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;

using static App.Services.Utils.StakeoutGuideType;

namespace App.Droid.Activities
{
    [Activity(Label = "StakeoutSettingsActivity"
        , Icon = "@drawable/ic_action_atom"
        , ScreenOrientation = ScreenOrientation.Landscape
        , ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class StakeoutSettingsActivity : AtomBaseActivity
    {
        /// <see cref="StakeoutGuideType"/>
        private List<string> guideTypeItems = new List<string>();
        /// <see cref="StakeoutGuideType"/>
        public List<string> GuideTypeItems { get => guideTypeItems; set => guideTypeItems = value; }
        private Spinner guideType;
        private ArrayAdapter<string> guideTypeAdapter;
        private Button ok;

        private string selectedGuideTypeItem;
        /// <summary>
        /// The setter records the value only when SetSpinnerSelection returns true for the label's
        /// index in GuideTypeItems, so the field follows what the spinner shows. It dereferences
        /// the guideType spinner, so it must not be assigned before FindViews has set that field.
        /// </summary>
        public string SelectedGuideTypeItem
        {
            get => selectedGuideTypeItem;
            set
            {
                if (guideType.SetSpinnerSelection(GuideTypeItems.GetConstIndex(value)))
                    selectedGuideTypeItem = value;
            }
        }

        private ActivityNavParam param;
        
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.AtomGuideType);
        }

        protected override void Initialize()
        {
            // The navigation parameter arrives as JSON under ConstValue.NavToKey and is read
            // before base.Initialize. Its typeActivity later becomes the target class of the
            // result intent in ok_Click.
            param = JsonConvert.DeserializeObject<ActivityNavParam>(Intent.GetStringExtra(ConstValue.NavToKey));
           
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();

            if(ActionBar != null)
                ActionBar.SetTitle(Resources.GetString(Resource.String.stakeout_guide_type), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents()
        {
            if (guideType != null)
                guideType.ItemSelected -= guideType_ItemSelected;
            if (ok != null)
                ok.Click -= ok_Click;

        }

        protected override void DestroyObjects()
        {
            guideTypeAdapter.DisposeAdapter();
        }

        protected override void FindViews()
        {
            try
            {
                guideType = viewList.FindViewById<Spinner>(this, Resource.Id.stakeout_guideType);
                // The adapter wraps the GuideTypeItems list itself. InitFields therefore adds
                // labels through CollectionViewAdd with this adapter, so the list and the spinner
                // stay in step.
                guideTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.spinnerList_textview, GuideTypeItems);
                guideTypeAdapter.SetDropDownViewResource(Resource.Layout.spinnerList_dropdown);
                guideType.Adapter = guideTypeAdapter;

                ok = viewList.FindViewById<Button>(this, Resource.Id.stakeout_Setting_Ok);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void InitFields()
        {
            // Clearing first keeps repeated calls from duplicating entries. After the two
            // additions, points sits at position 0 and line at position 1.
            GuideTypeItems.CollectionViewClear(guideTypeAdapter);

            GuideTypeItems.CollectionViewAdd(guideTypeAdapter, Resources.GetString(Resource.String.stakeout_guide_type_points));
            GuideTypeItems.CollectionViewAdd(guideTypeAdapter, Resources.GetString(Resource.String.stakeout_guide_type_line));
        }

        protected override void InitConfig()
        {
            // This local variable shadows the spinner field of the same name. If the stored type
            // is neither line nor points, nothing is preselected.
            var guideType = PlateauService.stakeoutService.GetGuideType();
            if (guideType == line)
            {
                SelectedGuideTypeItem = Resources.GetString(Resource.String.stakeout_guide_type_line);
            }
            else if (guideType == points)
            {
                SelectedGuideTypeItem = Resources.GetString(Resource.String.stakeout_guide_type_points);
            }
        }

        protected override void InitViews()
        {
            guideType.ItemSelected += guideType_ItemSelected;
            ok.Click += ok_Click;
        }

        private void guideType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // When the spinner's Tag is set, it is read as an int position, and an event for
                // that same position is ignored. For example, with Tag 1, selecting position 0
                // sets the property to the points label, while selecting position 1 changes
                // nothing.
                if ((sender as Spinner).Tag == null || (int)(sender as Spinner).Tag != e.Position)
                    SelectedGuideTypeItem = GuideTypeItems[e.Position];
            }
            catch(Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Line is the fallback when the selected label matches neither resource string,
                // for example when nothing has been selected yet.
                StakeoutGuideType guideType = line;
                if (SelectedGuideTypeItem == Resources.GetString(Resource.String.stakeout_guide_type_line))
                {
                    guideType = line;
                }
                else if (SelectedGuideTypeItem == Resources.GetString(Resource.String.stakeout_guide_type_points))
                {
                    guideType = points;
                }
                PlateauService.stakeoutService.SetGuideType(guideType);

                Intent intent = new Intent(this, param.typeActivity);
                // The chosen enum is returned as JSON under ConstValue.NavBackKey, paired with
                // Result.Ok, so the caller can read it from its activity result.
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(guideType));

                SetResult(Result.Ok, intent);
                Close();
            }
            catch(Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
    }
}
