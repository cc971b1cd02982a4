/*
 * Launches the app's point, line, arc, transition, road, alignment, define and survey screens from
 * an Activity or from either kind of Fragment, and every public starter follows the same path. A
 * private Create*Intent method builds an explicit Intent for the target activity. In most cases it
 * adds ClearTop and SingleTop, and it always stores the parameter object as a JSON string under
 * ConstValue.NavToKey. One of the StartActivityFrom* helpers then picks a plain start or a
 * start-for-result from the request code. Any exception along the way is caught and written to the
 * caller's logger, so a failed launch returns normally and the caller gets no signal. No state is
 * kept between calls.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Activities;
using App.Droid.Utils;
using Newtonsoft.Json;

using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Methods
{
    /// <summary>
    /// The points, lines, arcs and transitions starters are extension methods on the caller. The
    /// road, alignment, define and both survey starters take the caller as an ordinary argument and
    /// must be called through the class name. The optical starters also take the job as their first
    /// argument.
    /// </summary>
    public static class AtomNavMethods
    {
        #region ===StartActivity==

        /// <summary>
        /// The default of -1 means no result is wanted, and the target starts with StartActivity.
        /// Any other value, including 0, uses StartActivityForResult, so the result comes back to
        /// fromActivity's OnActivityResult carrying that same request code.
        /// </summary>
        private static void StartActivityFromActivity(Intent intent, Activity fromActivity, int requestCode = -1)
        {
            if (requestCode == -1)
                fromActivity.StartActivity(intent);
            else
                fromActivity.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// Uses the same -1 rule as the activity version. Starting through the framework fragment
        /// means a start-for-result reports back to this fragment's own OnActivityResult with the
        /// given code.
        /// </summary>
        private static void StartActivityFromFragment(Intent intent, Android.App.Fragment fromFragment, int requestCode = -1)
        {
            if (requestCode == -1)
                fromFragment.StartActivity(intent);
            else
                fromFragment.StartActivityForResult(intent, requestCode);
        }

        /// <summary>
        /// This separate overload exists because the support-library Fragment and the framework
        /// Fragment are unrelated types. Each one therefore needs its own signature for these
        /// calls.
        /// </summary>
        private static void StartActivityFromFragment(Intent intent, Android.Support.V4.App.Fragment fromFragment, int requestCode = -1)
        {
            if (requestCode == -1)
                fromFragment.StartActivity(intent);
            else
                fromFragment.StartActivityForResult(intent, requestCode);
        }

        #endregion

        #region =====SurveyPoint=====
        /// <summary>
        ///SurveyPoint Activity used for Gnss surveying and Total Station surveying.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataPointsActivity(this Activity fromActivity, ViewPointsParam param, int requestCode = -1)
        {
            try
            {
                // The intent is built inside the try, so a JSON serialization failure in
                // CreateDataPointsIntent is caught and logged the same way as a failed launch.
                StartActivityFromActivity(CreateDataPointsIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                // Logging the full exception text and returning means nothing reaches the caller,
                // which cannot tell a failed launch from a successful one.
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyPoint Activity used for Gnss surveying and Total Station surveying.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataPointsActivity(this Android.Support.V4.App.Fragment fromFragment, ViewPointsParam param, int requestCode = -1)
        {
            try
            {
                // The support fragment supplies its Context for the intent, while the
                // framework-fragment overload below supplies its Activity. In both cases it only
                // serves as the package context of the explicit intent.
                StartActivityFromFragment(CreateDataPointsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyPoint Activity used for Gnss surveying and Total Station surveying.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataPointsActivity(this Android.App.Fragment fromFragment, ViewPointsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataPointsIntent(fromFragment.Activity, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the explicit intent for DataPointsActivity. With ClearTop plus SingleTop, if a
        /// DataPointsActivity is already in the task, every activity above it is finished. That
        /// existing instance then receives this intent through OnNewIntent instead of a second copy
        /// being created. Example: with a stack of A, DataPoints, B, launching from B leaves A,
        /// DataPoints, and the new param is delivered to the existing screen.
        /// </summary>
        private static Intent CreateDataPointsIntent(Context context, ViewPointsParam param)
        {
            var dataPoints = new Intent(context, typeof(DataPointsActivity));
            dataPoints.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // The whole param travels as one JSON string under ConstValue.NavToKey, the key used
            // by every intent in this class. The target can only recover it by deserializing that
            // string into the same param type, so renaming or retyping the type's properties
            // changes what the target receives.
            dataPoints.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataPoints;
        }

        #endregion

        #region =====DataLines=====
        /// <summary>
        ///DataLines Activity.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataLinesActivity(this Activity fromActivity, ViewLinesParam param, int requestCode = -1)
        {
            try
            {
                // Same flow as the points starter, targeting DataLinesActivity with a
                // ViewLinesParam.
                StartActivityFromActivity(CreateDataLinesIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///DataLines Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataLinesActivity(this Android.Support.V4.App.Fragment fromFragment, ViewLinesParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataLinesIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Mirrors CreateDataPointsIntent: same flags and same extra key, only the target class and
        /// param type differ.
        /// </summary>
        private static Intent CreateDataLinesIntent(Context context, ViewLinesParam param)
        {
            var dataLines = new Intent(context, typeof(DataLinesActivity));
            dataLines.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            dataLines.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataLines;
        }
        #endregion

        #region =====DataArcs=====
        /// <summary>
        ///DataArcs Activity.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataArcsActivity(this Activity fromActivity, ViewArcsParam param, int requestCode = -1)
        {
            try
            {
                // Same flow as the other starters, targeting DataArcsActivity with a
                // ViewArcsParam.
                StartActivityFromActivity(CreateDataArcsIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///DataArcs Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataArcsActivity(this Android.Support.V4.App.Fragment fromFragment, ViewArcsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataArcsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Arc screen intent, built exactly like the points and lines intents, so an open
        /// DataArcsActivity lower in the stack is reused rather than duplicated.
        /// </summary>
        private static Intent CreateDataArcsIntent(Context context, ViewArcsParam param)
        {
            var dataArcs = new Intent(context, typeof(DataArcsActivity));
            dataArcs.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            dataArcs.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataArcs;
        }
        #endregion

        #region =====DataTransitions=====

        public static void StartDataTransitionsActivity(this Activity fromActivity, ViewTransitionsParam param, int requestCode = -1)
        {
            try
            {
                // Same flow as the other starters, targeting DataTransitionsActivity with a
                // ViewTransitionsParam.
                StartActivityFromActivity(CreateDataTransitionsIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        public static void StartDataTransitionsActivity(this Android.Support.V4.App.Fragment fromFragment, ViewTransitionsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataTransitionsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Transition screen intent, using the same ClearTop and SingleTop reuse and the same JSON
        /// extra.
        /// </summary>
        private static Intent CreateDataTransitionsIntent(Context context, ViewTransitionsParam param)
        {
            var dataTransitions = new Intent(context, typeof(DataTransitionsActivity));
            dataTransitions.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            dataTransitions.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataTransitions;
        }

        #endregion

        #region =====DataRoads=====

        /// <summary>
        /// Not an extension method, so it is called as
        /// AtomNavMethods.StartDataRoadsActivity(activity, param) or with an explicit request code.
        /// </summary>
        public static void StartDataRoadsActivity(Activity fromActivity, ViewRoadsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromActivity(CreateDataRoadsIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        public static void StartDataRoadsActivity(Android.App.Fragment fromFragment, ViewRoadsParam param, int requestCode = -1)
        {
            try
            {
                // This framework-fragment overload takes the fragment's Context, whereas the
                // points and define overloads for the same fragment type use its Activity.
                StartActivityFromFragment(CreateDataRoadsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        public static void StartDataRoadsActivity(Android.Support.V4.App.Fragment fromFragment, ViewRoadsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataRoadsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Road screen intent, using the same flags and JSON extra as the other data screens.
        /// </summary>
        private static Intent CreateDataRoadsIntent(Context context, ViewRoadsParam param)
        {
            var dataRoads = new Intent(context, typeof(DataRoadsActivity));
            dataRoads.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            dataRoads.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataRoads;
        }

        #endregion

        #region =====DataAlignments=====

        /// <summary>
        ///DataAlignments Activity.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataAlignmentsActivity(Activity fromActivity, ViewAlignmentsParam param, int requestCode = -1)
        {
            try
            {
                // Same flow as the other starters, targeting DataAlignmentsActivity with a
                // ViewAlignmentsParam, and again called statically.
                StartActivityFromActivity(CreateDataAlignmentsIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///DataAlignments Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartDataAlignmentsActivity(Android.Support.V4.App.Fragment fromFragment, ViewAlignmentsParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDataAlignmentsIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Alignment screen intent, built the same way, so an existing DataAlignmentsActivity in
        /// the task is brought forward with the new param.
        /// </summary>
        private static Intent CreateDataAlignmentsIntent(Context context, ViewAlignmentsParam param)
        {
            var dataAlignments = new Intent(context, typeof(DataAlignmentsActivity));
            dataAlignments.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            dataAlignments.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return dataAlignments;
        }
        #endregion

        #region =====Define=====
        /// <summary>
        ///Define Activity used for defining point, line, arc, transition, road, alignment.
        /// </summary>
        public static void StartDefinePointActivity(Activity fromActivity, DefineParam param, int requestCode = -1)
        {
            try
            {
                // DefinePointActivity is launched through CreateDefinePointIntent, whose flags
                // depend on the operation type carried in the param.
                StartActivityFromActivity(CreateDefinePointIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///Define Activity used for defining point, line, arc, transition, road, alignment.
        /// </summary>
        public static void StartDefinePointActivity(Android.Support.V4.App.Fragment fromFragment, DefineParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDefinePointIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        ///Define Activity used for defining point, line, arc, transition, road, alignment.
        /// </summary>
        public static void StartDefinePointActivity(Android.App.Fragment fromFragment, DefineParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateDefinePointIntent(fromFragment.Activity, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the intent for DefinePointActivity. Unlike the data screens, whether the flags
        /// are set depends on param.type, so a null param throws here and is logged by the calling
        /// starter.
        /// </summary>
        private static Intent CreateDefinePointIntent(Context context, DefineParam param)
        {
            var intentToDefine = new Intent(context, typeof(DefinePointActivity));
            // Edit mode skips the flags, so opening DefinePointActivity to edit always pushes a
            // new instance on top, even when a define screen already sits lower in the stack.
            // Every other operation type reuses an existing instance and finishes whatever is
            // above it.
            if (param.type != OperationType.Edit)
                intentToDefine.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            intentToDefine.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return intentToDefine;
        }

        #endregion

        #region =====SurveyOverlap=====
        /// <summary>
        ///SurveyOverlap Gnss Activity.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyGnssActivity(Activity fromActivity, SurveyGnssParam param, int requestCode = -1)
        {
            try
            {

                // The survey intent's flags depend on param.purpose, so one starter serves both
                // ordinary surveying and overlap selection.
                StartActivityFromActivity(CreateSurveyGnssIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyOverlap Gnss Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyGnssActivity(Android.App.Fragment fromFragment, SurveyGnssParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateSurveyGnssIntent(fromFragment.Activity, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyOverlap Gnss Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyGnssActivity(Android.Support.V4.App.Fragment fromFragment, SurveyGnssParam param, int requestCode = -1)
        {
            try
            {
                StartActivityFromFragment(CreateSurveyGnssIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the intent for SurveyActivity. The param is serialized under the same key as the
        /// other screens.
        /// </summary>
        private static Intent CreateSurveyGnssIntent(Context context, SurveyGnssParam param)
        {
            var intentToSurvey = new Intent(context, typeof(SurveyActivity));
            // For SelectOverlapSurvey no flags are set, so a fresh SurveyActivity is stacked above
            // the caller. Any SurveyActivity lower in the stack, and the activities above it
            // including the caller, are left running. Any other purpose clears back to an existing
            // instance instead.
            if (param.purpose != SurveyPurpose.SelectOverlapSurvey)
                intentToSurvey.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            intentToSurvey.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return intentToSurvey;
        }

        /// <summary>
        ///SurveyOverlap optical Activity.
        /// </summary>
        /// <param name="fromActivity"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyOpticalActivity(Services.Poco.JobPoco jobPoco, Activity fromActivity, SurveyOpticalParam param, int requestCode = -1)
        {
            try
            {

                // The job must pass AtomValidateMethods.CanDoOpticalSurvey, checked against the
                // calling activity. When it fails, this method returns here without logging
                // anything and no activity is started.
                if (!AtomValidateMethods.CanDoOpticalSurvey(fromActivity, jobPoco)) return;

                StartActivityFromActivity(CreateSurveyOpticalIntent(fromActivity, param), fromActivity, requestCode);
            }
            catch (Exception e)
            {
                Logger<Activity>(fromActivity).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyOverlap optical Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyOpticalActivity(Services.Poco.JobPoco jobPoco, Android.App.Fragment fromFragment, SurveyOpticalParam param, int requestCode = -1)
        {
            try
            {
                // The framework fragment's Activity is used both for the validation check and as
                // the intent's context.
                if (!AtomValidateMethods.CanDoOpticalSurvey(fromFragment.Activity, jobPoco)) return;
                StartActivityFromFragment(CreateSurveyOpticalIntent(fromFragment.Activity, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        ///SurveyOverlap optical Activity.
        /// </summary>
        /// <param name="fromFragment"></param>
        /// <param name="param"></param>
        /// <param name="requestCode"></param>
        public static void StartSurveyOpticalActivity(Services.Poco.JobPoco jobPoco, Android.Support.V4.App.Fragment fromFragment, SurveyOpticalParam param, int requestCode = -1)
        {
            try
            {
                // The support-fragment overload validates against fromFragment.Activity but builds
                // the intent from fromFragment.Context.
                if (!AtomValidateMethods.CanDoOpticalSurvey(fromFragment.Activity, jobPoco)) return;
                StartActivityFromFragment(CreateSurveyOpticalIntent(fromFragment.Context, param), fromFragment, requestCode);
            }
            catch (Exception e)
            {
                Logger<Android.Support.V4.App.Fragment>(fromFragment).Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the intent for SurveyOpticalActivity with the same purpose-based flag rule as
        /// CreateSurveyGnssIntent. SelectOverlapSurvey stacks a new instance, and every other
        /// purpose reuses an existing one.
        /// </summary>
        private static Intent CreateSurveyOpticalIntent(Context context, SurveyOpticalParam param)
        {
            var intentToSurvey = new Intent(context, typeof(SurveyOpticalActivity));
            if (param.purpose != SurveyPurpose.SelectOverlapSurvey)
                intentToSurvey.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            intentToSurvey.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
            return intentToSurvey;
        }

        #endregion
    }
}
