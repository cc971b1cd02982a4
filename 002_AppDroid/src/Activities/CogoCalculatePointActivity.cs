/*
 * Computes a new survey point from a source point and offsets in one of three modes: an azimuth,
 * an angle turned from a reference point, or the intersection of two horizontal distances measured
 * from two points. The mode comes from the CogoCalcPointParam passed in the launching intent. Two
 * GetElementFragment pickers fill the source and reference coordinate fields through LoadPoint,
 * and the user can also type into those fields. calculate_Click checks the fields, calls the cogo
 * service, keeps the results in pocoA and pocoB and shows them in the target tables. Save_Click
 * then saves whichever result's checkbox is ticked, after asking for a name, so a calculation has
 * to run before anything can be saved.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using Newtonsoft.Json;
using System;
using System.Globalization;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
    /// <summary>
    /// Portrait is fixed, and the listed configuration changes are handled by the activity itself,
    /// so rotating or showing the keyboard does not recreate it, and the computed pocoA, pocoB and
    /// offset fields are kept.
    /// </summary>
    [Activity(Label = "CogoCalculatePointActivity"
        , Icon = "@drawable/ic_action_atom"
        , ScreenOrientation = ScreenOrientation.Portrait
        , ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class CogoCalculatePointActivity : AtomBaseActivity
    {
        #region [View]
        /// <summary>
        /// sourcePoint shows the name of the point picked in the source fragment; Save stores that
        /// text as SourcePoint in the Azimuth and TurnedAngle modes.
        /// </summary>
        TextView sourcePointRowText, sourcePointText, sourcePoint;
        DistanceTextView sourcePointNorth, sourcePointEast, sourcePointElevation;

        TextView horizontalDistanceText;
        DistanceEditText horizontalDistance;

        /// <summary>
        /// In DistanceDistance mode InitVisible relabels this row as the second horizontal
        /// distance, and calculate_Click uses verticalDistance as the distance from the reference
        /// point rather than as a vertical offset.
        /// </summary>
        TextView verticalDistanceText;
        DistanceEditText verticalDistance;

        TableRow azimuthRow;
        AngleEditText azimuth;

        TableRow turnedAngleRow;
        AngleEditText turnedAngle;

        /// <summary>
        /// Hidden in Azimuth mode, where no reference point is needed; shown in the other two
        /// modes.
        /// </summary>
        TableLayout refPointTable;
        TextView refPointRowText, refPointText, refPoint;
        DistanceTextView refPointNorth, refPointEast, refPointElevation;

        TableLayout targetPointTable;
        TableRow targetPointTextRow;
        TextView targetPointText;
        CheckBox targetPointCheck;
        DistanceTextView targetPointNorth, targetPointEast, targetPointElevation;

        /// <summary>
        /// Second result table; InitVisible hides it, and only a DistanceDistance calculation that
        /// returns two solutions shows it.
        /// </summary>
        TableLayout targetPointBTable;
        TableRow targetPointBTextRow;
        TextView targetPointBText;
        CheckBox targetPointBCheck;
        DistanceTextView targetPointBNorth, targetPointBEast, targetPointBElevation;

        Button save, calculate;
        #endregion

        #region [GetElementFragment]
        /// <summary>
        /// Host containers for the two point pickers; each fragment is created only if its
        /// container exists in the layout.
        /// </summary>
        FrameLayout sourcePointContainer;
        GetElementFragment sourcePointFragment;

        FrameLayout refPointContainer;
        GetElementFragment refPointFragment;
        #endregion

        /// <summary>
        /// Mode selector read from the intent; InitVisible, calculate_Click, Save and
        /// GetPointCreationType all branch on calcPointType.
        /// </summary>
        CogoCalcPointParam cogoCalcPtParam;

        JobPoco jobPoco;
        /// <summary>
        /// Coordinate system resolved from the active job in InitConfig and passed to SavePoint
        /// together with the service default.
        /// </summary>
        ICrs crs;

        /// <summary>
        /// Results of the latest successful calculation; each is replaced by a new object on every
        /// run, and Save writes the name and metadata onto the same object it saves.
        /// </summary>
        PointPoco pocoA;
        PointPoco pocoB;

        /// <summary>
        /// Offsets from the latest Azimuth or TurnedAngle calculation, kept so Save can record them
        /// on the point; in TurnedAngle mode offsetAzimuth holds the computed absolute direction,
        /// not the angle the user entered.
        /// </summary>
        double offsetAzimuth;
        double offsetHDistance;
        double offsetVDistance;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.Cogo_CalculatePoint);
        }

        protected override void Initialize()
        {
            // Read before the base step runs; the JSON comes from the NavToKey extra, and a
            // missing extra gives a null string, which JsonConvert rejects with an exception.
            cogoCalcPtParam = JsonConvert.DeserializeObject<CogoCalcPointParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null) AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.title_cogo_calculate_point), PlateauService.jobService.ActiveJob);
        }

        /// <summary>
        /// Each handler is detached only if its object exists, because the fragments are created
        /// only when their containers are found and InitConfig can stop early on an exception.
        /// </summary>
        protected override void DestroyEvents()
        {

            if (sourcePointFragment != null)
            {
                sourcePointFragment.OnLoadPoint -= SourcePointFragment_OnLoadPoint;
            }

            if (refPointFragment != null)
            {
                refPointFragment.OnLoadPoint -= RefPointFragment_OnLoadPoint;
            }

            if (targetPointTextRow != null)
            {
                targetPointTextRow.Click -= TargetPointTextRow_Click;
            }

            if (targetPointBTextRow != null)
            {
                targetPointBTextRow.Click -= TargetPointBTextRow_Click;
            }

            if (calculate != null)
            {
                calculate.Click -= calculate_Click;
            }

            if (save != null)
            {
                save.Click -= Save_Click;
            }
        }

        protected override void DestroyObjects()
        {
            
        }

        protected override void FindViews()
        {
            //Source Point
            sourcePointRowText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_RowText);
            sourcePointText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_Title);
            sourcePoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_Value);

            sourcePointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_North_Value);
            // The source North field takes focus first, so entry starts at the top of the form.
            sourcePointNorth.RequestFocus();

            sourcePointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_East_Value);
            sourcePointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Source_Elevation_Value);

            //Offset
            horizontalDistanceText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.atom_cogoCalcPt_HD_Title);
            horizontalDistance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.atom_cogoCalcPt_HD_Value);

            verticalDistanceText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.atom_cogoCalcPt_VD_Title);
            verticalDistance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.atom_cogoCalcPt_VD_Value);

            azimuthRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.atom_cogoCalcPt_Azimuth_Row);
            azimuth = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.atom_cogoCalcPt_Azimuth_Value);

            turnedAngleRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.atom_cogoCalcPt_TurnedAngle_Row);
            turnedAngle = BaseViewMethods.FindViewById<AngleEditText>(viewList, this, Resource.Id.atom_cogoCalcPt_TurnedAngle_Value);

            // Receives the table that holds the source block and its North and East rows; the same
            // call is repeated for the reference block and both target blocks, so all four blocks
            // get the same treatment.
            AtomViewMethods.SwapNorthEast(((View)sourcePointNorth.Parent).Parent as ViewGroup, (View)sourcePointNorth.Parent, (View)sourcePointEast.Parent);

            //Reference Point
            refPointTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.atom_cogoCalcPt_RefPoint_Table);
            refPointRowText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref_RowText);
            refPointText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref_Title);
            refPoint = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref);

            refPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref_North_Value);
            refPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref_East_Value);
            refPointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.cogoCalcPoint_Ref_Elevation_Value);
            AtomViewMethods.SwapNorthEast(((View)refPointNorth.Parent).Parent as ViewGroup, (View)refPointNorth.Parent, (View)refPointEast.Parent);

            //Target Point A
            targetPointTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_Table);
            targetPointTextRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_Text_Row);
            targetPointText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_Text);
            targetPointCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_Check);
            // Ticked by default; in the Azimuth and TurnedAngle modes this box is hidden and never
            // changes, so Save_Click always picks result A there.
            targetPointCheck.Checked = true;

            targetPointNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_North_Value);
            targetPointEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_East_Value);
            targetPointElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_Elevation_Value);
            AtomViewMethods.SwapNorthEast(((View)targetPointNorth.Parent).Parent as ViewGroup, (View)targetPointNorth.Parent, (View)targetPointEast.Parent);

            //Target Point B
            targetPointBTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_Table);
            targetPointBTextRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_Text_Row);
            targetPointBText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_Text);
            targetPointBCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_Check);

            targetPointBNorth = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_North_Value);
            targetPointBEast = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_East_Value);
            targetPointBElevation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.atom_cogoCalcPt_TargetPoint_B_Elevation_Value);
            AtomViewMethods.SwapNorthEast(((View)targetPointBNorth.Parent).Parent as ViewGroup, (View)targetPointBNorth.Parent, (View)targetPointBEast.Parent);

            //Button
            save = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.buttonCogoCalcPointSave);
            calculate = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.buttonCogoCalcPointCalculate);

            // Runs last because it reads cogoCalcPtParam and sets visibility and labels on the
            // views found above.
            InitVisible();
        }

        protected override void InitFields() 
        {
        }

        protected override void InitConfig()
        {
            try
            {
                // The active job supplies the CRS, the picker fragments' job and, later, the
                // dataset list and point limit checks; an exception here is logged and leaves the
                // pickers uncreated.
                jobPoco = PlateauService.jobService.GetActiveJob();
                bool isDefaultCrs = true;
                crs = AtomMiscMethods.GetCrs(jobPoco, ref isDefaultCrs);

                // Both pickers are given jobPoco, so they are created only after the job is
                // loaded.
                InitGetElementFragmentSourcePoint();
                InitGetElementFragmentRefPoint();
            }
            catch (Exception ex)
            {
                Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
            }
        }

        private void InitGetElementFragmentSourcePoint()
        {
            sourcePointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.frame_container_getPoint_source_Cogo);

            if (sourcePointContainer != null)
            {
                // A point-type picker whose OnLoadPoint event feeds LoadPoint with isSourcePoint
                // true.
                sourcePointFragment = new GetElementFragment();
                sourcePointFragment.JobPoco = jobPoco;
                sourcePointFragment.ElementType = AtomElementType.Point;
                sourcePointFragment.IsHorizontal = false;
                sourcePointFragment.OnLoadPoint += SourcePointFragment_OnLoadPoint;

                if (!sourcePointFragment.IsAdded)
                {
                    // Replace puts the fragment into the container in place of any existing
                    // content; Commit schedules the change instead of running it at once.
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.frame_container_getPoint_source_Cogo, sourcePointFragment);
                    transaction.Commit();
                }
            }
        }

        private void InitGetElementFragmentRefPoint()
        {
            refPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.frame_container_getPoint_refPoint_Cogo);

            if (refPointContainer != null)
            {
                // Same setup as the source picker, but its event fills the reference fields.
                refPointFragment = new GetElementFragment();
                refPointFragment.JobPoco = jobPoco;
                refPointFragment.ElementType = AtomElementType.Point;
                refPointFragment.IsHorizontal = false;
                refPointFragment.OnLoadPoint += RefPointFragment_OnLoadPoint;

                if (!refPointFragment.IsAdded)
                {
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    transaction.Replace(Resource.Id.frame_container_getPoint_refPoint_Cogo, refPointFragment);
                    transaction.Commit();
                }
            }
        }

        protected override void InitViews()
        {
            // Each checkbox handler clears the other box, and each row click toggles its own box,
            // which in turn fires those handlers.
            targetPointTextRow.Click += TargetPointTextRow_Click;
            targetPointBTextRow.Click += TargetPointBTextRow_Click;
            targetPointCheck.CheckedChange += TargetPointCheck_CheckedChange;
            targetPointBCheck.CheckedChange += TargetPointBCheck_CheckedChange;
            calculate.Click += calculate_Click;
            save.Click += Save_Click;
        }

        /// <summary>
        /// Sets up the form for the mode; any calcPointType other than the three handled here keeps
        /// the layout defaults, apart from the second target table, which is always hidden.
        /// </summary>
        private void InitVisible()
        {
            if (cogoCalcPtParam.calcPointType == CalcPointType.Azimuth)
            {
                refPointTable.Visibility = ViewStates.Gone;
                azimuthRow.Visibility = ViewStates.Visible;
                turnedAngleRow.Visibility = ViewStates.Gone;
                // The checkbox is hidden but stays ticked from FindViews, so the single result is
                // selected without user action.
                targetPointCheck.Visibility = ViewStates.Gone;
            }
            else if (cogoCalcPtParam.calcPointType == CalcPointType.TurnedAngle)
            {
                refPointTable.Visibility = ViewStates.Visible;
                azimuthRow.Visibility = ViewStates.Gone;
                turnedAngleRow.Visibility = ViewStates.Visible;
                targetPointCheck.Visibility = ViewStates.Gone;
            }
            else if (cogoCalcPtParam.calcPointType == CalcPointType.DistanceDistance)
            {
                // The target A checkbox stays visible in this mode because two solutions may have
                // to be chosen between.
                refPointTable.Visibility = ViewStates.Visible;
                azimuthRow.Visibility = ViewStates.Gone;
                turnedAngleRow.Visibility = ViewStates.Gone;

                // Relabels the form for two known points A and B and two horizontal distances, one
                // from each point.
                sourcePointRowText.Text = Resources.GetString(Resource.String.text_point) + " A";
                sourcePointText.Text = Resources.GetString(Resource.String.text_point);
                refPointRowText.Text = Resources.GetString(Resource.String.text_point) + " B";
                refPointText.Text = Resources.GetString(Resource.String.text_point);
                horizontalDistanceText.Text = Resources.GetString(Resource.String.text_hd) + " A";
                verticalDistanceText.Text = Resources.GetString(Resource.String.text_hd) + " B";
                targetPointText.Text = Resources.GetString(Resource.String.text_target_point) + " A";
                targetPointBText.Text = Resources.GetString(Resource.String.text_target_point) + " B";
            }

            targetPointBTable.Visibility = ViewStates.Gone;
        }

        private void TargetPointTextRow_Click(object sender, EventArgs e)
        {
            try
            {
                // Makes the whole row a tap target; changing Checked raises CheckedChange, so the
                // exclusivity rule still applies.
                targetPointCheck.Checked = !targetPointCheck.Checked;
            }
            catch (Exception ex)
            {
                Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
            }
        }

        private void TargetPointBTextRow_Click(object sender, EventArgs e)
        {
            try
            {
                targetPointBCheck.Checked = !targetPointBCheck.Checked;
            }
            catch (Exception ex)
            {
                Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// The two checkbox handlers clear the other box when one is ticked, so at most one result
        /// is chosen for Save_Click; both may be clear.
        /// </summary>
        private void TargetPointCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Clearing the other box raises its handler with IsChecked false, which does nothing,
            // so the two handlers never loop.
            if (e.IsChecked) targetPointBCheck.Checked = false;
        }

        private void TargetPointBCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked) targetPointCheck.Checked = false;
        }

        /// <summary>
        /// Validates the inputs shared by all modes, then the mode's own inputs, runs the cogo
        /// service and shows the results; invalid input shows an alert and leaves earlier results
        /// in place.
        /// </summary>
        private void calculate_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes the keyboard first, so alerts and results are not hidden behind it.
                this.HideKeyboard(CurrentFocus);

                // Source coordinates and both distance fields are needed in every mode, so they
                // are checked once before the mode branch.
                if (sourcePointNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                    || sourcePointEast.DistanceText.IsNullWhiteSpaceOrNaN()
                    || sourcePointElevation.DistanceText.IsNullWhiteSpaceOrNaN()
                    || horizontalDistance.DistanceText.IsNullWhiteSpaceOrNaN()
                    || verticalDistance.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    this.AlertOK(Resource.String.alert_invalid_input);
                    return;
                }

                // All four stay null unless the matching branch sets them; an unhandled mode
                // leaves them null and changes nothing.
                GeometryPointPoco refGeometry = null;

                GeometryPointPoco sourceGeometry = null;
                GeometryPointPoco calcGeometry = null;
                GeometryPointPoco calcGeometryB = null;

                if (cogoCalcPtParam.calcPointType == CalcPointType.Azimuth)
                {
                    if (azimuth.AngleText.IsNullWhiteSpaceOrNaN())
                    {
                        this.AlertOK(Resource.String.alert_invalid_input);
                        return;
                    }

                    sourceGeometry = new GeometryPointPoco()
                    {
                        North = sourcePointNorth.DistanceText.DoubleParse(),
                        East = sourcePointEast.DistanceText.DoubleParse(),
                        Elevation = sourcePointElevation.DistanceText.DoubleParse()
                    };

                    // Kept in fields instead of locals so Save can attach them to the point after
                    // the user picks a name.
                    offsetAzimuth = azimuth.AngleText.DoubleParse();
                    offsetHDistance = horizontalDistance.DistanceText.DoubleParse();
                    offsetVDistance = verticalDistance.DistanceText.DoubleParse();

                    // Direct polar calculation: from the source, go along the azimuth by the
                    // horizontal distance and change the height by the vertical distance.
                    calcGeometry = PlateauService.cogoService.CalcPoint(sourceGeometry, offsetHDistance, offsetVDistance, offsetAzimuth);

                    CalcPointA(calcGeometry);
                }
                else if (cogoCalcPtParam.calcPointType == CalcPointType.TurnedAngle)
                {
                    if (refPointNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                        || refPointEast.DistanceText.IsNullWhiteSpaceOrNaN()
                        || refPointElevation.DistanceText.IsNullWhiteSpaceOrNaN()
                        || turnedAngle.AngleText.IsNullWhiteSpaceOrNaN())
                    {
                        this.AlertOK(Resource.String.alert_invalid_input);
                        return;
                    }

                    // PointPoco is assignable to a GeometryPointPoco variable, so the same service
                    // overloads accept it.
                    sourceGeometry = new PointPoco()
                    {
                        North = sourcePointNorth.DistanceText.DoubleParse(),
                        East = sourcePointEast.DistanceText.DoubleParse(),
                        Elevation = sourcePointElevation.DistanceText.DoubleParse()
                    };

                    refGeometry = new PointPoco()
                    {
                        North = refPointNorth.DistanceText.DoubleParse(),
                        East = refPointEast.DistanceText.DoubleParse(),
                        Elevation = refPointElevation.DistanceText.DoubleParse()
                    };

                    double turnedAngleValue = turnedAngle.AngleText.DoubleParse();

                    // Absolute direction for storage: an azimuth of 30 from source to reference
                    // plus a turned angle of 45 gives 75. No wrap is done here, so 300 plus 90 is
                    // stored as 390.
                    offsetAzimuth = PlateauService.cogoService.CalcAzimuthByTwoPoints(sourceGeometry, refGeometry) + turnedAngleValue;
                    offsetHDistance = horizontalDistance.DistanceText.DoubleParse();
                    offsetVDistance = verticalDistance.DistanceText.DoubleParse();

                    // The service gets the reference point and the raw turned angle, not the
                    // summed offsetAzimuth, so the saved offset and the computed point come from
                    // separate paths.
                    calcGeometry = PlateauService.cogoService.CalcPoint(sourceGeometry, refGeometry, offsetHDistance, offsetVDistance, turnedAngleValue);

                    CalcPointA(calcGeometry);
                }
                else if (cogoCalcPtParam.calcPointType == CalcPointType.DistanceDistance)
                {
                    if (refPointNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                        || refPointEast.DistanceText.IsNullWhiteSpaceOrNaN()
                        || refPointElevation.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        this.AlertOK(Resource.String.alert_invalid_input);
                        return;
                    }

                    // The offset fields are not updated in this mode, and Save does not write them
                    // for DistanceDistance points.
                    sourceGeometry = new PointPoco()
                    {
                        North = sourcePointNorth.DistanceText.DoubleParse(),
                        East = sourcePointEast.DistanceText.DoubleParse(),
                        Elevation = sourcePointElevation.DistanceText.DoubleParse()
                    };

                    refGeometry = new PointPoco()
                    {
                        North = refPointNorth.DistanceText.DoubleParse(),
                        East = refPointEast.DistanceText.DoubleParse(),
                        Elevation = refPointElevation.DistanceText.DoubleParse()
                    };

                    // Intersects a circle of radius horizontalDistance around the source with one
                    // of radius verticalDistance around the reference; false means no
                    // intersection, and calcGeometryB stays null when only one point results.
                    bool success = PlateauService.cogoService.CalcPoint(sourceGeometry, horizontalDistance.DistanceText.DoubleParse(),
                        refGeometry, verticalDistance.DistanceText.DoubleParse(),
                        out calcGeometry,
                        out calcGeometryB);

                    if (success)
                    {
                        CalcPointA(calcGeometry);

                        // With two solutions both tables are shown and both boxes are cleared, so
                        // the user has to pick one.
                        if (calcGeometryB != null)
                        {
                            // Show both and let user choose
                            targetPointBTable.Visibility = ViewStates.Visible;
                            targetPointCheck.Checked = false;
                            targetPointBCheck.Checked = false;
                            CalcPointB(calcGeometryB);
                        }
                        else
                        {
                            // Show target point A
                            targetPointBTable.Visibility = ViewStates.Gone;
                            // Ticking A also clears B through TargetPointCheck_CheckedChange, so a
                            // B choice left from an earlier two-solution run cannot be saved.
                            targetPointCheck.Checked = true;
                        }
                    }
                    else
                    {
                        // The target fields and pocoA and pocoB keep their earlier values, so a
                        // previous result can still be saved.
                        this.AlertOK(Resource.String.alert_noSolution);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, for example a parse error, is only logged; the user sees no alert,
                // and results set before the failure stay.
                Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
            }
        }

        /// <summary>
        /// Copies only the coordinates into a new PointPoco marked Calculated and shows them; Save
        /// fills in the name and metadata later.
        /// </summary>
        private void CalcPointA(GeometryPointPoco pocoGeometry)
        {
            pocoA = new PointPoco();
            pocoA.North = pocoGeometry.North;
            pocoA.East = pocoGeometry.East;
            pocoA.Elevation = pocoGeometry.Elevation;
            pocoA.SourceType = FeatureSourceType.Calculated;
            // The dataset is looked up by source type in the active job's dataset list, so
            // calculated points go to that job's dataset for calculated data.
            pocoA.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(pocoA.SourceType, jobPoco.DataSetList);

            // Invariant culture always writes '.' as the decimal separator, whatever the device
            // locale.
            targetPointNorth.DistanceText = pocoA.North.ToString(CultureInfo.InvariantCulture);
            targetPointEast.DistanceText = pocoA.East.ToString(CultureInfo.InvariantCulture);
            targetPointElevation.DistanceText = pocoA.Elevation.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same as CalcPointA, for the second DistanceDistance solution.
        /// </summary>
        private void CalcPointB(GeometryPointPoco pocoGeometry)
        {
            pocoB = new PointPoco();
            pocoB.North = pocoGeometry.North;
            pocoB.East = pocoGeometry.East;
            pocoB.Elevation = pocoGeometry.Elevation;
            pocoB.SourceType = FeatureSourceType.Calculated;
            pocoB.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(pocoB.SourceType, jobPoco.DataSetList);

            targetPointBNorth.DistanceText = pocoB.North.ToString(CultureInfo.InvariantCulture);
            targetPointBEast.DistanceText = pocoB.East.ToString(CultureInfo.InvariantCulture);
            targetPointBElevation.DistanceText = pocoB.Elevation.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A takes precedence if both boxes are somehow ticked. The target text is checked instead
        /// of pocoA or pocoB because only CalcPointA and CalcPointB fill those fields, so empty
        /// text means nothing has been calculated yet.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            if (targetPointCheck.Checked)
            {
                if (targetPointNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                    || targetPointEast.DistanceText.IsNullWhiteSpaceOrNaN()
                    || targetPointElevation.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    this.AlertOK(Resource.String.alert_noResults);
                    return;
                }

                Save(pocoA);
                return;
            }
            else if (targetPointBCheck.Checked)
            {
                if (targetPointBNorth.DistanceText.IsNullWhiteSpaceOrNaN()
                    || targetPointBEast.DistanceText.IsNullWhiteSpaceOrNaN()
                    || targetPointBElevation.DistanceText.IsNullWhiteSpaceOrNaN())
                {
                    this.AlertOK(Resource.String.alert_noResults);
                    return;
                }

                Save(pocoB);
                return;
            }

            // Reached only when neither box is ticked, for example after a two-solution result
            // before the user chooses.
            this.AlertOK(Resource.String.alert_oneResultsSelection);
        }

        /// <summary>
        /// Asks for a point name in a dialog and saves the given result object with local
        /// coordinates and creation metadata.
        /// </summary>
        private void Save(PointPoco position)
        {
            var nameLayout = (LinearLayout)this.LayoutInflater.Inflate(Resource.Layout.PointName, null);
            TextView pointName = nameLayout.FindViewById<TextView>(Resource.Id.textview_pointName);
            EditText pointNameVaue = nameLayout.FindViewById<EditText>(Resource.Id.textview_pointNameValue);

            // The callback returns false when it stops before saving and true otherwise, including
            // after a failed save or an exception.
            this.AlertCustomView(Resource.String.btn_save, nameLayout, () =>
            {
                try
                {
                    this.HideKeyboard(nameLayout.WindowToken);

                    // An empty or blank name shows its own popup and saves nothing.
                    if (this.IsInputEmptyOrOnlySpacePopup(pointNameVaue.Text, Resource.String.alert_point_name)) return false;

                    // Checked after the name so that a blank name is reported first; exceeding the
                    // point limit also saves nothing.
                    if (AtomTrialMethods.IsPointNumberExceed(this, jobPoco)) return false;

                    position.Name = pointNameVaue.Text;
                    position.Code = string.Empty;
                    position.CoordinateType = CoordinateType.Local;
                    // One UTC instant is used for the update time and both timestamps, so they are
                    // equal.
                    position.UpdateTime = DateTime.UtcNow;
                    position.TimeStampStart = position.UpdateTime;
                    position.TimeStampEnd = position.UpdateTime;
                    position.PointCreationType = GetPointCreationType();

                    // Only the offset modes record the source point name and offsets;
                    // DistanceDistance points keep whatever those properties held when the result
                    // was created.
                    if (cogoCalcPtParam.calcPointType == CalcPointType.Azimuth || cogoCalcPtParam.calcPointType == CalcPointType.TurnedAngle)
                    {
                        position.SourcePoint = sourcePoint.Text;
                        position.OffsetAzimuth = offsetAzimuth;
                        position.OffsetHD = offsetHDistance;
                        position.OffsetVD = offsetVDistance;
                    }

                    // Saves with the job's CRS and the service default CRS, plus a flag for
                    // whether the job defines a coordinate system; the result status decides
                    // between the success toast and the failure report.
                    var ret = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys), 0, true);
                    if (ret.Status.IsSuccess())
                    {
                        this.ToastShow(Resource.String.btn_save_success, ToastLength.Short);
                    }
                    else
                    {
                        BaseValidateMethods.ShowSaveFailResult(this, ret, Resource.String.btn_save_fail);
                    }

                    // The inflated dialog views are disposed after a save attempt; the last
                    // callback passed to AlertCustomView disposes them as well.
                    nameLayout.DisposeView();
                    pointName.DisposeView();
                    pointNameVaue.DisposeView();
                }
                catch (Exception ex)
                {
                    Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
                    this.AlertOK(Resource.String.btn_save_fail);
                }

                // Returns true even after the catch block's alert, so only the two checks above
                // return false.
                return true;
            }, null, 0, (sc, ec) =>
            {
                nameLayout.DisposeView();
                pointName.DisposeView();
                pointNameVaue.DisposeView();
            });
        }

        /// <summary>
        /// Maps the screen mode to the creation type stored on the saved point; any other mode
        /// gives Unknown.
        /// </summary>
        private PointCreationType GetPointCreationType()
        {
            if (cogoCalcPtParam.calcPointType == CalcPointType.Azimuth)
            {
                return PointCreationType.Azimuth;
            }
            else if (cogoCalcPtParam.calcPointType == CalcPointType.TurnedAngle)
            {
                return PointCreationType.TurnedAngle;
            }
            else if (cogoCalcPtParam.calcPointType == CalcPointType.DistanceDistance)
            {
                return PointCreationType.DistanceDistance;
            }

            return PointCreationType.Unknown;
        }

        private void SourcePointFragment_OnLoadPoint(PointPoco obj)
        {
            // Picks from the source fragment go to the source fields.
            LoadPoint(obj, true);
        }

        private void RefPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadPoint(obj, false);
        }

        /// <summary>
        /// Shows the picked point's name and its coordinates in invariant format; the user can
        /// still edit the coordinates afterward, and calculate_Click reads the fields, not the
        /// picked object.
        /// </summary>
        private void LoadPoint(PointPoco pointLoad, bool isSourcePoint)
        {
            try
            {
                if (isSourcePoint)
                {
                    sourcePoint.Text = pointLoad.Name;
                    sourcePointNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    sourcePointEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    sourcePointElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    refPoint.Text = pointLoad.Name;
                    refPointNorth.DistanceText = pointLoad.North.ToString(CultureInfo.InvariantCulture);
                    refPointEast.DistanceText = pointLoad.East.ToString(CultureInfo.InvariantCulture);
                    refPointElevation.DistanceText = pointLoad.Elevation.ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Logger<CogoCalculatePointActivity>(this).Error(ex.ToString());
            }
        }
    }
}
