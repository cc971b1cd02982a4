/*
 * Shows a list of points passed in through the launching intent and lets the user edit or delete
 * each one from a long-press menu. The JSON parameter is read in Initialize, and InitConfig copies
 * its points into CheckPoints, which backs the list adapter. A delete goes to the data service
 * first and is recorded in deletePoints only if it succeeds. An edit starts another activity, and
 * OnActivityResult puts the returned point back at the row remembered in index. Leaving through
 * Home or Back returns the deleted points as JSON to the activity type named in the parameter.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static Brimeto.Ems.Cross.Log;
using Brimeto.Ems.Definition;

namespace App.Droid.Activities
{
    [Activity(Label = "DefinePointsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class DefinePointReviewActivity : AtomBaseActivity
    {
        ListView pointTable;

        ListViewDefinePointListAdapter pointTableAdapter;
        JobPoco jobPoco;
        
        /// <summary>
        /// Rows shown by pointTableAdapter, which holds this same list instance, so callers must
        /// call NotifyDataSetChanged after changing it. Every row is created with IsChecked false.
        /// </summary>
        public List<PointCheck> CheckPoints { get; set; } = new List<PointCheck>();

        /// <summary>
        /// Copy of every point received in the parameter; deletions and edits do not change it.
        /// </summary>
        List<PointPoco> allPoints = new List<PointPoco>();
        /// <summary>
        /// Points whose DeleteGeometry call succeeded, serialized back to the caller on exit; stays
        /// empty if nothing was deleted.
        /// </summary>
        List<PointPoco> deletePoints = new List<PointPoco>();
        /// <summary>
        /// Parameter from the launching intent: the points to review and the activity type that
        /// receives the result.
        /// </summary>
        ViewDefinePointsParam pointsParam;
        /// <summary>
        /// 索引
        /// </summary>
        int index;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DefinePointReviewActivity);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.tip_define_add_mode), PlateauService.jobService.ActiveJob);
            }

            // Assigned before the base call, so any setup hook the base runs can already read
            // pointsParam.
            pointsParam = JsonConvert.DeserializeObject<ViewDefinePointsParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (pointTable != null)
            {
                pointTable.ItemLongClick -= pointTable_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {

        }

        protected override void FindViews()
        {
            pointTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.lvPointDefineAddItems);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // Emptied before refilling so that running this setup again does not show every
                // point twice.
                CheckPoints.Clear();
                jobPoco = PlateauService.jobService.GetActiveJob();

                pointTableAdapter = new ListViewDefinePointListAdapter(this, CheckPoints);
                pointTable.Adapter = pointTableAdapter;

                // A null or empty point list leaves the table empty without touching the adapter.
                if (pointsParam.points != null && pointsParam.points.Count > 0)
                {
                    CheckPoints.AddRange(pointsParam.points.Select(t => new PointCheck { point = t, IsChecked = false }).ToList());
                    allPoints.AddRange(pointsParam.points);
                    pointTableAdapter.NotifyDataSetChanged();
                }
            }
            catch (Exception ex)
            {
                Logger<DefinePointReviewActivity>(this).Error($"{ex.ToString()}");
            }
        }

        protected override void InitViews()
        {
            pointTable.ItemLongClick += pointTable_ItemLongClick;
        }

        private void pointTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // Kept in a field because the edited point comes back later in OnActivityResult, where
            // the event position is no longer available.
            index = e.Position;
            // The two labels and the two actions are matched by position: the first label runs the
            // edit action and the second runs the delete action.
            BasePopupMethods.AlertSelect(this, new List<string>() { Resources.GetString(Resource.String.COMMON_EDIT), Resources.GetString(Resource.String.COMMON_DELETE) }, new List<Action>()
            {
                () =>
                {
                    // The request code lets OnActivityResult tell that this result comes from the
                    // edit screen.
                    AtomNavMethods.StartDefinePointActivity(this, new DefineParam
                    {
                        typeActivity = GetType(),
                        type = OperationType.Edit,
                        point = CheckPoints[e.Position].point,
                    }, AtomRequestCode.review_define_points_modify);
                },
                () =>
                {
                    //执行操作
                    var res = PlateauService.dataService.DeleteGeometry(CheckPoints[e.Position].point);
                    // If the service reports failure, an alert is shown and both the list and
                    // deletePoints stay unchanged.
                    if (res.Status.IsSuccess())
                    {
                        // Recorded before RemoveAt because both lines read the entry at
                        // e.Position.
                        deletePoints.Add(CheckPoints[e.Position].point);
                        CheckPoints.RemoveAt(e.Position);
                        pointTableAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        BasePopupMethods.AlertOK(this, Resource.String.info_point_delect_error_message);
                    }
                },
            }, this.Resources.GetString(Resource.String.COMMON_MORE), null);
        }

        private void PreviewLine(object sender, EventArgs e)
        {

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                var id = item.ItemId;
                switch (id)
                {
                    case Android.Resource.Id.Home:
                        // The result is set first and then the base handler runs, so the Home
                        // button finishes with the deleted-point list attached.
                        SetActivityResultWhenFinish();
                        break;
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception ex)
            {
                Logger<DefinePointReviewActivity>(this).Error($"{ex.ToString()}");
                return false;
            }
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                switch (keyCode)
                {
                    case Keycode.Back:
                        // Back does the same as Home: the result is set before the base key
                        // handling runs.
                        SetActivityResultWhenFinish();
                        break;
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                Logger<DefinePointReviewActivity>(this).Error($"{ex.ToString()}");
                return false;
            }
        }

        protected virtual void SetActivityResultWhenFinish()
        {
            try
            {
                // The intent always carries the whole deletePoints list, which serializes as an
                // empty JSON array when nothing was deleted.
                Intent result = new Intent(this, pointsParam.typeActivity);
                result.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(deletePoints));
                SetResult(Result.Ok, result);
            }
            catch (Exception ex)
            {
                Logger<DefinePointReviewActivity>(this).Error($"{ex.ToString()}");
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                switch (requestCode)
                {
                    case AtomRequestCode.review_define_points_modify:
                        // Only a confirmed edit replaces the stored point.
                        if (resultCode == Result.Ok)
                        {
                            // The whole point at the remembered row is replaced, and the row's
                            // IsChecked flag is kept.
                            var point = JsonConvert.DeserializeObject<PointPoco>(data.GetStringExtra(ConstValue.NavBackKey));
                            CheckPoints[index].point = point;
                            pointTableAdapter.NotifyDataSetChanged();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger<DefinePointReviewActivity>(this).Error($"{ex.ToString()}");
            }
        }
    }
}
