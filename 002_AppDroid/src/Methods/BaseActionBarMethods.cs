using System.Collections.Generic;
using Android.App;
using Android.Views;
using App.Droid.Utils;

namespace App.Droid.Methods
{
    public static class BaseActionBarMethods
    {
        /// <summary>
        /// Shows the layout as the action bar's custom view and hooks each action's handler to the
        /// click of its view; returns those views in the order of the actions.
        /// </summary>
        public static List<View> setActionBarCustomView(this Activity activity, ActionBar actionBar, int layoutId, List<CustomViewAction> actions)
        {
            var customView = LayoutInflater.From(activity).Inflate(layoutId, null);
            actionBar.CustomView = customView;
            var views = new List<View>();
            foreach (var action in actions)
            {
                var view = customView.FindViewById(action.viewId);
                if (view != null && action.handler != null)
                {
                    view.Click += action.handler;
                }
                views.Add(view);
            }
            return views;
        }
    }
}
