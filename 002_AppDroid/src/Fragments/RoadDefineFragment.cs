/*
 * Collects a road's name and interval, sends the user to the horizontal, vertical and
 * cross-section editing screens, and either saves the road or opens a check screen. The road
 * object is not kept here: each handler fetches it from OnGetRoadPoco and requests screen changes
 * through OnSwitchFragment with an integer code. Code 1 goes with element input, 2 with
 * intersection points, 3 with vertical, 4 with cross section and 5 with the check. OnIsViewMode
 * hides or disables the inputs, and OnIsEditMode turns creation into an update and skips the trial
 * limit. Saving validates the alignments, recalculates the road elements, sets the station range
 * and interval, then raises OnClose.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace App.Droid.Fragments
{
    public class RoadDefineFragment : AtomBaseFragment
    {
        public event Action<Boolean> OnShowMap;
        public event Func<RoadPoco> OnGetRoadPoco;
        public event Action<String> OnShowTitle;
        public event Func<Boolean> OnIsViewMode; // When View Mode status , fields will be disabled and cannot effect other fields
        public event Func<Boolean> OnIsEditMode; // When Edit Mode status , The create button name need to changed 
        /// <summary>
        /// Only raises the integer code; which fragment each code opens is up to the subscriber.
        /// </summary>
        public event Action<int> OnSwitchFragment;
        public event Action OnClose;

        LinearLayout nameRow;
        EditText name;
        DistanceEditText interval;

        RelativeLayout horizontaAlignment;
        RelativeLayout verticalAlignment;
        RelativeLayout crossSectionAlignment;
        Button check;
        Button create;

        ProgressDialogView progress;

        protected override void DestroyEvents()
        {
            // Each null test lets teardown run even when InitFields or FindViews never assigned
            // that field.
            if (progress != null)
            {
                progress.Dismiss();
            }

            if (horizontaAlignment != null)
            {
                horizontaAlignment.Click -= horizontaAlignment_Click;
            }

            if (verticalAlignment != null)
            {
                verticalAlignment.Click -= verticalAlignment_Click;
            }

            if (crossSectionAlignment != null)
            {
                crossSectionAlignment.Click -= crossSectionAlignment_Click;
            }

            if (create != null)
            {
                create.Click -= create_Click;
            }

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
            return inflater.Inflate(Resource.Layout.roadDefineLayout, container, false);
        }

        protected override void FindViews()
        {
            nameRow = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.roadDefineNameRow);
            name = BaseViewMethods.FindViewById<EditText>(viewList, view, Resource.Id.roadDefineName);
            interval = BaseViewMethods.FindViewById<DistanceEditText>(viewList, view, Resource.Id.roadDefineInterval);

            horizontaAlignment = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.roadDefineHorizontaAlignment);
            verticalAlignment = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.roadDefineVerticalAlignment);
            crossSectionAlignment = BaseViewMethods.FindViewById<RelativeLayout>(viewList, view, Resource.Id.roadDefineCrossSectionAlignment);
            create = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.roadDefineCreate);
            check = BaseViewMethods.FindViewById<Button>(viewList, view, Resource.Id.roadDefineCheck);

            // Casting the OnIsViewMode and OnIsEditMode results to bool throws when no handler is
            // attached, so both events need a subscriber before the views are set up.
            if ((bool)OnIsViewMode?.Invoke())
            {
                name.Enabled = false;
                interval.Enabled = false;
            }
        }

        protected override void InitFields()
        {
            progress = new ProgressDialogView(context, Resource.String.initingRoadModel);
        }

        protected override void InitConfig()
        {
            // Show whole map
            OnShowMap?.Invoke(true);


            OnShowTitle?.Invoke(Resources.GetString(Resource.String.roadDefine));

            RoadPoco road = OnGetRoadPoco?.Invoke();
            // Existing values are copied into the inputs only when set: a blank name or an
            // interval of zero or less leaves that field as it was.
            if (!String.IsNullOrWhiteSpace(road.Name))
            {
                name.Text = road.Name;
            }
            if (road.Interval > 0)
            {
                interval.DistanceText = road.Interval.ToString(CultureInfo.InvariantCulture);
            }
            // In view mode both action buttons are Gone, so neither saving nor checking can start
            // from this screen.
            check.Visibility = (bool)OnIsViewMode?.Invoke() ? ViewStates.Gone : ViewStates.Visible;
            create.Visibility = (bool)OnIsViewMode?.Invoke() ? ViewStates.Gone : ViewStates.Visible;
            // Only the label changes here; create_Click and CreateRoad read OnIsEditMode again to
            // choose between update and create.
            if ((bool)OnIsEditMode?.Invoke())
            {
                create.Text = this.GetString(Resource.String.save);
            }
        }

        protected override void InitViews()
        {
            horizontaAlignment.Click += horizontaAlignment_Click;
            verticalAlignment.Click += verticalAlignment_Click;
            crossSectionAlignment.Click += crossSectionAlignment_Click;
            create.Click += create_Click;
            check.Click += check_Click;
        }

        private void horizontaAlignment_Click(object sender, EventArgs e)
        {
            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
            // A horizontal alignment already defined by Parameters reopens screen 1 and one
            // defined by Intersection reopens screen 2; any other method, such as Null, falls
            // through to the selection dialog.
            RoadPoco road = OnGetRoadPoco?.Invoke();

            // Use created data
            if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Parameters)
            {
                OnSwitchFragment?.Invoke(1);
                return;
            }
            else if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Intersection)
            {
                OnSwitchFragment?.Invoke(2);
                return;
            }

            // Create new horizontal
            ShowDataTypeSelectedDialog((bool)OnIsViewMode?.Invoke());
        }

        /// <summary>
        /// Both branches map the first action to fragment 1 and the second to fragment 2, under the
        /// same order of labels.
        /// </summary>
        private void ShowDataTypeSelectedDialog(Boolean isViewMode = false)
        {
            if (isViewMode)
            {
                BasePopupMethods.AlertSelect(context,
                  new List<string>
                  {
                            Resources.GetString(Resource.String.horizontalElementsDefine),
                            Resources.GetString(Resource.String.intersectionPointsDefine)
                  },
                  new List<Action>
                  {
                                () => { this.OnSwitchFragment?.Invoke(1); },
                                () => { this.OnSwitchFragment?.Invoke(2); }
                  }
              );
                return;
            }
            BasePopupMethods.AlertSelect(context,
                new List<string>
                {
                            Resources.GetString(Resource.String.horizontalElementsDefine),
                            Resources.GetString(Resource.String.intersectionPointsDefine)
                },
                new List<Action>
                {
                                () => { this.OnSwitchFragment?.Invoke(1); },
                                () => { this.OnSwitchFragment?.Invoke(2); }
                }
            );




        }

        private void verticalAlignment_Click(object sender, EventArgs e)
        {

            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
            // The vertical screen opens whatever state the horizontal alignment is in.
            OnSwitchFragment?.Invoke(3);
        }

        private void crossSectionAlignment_Click(object sender, EventArgs e)
        {
            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
            // The cross-section screen likewise opens without any precondition.
            OnSwitchFragment?.Invoke(4);
        }

        private void create_Click(object sender, EventArgs e)
        {
            BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);


            // Check trial version
            // Edit Mode will not trigger data check
            if (!(bool)OnIsEditMode?.Invoke())
            {
                if (AtomTrialMethods.IsRoadNumberExceed(context))
                {
                    return;
                }
            }

            RoadPoco road = OnGetRoadPoco?.Invoke();
            // Intersection stations are recalculated from the current point list before
            // validation; check_Click does the same before its own calculation.
            if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Intersection)
            {
                RoadIntersection.CalcIntersectionStation(road.alignmentHorizontal.alignmentIntersectionPoints);
            }

            CreateRoad();

        }

        private void CreateRoad()
        {
            try
            {
                // The name is trimmed before the blank test, so a name of only spaces is refused
                // and the stored name has no surrounding spaces.
                String name = this.name.Text.Trim();
                if (String.IsNullOrWhiteSpace(name))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.roadNameBlank);
                    return;
                }


                RoadPoco road = OnGetRoadPoco?.Invoke();
                // The horizontal alignment counts as missing when the method is Parameters with no
                // elements, Intersection with no points, or Null; && binds tighter than ||, so
                // each method is paired only with its own list test.
                if ((road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Parameters) &&
                    ((road.alignmentHorizontal.alignmentHorizontalElements == null) || (road.alignmentHorizontal.alignmentHorizontalElements.Count == 0)) ||
                  (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Intersection) &&
                    ((road.alignmentHorizontal.alignmentIntersectionPoints == null) || (road.alignmentHorizontal.alignmentIntersectionPoints.Count == 0)) ||
                  (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Null))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.cannotBeCreatedWithoutAlignmentHorizontal);
                    return;
                }
                // Reached only with a non-empty point list; a single point passes the test above
                // but is refused here.
                if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Intersection &&
                  road.alignmentHorizontal.alignmentIntersectionPoints.Count < 2)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.atLeast2IntersectionErrorDetected);
                    return;
                }


                // Vertical data is optional: a null or empty list skips these checks, but any
                // non-empty list needs at least three entries and must end with a PVI element, so
                // two entries, or three ending in another type, are refused.
                if (road.alignmentVerticals != null
                  && road.alignmentVerticals.Count > 0)
                {
                    if (road.alignmentVerticals.Count < 3)
                    {
                        // VC存在時, 至少要有3筆資料
                        BasePopupMethods.AlertOK(context, Resource.String.tooFewVerticalelements);
                        return;
                    }

                    if (road.alignmentVerticals[road.alignmentVerticals.Count - 1].type !=
                      AlignmentVerticalElementType.PVI)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.lastPVITypeNotPVI);
                        return;
                    }
                }

                // The range below indexes alignmentHorizontalElements, which for an Intersection
                // road has not been tested above, so this calculation must succeed first.
                if (!PlateauService.roadService.CalculateRoadElements(road))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                    return;
                }

                // Name and station range are written before the interval is checked, so an
                // interval refused below still leaves these values on the road returned by
                // OnGetRoadPoco.
                road.Name = name;
                // The range runs from the first element's startStation to the last element's
                // endStation and is mirrored onto alignmentHorizontal.
                road.StartStation = road.alignmentHorizontal.alignmentHorizontalElements[0].startStation;
                road.alignmentHorizontal.StartStation = road.StartStation;
                road.EndStation = road.alignmentHorizontal.alignmentHorizontalElements[road.alignmentHorizontal.alignmentHorizontalElements.Count - 1].endStation;
                road.alignmentHorizontal.EndStation = road.EndStation;


                double interval = ValueParseMethods.DoubleParse(this.interval.DistanceText);
                if (double.IsNaN(interval))
                {
                    BasePopupMethods.AlertOK(context, Resource.String.roadIntervalBlank);
                    return;
                }

                // The interval must lie between 0.1 and the road length, both inclusive. With
                // StartStation 100 and EndStation 350.5 the limit is 250.5: 20 is kept, while 0.05
                // or 300 shows the alert with 250.5 appended.
                if (interval < 0.1
                  || interval > (road.EndStation - road.StartStation))
                {
                    BasePopupMethods.AlertOK(context, this.GetString(Resource.String.roadIntervalOutRange) + " " + (road.EndStation - road.StartStation).ToString(CultureInfo.InvariantCulture));
                    return;
                }
                road.Interval = interval;
                road.alignmentHorizontal.Interval = road.Interval;

                // Edit mode updates the stored road; create mode first refuses a name already in
                // use and then creates it.
                if ((bool)OnIsEditMode?.Invoke()) // Modify Road Model
                {
                    if (PlateauService.roadService.UpdateRoad(road).Status.IsSuccess() == false)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                        return;
                    }
                }
                else // Normal, Create Road Model
                {
                    // Name uniqueness is tested only when creating, against the names of the roads
                    // that ListRoad(false) returns.
                    if (BaseValidateMethods.IsInputExist(context, road.Name, PlateauService.roadService.ListRoad(false).Select(t => t.Name).ToList()))
                    {
                        return;
                    }

                    if (PlateauService.roadService.CreateRoad(road).Status.IsSuccess() == false)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                        return;
                    }
                }

                // Either successful path shows a short toast and then asks the host to close
                // through OnClose.
                BasePopupMethods.ToastShow(context, Resource.String.roadCreateSuccessDialogContext, ToastLength.Short);

                this.OnClose?.Invoke();



            }
            catch (Exception ex)
            {
                // Any exception during validation or a service call ends in the generic failure
                // alert plus a log entry and does not leave the Click handler.
                BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                this.Logger().ErrorException("create road model", ex);
            }
        }
        private void check_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(context, Activity.CurrentFocus);
                // 可能有
                // 1. 只有內插點
                // 2. 完成水平, 垂直, 橫斷面
                // 3. 水平, 垂直
                RoadPoco road = OnGetRoadPoco?.Invoke();

                // A missing road is reported with the out-of-range message.
                if (road == null || road == null)
                {
                    BasePopupMethods.AlertOK(context, Resource.String.checkStationOutRange);
                    return;
                }

                // Intersection roads need at least two points and ordered vertical stations before
                // their stations are recalculated; Parameters roads need at least one element and
                // ordered vertical stations; any other method goes straight to CreateRoadElements.
                if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Intersection)
                {
                    if (road.alignmentHorizontal.alignmentIntersectionPoints.Count < 2)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.atLeast2IntersectionErrorDetected);
                        return;
                    }

                    if (!CheckAlignmentVertical(road))
                    {
                        return;
                    }

                    RoadIntersection.CalcIntersectionStation(road.alignmentHorizontal.alignmentIntersectionPoints);
                }
                else if (road.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Parameters)
                {
                    if (road.alignmentHorizontal.alignmentHorizontalElements == null ||
                      road.alignmentHorizontal.alignmentHorizontalElements.Count == 0)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                        return;
                    }

                    if (!CheckAlignmentVertical(road))
                    {
                        return;
                    }
                }

                CreateRoadElements(road);
            }
            catch (Exception ex)
            {
                BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                this.Logger().Error(ex.ToString());
            }
        }
        private Boolean CheckAlignmentVertical(RoadPoco road)
        {
            // Order is tested only with three or more vertical entries; fewer pass here unchecked.
            // Stations must not decrease: 0, 100, 100, 150 passes, while 0, 100, 80 fails at index
            // 2 because 80 is less than 100.
            if (road.alignmentVerticals != null && road.alignmentVerticals.Count >= 3)
            {
                for (Int32 index = 1; index < road.alignmentVerticals.Count; index++)
                {
                    if (road.alignmentVerticals[index].station < road.alignmentVerticals[index - 1].station)
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.stationSettingOrderError);
                        return false;
                    }
                }
            }
            return true;
        }
        private void CreateRoadElements(RoadPoco road)
        {
            // Runs the same element calculation as CreateRoad but stores nothing; on failure it
            // shows the generic alert and stays on this screen.
            if (!PlateauService.roadService.CalculateRoadElements(road))
            {
                BasePopupMethods.AlertOK(context, Resource.String.roadCreateFailDialogContext);
                return;
            }
            ShowCheckFragment(road);
        }
        private void ShowCheckFragment(RoadPoco road)
        {
            // The range comes from the first and last computed horizontal elements;
            // RoadDefineCheckFragment compares entered stations against these two fields, so they
            // are set before screen 5 is requested. The range and Interval on alignmentHorizontal
            // are left unchanged here.
            road.StartStation = road.alignmentHorizontal.alignmentHorizontalElements[0].startStation;
            road.EndStation = road.alignmentHorizontal.alignmentHorizontalElements[road.alignmentHorizontal.alignmentHorizontalElements.Count - 1].endStation;
            OnSwitchFragment?.Invoke(5);
        }
    }
}
