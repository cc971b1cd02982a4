/*
 * Enforces trial-mode limits on how much data a user can create or use. Each Is…Exceed check
 * returns false outside trial mode. In trial mode it compares a count, or for stakeout the station
 * value, with a TrialVersionLimitation constant; once the limit is reached it shows an alert and
 * returns true so the caller stops. The Show… methods build the alert text by replacing ConstValue
 * placeholders in a resource string with the limit, and for per-job features also with the
 * feature's localized name. Callers only need the returned bool, because the user has already been
 * told.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using App.Droid.Utils;
using App.Services.Poco;
namespace App.Droid.Methods
{
    public static class AtomTrialMethods
    {
        /// <summary>
        /// 如果是演示模式, 检查Job数量
        /// </summary>
        public static bool IsJobNumberExceed(Context context)
        {
            // && short-circuits, so the job list is fetched only in trial mode. The test is >=, so
            // existing items count toward the limit: with a limit of 3 and three jobs the check
            // already returns true, blocking a fourth.
            if (License.LicenseManager.Instance().IsTrialMode &&
                    Utils.PlateauService.jobService.List().Count >= TrialVersionLimitation.JobNumber)
            {
                ShowJobNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowJobNumberExceed(Context context)
        {
            // Placeholder X becomes the limit, formatted with the invariant culture so the digits
            // do not depend on the device locale.
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJob).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.JobNumber.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsRoadNumberExceed(Context context)
        {
            // No job is passed here, unlike the alignment check, so every road returned by
            // ListRoad(false) is counted.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.roadService.ListRoad(false).Count() >= TrialVersionLimitation.RoadNumber)
            {
                ShowRoadNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowRoadNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialRoad).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.RoadNumber.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 判断所选择的Job下的Alignment数量
        /// </summary>
        public static bool IsAlignmentNumberExceed(Context context, JobPoco job)
        {
            // Scoped to the given job: only that job's alignments are counted against
            // AlignmentNumberInJob.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.roadService.ListAlignment(job).Count >= TrialVersionLimitation.AlignmentNumberInJob)
            {
                ShowAlignmentNumberExceed(context);
                return true;
            }

            return false;
        }

        public static void ShowAlignmentNumberExceed(Context context)
        {
            // Uses the generic per-job feature text, where X becomes the localized alignment label
            // and Y the limit. Cross sections, arcs, transitions and traverses use the same
            // pattern.
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJobFeature).Replace(ConstValue.StringReplaceX, context.Resources.GetString(Resource.String.ShapefileAlignment)).Replace(ConstValue.StringReplaceY, TrialVersionLimitation.AlignmentNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsCrossSectionNumberExceed(Context context, JobPoco job, string crossSectionName)
        {
            // At the limit, a cross section whose name is already in the list still passes; only a
            // new name is refused. Example: with a limit of 2 and sections A and B, name A returns
            // false and name C shows the alert.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.roadService.ListCrossSection(false).Count() >= TrialVersionLimitation.CrossSectionNumber)
            {
                if (!(from n in Utils.PlateauService.roadService.ListCrossSection(false) select n.Name).Contains(crossSectionName))
                {
                    ShowCrossSectionNumberExceed(context);
                    return true;
                }
            }
            return false;
        }

        public static void ShowCrossSectionNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJobFeature).Replace(ConstValue.StringReplaceX, context.Resources.GetString(Resource.String.ShapefileCrossSection)).Replace(ConstValue.StringReplaceY, TrialVersionLimitation.CrossSectionNumber.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// 放样点所在里程超过试用限制时, 不予测量
        /// </summary>
        public static bool IsStakeoutStationExceed(this Context context, JobPoco job, double station)
        {
            // Compares the stakeout station value itself rather than a count, and alerts inline
            // instead of through a Show method. A station exactly at the limit is already refused.
            if (License.LicenseManager.Instance().IsTrialMode && station >= TrialVersionLimitation.StationNumberStakeout)
            {
                BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialStakeout).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.StationNumberStakeout.ToString(CultureInfo.InvariantCulture)));
                return true;
            }

            return false;
        }

        public static bool IsDxfNumberExceed(Context context, JobPoco jobPoco)
        {
            // Counts the DXF configurations held on the job object itself instead of querying a
            // service.
            if (License.LicenseManager.Instance().IsTrialMode &&
               jobPoco.DxfConfigurations.Count() >= TrialVersionLimitation.DxfNumber)
            {
                ShowDXFNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowDXFNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialDXF).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.DxfNumber.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsPointNumberExceed(this Context context, JobPoco job)
        {
            // The point count is requested with the current data order setting and the default
            // coordinate system; only the returned number is compared.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.dataService.GetPointsNumberOfJob(job, AtomMiscMethods.IsDataOrderDesending(), Utils.PlateauService.coordSysService.DefaultCrs) >= TrialVersionLimitation.PointNumberInJob)
            {
                ShowPointNumberExceed(context);
                return true;
            }

            return false;
        }

        public static void ShowPointNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.PointsExceedingTrialJob).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.PointNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsLineNumberExceed(Context context, JobPoco job)
        {
            // Lines, and below them arcs and transitions, are counted per job through the data
            // service in the same way as points, each against its own limit.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.dataService.GetLinesNumberOfJob(job, AtomMiscMethods.IsDataOrderDesending()) >= TrialVersionLimitation.LineNumberInJob)
            {
                ShowLineNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowLineNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.LinesExceedingTrialJob).Replace(ConstValue.StringReplaceX, TrialVersionLimitation.LineNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsArcNumberExceed(Context context, JobPoco job)
        {
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.dataService.GetArcsNumberOfJob(job, AtomMiscMethods.IsDataOrderDesending()) >= TrialVersionLimitation.ArcNumberInJob)
            {
                ShowArcNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowArcNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJobFeature).Replace(ConstValue.StringReplaceX, context.Resources.GetString(Resource.String.FeatureArc)).Replace(ConstValue.StringReplaceY, TrialVersionLimitation.ArcNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsTransitionNumberExceed(Context context, JobPoco job)
        {
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.dataService.GetTransitionsNumberOfJob(job, AtomMiscMethods.IsDataOrderDesending()) >= TrialVersionLimitation.TransitionNumberInJob)
            {
                ShowTransitionNumberExceed(context);
                return true;
            }
            return false;
        }

        public static void ShowTransitionNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJobFeature).Replace(ConstValue.StringReplaceX, context.Resources.GetString(Resource.String.FeatureTransition)).Replace(ConstValue.StringReplaceY, TrialVersionLimitation.TransitionNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }

        public static bool IsTraverseNumberExceed(this Context context, JobPoco job)
        {
            // Traverses are listed through the job service for this job and then counted, so the
            // limit applies per job.
            if (License.LicenseManager.Instance().IsTrialMode &&
                Utils.PlateauService.jobService.ListTraverses(job, false).Count() >= TrialVersionLimitation.TraverseNumberInJob)
            {
                ShowTraverseNumberExceed(context);
                return true;
            }

            return false;
        }

        public static void ShowTraverseNumberExceed(Context context)
        {
            BasePopupMethods.AlertOK(context, context.Resources.GetString(Resource.String.ExceedingTrialJobFeature).Replace(ConstValue.StringReplaceX, context.Resources.GetString(Resource.String.Traverse)).Replace(ConstValue.StringReplaceY, TrialVersionLimitation.TraverseNumberInJob.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
