/*
 * Shows the points already measured in one traverse of the active job and lets the user add a
 * point, re-measure or delete one, or end the traverse. Initialize reads the navigation parameter,
 * and InitConfig finds the traverse with that name in the job's traverse list, fills the header
 * fields and binds the points list. Every path that leaves the screen (measure, re-measure, end,
 * Home, Back) first calls SaveTraverse, which writes traversePoco back into traverseList and
 * persists it through the job service. Measuring and re-measuring hand the traverse to
 * TraverseActivity as JSON; ending opens TraverseResultActivity for a result and closes this
 * screen if the result asks to save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using BaseViewMethods = App.Droid.Methods.BaseViewMethods;

namespace App.Droid.Activities
{
    /// <summary>
    /// Because the listed configuration changes are declared handled and the screen is locked to
    /// portrait, Android does not recreate the activity on rotation or keyboard changes, so the
    /// loaded traverse and adapter survive them.
    /// </summary>
    [Activity(Label = "TraversePointsActivity", Icon = "@drawable/ic_action_atom", 
        ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.LayoutDirection | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, 
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class 
        TraversePointsActivity : AtomBaseActivity
    {
        private TextView traverseName;
        private TextView traverseType;
        private TextView startPointName;
        private TextView startPointBacksightName;
        private TextView endPointName;
        private TextView endPointForesightName;
        private ListView points;
        private Button endTraverse;
        private Button measure;
        private ListViewTraversePointsAdapter traversePointsAdapter;
        private JobPoco jobPoco;
        /// <summary>
        /// Navigation parameter from the launching screen; only the name of its poco is used, to
        /// pick the matching traverse from the job.
        /// </summary>
        private ActivityNavParam param;

        /// <summary>
        /// The traverse being edited; every edit on this screen changes its Points list, and
        /// SaveTraverse persists it.
        /// </summary>
        private TraversePoco traversePoco;
        /// <summary>
        /// Traverses of the active job, loaded in InitConfig; SaveTraverse searches it by name to
        /// find the entry to replace.
        /// </summary>
        private List<TraversePoco> traverseList;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.TraversePoints);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar,  Resources.GetString(Resource.String.traverse_points), PlateauService.jobService.ActiveJob);
            }

            // param is read before base.Initialize runs, because InitConfig uses param.poco.Name
            // to pick the traverse.
            param = JsonConvert.DeserializeObject<ActivityNavParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (measure != null)
                measure.Click -= surveyMeasure_Click;
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(traversePointsAdapter);
        }

        protected override void FindViews()
        {
            traverseName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_name);
            traverseType = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_type);
            startPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_start_point);
            startPointBacksightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_backsight);
            endPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_end_point);
            endPointForesightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.txt_foresight);
            points = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.listView_points);
            endTraverse = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_end);
            measure = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.btn_measure);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // 判断任务是否为空
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    // The list order follows the descending/ascending data-order setting; it does
                    // not affect which traverse is picked below, only where SaveTraverse finds it.
                    traverseList = PlateauService.jobService.ListTraverses(jobPoco, AtomMiscMethods.IsDataOrderDesending()).ToList();
                    // Takes the first traverse whose name equals the passed one; if none matches,
                    // ElementAt throws and the catch below only logs it, leaving the fields empty.
                    traversePoco = traverseList.Where(x => x.Name == param.poco.Name).ElementAt(0);

                    traverseName.Text = traversePoco.Name;
                    traverseType.Text = AtomTypeParseMethods.GetTraverseTypeString(Resources, traversePoco.TraverseType);

                    if (traversePoco.StartPoint != null)
                    {
                        startPointName.Text = traversePoco.StartPoint.Name;
                    }

                    if (traversePoco.StartPointBacksight != null)
                    {
                        startPointBacksightName.Text = traversePoco.StartPointBacksight.Name;
                    }

                    if (traversePoco.EndPoint != null)
                    {
                        endPointName.Text = traversePoco.EndPoint.Name;
                    }

                    if (traversePoco.EndPointForesight != null)
                    {
                        endPointForesightName.Text = traversePoco.EndPointForesight.Name;
                    }

                    // 闭合导线 不需要终点信息: only the connecting traverse has one, as TraverseNewActivity asks it
                    if (traversePoco.TraverseType != TraverseType.Connecting)
                    {
                        ((View)endPointName.Parent).Visibility = ViewStates.Gone;
                        ((View)endPointForesightName.Parent).Visibility = ViewStates.Gone;
                    }

                    // 布局
                    traversePointsAdapter = new ListViewTraversePointsAdapter(this, traversePoco.Points, traversePoco.TurnAngleType);
                    // Move and Delete change traversePoco.Points directly and then call
                    // NotifyDataSetChanged on this adapter to redraw the list.
                    points.Adapter = traversePointsAdapter;

                    // 记录任务（以便之后切换）
                    jobPoco.LastTraverse = traversePoco;
                    // Storing the traverse as the job's LastTraverse and saving the job records
                    // which traverse was opened last.
                    PlateauService.jobService.Save(jobPoco);
                }
                else
                {
                    //没有选择任务
                    BasePopupMethods.AlertOK(this, Resource.String.active_task_needed);
                }
            }
            catch (Exception e)
            {
                Log.Logger<TraversePointsActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            points.ItemLongClick += Points_ItemLongClick;
            measure.Click += surveyMeasure_Click;
            endTraverse.Click += EndTraverse_Click;
        }

        private void Points_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // itemLst and actionLst are parallel: the label at position i in the popup runs the
            // action at position i, so they must be added in the same order.
            List<string> itemLst = new List<string>();
            itemLst.Add(Resources.GetString(Resource.String.remeasure));

            List<Action> actionLst = new List<Action>();
            actionLst.Add(() => { this.Remeasure(e.Position); });
            // Delete is offered only for the last point: with 5 points (positions 0 to 4) only
            // position 4 passes 4 >= 5 - 1, while re-measure is offered for every row.
            if (e.Position >= traversePoco.Points.Count - 1)
            {
                itemLst.Add(Resources.GetString(Resource.String.delete));
                actionLst.Add(() => { this.Delete(e.Position); });
            }
            BasePopupMethods.AlertSelect(this, itemLst, actionLst, 
                Resources.GetString(Resource.String.act_traverse_item_settings), null);
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="offset">偏移量</param>
        private void Move(int index, int offset)
        {
            // A negative index or a zero offset is rejected with the list-limit alert and nothing
            // changes.
            if (index < 0 || offset == 0)
            {
                BasePopupMethods.AlertOK(this, Resource.String.list_exceed_limit);
                return;
            }
            // Insertion happens before removal, so the list briefly holds the same point twice;
            // the removal index comes from its own helper because an insert ahead of the original
            // shifts the original's position.
            traversePoco.Points.Insert(AtomMiscMethods.GetInsertIndex(traversePoco.Points.Count, index, offset), traversePoco.Points[index]);
            traversePoco.Points.RemoveAt(AtomMiscMethods.GetRemoveIndex(index, offset));
            traversePointsAdapter.NotifyDataSetChanged();

            SaveTraverse();
        }

        /// <summary>
        /// 返回重测
        /// </summary>
        /// <param name="index"></param>
        private void Remeasure(int index)
        {
            // Saving first makes the stored traverse match what is serialized and passed to
            // TraverseActivity.
            SaveTraverse();
            Intent intent = new Intent(this, typeof(TraverseActivity));
            // index is the position of the long-clicked row, telling TraverseActivity which
            // existing point to measure again; typeActivity records this screen as the caller.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new TraverseParam()
            {
                poco = traversePoco, index = index,
                typeActivity = GetType()
            }));
            // ClearTop with SingleTop reuses an existing TraverseActivity in the back stack
            // instead of stacking a new one, and this screen closes right after.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
            Close();
        }

        /// <summary>
        /// 删除导线的某个点
        /// </summary>
        /// <param name="index"></param>
        private void Delete(int index)
        {
            // The point is removed only inside the confirm callback, so cancelling the dialog
            // leaves the list unchanged.
            BasePopupMethods.AlertConfirm(this, Resource.String.delete_attention, Resource.String.delete_confirm, () =>
            {
                // Saving follows the removal so the persisted traverse no longer holds the deleted
                // point.
                traversePoco.Points.RemoveAt(index);
                SaveTraverse();
                traversePointsAdapter.NotifyDataSetChanged();

                return true;
            });
        }

        private void EndTraverse_Click(object sender, EventArgs e)
        {
            try
            {
                // 保存点
                SaveTraverse();

                // 结束导线测量
                Intent intent = new Intent(this, typeof(TraverseResultActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new ActivityNavParam()
                {
                    poco = traversePoco, typeActivity = GetType()
                }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                // Started for a result with traverse_points_result so OnActivityResult can tell
                // this return apart and decide whether to close.
                StartActivityForResult(intent, AtomRequestCode.traverse_points_result);
            }
            catch (Exception exception)
            {
                Log.Logger<TraversePointsActivity>(this).Error(exception.ToString());
            }
        }

        private void surveyMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                // 保存点
                SaveTraverse();

                // Unlike Remeasure, index is int.MaxValue instead of the position of an existing
                // row.
                Intent intent = new Intent(this, typeof(TraverseActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new TraverseParam()
                {
                    poco = traversePoco, index = int.MaxValue,
                    typeActivity = GetType()
                }));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
                Close();
            }
            catch (Exception exception)
            {
                // Any failure while saving or starting the measurement shows the failed-to-measure
                // alert in addition to being logged.
                BasePopupMethods.AlertOK(this, Resource.String.failed_to_measure);
                Log.Logger<TraversePointsActivity>(this).Error(exception.ToString());
            }
        }

        private void SaveTraverse()
        {
            // Linear search by name: only the first traverse with a matching name is replaced and
            // persisted; if none matches, nothing is saved.
            for (int i = 0; i < traverseList.Count; i++)
            {
                if (traverseList[i].Name == traversePoco.Name)
                {
                    traverseList[i] = traversePoco;
                    // UpdateTraverse stores the traverse within jobPoco, so the replacement in
                    // traverseList and the stored copy stay in step.
                    PlateauService.jobService.UpdateTraverse(traversePoco, jobPoco);
                    return;
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    // Home in the action bar saves before the base class handles navigation, so
                    // edits are not lost when leaving this way.
                    SaveTraverse();
                }
                return base.OnOptionsItemSelected(item);
            }
            catch (Exception e)
            {
                Log.Logger<TraversePointsActivity>(this).Error(e.ToString());
                return false;
            }
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    // Back is handled on key-up: the traverse is saved, then the base class
                    // handles the key as usual.
                    SaveTraverse();
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception exception)
            {
                Log.Logger<TraversePointsActivity>(this).Error(exception.ToString());
                return false;
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            try
            {
                // Only the result of TraverseResultActivity with Result.Ok is looked at; other
                // request codes or a cancelled result leave this screen open.
                if (requestCode == AtomRequestCode.traverse_points_result && resultCode == Result.Ok)
                {
                    var feedback = JsonConvert.DeserializeObject<TraverseResultFeedback>(data.GetStringExtra(ConstValue.NavBackKey));
                    // The screen closes only when the feedback asks to save; any other operation
                    // type keeps the user on the points list.
                    if (feedback != null && feedback.TraverseResultOprationType == TraverseResultOprationType.save)
                    {
                        Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Logger<TraversePointsActivity>(this).Error(e.ToString());
            }
        }
    }
}
