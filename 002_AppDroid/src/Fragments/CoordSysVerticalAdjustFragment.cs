/*
 * Lets the user pick a vertical adjustment method from a spinner, enter its parameters, and turn
 * the entries into a VerticalAdjustment. InitConfig copies an existing verticalAdjust into the
 * input fields. The SelectedMethodItem setter moves the spinner and shows the matching input
 * table. SetConfig parses the fields back into verticalAdjust. The mode is decided by the selected
 * spinner text, which the setter and SetConfig compare with the same localized strings that
 * InitFields adds. Slopes are shown multiplied by one million and divided back when saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace App.Droid.Fragments
{
    using Methods;
    using Services;

    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Lsi;
    using Brimeto.Ssi.Core.Math;

    using App.Droid.CustomViews;
    using App.Services.Utils;

    using Log = Brimeto.Ems.Cross.Log;

    public class CoordSysVerticalAdjustFragment : AtomV4BaseFragment
    {
        //Define your instance UI controls

        private Spinner method;

        /// <summary>
        /// Holds the single constant field; the SelectedMethodItem setter keeps at most one of the
        /// two tables visible.
        /// </summary>
        private TableLayout constantLayout;
        private DistanceEditText Constant;

        /// <summary>
        /// Holds the origin, the two slopes and the constant for the inclined-plane method.
        /// </summary>
        private TableLayout inclinedPlaneLayout;
        private DistanceEditText originalNorth;
        private DistanceEditText originalEast;
        private RangeEditText slopeNorth;
        private RangeEditText slopeEast;
        private DistanceEditText inclinedPlaneConstant;

        //Define your instance variables

        private ArrayAdapter<string> methodAdapter;
        private List<string> methodItems = new List<string>();

        /// <summary>
        /// Works as both input and output: it is read by InitConfig to fill the fields and replaced
        /// by SetConfig when the entries are valid.
        /// </summary>
        public VerticalAdjustment verticalAdjust;
        /// <summary>
        /// Read only in FindViews, so it must be set before that method runs to take effect.
        /// </summary>
        public bool isEncryption;

        /// <summary>
        /// Changed only by the SelectedMethodItem setter, and only after the spinner accepted the
        /// new position.
        /// </summary>
        private string selectedMethodItem;

        //Defines your activity methods and event handlers.

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnDestroy()
        {
            // Saves the current entries without alerts; if they are incomplete, SetConfig returns
            // false and verticalAdjust keeps its previous value.
            SetConfig(false);
            base.OnDestroy();
        }

        //AtomNET_Android_Base_Methods

        //Override the methods you require from the AtomV4BaseFragment

        protected override void DestroyEvents()
        {
        }

        protected override void DestroyObjects()
        {
        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.CoordSyslayoutapplyverticaladjustment, container, false);
        }

        protected override void FindViews()
        {
            method = view.FindViewById<Spinner>(Resource.Id.cSysVaMethodSpin);

            methodAdapter = new ArrayAdapter<string>(context, Resource.Layout.AtomSpinnerItem_Right, MethodItems);
            methodAdapter.SetDropDownViewResource(Resource.Layout.AtomSpinnerDropDownItem);
            method.Adapter = methodAdapter;

            constantLayout = view.FindViewById<TableLayout>(Resource.Id.cSysVaConstantLayout);
            Constant = view.FindViewById<DistanceEditText>(Resource.Id.cSysVaConstant);

            inclinedPlaneLayout = view.FindViewById<TableLayout>(Resource.Id.cSysVaInclinedPlaneLayout);
            originalNorth = view.FindViewById<DistanceEditText>(Resource.Id.cSysVaOriginalNorth);
            originalEast = view.FindViewById<DistanceEditText>(Resource.Id.cSysVaOriginalEast);
            slopeNorth = view.FindViewById<RangeEditText>(Resource.Id.cSysVaSlopeNorth);
            slopeEast = view.FindViewById<RangeEditText>(Resource.Id.cSysVaSlopeEast);
            inclinedPlaneConstant = view.FindViewById<DistanceEditText>(Resource.Id.cSysVaInclinedPlaneConstant);

            // Adds the password variation to each field's input type so typed values are masked.
            if (isEncryption)
            {
                Constant.InputType = Constant.InputType | InputTypes.NumberVariationPassword;
                originalNorth.InputType = originalNorth.InputType | InputTypes.NumberVariationPassword;
                originalEast.InputType = originalEast.InputType | InputTypes.NumberVariationPassword;
                slopeNorth.InputType = slopeNorth.InputType | InputTypes.NumberVariationPassword;
                slopeEast.InputType = slopeEast.InputType | InputTypes.NumberVariationPassword;
                inclinedPlaneConstant.InputType = inclinedPlaneConstant.InputType | InputTypes.NumberVariationPassword;
            }
        }

        protected override void InitFields()
        {
            // Clears first so repeated calls do not duplicate entries; the blank item at position
            // 0 stands for no adjustment.
            BaseCollectionMethods.CollectionViewClear(MethodItems, methodAdapter);
            BaseCollectionMethods.CollectionViewAdd(MethodItems, methodAdapter, string.Empty);
            BaseCollectionMethods.CollectionViewAdd(MethodItems, methodAdapter, Resources.GetString(Resource.String.pleaseEnterTheConstantVa));
            BaseCollectionMethods.CollectionViewAdd(MethodItems, methodAdapter, Resources.GetString(Resource.String.InclinedPlaneVa));
        }

        protected override void InitConfig()
        {
            try
            {
                // Needs FindViews to have assigned the controls, because the branches write into
                // them and the setter moves the spinner.
                if (verticalAdjust != null)
                {
                    if (verticalAdjust.Type == VerticalAdjustmentTypes.None)
                    {
                        // A None adjustment selects the blank item, which hides both input tables;
                        // a type not listed here leaves the spinner and fields as they are.
                        SelectedMethodItem = string.Empty;
                    }
                    else if (verticalAdjust.Type == VerticalAdjustmentTypes.Constant)
                    {
                        SelectedMethodItem = Resources.GetString(Resource.String.pleaseEnterTheConstantVa);
                        // Formats with the invariant culture, so the decimal separator is a point
                        // whatever the device locale is.
                        Constant.DistanceText = verticalAdjust.Constant.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (verticalAdjust.Type == VerticalAdjustmentTypes.InclinedPlane)
                    {
                        SelectedMethodItem = Resources.GetString(Resource.String.InclinedPlaneVa);
                        originalNorth.DistanceText = verticalAdjust.OriginNorth.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        originalEast.DistanceText = verticalAdjust.OriginEast.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The slope is stored as a ratio but shown scaled by one million, so a
                        // stored ratio of 0.5 is shown as 500000.
                        slopeNorth.RangeText = (verticalAdjust.SlopeNorth * 1000000).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        slopeEast.RangeText = (verticalAdjust.SlopeEast * 1000000).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The inclined-plane method keeps its height offset in the same Constant
                        // property that the constant method uses.
                        inclinedPlaneConstant.DistanceText = verticalAdjust.Constant.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while filling the fields is only logged, so the fragment still opens
                // with whatever fields were set before the failure.
                Log.Logger(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            //Initialize your View (UI) controls:

            method.ItemSelected += new System.EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(transMethod_ItemSelected);
        }

        private void transMethod_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The new item is applied only when the spinner's Tag is null or holds a position
            // other than the one just selected.
            if (((Spinner)sender).Tag == null || (int)((Spinner)sender).Tag != e.Position)
                SelectedMethodItem = MethodItems[e.Position];
        }

        public List<string> MethodItems
        {
            get { return methodItems; }
            set { methodItems = value; }
        }

        public string SelectedMethodItem
        {
            get { return selectedMethodItem; }
            set
            {
                // The field and the table visibility change only when SetSpinnerSelection reports
                // success; otherwise the previous selection and layout stay as they were.
                if (method.SetSpinnerSelection(MethodItems.GetConstIndex(value)))
                {
                    selectedMethodItem = value;

                    if (selectedMethodItem == Resources.GetString(Resource.String.pleaseEnterTheConstantVa))
                    {
                        constantLayout.Visibility = ViewStates.Visible;
                        inclinedPlaneLayout.Visibility = ViewStates.Gone;
                    }
                    else if (selectedMethodItem == Resources.GetString(Resource.String.InclinedPlaneVa))
                    {
                        constantLayout.Visibility = ViewStates.Gone;
                        inclinedPlaneLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // The blank item, and any text that matches neither method, hides both
                        // tables.
                        constantLayout.Visibility = ViewStates.Gone;
                        inclinedPlaneLayout.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        public override bool SetConfig(bool warning)
        {
            try
            {
                // The method is detected by comparing the selected text with the localized label,
                // so the strings here must match those added in InitFields.
                if (SelectedMethodItem == Resources.GetString(Resource.String.pleaseEnterTheConstantVa))
                {
                    // Blank, whitespace-only or NaN text rejects the entry; the alert is shown
                    // only when the caller asks for warnings.
                    if (Constant.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        if (warning)
                            context.AlertOK(Resource.String.pleaseEnterTheConstant);
                        return false;
                    }

                    // An accepted value replaces verticalAdjust with a new constant adjustment
                    // built from the parsed text.
                    verticalAdjust = new VerticalAdjustment(Constant.DistanceText.DoubleParse());
                    return true;
                }
                
                
                if (SelectedMethodItem == Resources.GetString(Resource.String.InclinedPlaneVa))
                {
                    // All five inclined-plane values are required, and any single missing one
                    // rejects the whole entry.
                    if (originalNorth.DistanceText.IsNullWhiteSpaceOrNaN() || originalEast.DistanceText.IsNullWhiteSpaceOrNaN() ||
                        slopeNorth.RangeText.IsNullWhiteSpaceOrNaN() || slopeEast.RangeText.IsNullWhiteSpaceOrNaN() ||
                        inclinedPlaneConstant.DistanceText.IsNullWhiteSpaceOrNaN())
                    {
                        if (warning)
                            context.AlertOK(Resource.String.EnterInclinedPlaneVaPara);
                        return false;
                    }

                    // Dividing the slopes by one million reverses the display scaling done in
                    // InitConfig; for example, an entry of 25 is stored as 0.000025.
                    verticalAdjust = new VerticalAdjustment(originalNorth.DistanceText.DoubleParse(), originalEast.DistanceText.DoubleParse(), slopeNorth.RangeText.DoubleParse() / 1000000,
                        slopeEast.RangeText.DoubleParse() / 1000000, inclinedPlaneConstant.DistanceText.DoubleParse());
                    return true;
                }
                // Any other selection, including the blank item or no selection at all, stores
                // VerticalAdjustment.None and counts as success.
                verticalAdjust = VerticalAdjustment.None;
                return true;
            }
            catch (Exception ex)
            {
                // A parse error is logged and reported as false; verticalAdjust is assigned only
                // after all parsing succeeds, so it keeps its earlier value.
                Log.Logger(this).Error(ex.ToString());
                return false;
            }
        }
    }
}
