/*
 * Shows receiver settings as swipeable pages for connection, rover, base, status and instrument
 * properties. During Initialize, InitSlideViewPager creates the fragments and drops the base page
 * for Classic series or PositionMaster instruments. It then hands matching title and fragment
 * lists to the SlideViewPager. Device lists supplied from elsewhere reach the connection page
 * through SetNewDevice.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Android.Content;
using Microsoft.AppCenter.Crashes;
using Android.Views;
using Android.Widget;
using static Android.Support.V4.View.ViewPager;

namespace App.Droid.Activities
{
    [Activity(Label = "ReceiverActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ReceiverActivity : AtomBaseActivity
    {
        SlideViewPager viewPager;
        /// <summary>
        /// Connection page, kept as a field because SetNewDevice forwards device lists to it.
        /// </summary>
        InstrumentConnectFragment connectFragment = null;
        /// <summary>
        /// The rover and base pages are typed as the common base fragment; baseFragment becomes
        /// null when the instrument gets no base page.
        /// </summary>
        AtomV4BaseFragment roverFragment = null;
        AtomV4BaseFragment baseFragment = null;
        ReceiverStatusFragment statusFragment = null;
        InstrumentPropertyFragment propertyFragment = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Receiver);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.str_Receiver), PlateauService.jobService.ActiveJob);
            }
            
            // The pager is built before the base initialization, and connectFragment is available
            // to SetNewDevice from then on.
            InitSlideViewPager();

            base.Initialize();
        }

        protected override void DestroyEvents()
        {
        }

        protected override void DestroyObjects()
        {
        }

        private void InitSlideViewPager()
        {
            viewPager = BaseViewMethods.FindViewById<SlideViewPager>(viewList, this, Resource.Id.receiver_ViewPager);
            connectFragment = new InstrumentConnectFragment();
            roverFragment = new ReceiverRoverFragment();
            baseFragment = new ReceiverBaseFragment();
            statusFragment = new ReceiverStatusFragment();
            propertyFragment = new InstrumentPropertyFragment();

            // Classic series or PositionMaster instruments get no base page, so their pager holds
            // four pages instead of five.
            if (PlateauService.instrumentService.CurrentInstrumentSerie == InstrumentSeries.Classic || PlateauService.utilService.GetInstrumentType() == PositionInstrumentType.PositionMaster)
            {
                baseFragment = null;
            }

            // Titles and fragments are added in pairs and in the same order, so the title at each
            // index belongs to the fragment at that index.
            List<string> list = new List<string>();
            List<global::Android.Support.V4.App.Fragment> fragments = new List<global::Android.Support.V4.App.Fragment>();
            if (connectFragment != null)
            {
                list.Add(Resources.GetString(Resource.String.Receiver_Connection));
                fragments.Add(connectFragment);
            }

            if (roverFragment != null)
            {
                list.Add(Resources.GetString(Resource.String.Receiver_Rover));
                fragments.Add(roverFragment);
            }

            if (baseFragment != null)
            {
                list.Add(Resources.GetString(Resource.String.Receiver_Base));
                fragments.Add(baseFragment);
            }

            if (statusFragment!=null)
            {
                list.Add(Resources.GetString(Resource.String.Receiver_Status));
                fragments.Add(statusFragment);
            }

            if (propertyFragment != null)
            {
                list.Add(Resources.GetString(Resource.String.Instrument_PropertyTitle));
                fragments.Add(propertyFragment);
            }

            // The pager receives both lists together with the screen width in pixels and the app's
            // pager title color.
            viewPager.Initialize(list, SupportFragmentManager, fragments, Resources.DisplayMetrics.WidthPixels, BaseMethods.GetViewPagerTitleColor());
        }

        public void SetNewDevice(List<DevicePoco> pocos)
        {
            // InitSlideViewPager must have run first, because until then connectFragment is still
            // null.
            connectFragment.SetNewDevice(pocos);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        protected override void FindViews()
        {
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
        }

        protected override void InitViews()
        {
        }
    }
}
