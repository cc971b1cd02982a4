/*
 * A reusable alert dialog whose content is configured entirely through properties set before it is
 * shown: title, button texts and visibility, callbacks, an optional custom view and an optional
 * child fragment. The overridden hooks turn those properties into a view: Inflat builds the
 * layout, FindViews stores its controls in fields, InitConfig applies the properties to those
 * controls, and InitViews attaches the button handlers. InitConfig and InitViews use the fields
 * without null checks, so they rely on FindViews having run first. The OK and neutral callbacks
 * return a bool, and false keeps the dialog open. The cancel callback cannot stop the dialog from
 * closing. Every button that closes the dialog first detaches CustomView from the container.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using static Android.Views.ViewGroup;

namespace App.Droid.Fragments
{
    /// <summary>
    /// Alert Dialog View基类Fragment
    /// </summary>
    public class AlertDialogFragment : AtomBaseDialogFragment
    {
        #region View组件
        /// <summary>
        /// 标题
        /// </summary>
        public System.String Title { get; set; }
        /// <summary>
        /// 标题控件
        /// </summary>
        private TextView titleView = null;

        /// <summary>
        /// 横向分割线
        /// </summary>
        private View dividerViewHori = null;

        /// <summary>
        /// 自定义布局
        /// </summary>
        public View CustomView { get; set; }

        /// <summary>
        /// 容器控件
        /// </summary>
        private LinearLayout container = null;

        /// <summary>
        /// 操作Layout
        /// </summary>
        private LinearLayout operationLayout = null;

        /// <summary>
        /// 取消按钮
        /// </summary>
        private Button cancelView = null;

        /// <summary>
        /// 纵向分割线
        /// </summary>
        private View dividerViewVertical = null;

        /// <summary>
        /// 确定按钮
        /// </summary>
        private Button okView = null;

        /// <summary>
        /// 中性任务按钮
        /// </summary>
        private Button neutralView = null;

        /// <summary>
        /// 中性任务Layout
        /// </summary>
        private LinearLayout neutralLayout = null;
        #endregion View组件

        #region 对象
        /// <summary>
        /// 确定按钮事件
        /// </summary>
        public Func<bool> ActionOk { get; set; }

        /// <summary>
        /// Callback for the neutral button. When it is non-null, InitConfig shows the neutral
        /// layout. When it returns false, the dialog stays open.
        /// </summary>
        public Func<bool> ActionNeutral { get; set; }

        /// <summary>
        /// 中性任务按钮文本
        /// </summary>
        public string NeutralStr { get; set; }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        public EventHandler ActionCancel { get; set; }

        /// <summary>
        /// 确认字符
        /// </summary>
        public System.String OkStr { get; set; }

        /// <summary>
        /// 取消字符
        /// </summary>
        public System.String CancelStr { get; set; }

        /// <summary>
        /// 取消事件(点击空白区域,false:不取消, true:取消)
        /// </summary>
        public bool CancelTouchOutside { get; set; }
        
        /// <summary>
        /// Fragment节点
        /// </summary>
        public Android.App.Fragment Fragment { get; set; }

        /// <summary>
        /// Fragment承载控件Id
        /// </summary>
        public int FragmentContainerId { get; set; }
        #endregion 对象

        #region 字段
        /// <summary>
        /// 取消显示
        /// </summary>
        public bool CancelableChild { get; set; } = true;

        /// <summary>
        /// Ok 显示
        /// </summary>
        public bool OkVisible { get; set; } = true;

        /// <summary>
        /// Cancel 显示
        /// </summary>
        public bool CancelVisible { get; set; } = true;

        /// <summary>
        /// OperationLayout 显示
        /// </summary>
        public bool OperationVisible { get; set; } = true;

        /// <summary>
        /// 是否留出Container 四周空白
        /// </summary>
        public bool ContainerPadding { get; set; } = true;
        #endregion 字段

        #region 事件
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// 创建View
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Removes the dialog window's own title bar, so the only title shown is tvwTitle in
            // the layout. Android accepts window features only before content is set, which is why
            // this comes before the base call builds the view.
            Dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
        #endregion 事件

        #region View组件
        /// <summary>
        /// 释放事件
        /// </summary>
        protected override void DestroyEvents()
        {

        }

        /// <summary>
        /// 释放对象
        /// </summary>
        protected override void DestroyObjects()
        {

        }

        /// <summary>
        /// 填充布局
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override View Inflat(ViewGroup container)
        {
            // attachToRoot is false, so the inflated view is returned without being added to
            // container.
            return inflater.Inflate(Resource.Layout.AlertDialogLayout, container, false);
        }

        /// <summary>
        /// 查找View
        /// </summary>
        protected override void FindViews()
        {
            // These ids must all exist in AlertDialogLayout. Later steps dereference the fields
            // directly, so a missing id would fail there.
            titleView = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.tvwTitle);
            dividerViewHori = BaseViewMethods.FindViewById<View>(viewList, view, Resource.Id.dividerViewHori);
            container = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.llContainer);
            operationLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.llOperation);
            cancelView = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnCancel);
            dividerViewVertical = BaseViewMethods.FindViewById<View>(viewList, view, Resource.Id.dividerViewVertical);
            okView = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnOk);
            neutralView = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.btnNeutral);
            neutralLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.llNeutral);
        }

        /// <summary>
        /// 初始化字段
        /// </summary>
        protected override void InitFields()
        {

        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        protected override void InitConfig()
        {
            // An exception here is logged and not rethrown. The steps after the failing one are
            // skipped, but the dialog is still shown.
            try
            {
                // A null or whitespace text leaves the button text that the layout defines.
                if (!string.IsNullOrWhiteSpace(OkStr))
                    okView.Text = OkStr;

                if (!string.IsNullOrWhiteSpace(CancelStr))
                    cancelView.Text = CancelStr;

                if (!string.IsNullOrWhiteSpace(NeutralStr))
                    neutralView.Text = NeutralStr;

                // The neutral layout is only ever made visible here. When there is no callback,
                // its initial visibility from the layout applies.
                if (ActionNeutral != null)
                    neutralLayout.Visibility = ViewStates.Visible;

                // A blank title hides both the title and the horizontal divider under it, so no
                // empty band is left.
                if (string.IsNullOrWhiteSpace(Title))
                {
                    titleView.Visibility = ViewStates.Gone;
                    dividerViewHori.Visibility = ViewStates.Gone;
                }
                else
                    titleView.Text = Title;

                // The vertical divider separates the two buttons, so hiding either one hides it
                // too.
                if (!OkVisible)
                {
                    dividerViewVertical.Visibility = ViewStates.Gone;
                    okView.Visibility = ViewStates.Gone;
                }
                if (!CancelVisible)
                {
                    dividerViewVertical.Visibility = ViewStates.Gone;
                    cancelView.Visibility = ViewStates.Gone;
                }
                // This hides the whole button row, whatever OkVisible and CancelVisible are set
                // to.
                if (!OperationVisible)
                {
                    operationLayout.Visibility = ViewStates.Gone;
                }
                if (!ContainerPadding)
                {
                    container.SetPadding(0, 0, 0, 0);
                }
                // CustomView is added to the container filling both directions. Any earlier parent
                // is dropped first so the same view can be handed to a later dialog.
                if (CustomView != null)
                {
                    (CustomView.Parent as ViewGroup)?.RemoveView(CustomView);
                    container.AddView(CustomView, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent));
                }

                // IsAdded skips a fragment that is already attached. The replace goes through the
                // child fragment manager, so FragmentContainerId must name a view inside this
                // dialog's layout.
                if (Fragment != null && !Fragment.IsAdded)
                {
                    FragmentTransaction trans = ChildFragmentManager.BeginTransaction();
                    trans.Replace(FragmentContainerId, Fragment);
                    trans.Commit();
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// 初始化View
        /// </summary>
        protected override void InitViews()
        {
            // Each button gets exactly one handler. Every handler ends in Dismiss, unless a
            // callback vetoes it.
            okView.Click += OkView_Click;
            cancelView.Click += CancelView_Click;
            neutralView.Click += NeutralView_Click;
        }

        /// <summary>
        /// 确定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkView_Click(object sender, EventArgs e)
        {
            // A null ActionOk closes the dialog directly. When ActionOk returns false, the dialog
            // stays open and CustomView stays attached.
            if (ActionOk != null)
                if (!ActionOk())
                    return;
            // Detaching CustomView before dismissing frees it to be added to another container
            // later.
            container.RemoveView(CustomView);
            Dismiss();
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelView_Click(object sender, EventArgs e)
        {
            // The cancel handler is informational only: the dialog closes whatever it does.
            if (ActionCancel != null)
                ActionCancel(sender, e);
            container.RemoveView(CustomView);
            Dismiss();
        }

        /// <summary>
        /// Mirrors OkView_Click, using ActionNeutral as the veto.
        /// </summary>
        private void NeutralView_Click(object sender, EventArgs e)
        {
            if (ActionNeutral != null)
                if (!ActionNeutral())
                    return;
            container.RemoveView(CustomView);
            Dismiss();
        }
        #endregion View组件
    }
}
