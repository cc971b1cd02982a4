/*
 * Base for plain fragments, with the same lifecycle as the dialog base. OnCreateView stores the
 * activity and inflater and calls Inflat. It then reads the locale's decimal separator and runs
 * FindViews, InitFields, InitConfig and InitViews in order. OnDestroyView marks the fragment
 * disposed, calls DestroyEvents then DestroyObjects and disposes viewList and the root view. Any
 * exception along either path is logged, and the view is returned regardless.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Java.Text;
using Brimeto.Ems.Cross;
using Android.Content;
using Android.Views;
using Android.App;
using App.Droid.Utils;
using App.Droid.Methods;

namespace App.Droid.Fragments
{
    public abstract class AtomBaseFragment : Fragment
    {
        // 获取或设置要显示的子视图。
        protected List<View> viewList = new List<View>();
        protected View view;
        protected Context context;
        protected LayoutInflater inflater;
        /// <summary>
        /// Becomes true when OnDestroyView starts and is never cleared here.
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

        /// <summary>
        /// Runs in OnDestroyView before DestroyObjects, so events are gone before their objects are
        /// disposed.
        /// </summary>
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
                // The activity serves as context, which stays null before the first view creation.
                context = Activity;
                this.inflater = inflater;
                view = Inflat(container);
                // A locale whose number format is not a DecimalFormat makes this cast throw, and
                // Initialize is then skipped.
                decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;
                Initialize();
            }
            catch (Exception ex)
            {
                Log.Logger<AtomBaseFragment>(this).Error(ex.ToString());
            }
            // Returned even when setup failed, so it may be null or half configured.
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
                isDisposed = true;
                DestroyEvents();
                DestroyObjects();
                BaseDisposeMethods.DisposeViews(viewList);
                viewList.Clear();
                BaseDisposeMethods.DisposeView(view);
                base.OnDestroyView();
            }
            catch (Exception ex)
            {
                // Called on the error path too, as Android requires the superclass call.
                base.OnDestroyView();
                Log.Logger<AtomBaseFragment>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Default yields no view; subclasses override it to inflate their layout.
        /// </summary>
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
                // Each step relies on the previous ones, and an exception skips the rest after
                // logging.
                FindViews();
                InitFields();
                InitConfig();
                InitViews();
            }
            catch (Exception ex)
            {
                Log.Logger<AtomBaseFragment>(this).Error(ex.ToString());
            }
        }
    }
}
