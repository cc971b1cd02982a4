/*
 * Shows the job's points in a hosted points fragment, lets the user search them by name or filter
 * them by source, flag and solution type, and returns either a chosen point or a stakeout index to
 * the calling activity. Initialize reads a JSON ViewPointsParam from the NavToKey extra, and its
 * typeActivity becomes the target of both result intents. The filter panel is added over the same
 * Content container as the points list. Its Ok and Cancel events remove it, and Ok also copies the
 * chosen filters into the points fragment and refreshes the list. While the panel is open, the
 * first action bar view is hidden. The Back key first leaves multiple-selection mode before normal
 * back handling.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Java.Lang;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Path = System.IO.Path;
using Environment = Android.OS.Environment;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Droid.Fragments;
using Newtonsoft.Json;
using App.Services.Poco;
using App.Droid.Adapters;
using App.Services.Utils;
using App.Droid.CustomViews;
using Brimeto.Ssi.Components.Controller;

namespace App.Droid.Activities
{
    [Activity(Label = "SurveyPointListActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.LayoutDirection))]
    public class DataPointsActivity : AtomFragmentBaseActivity
    {
        /// <summary>
        /// Created and subscribed in GetFragment. DestroyEvents detaches the same two handlers
        /// before the fragment is disposed.
        /// </summary>
        private DataPointsFragment dataPointsFragment = null;
        /// <summary>
        /// Read in Initialize from the NavToKey extra. Both selection handlers use its
        /// typeActivity, so it must be set before any point can be chosen.
        /// </summary>
        private ViewPointsParam pointsParam;
        /// <summary>
        /// Created on the first filter tap and then reused, so its Ok and Cancel handlers are
        /// subscribed only once however often the panel is opened.
        /// </summary>
        private PointFilterFragment pointFilterFragment = null;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The points list is placed in Resource.Id.Content, the same container that
            // FilterPoints later adds the filter panel to.
            LoadFragment(bundle, Resource.Id.Content, this.Intent);
        }
        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DataPointsLayout);
        }
        protected override void Initialize()
        {
            if (this.ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.DataPointsActivityActionBarTitle), PlateauService.jobService.ActiveJob);
                // The order of this list decides the order of the returned action views. The
                // filter code hides and restores entry 0 of actionViewList.
                actions = new List<CustomViewAction>{
                    new CustomViewAction(Resource.Id.list_search, (sender, e) => SearchPoint(sender, e)),
                    new CustomViewAction(Resource.Id.list_layers, (sender, e) => FilterPoints(sender, e))
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, this.ActionBar, Resource.Layout.ViewMapToolbar, actions);
            }
            // The caller must supply a JSON-serialized ViewPointsParam under NavToKey.
            pointsParam = JsonConvert.DeserializeObject<ViewPointsParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }
        protected override void DestroyEvents()
        {
            if (dataPointsFragment != null)
            {
                dataPointsFragment.OnSelectPoint -= dataPointsFragment_OnSelectPoint;
                dataPointsFragment.OnStakeoutSelectPointIndex -= dataPointsFragment_OnStakeoutSelectPointIndex;
            }
            // Runs after the handlers are removed, so a disposed fragment cannot raise a selection
            // into this activity.
            BaseDisposeMethods.DisposeFragment(dataPointsFragment as Fragment);
        }
        protected override void DestroyObjects()
        {

        }
        protected override Fragment GetFragment()
        {
            dataPointsFragment = new DataPointsFragment();
            dataPointsFragment.OnSelectPoint += dataPointsFragment_OnSelectPoint;
            dataPointsFragment.OnStakeoutSelectPointIndex += dataPointsFragment_OnStakeoutSelectPointIndex;

            return dataPointsFragment;
        }

        private void dataPointsFragment_OnSelectPoint(PointPoco point)
        {
            // The point goes back as a JSON string under NavBackKey with Result.Ok, and then the
            // activity closes so the caller gets the result.
            Intent intent = new Intent(this, pointsParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(point));
            this.SetResult(Result.Ok, intent);
            Close();
        }

        private void dataPointsFragment_OnStakeoutSelectPointIndex(int index)
        {
            // Same return path as a point selection, but the payload is the index serialized as
            // JSON. For example, index 3 is sent as the string "3".
            Intent intent = new Intent(this, pointsParam.typeActivity);
            intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(index));
            this.SetResult(Result.Ok, intent);
            Close();
        }

        #region Handle Events
        private void PreviewLine(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Shows a popup with a single name field. The accept callback returns false when the
        /// validator reports an empty or whitespace-only entry. It returns true after the text has
        /// been handed to the fragment's search, and also after a logged exception.
        /// </summary>
        private void SearchPoint(object sender, EventArgs e)
        {
            try
            {
                LinearLayout nameLayout = (LinearLayout)this.LayoutInflater.Inflate(Resource.Layout.BasePopupName, null);

                TextView pointName = nameLayout.FindViewById<TextView>(Resource.Id.popupTxtName);
                EditText pointNameVaue = nameLayout.FindViewById<EditText>(Resource.Id.popupTxtNameValue);


                BasePopupMethods.AlertCustomView(this, Resource.String.DataPointActivity_Search_Title, nameLayout, () =>
                {
                    try
                    {
                        // The keyboard is hidden before validation, so it is gone whichever way
                        // the check turns out.
                        BaseMiscMethods.HideKeyboard(this, nameLayout.WindowToken);
                        if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, pointNameVaue.Text, Resource.String.DataPointActivity_Search_Wrong) == true)
                        {
                            return false;
                        }

                        dataPointsFragment.SearchPoint(pointNameVaue.Text);
                        return true;
                    }
                    catch (System.Exception ae)
                    {
                        this.Logger().Error(ae.ToString());
                        return true;
                    }

                }, null, 0, (sc, ec) =>
                {
                    // The dismiss callback disposes the inflated layout and both child views, once
                    // the popup closes.
                    BaseDisposeMethods.DisposeView(nameLayout);
                    BaseDisposeMethods.DisposeView(pointName);
                    BaseDisposeMethods.DisposeView(pointNameVaue);
                });
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void FilterPoints(object sender, EventArgs e)
        {
            // Lazy creation keeps a single panel instance, so the event subscriptions below are
            // not duplicated.
            if (pointFilterFragment == null)
            {
                pointFilterFragment = new PointFilterFragment();
                pointFilterFragment.OnCancel += pointFilterFragment_OnCancel;
                pointFilterFragment.OnOk += pointFilterFragment_OnOk;
            }
            // On every open the current filter values are copied from the points fragment, so the
            // panel starts from the active filter and not from its last edited state.
            pointFilterFragment.flag = dataPointsFragment.FilterFlag;
            pointFilterFragment.sourceType = dataPointsFragment.FilterSource;
            pointFilterFragment.solutionType = dataPointsFragment.FilterSolutionType;

            // Guards against adding the same fragment twice if the filter action is tapped while
            // the panel is already shown.
            if (!pointFilterFragment.IsAdded)
            {
                FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                ft.Add(Resource.Id.Content, pointFilterFragment);
                ft.Commit();
            }

            if (actionViewList != null && actionViewList.Count > 0)
            {
                // Hidden while the panel is open and made visible again in RemoveFilterFragment.
                actionViewList[0].Visibility = ViewStates.Gone;
            }

        }
        private void pointFilterFragment_OnCancel()
        {
            RemoveFilterFragment();
        }

        private void pointFilterFragment_OnOk(FeatureSourceType sourceType, FeatureFlag flag, SolutionType solutionType)
        {
            // The panel is removed first. Then the new filter is stored in the points fragment and
            // applied by RefreshDataPointList.
            RemoveFilterFragment();
            dataPointsFragment.FilterFlag = flag;
            dataPointsFragment.FilterSource = sourceType;
            dataPointsFragment.FilterSolutionType = solutionType;

            dataPointsFragment.RefreshDataPointList();
            // The select-all box is cleared because the refreshed list may hold different points
            // from the ones it covered.
            dataPointsFragment.selectAllCheck.Checked = false;
        }

        /// <summary>
        /// Shared by Ok and Cancel. It removes the panel and shows action view 0 again, reversing
        /// what FilterPoints hid.
        /// </summary>
        private void RemoveFilterFragment()
        {
            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
            ft.Remove(pointFilterFragment);
            ft.Commit();

            if (actionViewList != null && actionViewList.Count > 0)
            {
                actionViewList[0].Visibility = ViewStates.Visible;
            }
        }

        #endregion

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // In multiple-selection mode, Back returns the fragment to single selection and
                // consumes the key instead of leaving the activity. Any exception is logged and
                // the key is reported as not handled.
                if (keyCode == Keycode.Back && dataPointsFragment.isMultiple)
                {
                    dataPointsFragment.BackToSingle();
                    return true;
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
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
