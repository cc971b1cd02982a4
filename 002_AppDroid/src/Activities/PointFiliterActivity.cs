/*
 * Hosts a PointFilterFragment that edits a point filter made of a feature source type, a feature
 * flag and a solution type, and returns the result to the caller. The incoming PointParam is read
 * from NavToKey JSON, and GetFragment uses its values to seed the fragment. Confirming replaces
 * pointParam with the fragment's choices and finishes with Result.Ok. Cancelling or closing
 * finishes with Result.Canceled and sends back the original parameters unchanged.
 */
using Android.App;
using Android.Content.PM;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Services.Poco;
using System;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Android.OS;
using App.Droid.Utils;
using Android.Content;
using Brimeto.Ems.Definition;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
	[Activity(Label = "PointFiliterActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation =  ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
	public class PointFiliterActivity : AtomFragmentBaseActivity
	{
        private PointParam pointParam;
        private PointFilterFragment pointFilterFragment;

		protected override void OnCreate(Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);
            // Loads the hosted fragment into the container layout.
            LoadFragment(savedInstanceState, Resource.Id.container, Intent, false);
        }

        protected override void SetContentView()
		{
			SetContentView(Resource.Layout.Fragment_Content);
		}

		protected override void Initialize()
		{
			if (ActionBar != null)
			{
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.SystemSettingFilterFilter), PlateauService.jobService.ActiveJob);
			}
            // Read before base.Initialize because GetFragment copies these fields into the
            // fragment.
            pointParam = JsonConvert.DeserializeObject<PointParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

		protected override void DestroyEvents()
		{
		}

		protected override void DestroyObjects()
		{
            BaseDisposeMethods.DisposeFragment(pointFilterFragment);
        }

        protected override Fragment GetFragment()
        {
            pointFilterFragment = new PointFilterFragment();
            // Both handlers end the activity through Exit, so the fragment decides when this
            // screen closes.
            pointFilterFragment.OnCancel += pointFilterFragment_OnCancel;
            pointFilterFragment.OnOk += pointFilterFragment_OnOk;
            pointFilterFragment.flag = pointParam.flag;
            pointFilterFragment.sourceType = pointParam.sourceType;
            pointFilterFragment.solutionType = pointParam.solutionType;
            return pointFilterFragment;
        }

        private void pointFilterFragment_OnCancel()
        {
            Exit(Result.Canceled);
        }

        private void pointFilterFragment_OnOk(FeatureSourceType sourceType, FeatureFlag flag, SolutionType solutionType)
        {
            // A fresh object is returned that holds only the three values chosen in the fragment.
            pointParam = new PointParam();
            pointParam.flag = flag;
            pointParam.sourceType = sourceType;
            pointParam.solutionType = solutionType;
            Exit(Result.Ok);
        }

        public override void Close()
        {
            // Sets the cancelled result and finishes the activity before the base close runs.
            Exit(Result.Canceled);
            base.Close();
        }

        private void Exit(Result ret)
        {
            Intent intent = new Intent();
            // The current pointParam is always attached, so a cancelled result still carries the
            // filter values exactly as they came in.
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(pointParam));
            SetResult(ret, intent);
            Finish();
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
