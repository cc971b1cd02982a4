/*
 * Edits two lists of cross-section segments, each segment holding a width and a slope, one list
 * for the left side and one for the right. The caller hands in the lists with SetElements before
 * the views are found. The list adapters built in FindViews are given those lists, and every add,
 * edit, delete and move changes them, so GetLeftElements and GetRightElements return the edited
 * data. Tapping or long-pressing an item opens a menu. Choosing Edit loads the item into that
 * side's inputs and turns the side's add button into an update button until it is pressed. When
 * the host reports view mode through OnIsViewMode, the input rows are hidden and taps are ignored.
 * OnShowMap and OnShowTitle let the host hide its map and set its title when the fragment
 * configures itself.
 */
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Globalization;
using App.Droid.Methods;
using App.Droid.Adapters;
using App.Services.Roads;
using App.Services.Utils;

namespace App.Droid.Fragments
{
    internal class AlignmentCrossSectionFragment : AtomBaseFragment
    {
        /// <summary>
        /// Input row for the left side, holding width, slope and the add button. It is hidden in
        /// view mode.
        /// </summary>
        private LinearLayout leftLayout = null;
        /// <summary>
        /// 左侧数据列表
        /// </summary>
        private ListView leftList = null;

        /// <summary>
        /// 左侧数据适配器
        /// </summary>
        private ListViewRoadDefineTransverseAdapter leftListAdapter = null;

        /// <summary>
        /// 左右等同
        /// </summary>
        private CheckBox leftEqualRight = null;

        /// <summary>
        /// 左侧宽度
        /// </summary>
        private CustomViews.DistanceEditText leftWidth = null;

        /// <summary>
        /// 左侧坡度
        /// </summary>
        private CustomViews.PercentEditText leftSlope = null;

        /// <summary>
        /// 左侧添加按钮
        /// </summary>
        private Button leftAdd = null;

        #region 右侧
        /// <summary>
        /// Input row for the right side. It is hidden in view mode.
        /// </summary>
        private LinearLayout rightLayout = null;

        /// <summary>
        /// 右侧数据列表
        /// </summary>
        private ListView rightList = null;

        /// <summary>
        /// 右侧数据适配器
        /// </summary>
        private ListViewRoadDefineTransverseAdapter rightListAdapter = null;

        /// <summary>
        /// 右侧宽度
        /// </summary>
        private CustomViews.DistanceEditText rightWidth = null;

        /// <summary>
        /// 右侧坡度
        /// </summary>
        private CustomViews.PercentEditText rightSlope = null;

        /// <summary>
        /// 右侧添加按钮
        /// </summary>
        private Button rightAdd = null;
        #endregion 右侧

        /// <summary>
        /// 显示地图事件
        /// </summary>
        public event Action<Boolean> OnShowMap = null;

        /// <summary>
        /// 显示标题事件
        /// </summary>
        public event Action<String> OnShowTitle = null;

        /// <summary>
        /// 是否查看模式
        /// </summary>
        public event Func<Boolean> OnIsViewMode = null;

        /// <summary>
        /// Left segments. This is the same list instance the caller passed in, and it is what the
        /// left adapter displays.
        /// </summary>
        private List<AlignmentCrossSection> listLeft = null;

        /// <summary>
        /// Right segments, shared in the same way with the caller and the right adapter.
        /// </summary>
        private List<AlignmentCrossSection> listRight = null;

        /// <summary>
        /// True while a right item is loaded into the inputs for editing. RightEditIndex holds that
        /// item's position, or -1 when not editing.
        /// </summary>
        private bool RightEditMode;
        private int RightEditIndex = -1;

        /// <summary>
        /// Left counterpart of the right edit state. While it is true, taps on the left list open
        /// no menu.
        /// </summary>
        private bool LeftEditMode;
        private int LeftEditIndex = -1;

        #region 外部访问
        /// <summary>
        /// 设置列表
        /// </summary>
        public void SetElements(List<AlignmentCrossSection> listLeft, List<AlignmentCrossSection> listRight)
        {
            // Stores the references and does not copy the lists, so later edits show up in the
            // caller's lists. It must run before FindViews, because the adapters are created there
            // from these fields.
            this.listLeft = listLeft;
            this.listRight = listRight;
        }

        /// <summary>
        /// 获取左侧列表
        /// </summary>
        /// <returns></returns>
        public List<AlignmentCrossSection> GetLeftElements()
        {
            return this.listLeft;
        }

