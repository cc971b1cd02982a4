/*
 * Takes a station typed by the user on an already computed road and shows the north, east,
 * elevation and azimuth that PlateauService.roadService works out for it. The road is fetched from
 * the OnGetRoadPoco subscriber on each Check press, so this fragment holds no road state of its
 * own. The Click handler attached in InitViews is removed again in DestroyEvents.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using System;

namespace App.Droid.Fragments
{
    public class RoadDefineCheckFragment : AtomBaseFragment
    {
        /// <summary>
        /// Needs a subscriber that returns a road: check_Click reads StartStation and EndStation
        /// from the result without testing it for null.
        /// </summary>
        public event Func<RoadPoco> OnGetRoadPoco;
        public event Action<String> OnShowTitle;

        DistanceTextView north;
        DistanceTextView east;
        DistanceTextView elevation;
        AngleTextView azimuth;
        DistanceEditText station;
        Button check;

        protected override void DestroyEvents()
        {
            // check is assigned only in FindViews; the null test lets teardown run even if the
            // views were never found.
            if (check != null)
            {
                check.Click -= check_Click;
            }
        }

        protected override void DestroyObjects()
        {
        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.roadDefineCheckLayout, container, false);
        }

        protected override void FindViews()
        {
            north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.roadDefineCheckNorth);
            east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.roadDefineCheckEast);
            elevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, view, Resource.Id.roadDefineCheckElevation);
            azimuth = BaseViewMethods.FindViewById<AngleTextView>(viewList, view, Resource.Id.roadDefineCheckAzimuth);

            station = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.roadDefineCheckStation);
            check = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.roadDefineCheckButton);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
            OnShowTitle?.Invoke(Resources.GetString(Resource.String.roadDefineCheck));

            station.DistanceText = "";
        }

        protected override void InitViews()
        {
            check.Click += check_Click;
        }

        private void check_Click(object sender, EventArgs e)
        {
            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);

            RoadPoco road = OnGetRoadPoco?.Invoke();
            var checkStation = ValueParseMethods.DoubleParse(station.DistanceText.Trim());

            // Both bounds are inclusive: with StartStation 0 and EndStation 500, entries 0 and 500
            // pass, while 500.01 or an entry that parses to NaN shows the out-of-range alert.
            if (double.IsNaN(checkStation) || checkStation < road.StartStation || checkStation > road.EndStation)
            {
                BasePopupMethods.AlertOK(context, Resource.String.checkStationOutRange);
                return;
            }

            double[] target = PlateauService.roadService.CalcRoadStationCentralPillar(road, checkStation);

            // A null result returns without any message and leaves the previous values on screen.
            if (target == null)
            {
                return;
            }

            // Elements 0 to 3 of the result go to north, east, elevation and azimuth in that
            // order; InvariantCulture keeps a dot as the decimal separator whatever the device
            // locale.
            north.DistanceText = target[0].ToString(System.Globalization.CultureInfo.InvariantCulture);
            east.DistanceText = target[1].ToString(System.Globalization.CultureInfo.InvariantCulture);
            elevation.DistanceText = target[2].ToString(System.Globalization.CultureInfo.InvariantCulture);
            azimuth.AngleText = target[3].ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
