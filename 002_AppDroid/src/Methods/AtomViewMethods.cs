/*
 * Shows the Android tolerance and file-picker popups used while measuring, and rearranges a few
 * views. Each tolerance method compares measured quality values with limits taken from settings or
 * passed in. When every value is within its limit, the method calls the OK callback at once.
 * Otherwise it inflates a popup, hides every result row and reveals only the rows for values over
 * their limit. It then hands the popup to BasePopupMethods.AlertCustomView with callbacks that
 * continue, open settings or cancel. The import/export helpers pair a rotating arrow icon with a
 * selection menu and a file manager popup, and return the chosen path through a callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using App.Droid.Activities;
using App.Droid.CustomViews;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Utils;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Brimeto.Ems.Cross;

namespace App.Droid.Methods
{
    public static class AtomViewMethods
    {
        /// <summary>
        /// Checks a GNSS point's horizontal precision, vertical precision and PDOP against
        /// Setting.systemSetting.Precision, and calls actionOk with the point and the freeze flag
        /// when the point is accepted. The check runs only when the instrument service reports
        /// ready; otherwise actionOk runs with no check. Any exception is logged through the
        /// context's logger and swallowed, so in that case neither callback runs.
        /// </summary>
        public static void TolerenceExceedJudgeGnss(Context context, Android.Content.Res.Resources resource, PointPoco position, bool freeze, Action<PointPoco, bool> actionOk,
             Action actionCancel = null)
        {
            try
            {
                if (PlateauService.instrumentService.IsReady)
                {
                    // All three values must be at or below their limits to skip the popup; a
                    // single value over its limit is enough to show it. double.CompareTo ranks NaN
                    // below every number, so a NaN reading counts as within the limit.
                    if (position.HPrecision.CompareTo(Setting.systemSetting.Precision.HPrecision) <= 0 &&
                        position.VPrecision.CompareTo(Setting.systemSetting.Precision.VPrecision) <= 0 &&
                        position.PDOP.CompareTo(Setting.systemSetting.Precision.PDOP) <= 0)
                    {
                        actionOk(position, freeze);
                    }
                    else
                    {
                        // The inflated layout is not attached to a parent, so AlertCustomView
                        // supplies its container.
                        var view = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.popup_TolerenceExceed, null);
                        var hPrecisionPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_HPrecisionPoint);
                        var hPrecisionSet = view.FindViewById<TableRow>(Resource.Id.TableRow_HPrecisionSet);
                        var vPrecisionPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_VPrecisionPoint);
                        var vPrecisionSet = view.FindViewById<TableRow>(Resource.Id.TableRow_VPrecisionSet);
                        var pDOPPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_PDOPPoint);
                        var pDOPSet = view.FindViewById<TableRow>(Resource.Id.TableRow_PDOPSet);
                        // Every row starts hidden so that the popup lists only the quantities that
                        // failed. Each quantity has a point row and a setting row, and they are
                        // shown or hidden as a pair.
                        hPrecisionPoint.Visibility = ViewStates.Gone;
                        hPrecisionSet.Visibility = ViewStates.Gone;
                        vPrecisionPoint.Visibility = ViewStates.Gone;
                        vPrecisionSet.Visibility = ViewStates.Gone;
                        pDOPPoint.Visibility = ViewStates.Gone;
                        pDOPSet.Visibility = ViewStates.Gone;
                        if (position.HPrecision.CompareTo(Setting.systemSetting.Precision.HPrecision) > 0)
                        {
                            hPrecisionPoint.Visibility = ViewStates.Visible;
                            hPrecisionSet.Visibility = ViewStates.Visible;
                            var hPrecisionPointSettingValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_HPrecisionPointSetting);
                            var hPrecisionPointValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_HPrecisionPoint);
                            // Values are written with the invariant culture, so the decimal
                            // separator is always a period whatever the device locale;
                            // DistanceTextView receives the raw number as text.
                            hPrecisionPointSettingValueTextView.DistanceText = Setting.systemSetting.Precision.HPrecision.ToString(CultureInfo.InvariantCulture);
                            hPrecisionPointValueTextView.DistanceText = position.HPrecision.ToString(CultureInfo.InvariantCulture);
                        }
                        if (position.VPrecision.CompareTo(Setting.systemSetting.Precision.VPrecision) > 0)
                        {
                            vPrecisionPoint.Visibility = ViewStates.Visible;
                            vPrecisionSet.Visibility = ViewStates.Visible;
                            var vPrecisionPointSettingValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_VPrecisionPointSetting);
                            var vPrecisionPointValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_VPrecisionPoint);
                            vPrecisionPointSettingValueTextView.DistanceText = Setting.systemSetting.Precision.VPrecision.ToString(CultureInfo.InvariantCulture);
                            vPrecisionPointValueTextView.DistanceText = position.VPrecision.ToString(CultureInfo.InvariantCulture);
                        }
                        if (position.PDOP.CompareTo(Setting.systemSetting.Precision.PDOP) > 0)
                        {
                            pDOPPoint.Visibility = ViewStates.Visible;
                            pDOPSet.Visibility = ViewStates.Visible;
                            var pDOPSettingValueTextView = view.FindViewById<DecimalTextView>(Resource.Id.DecimalTextView_PDOPPointSetting);
                            var pDOPValueTextView = view.FindViewById<DecimalTextView>(Resource.Id.DecimalTextView_PDOPPoint);
                            // "F1" keeps one decimal place for both PDOP values, so a limit of 3
                            // shows as "3.0" and a reading of 4.26 shows as "4.3".
                            pDOPSettingValueTextView.DecimalText = Setting.systemSetting.Precision.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                            pDOPValueTextView.DecimalText = position.PDOP.ToString("F1", CultureInfo.InvariantCulture);
                        }
                        // The first callback accepts the point despite the excess. The second
                        // opens SettingActivity so the limits can be changed, and SingleTop with
                        // ClearTop reuses an existing settings screen rather than stacking a new
                        // one. Both return true. The last callback runs actionCancel when the
                        // dialog is cancelled.
                        BasePopupMethods.AlertCustomView(context, Resource.String.i_Tips, view,
                            () =>
                            {
                                actionOk?.Invoke(position, freeze);
                                return true;
                            },
                            () =>
                            {
                                var intent = new Intent(context, typeof(SettingActivity));
                                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                                context.StartActivity(intent);
                                return true;
                            }, Resource.String.i_Cancel, (sc, ec) => { actionCancel?.Invoke(); });
                    }
                }
                else
                {
                    // While the instrument service is not ready, no precision check is done and
                    // the point is passed on as it is.
                    actionOk(position, freeze);
                }
            }
            catch (Exception ex)
            {
                context.Logger().Error(ex.ToString());
            }
        }
        /// <summary>
        /// Does the same check for an optical (total station) measurement, comparing the
        /// horizontal-angle, vertical-angle and slope-distance precision with the matching limits
        /// in Setting.systemSetting.Precision. actionOk here receives only the point. Exceptions
        /// are logged and swallowed in the same way as in the GNSS version.
        /// </summary>
        public static void TolerenceExceedJudgeOptical(Context context, Android.Content.Res.Resources resource, PointPoco position, Action<PointPoco> actionOk,
            Action actionCancel = null)
        {
            try
            {
                if (PlateauService.instrumentService.IsReady)
                {
                    // A reading passes only when it is less than or equal to its limit on all
                    // three counts, so a value exactly at its limit is accepted.
                    if (position.HAPrecision.CompareTo(Setting.systemSetting.Precision.HorizontalAngle) <= 0 &&
                        position.VAPrecision.CompareTo(Setting.systemSetting.Precision.VerticalAngle) <= 0 &&
                        position.SDPrecision.CompareTo(Setting.systemSetting.Precision.SlopDistance) <= 0)
                    {
                        actionOk(position);
                    }
                    else
                    {
                        var view = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.layout_TolerenceExceedMeasureQuality_Optical, null);
                        var hAPrecisionPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_HAPrecisionPoint);
                        var hAPrecisionSettingValueText = view.FindViewById<TextView>(Resource.Id.TextView_HAPrecisionSetting);
                        // A colon is appended to each setting label's existing text at runtime,
                        // once per popup, because the view is freshly inflated each time.
                        hAPrecisionSettingValueText.Text = hAPrecisionSettingValueText.Text + @":";
                        var hAPrecisionSet = view.FindViewById<TableRow>(Resource.Id.TableRow_HAPrecisionSet);
                        var vAPrecisionPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_VAPrecisionPoint);
                        var vAPrecisionSettingValueText = view.FindViewById<TextView>(Resource.Id.TextView_VAPrecisionSetting);
                        vAPrecisionSettingValueText.Text = vAPrecisionSettingValueText.Text + @":";
                        var vAPrecisionSet = view.FindViewById<TableRow>(Resource.Id.TableRow_VAPrecisionSet);
                        var sDPrecisionPoint = view.FindViewById<TableRow>(Resource.Id.TableRow_SDPrecisionPoint);
                        var sDPrecisionSetText = view.FindViewById<TextView>(Resource.Id.TextView_SDPrecisionSetting);
                        sDPrecisionSetText.Text = sDPrecisionSetText.Text + @":";
                        var sDPrecisionSet = view.FindViewById<TableRow>(Resource.Id.TableRow_SDPrecisionSet);
                        hAPrecisionPoint.Visibility = ViewStates.Gone;
                        hAPrecisionSet.Visibility = ViewStates.Gone;
                        vAPrecisionPoint.Visibility = ViewStates.Gone;
                        vAPrecisionSet.Visibility = ViewStates.Gone;
                        sDPrecisionPoint.Visibility = ViewStates.Gone;
                        sDPrecisionSet.Visibility = ViewStates.Gone;
                        if (position.HAPrecision.CompareTo(Setting.systemSetting.Precision.HorizontalAngle) > 0)
                        {
                            hAPrecisionPoint.Visibility = ViewStates.Visible;
                            hAPrecisionSet.Visibility = ViewStates.Visible;
                            // These AngleTextView and DistanceTextView lookups use ids whose names
                            // match the GNSS popup; in this layout they must resolve to views of
                            // the cast type, or the assignment below fails inside the try block.
                            var hAPrecisionSettingValueTextView = view.FindViewById<AngleTextView>(Resource.Id.DistanceTextView_HPrecisionPointSetting);
                            var hAPrecisionValueTextView = view.FindViewById<AngleTextView>(Resource.Id.DistanceTextView_HPrecisionPoint);
                            hAPrecisionSettingValueTextView.AngleText = Setting.systemSetting.Precision.HorizontalAngle.ToString(CultureInfo.InvariantCulture);
                            hAPrecisionValueTextView.AngleText = position.HAPrecision.ToString(CultureInfo.InvariantCulture);
                        }
                        if (position.VAPrecision.CompareTo(Setting.systemSetting.Precision.VerticalAngle) > 0)
                        {
                            vAPrecisionPoint.Visibility = ViewStates.Visible;
                            vAPrecisionSet.Visibility = ViewStates.Visible;
                            var vAPrecisionSettingValueTextView = view.FindViewById<AngleTextView>(Resource.Id.DistanceTextView_VPrecisionPointSetting);
                            var vAPrecisionValueTextView = view.FindViewById<AngleTextView>(Resource.Id.DistanceTextView_VPrecisionPoint);
                            vAPrecisionSettingValueTextView.AngleText = Setting.systemSetting.Precision.VerticalAngle.ToString(CultureInfo.InvariantCulture);
                            vAPrecisionValueTextView.AngleText = position.VAPrecision.ToString(CultureInfo.InvariantCulture);
                        }
                        if (position.SDPrecision.CompareTo(Setting.systemSetting.Precision.SlopDistance) > 0)
                        {
                            sDPrecisionPoint.Visibility = ViewStates.Visible;
                            sDPrecisionSet.Visibility = ViewStates.Visible;
                            var sDPrecisionSettingValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DecimalTextView_PDOPPointSetting);
                            var sDPrecisionValueTextView = view.FindViewById<DistanceTextView>(Resource.Id.DecimalTextView_PDOPPoint);
                            sDPrecisionSettingValueTextView.DistanceText = Setting.systemSetting.Precision.SlopDistance.ToString(CultureInfo.InvariantCulture);
                            sDPrecisionValueTextView.DistanceText = position.SDPrecision.ToString(CultureInfo.InvariantCulture);
                        }
                        // The buttons behave as in the GNSS popup: accept, open settings, or
                        // cancel through actionCancel.
                        BasePopupMethods.AlertCustomView(context, Resource.String.i_Tips, view,
                            () =>
                            {
                                actionOk?.Invoke(position);
                                return true;
                            },
                            () =>
                             {
                                 var intent = new Intent(context, typeof(SettingActivity));
                                 intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                                 context.StartActivity(intent);
                                 return true;
                             }, Resource.String.i_Cancel, (sc, ec) => { actionCancel?.Invoke(); });
                    }
                }
                else
                {
                    actionOk(position);
                }
            }
            catch (Exception ex)
            {
                context.Logger().Error(ex.ToString());
            }
        }

        #region two face tolerance exceed judgement
        /// <summary>
        /// Judges one round of a two-face (F1/F2) observation. It checks four things: the 2C value
        /// of this round, the spread of this round's combined horizontal angle against earlier
        /// rounds, the slope-distance difference between the two faces, and the spread of the
        /// combined slope distance against earlier rounds. pointList holds the earlier rounds as
        /// (F1, F2) pairs. When it is empty, only the 2C and in-round distance checks can fail.
        /// </summary>
        public static void MeasureRoundsF2TolerenceExceed(this Context context, MeasureRoundsSettings measureRoundsSettings,
            PointPoco pointF1, PointPoco pointF2, List<Tuple<PointPoco, PointPoco>> pointList,
            Action actionOk, Action actionCancel = null)
        {
            try
            {
                // The F2 horizontal angle is first converted into the F1 frame so that Calc2C
                // compares the two faces in one frame.
                var twoC = PlateauService.opticalAlgorithService.Calc2C(PlateauService.opticalAlgorithService.TransformHAF2ToHAF1(pointF2.HA), pointF1.HA);
                // The starting value double.MinValue is only a floor for the search. It is
                // displayed only when flagExceed is set, and by then at least one larger offset
                // has replaced it.
                var angleOffsetBetweenRoundsMax = double.MinValue;
                var flagExceed = false;
                // haf1 is this round's horizontal angle combined from both faces. The earlier
                // rounds are combined the same way, so the offsets compare like with like.
                var haf1 = PlateauService.opticalAlgorithService.CalcHAByF1F2(pointF1.HA, pointF2.HA);

                if (pointList.Count > 0)
                {
                    var haf1s = pointList.Select(x => PlateauService.opticalAlgorithService.CalcHAByF1F2(x.Item1.HA, x.Item2.HA)).ToList();
                    var d = PlateauService.opticalAlgorithService.CalcAngleOffsetBetweenRounds(haf1, haf1s);
                    // The maximum is taken only over offsets that exceed the limit. With a limit
                    // of 5 and offsets [3, 7, 6], flagExceed becomes true and the popup shows 7.
                    for (var i = 0; i < d.Count; i++)
                    {
                        if (d[i] > measureRoundsSettings.AngleOffsetBetweenRounds)
                        {
                            flagExceed = true;
                            if (d[i] > angleOffsetBetweenRoundsMax)
                            {
                                angleOffsetBetweenRoundsMax = d[i];
                            }
                        }
                    }
                }

                // The slope-distance checks follow the same pattern as the angle checks: a
                // face-to-face difference within this round, then offsets of the combined distance
                // against each earlier round.
                var slopDistanceOffsetInRound = PlateauService.opticalAlgorithService.CalcSlopDistanceOffsetInRound(pointF1.SD, pointF2.SD);
                var slopDistanceOffsetBetweenRoundsMax = double.MinValue;
                var flagExceedSlopDistance = false;
                var sDF1 = PlateauService.opticalAlgorithService.CalcSDByF1F2(pointF1.SD, pointF2.SD);
                if (pointList.Count > 0)
                {
                    var sDF1s = pointList.Select(x => PlateauService.opticalAlgorithService.CalcSDByF1F2(x.Item1.SD, x.Item2.SD)).ToList();
                    var d = PlateauService.opticalAlgorithService.CalcSlopDistanceOffsetBetweenRounds(sDF1, sDF1s);
                    for (var i = 0; i < d.Count; i++)
                    {
                        if (d[i] > measureRoundsSettings.SDOffsetBetweenRounds)
                        {
                            flagExceedSlopDistance = true;
                            if (d[i] > slopDistanceOffsetBetweenRoundsMax)
                            {
                                slopDistanceOffsetBetweenRoundsMax = d[i];
                            }
                        }
                    }
                }

                // Any one of the four failures shows the popup; if none fail, actionOk runs
                // directly.
                if (twoC > measureRoundsSettings.Twoc || flagExceed ||
                    slopDistanceOffsetInRound > measureRoundsSettings.SDOffsetInRounds || flagExceedSlopDistance)
                {
                    var view = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.popup_TolerenceExceedMeasureQuality, null);
                    var twocTitleRow = view.FindViewById<TableRow>(Resource.Id.TableRow_C2Title);
                    var twocSettingRow = view.FindViewById<TableRow>(Resource.Id.TableRow_C2Setting);
                    var twocPointRow = view.FindViewById<TableRow>(Resource.Id.TableRow_C2Point);
                    var angleBetweenRoundTitleRow = view.FindViewById<TableRow>(Resource.Id.TableRow_AngleOffsetBetweenRoundsTitle);
                    var angleBetweenRoundSettingRow = view.FindViewById<TableRow>(Resource.Id.TableRow_AngleOffsetBetweenRoundsSetting);
                    var angleBetweenRoundPointRow = view.FindViewById<TableRow>(Resource.Id.TableRow_AngleOffsetBetweenRoundsPoint);
                    var sDOffsetInRoundTitleRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetInRoundsTitle);
                    var sDOffsetInRoundSetRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetInSettingRounds);
                    var sDOffsetInRoundPointRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetInPointRounds);
                    var sDOffsetBetweenRoundTitleRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetBetweenRoundsTitle);
                    var sDOffsetBetweenRoundSettingRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetBetweenRoundsSetting);
                    var sDOffsetBetweenRoundPointRow = view.FindViewById<TableRow>(Resource.Id.TableRow_SDOffsetBetweenRoundsPoint);
                    // All twelve rows start hidden. Each failed check then reveals its own title,
                    // setting and measured rows, so several sections can be visible at once.
                    twocTitleRow.Visibility = ViewStates.Gone;
                    twocSettingRow.Visibility = ViewStates.Gone;
                    twocPointRow.Visibility = ViewStates.Gone;
                    angleBetweenRoundTitleRow.Visibility = ViewStates.Gone;
                    angleBetweenRoundSettingRow.Visibility = ViewStates.Gone;
                    angleBetweenRoundPointRow.Visibility = ViewStates.Gone;
                    sDOffsetInRoundTitleRow.Visibility = ViewStates.Gone;
                    sDOffsetInRoundSetRow.Visibility = ViewStates.Gone;
                    sDOffsetInRoundPointRow.Visibility = ViewStates.Gone;
                    sDOffsetBetweenRoundTitleRow.Visibility = ViewStates.Gone;
                    sDOffsetBetweenRoundSettingRow.Visibility = ViewStates.Gone;
                    sDOffsetBetweenRoundPointRow.Visibility = ViewStates.Gone;
                    if (twoC > measureRoundsSettings.Twoc)
                    {
                        twocTitleRow.Visibility = ViewStates.Visible;
                        twocSettingRow.Visibility = ViewStates.Visible;
                        twocPointRow.Visibility = ViewStates.Visible;
                        var twocSettingValueTextView = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_C2Setting);
                        var twocValueTextView = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_C2Point);
                        twocSettingValueTextView.AngleText = measureRoundsSettings.Twoc.ToString(CultureInfo.InvariantCulture);
                        twocValueTextView.AngleText = twoC.ToString(CultureInfo.InvariantCulture);
                    }
                    if (flagExceed)
                    {
                        angleBetweenRoundTitleRow.Visibility = ViewStates.Visible;
                        angleBetweenRoundSettingRow.Visibility = ViewStates.Visible;
                        angleBetweenRoundPointRow.Visibility = ViewStates.Visible;
                        var angleBetweenRoundSettingAngleTextView = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_AngleOffsetBetweenRoundsSetting);
                        var angleBetweenRoundAngleTextView = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_AngleOffsetBetweenRoundsPoint);
                        angleBetweenRoundSettingAngleTextView.AngleText = measureRoundsSettings.AngleOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                        angleBetweenRoundAngleTextView.AngleText = angleOffsetBetweenRoundsMax.ToString(CultureInfo.InvariantCulture);
                    }
                    if (slopDistanceOffsetInRound > measureRoundsSettings.SDOffsetInRounds)
                    {
                        sDOffsetInRoundTitleRow.Visibility = ViewStates.Visible;
                        sDOffsetInRoundSetRow.Visibility = ViewStates.Visible;
                        sDOffsetInRoundPointRow.Visibility = ViewStates.Visible;
                        var sDOffsetSettingTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_SDOffsetInSettingRounds);
                        var sDOffsetTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_SDOffsetInPointRounds);
                        sDOffsetSettingTextView.DistanceText = measureRoundsSettings.SDOffsetInRounds.ToString(CultureInfo.InvariantCulture);
                        sDOffsetTextView.DistanceText = slopDistanceOffsetInRound.ToString(CultureInfo.InvariantCulture);
                    }
                    if (flagExceedSlopDistance)
                    {
                        sDOffsetBetweenRoundTitleRow.Visibility = ViewStates.Visible;
                        sDOffsetBetweenRoundSettingRow.Visibility = ViewStates.Visible;
                        sDOffsetBetweenRoundPointRow.Visibility = ViewStates.Visible;
                        var sDOffsetBetweenRoundSettingDistanceTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_SDOffsetBetweenRoundsSetting);
                        var sDOffsetBetweenRoundDistanceTextView = view.FindViewById<DistanceTextView>(Resource.Id.DistanceTextView_SDOffsetBetweenRoundsPoint);
                        sDOffsetBetweenRoundSettingDistanceTextView.DistanceText = measureRoundsSettings.SDOffsetBetweenRounds.ToString(CultureInfo.InvariantCulture);
                        sDOffsetBetweenRoundDistanceTextView.DistanceText = slopDistanceOffsetBetweenRoundsMax.ToString(CultureInfo.InvariantCulture);
                    }
                    // Unlike the single-point popups, this one has no settings button; the second
                    // callback is null and its label is 0. OK continues with actionOk and cancel
                    // runs actionCancel.
                    BasePopupMethods.AlertCustomView(context, Resource.String.i_Tips, view,
                        () =>
                        {
                            actionOk?.Invoke();
                            return true;
                        },
                        null, 0, (sc, ec) => { actionCancel?.Invoke(); });
                }
                else
                {
                    // actionOk is called here without a null check. If it is null, the exception
                    // is caught and logged below.
                    actionOk();
                }
            }
            catch (Exception ex)
            {
                context.Logger().Error(ex.ToString());
            }
        }
        #endregion

        #region 2C discrepancy tolerance exceed judgement
        /// <summary>
        /// Gathers the 2C value of every face pair in a measure-rounds record: the backsight first
        /// when it is included, then each foresight. It passes them to the shared handler.
        /// ForesightsF2 is indexed by position up to ForesightsF1.Count, so it must hold at least
        /// as many entries. This overload has no try block, so exceptions reach the caller.
        /// </summary>
        public static void TwoCDiscrepancyExceedTolerance(this Activity activity, MeasureRoundsData data, double tolerance,
            Action actionOk, Action actionCancel)
        {
            var twoCs = new List<double>();
            if (data.BacksightIncluded)
            {
                twoCs.Add(PlateauService.opticalAlgorithService.Calc2C(PlateauService.opticalAlgorithService.TransformHAF2ToHAF1(data.BacksightF2.HA), data.BacksightF1.HA));
            }
            for (var i = 0; i < data.ForesightsF1.Count; i++)
            {
                twoCs.Add(PlateauService.opticalAlgorithService.Calc2C(PlateauService.opticalAlgorithService.TransformHAF2ToHAF1(data.ForesightsF2[i].HA), data.ForesightsF1[i].HA));
            }
            TwoCDiscrepancyExceedToleranceHandler(activity, tolerance, actionOk, actionCancel, twoCs);
        }
        /// <summary>
        /// Traverse variant with a single foresight. It yields one or two 2C values, depending on
        /// whether the backsight is included.
        /// </summary>
        public static void TwoCDiscrepancyExceedTolerance(this Activity activity, TraverseMeasureRoundsData data, double tolerance,
            Action actionOk, Action actionCancel)
        {
            var twoCs = new List<double>();
            if (data.BacksightIncluded)
            {
                twoCs.Add(PlateauService.opticalAlgorithService.Calc2C(PlateauService.opticalAlgorithService.TransformHAF2ToHAF1(data.BacksightF2.HA), data.BacksightF1.HA));
            }
            twoCs.Add(PlateauService.opticalAlgorithService.Calc2C(PlateauService.opticalAlgorithService.TransformHAF2ToHAF1(data.ForesightF2.HA), data.ForesightF1.HA));
            TwoCDiscrepancyExceedToleranceHandler(activity, tolerance, actionOk, actionCancel, twoCs);
        }
        /// <summary>
        /// Reduces the collected 2C values to one discrepancy with Calc2CDiscrepancy and compares
        /// it with the caller's tolerance. Only a value strictly above the tolerance shows the
        /// popup; an equal value passes straight to actionOk.
        /// </summary>
        private static void TwoCDiscrepancyExceedToleranceHandler(Activity activity, double tolerance,
            Action actionOk, Action actionCancel, List<double> twoCs)
        {
            var twoCDiscrepancy = PlateauService.opticalAlgorithService.Calc2CDiscrepancy(twoCs);
            if (twoCDiscrepancy > tolerance)
            {
                // The inflated root is cast to TableLayout, so the
                // popup_TolerenceExceedC2Discrepancy layout must have a TableLayout as its root.
                var view = (TableLayout)activity.LayoutInflater.Inflate(Resource.Layout.popup_TolerenceExceedC2Discrepancy, null);
                var statement = view.FindViewById<TextView>(Resource.Id.TextView_Statement);
                var twoCDiscrepancySettingValue = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_ValueSetting);
                var twoCDiscrepancyValue = view.FindViewById<AngleTextView>(Resource.Id.AngleTextView_Value);
                statement.Text = activity.Resources.GetString(Resource.String.i_BadObservation);
                twoCDiscrepancySettingValue.AngleText = tolerance.ToString(CultureInfo.InvariantCulture);
                twoCDiscrepancyValue.AngleText = twoCDiscrepancy.ToString(CultureInfo.InvariantCulture);
                // The trailing arguments pass i_Overwrite and i_Ignore as label resources. The
                // first callback runs actionOk and the cancel callback runs actionCancel; both
                // callbacks are null-checked here.
                BasePopupMethods.AlertCustomView(activity, Resource.String.i_Tips, view,
                    () =>
                    {
                        actionOk?.Invoke();
                        return true;
                    },
                    null, 0, (o, e) => { actionCancel?.Invoke(); }, true, Resource.String.i_Overwrite, Resource.String.i_Ignore);
            }
            else
            {
                actionOk?.Invoke();
            }
        }
        #endregion

        #region Animation, SwitchView
        /// <summary>
        /// Rotates a view about its own centre, since both pivots are 0.5 of its own size, at
        /// constant speed. With fillAfter true, the view stays at the end angle after the animation
        /// instead of jumping back. The import/export menu uses it to turn an arrow icon from 0 to
        /// 90 degrees and back.
        /// </summary>
        public static void SetViewAnimation(View view, float fromAngle, float toAngle, long duration = 300, int repeatCount = 0, bool fillAfter = true)
        {
            RotateAnimation animation = new RotateAnimation(fromAngle, toAngle, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
            {
                Interpolator = new LinearInterpolator(),
                Duration = duration,
                RepeatCount = repeatCount,
                FillAfter = fillAfter
            };
            view.StartAnimation(animation);
        }
        /// <summary>
        /// Background of an enabled or disabled stakeout input; by default the edit box of the GNSS
        /// stakeout screens, and their text colour when disabled.
        /// </summary>
        public static void SwitchViewPaddingAndBackground(this View view, bool opt, int background_enable = Resource.Drawable.editbox_background_normal, int background_disable = Resource.Color.customTextColor, int left = 0, int bottom = 0, int right = 10, int top = 0)
        {
            // With the default arguments, only the right edge gets padding, 10 pixels; the other
            // sides are set to 0.
            view.SetPadding(left, bottom, right, top);
            // opt chooses the enabled background resource when true and the disabled one when
            // false.
            view.SetBackgroundResource(opt ? background_enable : background_disable);
        }
        #endregion

        #region import/export
        /// <summary>
        /// Lets the user choose an import file or an export folder through a selection menu, and
        /// passes the chosen full path to callback. The arrow icon turns to 90 degrees when the
        /// menu opens. Choosing an item or dismissing the menu turns it back to 0. Exceptions
        /// raised while building the menu are logged and swallowed.
        /// </summary>
        public static void GetImportExportFileSystemInfo(Context context, ImageView imageAnimation, Action<string> callback, ImportExport importExport)
        {
            try
            {
                SetViewAnimation(imageAnimation, 0, 90, 300, 0, true);
                // items and actions are parallel lists: the label at index i runs the action at
                // index i, so both must be added in the same order.
                var items = new List<string>();
                var actions = new List<Action>();
                // Only export offers a first entry that returns the current default export
                // directory without opening the file manager.
                if (importExport == ImportExport.Export)
                {
                    items.Add(context.GetString(Resource.String.i_ExportTitle));
                    actions.Add(() =>
                    {
                        SetViewAnimation(imageAnimation, 90, 0, 300, 0, true);
                        callback?.Invoke(PlateauService.importExportService.ExportDirectory);
                    });
                }
                // Every mode gets this entry. For import it is the import title, and for export it
                // is the option to change the destination; both open the file manager popup.
                items.Add(importExport == ImportExport.Import ? context.GetString(Resource.String.i_ImportTitle) : context.GetString(Resource.String.i_ChangeExportDestinationText));
                actions.Add(() =>
                {
                    SetViewAnimation(imageAnimation, 90, 0, 300, 0, true);
                    var view = (LinearLayout)(context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.popup_FileManagerImport, null);
                    var path = view.FindViewById<TextView>(Resource.Id.TextView_PopupPath);
                    var fileManagerView = view.FindViewById<FileManagerView>(Resource.Id.FileManagerView_FileManager);
                    var editTextDirectoryName = view.FindViewById<EditText>(Resource.Id.EditText_PopupFileName);
                    // Captured by the selection handler and the OK callback; each selection
                    // overwrites it, so the last path the user picked is the one returned.
                    FileSystemInfo fileSystemInfo = null;
                    fileManagerView.OnSelectPath += x => { fileSystemInfo = x; path.Text = x.FullName; };
                    // Import picks a file and hides the path line. Export picks a folder and shows
                    // the chosen path as it changes.
                    if (importExport == ImportExport.Import)
                    {
                        fileManagerView.ShowSelected(true);
                        fileManagerView.FileInfoType = FileInfoType.File;
                        path.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        fileManagerView.ShowSelected(false);
                        fileManagerView.FileInfoType = FileInfoType.Folder;
                        path.Visibility = ViewStates.Visible;
                    }
                    // Refresh runs after the selection mode and file type are set, so the first
                    // listing already uses them.
                    fileManagerView.Refresh();
                    ((View)editTextDirectoryName.Parent).Visibility = ViewStates.Gone;
                    BasePopupMethods.AlertCustomView(context, Resource.String.i_ChangeExportDestinationText, view,
                        () =>
                        {
                            try
                            {
                                // OK with nothing selected shows a reminder and returns false, and
                                // the callback is not called. An exception while returning the
                                // path is logged and also returns false.
                                if (fileSystemInfo == null)
                                {
                                    BasePopupMethods.AlertOK(context, importExport == ImportExport.Import ? Resource.String.i_SelectImportDirectoryText : Resource.String.i_SelectExportDestinationDirText);
                                    return false;
                                }
                                callback?.Invoke(fileSystemInfo.FullName);
                                return true;
                            }
                            catch (Exception ex)
                            {
                                Log.Logger("GetImportExportFileSystemInfo").Error(ex.ToString());
                                return false;
                            }
                        },
                        null, 0, null, true, 0, 0, true, true, true);
                });
                // The empty string is passed as the menu title. The dismiss callback turns the
                // arrow back because no action runs in that case.
                BasePopupMethods.AlertSelect(context, items, actions, "", (sC, eC) => { SetViewAnimation(imageAnimation, 90, 0, 300, 0, true); });
            }
            catch (Exception ex)
            {
                Log.Logger("GetImportExportFileSystemInfo").Error(ex.ToString());
            }
        }
        /// <summary>
        /// Folder-only version of the export picker that starts browsing at defaultPath and passes
        /// the chosen folder's full path to callback. CurrDir is set before Refresh so the first
        /// listing shows that folder. Exceptions outside the OK callback are not caught here.
        /// </summary>
        public static void SelectPath(Context context, string defaultPath, Action<string> callback)
        {
            var layoutItem = (LinearLayout)(context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.popup_FileManagerImport, null);
            var path = layoutItem.FindViewById<TextView>(Resource.Id.TextView_PopupPath);
            var fileManagerView = layoutItem.FindViewById<FileManagerView>(Resource.Id.FileManagerView_FileManager);
            var editTextDirectoryName = layoutItem.FindViewById<EditText>(Resource.Id.EditText_PopupFileName);
            FileSystemInfo fileSystemInfo = null;
            fileManagerView.OnSelectPath += x => { fileSystemInfo = x; path.Text = x.FullName; };
            fileManagerView.ShowSelected(false);
            fileManagerView.FileInfoType = FileInfoType.Folder;
            path.Visibility = ViewStates.Visible;
            fileManagerView.CurrDir = defaultPath;
            fileManagerView.Refresh();
            ((View)editTextDirectoryName.Parent).Visibility = ViewStates.Gone;
            BasePopupMethods.AlertCustomView(context, Resource.String.i_ChangeExportDestinationText, layoutItem,
                () =>
                {
                    try
                    {
                        if (fileSystemInfo == null)
                        {
                            BasePopupMethods.AlertOK(context, Resource.String.i_SelectExportDestinationDirText);
                            return false;
                        }
                        callback?.Invoke(fileSystemInfo.FullName);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Log.Logger("GetImportExportFileSystemInfo").Error(ex.ToString());
                        return false;
                    }
                },
                null, 0, null, true, 0, 0, true, true, true);
        }
        #endregion

        /// <summary>
        /// Puts the north view in front of the east view when the saved grid coordinate order is
        /// NorthEast. Any other order, a missing view or parent, or missing miscellaneous settings
        /// leaves the layout unchanged. Settings are read fresh through Open() on each call, and
        /// exceptions are logged under the SwapViews logger name.
        /// </summary>
        public static void SwapNorthEast(this ViewGroup viewGroupParent, View viewNorth, View viewEast)
        {
            try
            {
                if (viewGroupParent == null || viewNorth == null || viewEast == null)
                {
                    return;
                }
                var miscellaneous = PlateauService.systemSettingService.Open().Miscellaneous;
                if (miscellaneous == null)
                {
                    return;
                }
                if (miscellaneous.GridCoordinateDisplayOrder == GridCoordinateDisplayOrder.NorthEast)
                {
                    SwapViews(viewGroupParent, viewEast, viewNorth);
                }
            }
            catch (Exception ex)
            {
                Log.Logger("SwapViews").Error(ex.ToString());
            }
        }
        /// <summary>
        /// Removes view2 and reinserts it at view1's index, which is computed after the removal, so
        /// view2 ends up directly before view1. For children [East, North] with view1 = East and
        /// view2 = North, removing North gives [East], and inserting at index 0 gives [North,
        /// East].
        /// </summary>
        public static void SwapViews(ViewGroup viewGroup, View view1, View view2)
        {
            if (viewGroup == null || view1 == null || view2 == null)
            {
                return;
            }
            viewGroup.RemoveViewAt(viewGroup.IndexOfChild(view2));
            viewGroup.AddView(view2, viewGroup.IndexOfChild(view1));
        }
    }
}
