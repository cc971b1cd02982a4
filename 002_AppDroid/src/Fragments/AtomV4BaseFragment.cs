/*
 * Base for support-library fragments that keep one view for the fragment's whole life instead of
 * rebuilding it. OnCreateView inflates and initializes only while view is null; on later calls it
 * reuses the stored view and refreshes only context, inflater and decimal separator. OnDestroyView
 * just detaches the view from its parent so it can be returned again, and all disposal waits for
 * OnDestroy. Subclasses therefore see FindViews through InitViews once, and DestroyEvents and
 * DestroyObjects once. SetConfig is an overridable hook that succeeds by default.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Java.Text;
using Brimeto.Ems.Cross;
using Android.Content;
using Android.Views;
using Android.App;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using App.Droid.Methods;

namespace App.Droid.Fragments
{
    public abstract class AtomV4BaseFragment : Android.Support.V4.App.Fragment
    {
        // 获取或设置要显示的子视图。
        protected List<View> viewList = new List<View>();
        protected View view;
        protected Context context;
        protected LayoutInflater inflater;
        /// <summary>
        /// Set only in OnDestroy, since the view survives OnDestroyView.
        /// </summary>
        protected bool isDisposed;
        protected char decimalSeparator;

        /// <summary>
        /// 查找视图
        /// </summary>
        protected abstract void FindViews();

        /// <summary>
        /// 初始化字段
        /// </summary>
        protected abstract void InitFields();

        /// <summary>
        /// 初始化配置
        /// </summary>
        protected abstract void InitConfig();

        /// <summary>
        /// 初始化视图
        /// </summary>
        protected abstract void InitViews();

        protected abstract void DestroyEvents();
        protected abstract void DestroyObjects();

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="savedInstanceState">保存实例状态</param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <param name="inflater">膨胀器</param>
        /// <param name="container">容器</param>
        /// <param name="savedInstanceState">保存实例状态</param>
        /// <returns>视图</returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                Log.Logger(Class.SimpleName).Info("Enter");
                context = Activity;
                this.inflater = inflater;
                // Refreshed on every call, even when the stored view is reused.
                decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;
                // Setup runs only for the first view; when the view is created again, the same
                // instance and its state are returned without rerunning the Init steps.
                if (view == null)
                {
                    view = Inflat(container);
                    Initialize();
                }
            }
            catch (Exception ex)
            {
                Log.Logger<AtomV4BaseFragment>(this).Error(ex.ToString());
            }
            return view;
        }

        /// <summary>
        /// 销毁视图
        /// </summary>
        public override void OnDestroyView()
        {
            try
            {
                Log.Logger(Class.SimpleName).Info("Leave");
                // The superclass is called first here, as no disposal happens in this method.
                base.OnDestroyView();
                if (view != null)
                {
                    // The retained view must leave its old parent, because Android refuses to add
                    // a view that already has one when it is returned again.
                    ViewGroup parent = (ViewGroup)view.Parent;
                    if (parent != null)
                    {
                        parent.RemoveView(view);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Logger<AtomV4BaseFragment>(this).Error(ex.ToString());
            }
        }

        protected virtual View Inflat(ViewGroup container)
        {
            return null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Initialize()
        {
            try
            {
                FindViews();
                InitFields();
                InitConfig();
                InitViews();
            }
            catch (Exception ex)
            {
                Log.Logger<AtomV4BaseFragment>(this).Error(ex.ToString());
            }
        }
        /// <summary>
        /// Default accepts without checking anything and ignores warning; subclasses override it to
        /// apply their settings.
        /// </summary>
        public virtual bool SetConfig(bool warning)
        {
            return true;
        }

        /// <summary>
        /// Teardown happens here rather than in OnDestroyView because the view outlives view
        /// destruction. base.OnDestroy runs in finally even if a step throws.
        /// </summary>
        public override void OnDestroy()
        {
            try
            {
                isDisposed = true;
                DestroyEvents();
                DestroyObjects();
                BaseDisposeMethods.DisposeViews(viewList);
                viewList.Clear();
                // view is null when OnCreateView never inflated one.
                if (view != null)
                    BaseDisposeMethods.DisposeView(view);
            }
            catch (Exception ex)
            {
                Log.Logger<AtomV4BaseFragment>(this).Error(ex.ToString());
            }
            finally
            {
                base.OnDestroy();
            }
        }
    }
}
