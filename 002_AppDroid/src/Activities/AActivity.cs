/*
 * Android screen that loads the activity_a layout and, when an action bar exists, sets its title
 * and a custom header with one filter action. It reads a JSON navigation parameter from the
 * launching intent before calling the base initialization. The filter handler and the lifecycle
 * hooks are empty.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json;
using System;

namespace App.Droid.Activities
{
    [Activity(Label = "AActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class AActivity : AtomBaseActivity
    {
        private Utils.ViewPointsParam param;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_a);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                Methods.AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.str_Image), Utils.PlateauService.jobService.ActiveJob ?? null);

                // Each CustomViewAction pairs a header view id with its click handler;
                // setActionBarCustomView builds the header from this list.
                actions = new System.Collections.Generic.List<Utils.CustomViewAction>()
                {
                    new Utils.CustomViewAction(Resource.Id.filter_Points, FilterPoints),
                };

                actionViewList = Methods.BaseActionBarMethods.
                                 setActionBarCustomView(this, ActionBar, Resource.Layout.actionbar_header, actions);
            }
            // The intent extra stored under NavToKey is deserialized into param before
            // base.Initialize runs.
            param = JsonConvert.DeserializeObject<Utils.ViewPointsParam>(Intent.GetStringExtra(Utils.ConstValue.NavToKey));

            base.Initialize();
        }

        private void FilterPoints(object sender, EventArgs e) { }

        protected override void DestroyEvents()
        {
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {

        }

        protected override void InitViews()
        {
        }
    }
}
