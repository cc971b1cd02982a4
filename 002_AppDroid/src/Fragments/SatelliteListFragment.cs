/*
 * Lists satellites from SatelliteDatas in a ListView through a ListViewSatelliteAdapter and raises
 * OnListInit from InitConfig so the subscriber can load or refresh rows. The list view, adapter
 * and data property are public, which lets the host update rows and the adapter after setup.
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
    public class SatelliteListFragment : AtomV4BaseFragment
    {
        public event Action OnListInit;

        public ListView satelliteList;
        public ListViewSatelliteAdapter satelliteListAdapter;
        /// <summary>
        /// Initialised empty, so the adapter built in FindViews always receives a list even when
        /// nothing was assigned.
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
            return inflater.Inflate(Resource.Layout.satelliteListLayout, container, false);
        }

        protected override void FindViews()
        {
            satelliteList = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.satelliteList);
            // The adapter is built from whatever list SatelliteDatas holds now; replacing
            // SatelliteDatas later does not reach the existing adapter.
            satelliteListAdapter = new ListViewSatelliteAdapter(context, SatelliteDatas);
            satelliteList.Adapter = satelliteListAdapter;
        }

        protected override void InitFields()
        {

        }

        protected override void InitConfig()
        {
            // Subscribers using satelliteList or satelliteListAdapter depend on FindViews having
            // assigned them before this call.
            OnListInit?.Invoke();
        }

        protected override void InitViews()
        {

        }
    }
}
