/*
 * The screen's life runs through the base activity hooks. FindViews reads the AlignmentDefineParam
 * from the intent, and InitFields builds a new alignment or opens the stored one. GetFragment then
 * picks the element or intersection fragment by the define method and gives it the matching list.
 * GetFragment reads alignment, so it needs FindViews and InitFields to have run first. The
 * fragments reach the screen only through the OnIsViewMode and OnShowTitle events, which
 * DestroyEvents removes again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    /// <summary>
    /// Defines, edits or shows a horizontal alignment of the active job (AlignmentDefineParam):
    /// its name and interval and, by its define method, its elements or its intersection points,
    /// edited in the same fragments the road definition uses. OK computes the elements and creates
    /// or updates the alignment; the trial's alignment limit applies to a new one.
    /// </summary>
    [Activity(Label = "AlignmentHorizontalActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class AlignmentHorizontalActivity : AtomFragmentBaseActivity
    {
        /// <summary>
        /// Deserialized from the NavToKey extra; its type (New, Edit or View) sets the mode, the
        /// service call and the messages.
        /// </summary>
        private AlignmentDefineParam param;
        private AlignmentHorizontal alignment;
        private EditText name;
        private EditText interval;
        private Button ok;
        private AlignmentHorizontalElementFragment elementFragment;
        private AlignmentHorizontalIntersectionFragment intersectionFragment;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LoadFragment(bundle, Resource.Id.fragment_container, Intent);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.alignment_horizontal);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.horizontalAlignment), PlateauService.jobService.ActiveJob);
        }

        private bool IsViewMode() => param.type == OperationType.View;

        /// <summary>
        /// Only PI picks the intersection fragment; every other method edits elements.
        /// </summary>
        private bool IsPointMethod => alignment.horizontalDefineMethod == AlignmentHorizontalDefineMethod.PI;

        /// <summary>
        /// Only the chosen fragment's field is set and the other stays null, which DestroyEvents
        /// checks for.
        /// </summary>
        protected override Fragment GetFragment()
        {
            if (IsPointMethod)
            {
                intersectionFragment = new AlignmentHorizontalIntersectionFragment();
                // The fragment learns whether it is in view mode by raising this event, which
                // answers from param.
                intersectionFragment.OnIsViewMode += IsViewMode;
                intersectionFragment.OnShowTitle += OnShowTitle;
                intersectionFragment.SetElements(alignment.alignmentIntersectionPoints);
                return intersectionFragment;
            }
            elementFragment = new AlignmentHorizontalElementFragment();
            elementFragment.OnIsViewMode += IsViewMode;
            elementFragment.OnShowTitle += OnShowTitle;
            elementFragment.SetElements(alignment.alignmentHorizontalElements);
            return elementFragment;
        }

        private void OnShowTitle(string title)
        {
            AtomActionBarMethods.SetTitle(ActionBar, title, PlateauService.jobService.ActiveJob);
        }

        protected override void FindViews()
        {
            param = JsonConvert.DeserializeObject<AlignmentDefineParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            name = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.alignment_horizontal_name);
            interval = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.alignment_horizontal_interval);
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ok);
        }

        protected override void InitFields()
        {
            var job = PlateauService.jobService.GetActiveJob();
            // A new alignment is built for New, for a missing poco or when no job is open, and it
            // starts with an interval of 10. Otherwise the stored alignment is opened, falling
            // back to the passed poco when OpenAlignment returns null.
            alignment = param.type == OperationType.New || param.poco == null || job == null
                // The screen defines by intersection points or else by elements (its two fragments).
                ? new AlignmentHorizontal { horizontalDefineMethod = param.method == AlignmentHorizontalDefineMethod.PI ? param.method : AlignmentHorizontalDefineMethod.Element, Interval = 10 }
                : PlateauService.roadService.OpenAlignment(param.poco, job) ?? param.poco;
            // Both lists are set to empty when missing, so the fragments and ok_Click never meet a
            // null list.
            if (alignment.alignmentHorizontalElements == null) alignment.alignmentHorizontalElements = new List<AlignmentHorizontalElement>();
            if (alignment.alignmentIntersectionPoints == null) alignment.alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>();
        }

        protected override void InitConfig()
        {
            name.Text = alignment.Name;
            // Written with the invariant culture, so the interval shows a dot decimal separator
            // whatever the device locale.
            interval.Text = alignment.Interval.ToString(CultureInfo.InvariantCulture);
            name.Enabled = !IsViewMode();
            interval.Enabled = !IsViewMode();
            // In view mode the fields are read-only and OK is hidden, so nothing can be saved.
            ok.Visibility = BaseViewMethods.GetVisblility(!IsViewMode());
        }

        protected override void InitViews()
        {
            ok.Click += ok_Click;
        }

        protected override void DestroyEvents()
        {
            if (ok != null) ok.Click -= ok_Click;
            if (elementFragment != null)
            {
                elementFragment.OnIsViewMode -= IsViewMode;
                elementFragment.OnShowTitle -= OnShowTitle;
            }
            if (intersectionFragment != null)
            {
                intersectionFragment.OnIsViewMode -= IsViewMode;
                intersectionFragment.OnShowTitle -= OnShowTitle;
            }
        }

        protected override void DestroyObjects() { }

        private void ok_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                // The checks run in order: an open job, a non-blank name, then the trial's
                // alignment limit for a new alignment only. Each failure shows its own message and
                // leaves the screen open.
                var job = PlateauService.jobService.GetActiveJob();
                if (job == null)
                {
                    BasePopupMethods.AlertOK(this, Resource.String.noFileOpenned);
                    return;
                }
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, name.Text, Resource.String.info_cannot_empty_and_space))
                    return;
                if (param.type == OperationType.New && AtomTrialMethods.IsAlignmentNumberExceed(this, job))
                    return;
                // The name is trimmed before saving; the blank check above already rejected a name
                // of spaces only.
                alignment.Name = name.Text.Trim();
                alignment.Interval = ValueParseMethods.DoubleParse(interval.Text);
                // Elements are computed before anything is stored; if the computation fails,
                // nothing is saved.
                if (!PlateauService.roadService.CalculateHorizontalAlignmentElements(alignment))
                {
                    BasePopupMethods.AlertOK(this, param.type == OperationType.New ? Resource.String.create_alignment_failed : Resource.String.save_alignment_failed);
                    return;
                }
                // As the road definition does: the stations of the computed elements bound the alignment.
                var elements = alignment.alignmentHorizontalElements;
                // With computed elements running 0–120 and 120–300, the alignment gets start
                // station 0 and end station 300.
                alignment.StartStation = elements[0].startStation;
                alignment.EndStation = elements[elements.Count - 1].endStation;
                // New creates and Edit updates; a null result or a failing status counts as
                // failure.
                var result = param.type == OperationType.New ? PlateauService.roadService.CreateAlignment(alignment, job) : PlateauService.roadService.UpdateAlignment(alignment, job);
                if (result == null || !result.Status.IsSuccess())
                {
                    BasePopupMethods.AlertOK(this, param.type == OperationType.New ? Resource.String.create_alignment_failed : Resource.String.save_alignment_failed);
                    return;
                }
                BasePopupMethods.ToastShow(this, param.type == OperationType.New ? Resource.String.create_alignment_success : Resource.String.save_alignment_success);
                // As the define screens do: a caller that named itself gets the alignment back (the stakeouts load it).
                if (param.typeActivity != null)
                {
                    // The whole alignment, with its computed elements and stations, goes back as
                    // JSON under NavBackKey.
                    var back = new Intent(this, param.typeActivity);
                    back.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(alignment));
                    SetResult(Result.Ok, back);
                }
                // The screen closes after a successful save whether or not a caller was named.
                Close();
            }
            catch (Exception ex)
            {
                // An exception is only logged; the screen stays open and shows no message.
                this.Logger().Error(ex.ToString());
            }
        }
    }
}
