/*
 * Shows satellite rows from SatelliteDatas in a ListView through a
 * ListViewSatelliteDiagramAdapter, and raises OnListInit from InitConfig so the subscriber can
 * fill or refresh the data. The list view, adapter and data property are public, which lets the
 * host change rows and notify the adapter after setup.
 */
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using System;
using System.Collections.Generic;

namespace App.Droid.Fragments
{
    public class SatelliteDiagramFragment : AtomV4BaseFragment
    {
        public event Action OnListInit;

        public ListView diagramList;
        public ListViewSatelliteDiagramAdapter satelliteDiagramAdapter;
        /// <summary>
        /// Starts as an empty list, so FindViews always has a list to hand to the adapter even if
        /// no data was assigned.
        /// </summary>
        private List<SatelliteTableData> satelliteDatas = new List<SatelliteTableData>();

        public List<SatelliteTableData> SatelliteDatas { get => satelliteDatas; set => satelliteDatas = value; }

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
            return inflater.Inflate(Resource.Layout.satelliteDiagramLayout, container, false);
        }

        protected override void FindViews()
        {
            diagramList = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.satelliteDiagramList);
            // The adapter receives the list SatelliteDatas holds at this moment; assigning a
            // different list to SatelliteDatas afterwards does not pass it to the adapter.
            satelliteDiagramAdapter = new ListViewSatelliteDiagramAdapter(context, SatelliteDatas);
            diagramList.Adapter = satelliteDiagramAdapter;
        }

        protected override void InitFields()
        {

        }

        protected override void InitConfig()
        {
            // Subscribers that use diagramList or satelliteDiagramAdapter rely on FindViews having
            // assigned them before this call.
            OnListInit?.Invoke();
        }

        protected override void InitViews()
        {

        }
    }
}