        /// <summary>
        /// 获取右侧列表
        /// </summary>
        /// <returns></returns>
        public List<AlignmentCrossSection> GetRightElements()
        {
            return this.listRight;
        }
        #endregion 外部访问

        #region 基础重写
        /// <summary>
        /// Each control is checked for null, so detaching the handlers is harmless when a control
        /// was never found.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (leftAdd != null)
                leftAdd.Click -= LeftAdd_Click;
            if (rightAdd != null)
                rightAdd.Click -= RightAdd_Click;
            if (leftList != null)
            {
                leftList.ItemClick -= LeftList_ItemClick;
                leftList.ItemLongClick -= LeftList_ItemLongClick;
            }
            if (rightList != null)
            {
                rightList.ItemClick -= RightList_ItemClick;
                rightList.ItemLongClick -= RightList_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {

        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.AlignmentCrossSectionLayout, container, false);
        }

        protected override void FindViews()
        {
            leftEqualRight = Methods.BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.cboLeftEqualRight);
            leftWidth = Methods.BaseViewMethods.FindViewById<CustomViews.DistanceEditText>(viewList, view, Resource.Id.dteLeftWidth);
            leftSlope = Methods.BaseViewMethods.FindViewById<CustomViews.PercentEditText>(viewList, view, Resource.Id.peLeftSlope);
            leftAdd = Methods.BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnLeftAdd);
            leftLayout = Methods.BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.llLeftRow);
            leftList = Methods.BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.lsvLeft);
            // The adapter receives whatever list SetElements stored. Assigning a different list
            // afterwards would not change what the adapter shows.
            leftListAdapter = new ListViewRoadDefineTransverseAdapter(context, listLeft);
            this.leftList.Adapter = leftListAdapter;

            rightWidth = Methods.BaseViewMethods.FindViewById<CustomViews.DistanceEditText>(viewList, view, Resource.Id.dteRightWidth);
            rightSlope = Methods.BaseViewMethods.FindViewById<CustomViews.PercentEditText>(viewList, view, Resource.Id.peRightSlope);
            rightAdd = Methods.BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnRightAdd);
            rightLayout = Methods.BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.llRightRow);
            rightList = Methods.BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.lsvRight);
            rightListAdapter = new ListViewRoadDefineTransverseAdapter(context, listRight);
            this.rightList.Adapter = rightListAdapter;
        }

        protected override void InitFields()
        {
            // Both sides start in add mode, with no item selected for editing.
            this.LeftEditMode = false;
            this.RightEditMode = false;
            this.LeftEditIndex = -1;
            this.RightEditIndex = -1;
        }

        protected override void InitConfig()
        {
            // Tells the host to hide its map and show this editor's title.
            if (OnShowMap != null)
                OnShowMap(false);
            if (OnShowTitle != null)
                OnShowTitle(Resources.GetString(Resource.String.RoadDefineTransverseMethodTwo));

            // View mode hides both input rows and the mirror checkbox, which leaves the lists
            // read-only.
            bool? isView = OnIsViewMode?.Invoke();
            if (isView.Value)
            {
                rightLayout.Visibility = ViewStates.Gone;
                leftLayout.Visibility = ViewStates.Gone;
                leftEqualRight.Visibility = ViewStates.Gone;
            }

            // Refreshes each non-empty list so that data passed in earlier is drawn.
            if (this.listLeft.Count > 0)
                leftListAdapter.NotifyDataSetChanged();
            if (this.listRight.Count > 0)
                rightListAdapter.NotifyDataSetChanged();
        }

        protected override void InitViews()
        {
            leftList.ItemClick += LeftList_ItemClick;
            leftList.ItemLongClick += LeftList_ItemLongClick;
            rightList.ItemClick += RightList_ItemClick;
            rightList.ItemLongClick += RightList_ItemLongClick;
            leftAdd.Click += LeftAdd_Click;
            rightAdd.Click += RightAdd_Click;
        }

        /// <summary>
        /// A click and a long click on an item open the same menu. Both are ignored in view mode.
        /// </summary>
        private void RightList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            bool? isView = OnIsViewMode?.Invoke();
            if (!isView.Value)
                ElementsHandler(e.Position, false, rightListAdapter);
        }

        private void RightList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            bool? isView = OnIsViewMode?.Invoke();
            if (!isView.Value)
                ElementsHandler(e.Position, false, rightListAdapter);
        }

        private void LeftList_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            bool? isView = OnIsViewMode?.Invoke();
            if (!isView.Value)
                ElementsHandler(e.Position, true, leftListAdapter);
        }

        private void LeftList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            bool? isView = OnIsViewMode?.Invoke();
            if (!isView.Value)
                ElementsHandler(e.Position, true, leftListAdapter);
        }

        /// <summary>
        /// Builds menu labels (ls) and actions (act) in parallel, so the label at position i runs
        /// the action at position i. Edit and Delete are always offered. For example, with three
        /// items, tapping index 0 offers Edit, Delete and Move down; index 2 offers Edit, Delete
        /// and Move up; with a single item, only Edit and Delete are offered.
        /// </summary>
        private void ElementsHandler(int index, bool isLeft, ListViewRoadDefineTransverseAdapter listItemAdapter)
        {
            // While a side is editing, its menu is not offered. This stops a delete or move from
            // shifting the item that the edit index points at.
            if (isLeft && LeftEditMode)
                return;
            if (!isLeft && RightEditMode)
                return;
            // The actions capture list and index at the moment of the tap, not when the option is
            // chosen.
            List<AlignmentCrossSection> list = isLeft ? listLeft : listRight;
            List<string> ls = new List<string>();
            List<Action> act = new List<Action>();
            ls.Add(GetString(Resource.String.Edit));
            ls.Add(GetString(Resource.String.Delete));
            act.Add(() =>
            {
                EditAction(index, isLeft);
            });
            act.Add(() =>
            {
                // Delete removes the item at once, without asking for confirmation.
                list.RemoveAt(index);
                listItemAdapter.NotifyDataSetChanged();
            });
            // Move up is not offered for the first item.
            if (index != 0)
            {
                ls.Add(GetString(Resource.String.MoveUp));
                act.Add(() =>
                {
                    MoveAction(index, index - 1, list);
                    listItemAdapter.NotifyDataSetChanged();
                });
            }

            // Move down is not offered for the last item.
            if (index != list.Count - 1)
            {
                ls.Add(GetString(Resource.String.MoveDown));
                act.Add(() =>
                {
                    MoveAction(index, index + 1, list);
                    listItemAdapter.NotifyDataSetChanged();
                });
            }
            Methods.BasePopupMethods.AlertSelect(context, ls, act, Resources.GetString(Resource.String.Operation), null);
        }

        /// <summary>
        /// Copies the item's values into the inputs using invariant culture, so a width of 3.5
        /// appears as "3.5" on every device locale. It also relabels the add button so that the
        /// next press updates the item.
        /// </summary>
        private void EditAction(int index, bool isLeft)
        {
            if (isLeft)
            {
                LeftEditIndex = index;
                LeftEditMode = true;
                leftAdd.SetText(Resource.String.UpdateData);
                leftSlope.PercentText = listLeft[LeftEditIndex].slope.ToString(CultureInfo.InvariantCulture);
                leftWidth.DistanceText = listLeft[LeftEditIndex].width.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                RightEditIndex = index;
                RightEditMode = true;
                rightAdd.SetText(Resource.String.UpdateData);
                rightSlope.PercentText = listRight[RightEditIndex].slope.ToString(CultureInfo.InvariantCulture);
                rightWidth.DistanceText = listRight[RightEditIndex].width.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Swaps two items, which is all that moving by one place needs. For example, moving index
        /// 0 to 1 in [A,B,C] gives [B,A,C]. Out-of-range or equal indexes leave the list unchanged.
        /// </summary>
        private void MoveAction(int sourceIndex, int targetIndex, List<AlignmentCrossSection> list)
        {
            if (sourceIndex >= 0 && sourceIndex < list.Count &&
                targetIndex >= 0 && targetIndex < list.Count &&
                sourceIndex != targetIndex)
            {
                AlignmentCrossSection cur = list[sourceIndex];
                list[sourceIndex] = list[targetIndex];
                list[targetIndex] = cur;
            }
        }

        private void LeftAdd_Click(object sender, EventArgs e)
        {
            // Closes the soft keyboard before any prompt may appear.
            Methods.BaseMiscMethods.HideKeyboard(context, this.Activity.CurrentFocus);

            // Blank or NaN text shows a prompt naming the missing field and stops the handler.
            if (Methods.BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, leftWidth.DistanceText, Resource.String.EditWidth))
                return;
            if (Methods.BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, leftSlope.PercentText, Resource.String.EditSlope))
                return;

            double width = ValueParseMethods.DoubleParse(leftWidth.DistanceText);
            double slope = ValueParseMethods.DoubleParse(leftSlope.PercentText);
            // A width whose magnitude is below double.Epsilon counts as zero and is refused with a
            // message. For example, 0 stops here and 0.5 continues.
            if (Math.Abs(width) < double.Epsilon)
            {
                Methods.BasePopupMethods.AlertOK(context, Resources.GetString(Resource.String.TheValueMustBeGreater).
                    Replace(Utils.ConstValue.StringReplaceX, Resources.GetString(Resource.String.SettingLeftWidth)).
                    Replace(Utils.ConstValue.StringReplaceY, "0"));
                return;
            }

            // In edit mode the chosen item is overwritten in place, and the side returns to add
            // mode with index -1.
            if (LeftEditMode)
            {
                listLeft[LeftEditIndex].width = width;
                listLeft[LeftEditIndex].slope = slope;
                leftListAdapter.NotifyDataSetChanged();
                leftAdd.SetText(Resource.String.Add);
                LeftEditMode = false;
                LeftEditIndex = -1;
            }
            else
            {
                // In add mode a new segment is appended to the end of the left list.
                AlignmentCrossSection lAdd = new AlignmentCrossSection();
                lAdd.width = width;
                lAdd.slope = slope;
                listLeft.Add(lAdd);
                leftListAdapter.NotifyDataSetChanged();

                // Mirroring to the right happens only when adding. Updating an item never changes
                // the other side.
                if (leftEqualRight.Checked)
                {
                    AlignmentCrossSection rAdd = new AlignmentCrossSection();
                    rAdd.width = width;
                    rAdd.slope = slope;
                    listRight.Add(rAdd);
                    rightListAdapter.NotifyDataSetChanged();
                }
            }

            // Clears the inputs so the next entry starts empty. A short toast confirms the change.
            leftWidth.DistanceText = "";
            leftSlope.PercentText = "";
            Methods.BasePopupMethods.ToastShow(context, Resource.String.DataChange, Android.Widget.ToastLength.Short);
        }

        /// <summary>
        /// Same flow as LeftAdd_Click, but for the right side. A checked mirror box copies new
        /// segments to the left list.
        /// </summary>
        private void RightAdd_Click(object sender, EventArgs e)
        {
            Methods.BaseMiscMethods.HideKeyboard(context, this.Activity.CurrentFocus);

            if (Methods.BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, rightWidth.DistanceText, Resource.String.EditRightWidth))
                return;
            if (Methods.BaseValidateMethods.IsNullWhiteSpaceOrNaNPopup(context, rightSlope.PercentText, Resource.String.EditRightSlope))
                return;

            double width = ValueParseMethods.DoubleParse(rightWidth.DistanceText);
            double slope = ValueParseMethods.DoubleParse(rightSlope.PercentText);
            if (Math.Abs(width) < double.Epsilon)
            {
                Methods.BasePopupMethods.AlertOK(context, Resources.GetString(Resource.String.TheValueMustBeGreater).
                    Replace(Utils.ConstValue.StringReplaceX, Resources.GetString(Resource.String.SettingLeftWidth)).
                    Replace(Utils.ConstValue.StringReplaceY, "0"));
                return;
            }

            if (RightEditMode)
            {
                listRight[RightEditIndex].width = width;
                listRight[RightEditIndex].slope = slope;
                rightListAdapter.NotifyDataSetChanged();
                rightAdd.SetText(Resource.String.Add);
                RightEditMode = false;
                RightEditIndex = -1;
            }
            else
            {
                AlignmentCrossSection rAdd = new AlignmentCrossSection();
                rAdd.width = width;
                rAdd.slope = slope;
                listRight.Add(rAdd);
                rightListAdapter.NotifyDataSetChanged();

                // Adds a separate object with the same values to the left list, so the two sides
                // can later be edited independently.
                if (leftEqualRight.Checked)
                {
                    AlignmentCrossSection lAdd = new AlignmentCrossSection();
                    lAdd.width = width;
                    lAdd.slope = slope;
                    listLeft.Add(lAdd);
                    leftListAdapter.NotifyDataSetChanged();
                }
            }

            rightWidth.DistanceText = "";
            rightSlope.PercentText = "";

            Methods.BasePopupMethods.ToastShow(context, Resource.String.DataChange, Android.Widget.ToastLength.Short);
        }
        #endregion 基础重写
    }
}
