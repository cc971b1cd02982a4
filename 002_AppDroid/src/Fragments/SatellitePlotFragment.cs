/*
 * Finds a SkyPlotImage view in FindViews and raises OnPlotInit from InitConfig so the subscriber
 * can set up the plot. skyPlot is a public field, which lets that subscriber reach the view
 * directly.
 */
using Android.Views;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using System;

namespace App.Droid.Fragments
{
    public class SatellitePlotFragment : AtomV4BaseFragment
    {
        public event Action OnPlotInit;
        /// <summary>
        /// Null until FindViews assigns it from the inflated layout.
        /// </summary>
        public SkyPlotImage skyPlot;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override void DestroyEvents()
        {

        }

        protected override void DestroyObjects()
        {

        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.satellitePlotLayout, container, false);
        }

        protected override void FindViews()
        {
            skyPlot = BaseViewMethods.FindViewById<SkyPlotImage>(viewList, view, Resource.Id.skyplot);
        }

        protected override void InitFields()
        {

        }

        protected override void InitConfig()
        {
            // Subscribers can use skyPlot only if FindViews has already run when this event is
            // raised.
            OnPlotInit?.Invoke();
        }

        protected override void InitViews()
        {

        }
    }
}
