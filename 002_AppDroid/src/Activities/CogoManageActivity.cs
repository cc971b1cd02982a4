/*
 * Shows a menu of cogo calculations as tappable rows; each tap opens one of three calculation
 * activities and tells it which variant to run. FindViews looks up the seven rows and hides two of
 * them. InitViews attaches one click handler per row, and DestroyEvents detaches them. Every
 * handler builds the same kind of intent: it serializes a parameter object that carries a single
 * enum value to JSON and stores it under ConstValue.NavToKey. OnResume sets the action bar title
 * from the active job each time the screen comes back.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Brimeto.Ems.Cross;
using static Android.Provider.ContactsContract;
using Android.Content;
using App.Droid.Utils;
using Newtonsoft.Json;
using App.Services.Utils;
using App.Droid.Methods;
using Android.Views;

namespace App.Droid.Activities {
    [Activity(Label = "CogoActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class CogoManageActivity : AtomBaseActivity {
        /// <summary>
        /// Each field is a clickable row in the cogo_manage layout. The rows are assigned in
        /// FindViews and used as click sources, and no other state is kept.
        /// </summary>
        RelativeLayout distanceAzimuth, turnedAngle, distanceDistance,
                    point2Point, point2Line, areaPerimeter2D, areaPerimeter3D;

        protected override void SetContentView() {
            SetContentView(Resource.Layout.cogo_manage);
        }

        protected override void OnResume() {
            base.OnResume();
            // The title is set only when an action bar exists, so activities without one skip this
            // without error.
            if (this.ActionBar != null)
                AtomActionBarMethods.SetTitle(this.ActionBar,
                    this.Resources.GetString(Resource.String.cogo), PlateauService.jobService.ActiveJob);
        }

        protected override void DestroyEvents() {
            // The null checks let this run even when FindViews never assigned a row.
            if (distanceAzimuth != null) distanceAzimuth.Click -= distanceAzimuth_Click;
            if (turnedAngle != null) turnedAngle.Click -= turnedAngle_Click;
            if (point2Point != null) point2Point.Click -= point2Point_Click;
            if (point2Line != null) point2Line.Click -= point2Line_Click;
            if (areaPerimeter2D != null) areaPerimeter2D.Click -= areaPerimeter2D_Click;
            if (areaPerimeter3D != null) areaPerimeter3D.Click -= areaPerimeter3D_Click;
        }

        protected override void DestroyObjects() {

        }

        protected override void FindViews() {
            distanceAzimuth = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_1);
            turnedAngle = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_2);
            distanceDistance = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_3);
            point2Point = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_4);
            point2Line = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_5);
            // Gone hides the row and frees its space. InitViews still attaches its handler, but a
            // hidden row gets no taps, so Point2Line cannot be reached from this screen.
            point2Line.Visibility = ViewStates.Gone;
            areaPerimeter2D = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_6);
            areaPerimeter3D = BaseViewMethods.FindViewById<RelativeLayout>(viewList, this, Resource.Id.cogo_manage_7);
            // The 3D area row is hidden the same way, so only the 2D variant can be chosen here.
            areaPerimeter3D.Visibility = ViewStates.Gone;
        }

        protected override void InitFields() {

        }

        protected override void InitConfig() {

        }

        protected override void InitViews() {
            distanceAzimuth.Click += distanceAzimuth_Click;
            turnedAngle.Click += turnedAngle_Click;
            distanceDistance.Click += DistanceDistance_Click;
            point2Point.Click += point2Point_Click;
            point2Line.Click += point2Line_Click;
            areaPerimeter2D.Click += areaPerimeter2D_Click;
            areaPerimeter3D.Click += areaPerimeter3D_Click;
        }

        /// <summary>
        /// Opens the point calculation in Azimuth mode. ClearTop with SingleTop means that if that
        /// activity already sits in the back stack, the activities above it are removed and the
        /// existing instance gets the new intent instead of a second copy being created.
        /// </summary>
        private void distanceAzimuth_Click(object sender, System.EventArgs e)
        {
            var intent = new Intent(this, typeof(CogoCalculatePointActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Only calcPointType is set, so any other members of the parameter keep their default
            // values in the JSON.
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcPointParam
            {
                calcPointType = CalcPointType.Azimuth
            }));
            StartActivity(intent);
        }

        private void turnedAngle_Click(object sender, System.EventArgs e)
        {
            var intent = new Intent(this, typeof(CogoCalculatePointActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcPointParam
            {
                calcPointType = CalcPointType.TurnedAngle
            }));
            StartActivity(intent);
        }

        /// <summary>
        /// Uses the same target activity as the two handlers above and differs only in the
        /// DistanceDistance enum value.
        /// </summary>
        private void DistanceDistance_Click(object sender, System.EventArgs e)
        {
            var intent = new Intent(this, typeof(CogoCalculatePointActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcPointParam
            {
                calcPointType = CalcPointType.DistanceDistance
            }));
            StartActivity(intent);
        }

        private void point2Point_Click(object sender, System.EventArgs e)
        {
            // Distance and azimuth calculations go to a separate activity with their own parameter
            // type, CogoCalcDistanceAzimuthParam.
            var intent = new Intent(this, typeof(CogoCalculateDistanceAzimuthActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcDistanceAzimuthParam
            {
                calcDistanceAzimuthType = CalcDistanceAzimuthType.Point2Point
            }));
            StartActivity(intent);
        }

        private void point2Line_Click(object sender, System.EventArgs e)
        {
            var intent = new Intent(this, typeof(CogoCalculateDistanceAzimuthActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcDistanceAzimuthParam
            {
                calcDistanceAzimuthType = CalcDistanceAzimuthType.Point2Line
            }));
            StartActivity(intent);
        }

        private void areaPerimeter2D_Click(object sender, System.EventArgs e)
        {
            // Area and perimeter calculations use a third activity. The 2D and 3D handlers differ
            // only in calcAreaPerimeterType.
            var intent = new Intent(this, typeof(CogoCalculateAreaPerimeterActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcAreaPerimeterParam
            {
                calcAreaPerimeterType = CalcAreaPerimeterType.AreaPerimeter2D
            }));
            StartActivity(intent);
        }

        private void areaPerimeter3D_Click(object sender, System.EventArgs e)
        {
            var intent = new Intent(this, typeof(CogoCalculateAreaPerimeterActivity));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new CogoCalcAreaPerimeterParam
            {
                calcAreaPerimeterType = CalcAreaPerimeterType.AreaPerimeter3D
            }));
            StartActivity(intent);
        }
    }
}
