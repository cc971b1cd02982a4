using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    /// <summary>
    /// Base of the app's screens: the same steps as AtomBaseFragment. On create the layout is set,
    /// then the views are found and the fields, configuration and view events set up; on destroy
    /// the events are removed before the objects and views are disposed.
    /// </summary>
    [Activity(Label = "AppBaseActivity")]
    public abstract class AppBaseActivity : BaseActivity
    {
        protected List<View> viewList = new List<View>();
        protected List<CustomViewAction> actions;
        protected List<View> actionViewList;
        protected bool isDisposed;

        protected abstract void SetContentView();
        protected abstract void FindViews();
        protected abstract void InitFields();
        protected abstract void InitConfig();
        protected abstract void InitViews();
        protected abstract void DestroyEvents();
        protected abstract void DestroyObjects();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                Log.Logger(GetType().Name).Info("Enter");
                SetContentView();
                Initialize();
            }
            catch (Exception ex)
            {
                Log.Logger<AppBaseActivity>(this).Error(ex.ToString());
            }
        }

        protected virtual void Initialize()
        {
            try
            {
                // Fields and configuration come before the view events, so initial values do not
                // trigger handlers.
                FindViews();
                InitFields();
                InitConfig();
                InitViews();
            }
            catch (Exception ex)
            {
                Log.Logger<AppBaseActivity>(this).Error(ex.ToString());
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                Log.Logger(GetType().Name).Info("Leave");
                isDisposed = true;
                DestroyEvents();
                DestroyObjects();
                BaseDisposeMethods.DisposeViews(viewList);
                viewList.Clear();
                if (actionViewList != null)
                {
                    BaseDisposeMethods.DisposeViews(actionViewList);
                    actionViewList.Clear();
                }
            }
            catch (Exception ex)
            {
                Log.Logger<AppBaseActivity>(this).Error(ex.ToString());
            }
            base.OnDestroy();
        }
    }
}
