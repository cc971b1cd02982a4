/*
 * Builds a tab strip over a ViewPager. Initialize creates one evenly weighted title TextView per
 * title, sizes a cursor view to one tab's width and gives the pager a fragment adapter. Tapping a
 * title finds its index by matching text and moves the pager there. As the pager scrolls,
 * PageScrolled slides the cursor with a TranslateAnimation, keeping the settled page in
 * pageCurrIndex and the last scroll fraction in pageCurrOffset. Selecting a page hides the soft
 * keyboard. Initialize must run after construction, because the adapter and handlers are attached
 * only there, and Dispose detaches the handlers before disposing the child views.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using App.Droid.Methods;
using System;
using System.Collections.Generic;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// 类似[附近]、[搜索]、[收藏]切换组件
    /// </summary>
    /// <remarks>
    /// 1、定义SlideViewPager
    /// 2、在Layout中引用
    /// 3、Initialize方法初始化
    /// </remarks>
    public class SlideViewPager : LinearLayout
    {
        /// <summary>
        /// 上下文对象
        /// </summary>
        private Context context;

        /// <summary>
        /// 红色光标
        /// </summary>
        private View cursor;

        /// <summary>
        /// 灰色下划线
        /// </summary>
        private View underLine;

        /// <summary>
        /// 红色光标横坐标偏移量
        /// </summary>
        /// <remarks>(页面宽度/Title数量-红色光标宽度)/2</remarks>
        private int cursorOffset;

        /// <summary>
        /// 红色光标宽度
        /// </summary>
        /// <remarks>页面宽度/Title数量</remarks>
        private int cursorWidth;

        /// <summary>
        /// 当前页面索引
        /// </summary>
        private int pageCurrIndex;

        /// <summary>
        /// 当前页面偏移量
        /// </summary>
        private float pageCurrOffset;

        /// <summary>
        /// 标题布局
        /// </summary>
        private LinearLayout layoutTitle;

        /// <summary>
        /// 视图
        /// </summary>
        private ViewPager viewPager;

        /// <summary>
        /// Java调用构造
        /// </summary>
        /// <param name="javaRef"></param>
        /// <param name="transfer"></param>
        protected SlideViewPager(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="context">上下文对象</param>
        public SlideViewPager(Context context) : this(context, null)
        {

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="context">上下文对象</param>
        /// <param name="attrs">属性</param>
        public SlideViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.context = context;
            // Inflate attaches the Component_SlideViewPager layout's views to this control, which
            // is why the FindViewById calls below find the title row, cursor, underline and pager
            // inside it.
            Inflate(context, Resource.Layout.Component_SlideViewPager, this);
            layoutTitle = FindViewById<LinearLayout>(Resource.Id.SlideViewPager_LayoutTitle);
            cursor = FindViewById<View>(Resource.Id.SlideViewPager_Cursor);
            underLine = FindViewById<View>(Resource.Id.SlideViewPager_UnderLine);
            viewPager = FindViewById<ViewPager>(Resource.Id.SlideViewPager_ViewPager);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Handlers added in Initialize are removed before the views they belong to are
            // disposed.
            if (viewPager != null)
            {
                viewPager.PageSelected -= viewPager_PageSelected;
                viewPager.PageScrolled -= viewPager_PageScrolled;
            }

            if (layoutTitle != null)
            {
                // Every child of the title row is cast to TextView, which matches what Initialize
                // adds; each of them had titleView_Click attached.
                for (int i = 0; i < layoutTitle.ChildCount; i++)
                {
                    TextView tv = (TextView)layoutTitle.GetChildAt(i);
                    if (tv != null)
                        tv.Click -= titleView_Click;
                }
            }

            BaseDisposeMethods.DisposeView(layoutTitle);
            BaseDisposeMethods.DisposeView(cursor);
            BaseDisposeMethods.DisposeView(underLine);
            BaseDisposeMethods.DisposeView(viewPager);

            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="titleList">标题集合</param>
        /// <param name="fm">视图管理</param>
        /// <param name="fragmentList">视图集合</param>
        /// <param name="slideViewPagerWidth">滑动视图宽度</param>
        /// <param name="color">标题颜色</param>
        public void Initialize(List<string> titleList, FragmentManager fm, List<Fragment> fragmentList, int slideViewPagerWidth, Color color)
        {
            try
            {
                // A null or empty list on either side leaves the control without titles, adapter
                // or scroll handlers.
                if (titleList == null || titleList.Count == 0 || fragmentList == null || fragmentList.Count == 0)
                    return;
                // Titles are appended to whatever layoutTitle already holds, so a second call adds
                // another set of tabs and subscribes the pager handlers again.
                for (int i = 0; i < titleList.Count; i++)
                {
                    TextView tv = new TextView(context);
                    BaseViewMethods.SetTextViewTextAppearance(tv, Resource.Style.CommonText, context);
                    tv.Text = titleList[i];
                    tv.SetTextColor(color);
                    // Each tab carries the full title list in its Tag so the click handler can map
                    // the tab's text back to a page index. The holder derives from
                    // Java.Lang.Object because View.Tag takes a Java object.
                    ViewHolder viewHolder = new ViewHolder();
                    viewHolder.titleList = titleList;
                    tv.Tag = viewHolder;
                    tv.Click += titleView_Click;
                    tv.Gravity = GravityFlags.Center;
                    tv.SetPadding(0, 5, 0, 5);
                    // API level 21 and later resolve the drawable against the context theme; older
                    // levels use the overload without a theme.
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                        tv.Background = Resources.GetDrawable(Resource.Drawable.SlideViewPager_TextView_Background, context.Theme);
                    else
                        tv.Background = Resources.GetDrawable(Resource.Drawable.SlideViewPager_TextView_Background);
                    // Width 0 with weight 1 splits the row evenly among the titles, which the
                    // cursor width computed below relies on.
                    LayoutParams tvLp = new LayoutParams(LayoutParams.WrapContent, LayoutParams.MatchParent);
                    tvLp.Width = 0;
                    tvLp.Weight = 1;
                    tvLp.Gravity = GravityFlags.Center;
                    layoutTitle.AddView(tv, tvLp);
                }
                // Example: a width of 900 with 3 titles gives cursorWidth 300. cursorOffset is
                // then (300 - 300) / 2 = 0, so the cursor spans a whole tab and each page step
                // moves it by cursorWidth.
                this.cursorWidth = slideViewPagerWidth / titleList.Count;
                this.cursorOffset = (slideViewPagerWidth / titleList.Count - this.cursorWidth) / 2;
                // The cursor is cursorWidth pixels wide and 10 pixels tall.
                LayoutParams cursorLp = new LayoutParams(cursorWidth, 10);
                cursor.LayoutParameters = cursorLp;
                viewPager.Adapter = new Adapters.BaseFragmentPagerAdapter(fm, fragmentList);
                // The pager starts on page 0 and pageCurrIndex is set to match, because
                // PageScrolled measures cursor movement from that index.
                viewPager.SetCurrentItem(0, true);
                this.pageCurrIndex = 0;
                viewPager.PageSelected += viewPager_PageSelected;
                viewPager.PageScrolled += viewPager_PageScrolled;
            }
            catch (Exception e)
            {
                // Any exception while building is caught and ignored here, so a failure partway
                // through can leave some titles added without the adapter or handlers.
                e.ToString();
            }
        }

        /// <summary>
        /// 点击动作
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">参数</param>
        /// <remark>
        /// 动态改变viewpager的索引
        /// </remark>
        private void titleView_Click(object sender, EventArgs e)
        {
            TextView tv = sender as TextView;
            ViewHolder viewHolder = tv.Tag as ViewHolder;
            // The tab's index is the first title whose text equals the view's text. With duplicate
            // titles the earliest one wins, and when nothing matches the pager goes to page 0.
            // Passing false jumps straight to the page without smooth scrolling.
            int index = 0;
            for (index = 0; index < viewHolder.titleList.Count; index++)
                if (tv.Text == viewHolder.titleList[index])
                    break;
            if (index >= viewHolder.titleList.Count)
                viewPager.SetCurrentItem(0, false);
            else
                viewPager.SetCurrentItem(index, false);
        }

        /// <summary>
        /// 界面选择动作
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">参数</param>
        private void viewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Any page change hides the soft keyboard through this control's window token.
            BaseMiscMethods.HideKeyboard(context, WindowToken);
        }

        /// <summary>
        /// 界面滚动动作
        /// </summary>
        /// <param name="sender">发送方</param>
        /// <param name="e">参数</param>
        private void viewPager_PageScrolled(object sender, ViewPager.PageScrolledEventArgs e)
        {
            try
            {
                // With cursorOffset at 0, the step per page equals cursorWidth. The three cases
                // below compare the settled index pageCurrIndex with e.Position, the left-hand
                // page currently shown.
                int cursorWidthOffset = 2 * cursorOffset + cursorWidth;
                Animation animation = null;
                // Moving back: while the user drags from page 1 toward page 0, e.Position is 0 and
                // PositionOffset falls from near 1 to 0. With a step of 300 and an offset of 0.7,
                // the cursor animates to 210. The first frame starts from the settled page's x and
                // later frames start from the last fraction. pageCurrIndex drops only once the
                // offset reaches 0.
                if (pageCurrIndex > e.Position)
                {
                    if (Math.Abs(pageCurrOffset) < double.Epsilon)
                        animation = new TranslateAnimation(pageCurrIndex * cursorWidthOffset, (e.Position + e.PositionOffset) * cursorWidthOffset, 0, 0);
                    else
                        animation = new TranslateAnimation((e.Position + pageCurrOffset) * cursorWidthOffset, (e.Position + e.PositionOffset) * cursorWidthOffset, 0, 0);
                    if (Math.Abs(e.PositionOffset) < double.Epsilon)
                        pageCurrIndex = e.Position;
                }
                else if (pageCurrIndex == e.Position)
                    animation = new TranslateAnimation((pageCurrIndex + pageCurrOffset) * cursorWidthOffset, (pageCurrIndex + e.PositionOffset) * cursorWidthOffset, 0, 0);
                else if (pageCurrIndex < e.Position)
                {
                    // In the equal case, dragging from page 0 toward page 1 keeps e.Position at 0,
                    // so the cursor follows the fraction; 0.5 moves it to 150. Once e.Position
                    // passes the settled index, the cursor animates to the new page's x and that
                    // page becomes pageCurrIndex.
                    animation = new TranslateAnimation((pageCurrIndex + pageCurrOffset) * cursorWidthOffset, e.Position * cursorWidthOffset, 0, 0);
                    pageCurrIndex = e.Position;
                }
                // The fraction is kept so the next frame's animation starts where this one ends.
                // FillAfter holds the cursor at its end position, since the animation does not
                // move the view's layout.
                pageCurrOffset = e.PositionOffset;
                animation.FillAfter = true;
                animation.Duration = 300;
                cursor.StartAnimation(animation);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// 设置左右预加载个数
        /// </summary>
        /// <remarks>以keepOffset设置以外将被回收</remarks>
        /// <param name="offset">偏移量</param>
        public void SetPagerOffsetLimited(int offset)
        {
            // Sets how many pages on each side of the current one the pager keeps built; pages
            // further away are released.
            viewPager.OffscreenPageLimit = offset;
        }

        /// <summary>
        /// 视图容器
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            /// <summary>
            /// 标题集合
            /// </summary>
            public List<string> titleList;
        }
    }
}
