/*
 * Shows three point-filter lists (feature source type, feature flag and solution type) and turns
 * the user's checks into the public sourceType, flag and solutionType fields, which OnOk hands
 * back. FindViews looks up the views, InitFields builds the item lists, InitConfig binds adapters
 * and copies the current field values into the checks, and InitViews wires the click handlers;
 * InitConfig reads what both FindViews and InitFields produce, so those two must have run first.
 * In each list the "all" entry sits at index 0 and excludes the other entries, and every item
 * click updates the checks, refreshes the list and recomputes its field straight away. Tapping a
 * section header shows that section's list and hides the other two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;

namespace App.Droid.Fragments
{
    public class PointFilterFragment : AtomBaseFragment
    {
        //Layouts
        ListView filterFeatureSourceTypeList;
        ListView filterFeatureFlagList;
        ListView filterSolutionTypeList;
        Button cancel;
        Button ok;

        LinearLayout filterLayoutTitle;
        LinearLayout filterFeatureSourceTypeLayout;
        LinearLayout filterFeatureFlagLayout;
        LinearLayout filterSolutionTypeLayout;
        //Objects
        public FeatureSourceType sourceType = FeatureSourceType.AllItems;
        /// <summary>
        /// Current filter values; a caller may set them before the views are built, and
        /// SetFilterItemsByFlag then turns them into checked items. Item clicks overwrite them, and
        /// cancel does not restore them.
        /// </summary>
        public FeatureFlag flag = FeatureFlag.ANY;
        public SolutionType solutionType = App.Services.Utils.SolutionType.AllSolutions;

        //Objects
        ListViewPointFilterAdapter filterListFeatureSourceTypeAdapter;
        ListViewPointFilterAdapter filterListFeatureFlagAdapter;
        ListViewPointFilterAdapter filterListSolutionTypeAdapter;

        /// <summary>
        /// Rows behind the three adapters, each holding a name, one filter value and a Checked
        /// state; the click handlers expect the "all" row at index 0.
        /// </summary>
        List<PointFilterChecked> filterFeatureSourceTypeItems;
        List<PointFilterChecked> filterFeatureFlagItems;
        List<PointFilterChecked> filterSolutionTypeItems;

        /// <summary>
        /// Raised by the cancel button with no arguments; the filter fields keep whatever the item
        /// clicks already wrote into them.
        /// </summary>
        public event Action OnCancel;
        /// <summary>
        /// Raised by the ok button with the three current filter values, in the order source type,
        /// flag, solution type.
        /// </summary>
        public event Action<FeatureSourceType, FeatureFlag, SolutionType> OnOk;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// Unsubscribes every item and header handler that InitFilterList added; the null checks
        /// let this run even when FindViews never found the views.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (filterFeatureSourceTypeList != null)
                filterFeatureSourceTypeList.ItemClick -= filterFeatureSourceTypeList_ItemClick;
            if (filterFeatureFlagList != null)
                filterFeatureFlagList.ItemClick -= filterFeatureFlagList_ItemClick;
            if (filterSolutionTypeList != null)
                filterSolutionTypeList.ItemClick -= filterSolutionTypeList_ItemClick;
            if (filterFeatureSourceTypeLayout != null)
                filterFeatureSourceTypeLayout.Click -= UpdateFilterLayout;
            if (filterFeatureFlagLayout != null)
                filterFeatureFlagLayout.Click -= UpdateFilterLayout;
            if (filterSolutionTypeLayout != null)
                filterSolutionTypeLayout.Click -= UpdateFilterLayout;
        }

        /// <summary>
        /// Calls DisposeAdapter on the three adapters, so InitConfig must have created all of them
        /// before this runs.
        /// </summary>
        protected override void DestroyObjects()
        {
            filterListFeatureSourceTypeAdapter.DisposeAdapter();
            filterListFeatureFlagAdapter.DisposeAdapter();
            filterListSolutionTypeAdapter.DisposeAdapter();
        }

        protected override View Inflat(ViewGroup container)
        {
            return inflater.Inflate(Resource.Layout.FilterView, container, false);
        }

        /// <summary>
        /// The lists and the header layouts it finds are used by InitConfig, InitFilterList and
        /// UpdateFilterLayout.
        /// </summary>
        protected override void FindViews()
        {
            //List
            filterFeatureSourceTypeList = viewList.FindViewById<ListView>(view, Resource.Id.filter_feature_source_type_list);
            filterFeatureFlagList = viewList.FindViewById<ListView>(view, Resource.Id.filter_feature_flag_list);
            filterSolutionTypeList = viewList.FindViewById<ListView>(view, Resource.Id.filter_solution_type_list);

            //Layouts
            filterLayoutTitle = viewList.FindViewById<LinearLayout>(view, Resource.Id.filter_layout_title);
            filterFeatureSourceTypeLayout = viewList.FindViewById<LinearLayout>(view, Resource.Id.filter_layout_feature_source_type);
            filterFeatureFlagLayout = viewList.FindViewById<LinearLayout>(view, Resource.Id.filter_layout_feature_flag);
            filterSolutionTypeLayout = viewList.FindViewById<LinearLayout>(view, Resource.Id.filter_layout_solution_type);

            cancel = viewList.FindViewById<Button>(view, Resource.Id.filter_cancel);
            ok = viewList.FindViewById<Button>(view, Resource.Id.filter_ok);

            // For the Ts instrument type only the source type section stays visible; the title,
            // flag and solution sections are hidden, although their handlers are still wired
            // later.
            if(PlateauService.utilService.GetInstrumentType() == Brimeto.Ems.Bsi.Sensors.PositionInstrumentType.Ts)
            {
                filterLayoutTitle.Visibility = ViewStates.Gone;
                filterFeatureFlagLayout.Visibility = ViewStates.Gone;
                filterSolutionTypeLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Each list is built only while its field is null, so on a repeated call the existing rows
        /// keep their Checked states. Each list starts with the "all" row checked and every other
        /// row unchecked.
        /// </summary>
        protected override void InitFields()
        {
            if(filterFeatureSourceTypeItems == null)
                filterFeatureSourceTypeItems = new List<PointFilterChecked>()
                {
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_all_items), SourceType = FeatureSourceType.AllItems, Checked = true },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_manual), SourceType = FeatureSourceType.MeasuredManual, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_anywhere), SourceType = FeatureSourceType.MeasuredAnywhere, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_automatic), SourceType = FeatureSourceType.MeasuredAutomatic, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_import), SourceType = FeatureSourceType.Import, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_calculated), SourceType = FeatureSourceType.Calculated, Checked = false },
                };

            // The "all" row here reuses the source type list's all-items string.
            if(filterFeatureFlagItems == null)
            filterFeatureFlagItems = new List<PointFilterChecked>()
            {
                new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_all_items), Flag = FeatureFlag.ANY, Checked = true },
                new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_flag_anchor), Flag = FeatureFlag.ANCHOR, Checked = false },
                new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_flag_main), Flag = FeatureFlag.MAIN, Checked = false },
                new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_flag_variance), Flag = FeatureFlag.VARIANCE, Checked = false },
            };

            // As in the flag list, the first row reuses the all-items string; its value is
            // AllSolutions.
            if(filterSolutionTypeItems == null)
                filterSolutionTypeItems = new List<PointFilterChecked>()
                {
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_feature_source_type_all_items), SolutionType = App.Services.Utils.SolutionType.AllSolutions, Checked = true },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_autonomous), SolutionType = App.Services.Utils.SolutionType.Autonomous, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_dgps), SolutionType = App.Services.Utils.SolutionType.DGPS, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_itra_fix), SolutionType = App.Services.Utils.SolutionType.ITRAFix, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_manual), SolutionType = App.Services.Utils.SolutionType.Manual, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_nav_fix), SolutionType = App.Services.Utils.SolutionType.NavFix, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_cartesian_fix), SolutionType = App.Services.Utils.SolutionType.CartesianFix, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_pppgnss), SolutionType = App.Services.Utils.SolutionType.PPPGNSS, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_rtk_fix), SolutionType = App.Services.Utils.SolutionType.RTK, Checked = false },
                    new PointFilterChecked(){Name =  Resources.GetString(Resource.String.filter_solution_type_Computed_Point), SolutionType = App.Services.Utils.SolutionType.ComputedPoint, Checked = false },
                };
        }

        /// <summary>
        /// Any exception is only logged, so a failure while creating one adapter leaves the lists
        /// after it with no adapter and skips syncing the checks.
        /// </summary>
        protected override void InitConfig()
        {
            try
            {
                filterListFeatureSourceTypeAdapter = new ListViewPointFilterAdapter(context, filterFeatureSourceTypeItems);
                filterFeatureSourceTypeList.Adapter = filterListFeatureSourceTypeAdapter;

                filterListFeatureFlagAdapter = new ListViewPointFilterAdapter(context, filterFeatureFlagItems);
                filterFeatureFlagList.Adapter = filterListFeatureFlagAdapter;

                filterListSolutionTypeAdapter = new ListViewPointFilterAdapter(context, filterSolutionTypeItems);
                filterSolutionTypeList.Adapter = filterListSolutionTypeAdapter;

                // Initializes  the checked item for each feature
                SetFilterItemsByFlag();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
        }

        /** @brief   Sets the checked filter items from the current filter values */
        private void SetFilterItemsByFlag()
        {
            // Each of the three blocks walks its rows in order and uses the Contains extension on
            // the field. Because the "all" row comes first, a match there checks it and breaks,
            // and the later rows keep the Checked value they already hold, which is false on a
            // fresh list.
            if (filterFeatureSourceTypeItems != null)
            {
                FeatureSourceType featureSourceTypeFlag = FeatureSourceType.AllItems;

                foreach (var item in filterFeatureSourceTypeItems)
                {
                    // featureSourceTypeFlag is always AllItems, so this tests whether sourceType
                    // contains AllItems. If it does not, the "all" row goes through the else-if
                    // with the same test and ends up unchecked.
                    if (item.SourceType == FeatureSourceType.AllItems && sourceType.Contains(featureSourceTypeFlag))
                    {
                        item.Checked = true;
                        break;
                    }
                    else if (sourceType.Contains(item.SourceType))
                        item.Checked = true;
                    else
                        item.Checked = false;
                }
            }
            if (filterFeatureFlagItems != null)
            {
                FeatureFlag featureFlag = FeatureFlag.ANY;

                foreach (var item in filterFeatureFlagItems)
                {
                    // Same pattern as the source type block: a flag containing ANY checks the
                    // first row and leaves the rest untouched.
                    if (item.Flag == FeatureFlag.ANY && flag.Contains(featureFlag))
                    {
                        item.Checked = true;
                        break;
                    }
                    else if (flag.Contains(item.Flag))
                        item.Checked = true;
                    else
                        item.Checked = false;
                }
            }
            if (filterSolutionTypeItems != null)
            {
                SolutionType solutionTypeFlag = SolutionType.AllSolutions;

                foreach (var item in filterSolutionTypeItems)
                {
                    // Same pattern again, keyed on AllSolutions.
                    if (item.SolutionType == SolutionType.AllSolutions && solutionType.Contains(solutionTypeFlag))
                    {
                        item.Checked = true;
                        break;
                    }
                    else if (solutionType.Contains(item.SolutionType))
                        item.Checked = true;
                    else
                        item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Wires the list item clicks, the header clicks and the two buttons.
        /// </summary>
        protected override void InitViews()
        {
            InitFilterList();
            InitCancel();
            InitOk();
        }

        /** @brief   Initialises the filter lists. */
        private void InitFilterList()
        {
            filterFeatureSourceTypeList.ItemClick += filterFeatureSourceTypeList_ItemClick;
            filterFeatureFlagList.ItemClick += filterFeatureFlagList_ItemClick;
            filterSolutionTypeList.ItemClick += filterSolutionTypeList_ItemClick;
            // All three headers share one handler, which tells them apart by the sender's view id.
            filterFeatureSourceTypeLayout.Click += UpdateFilterLayout;
            filterFeatureFlagLayout.Click += UpdateFilterLayout;
            filterSolutionTypeLayout.Click += UpdateFilterLayout;
        }

        /// <summary>
        /// Works like tabs: the tapped header gets the shadow_selection background and background
        /// resource 0 is set on the other two, and only the list under the tapped header stays
        /// visible. The cast assumes the sender is one of the three LinearLayout headers this
        /// handler is attached to.
        /// </summary>
        private void UpdateFilterLayout(object sender, EventArgs e)
        {
            var layoutId = ((LinearLayout)sender).Id;
            filterFeatureSourceTypeLayout.SetBackgroundResource(layoutId == filterFeatureSourceTypeLayout.Id ? Resource.Drawable.shadow_selection : 0);
            filterFeatureFlagLayout.SetBackgroundResource(layoutId == filterFeatureFlagLayout.Id ? Resource.Drawable.shadow_selection : 0);
            filterSolutionTypeLayout.SetBackgroundResource(layoutId == filterSolutionTypeLayout.Id ? Resource.Drawable.shadow_selection : 0);

            filterFeatureSourceTypeList.Visibility = layoutId == filterFeatureSourceTypeLayout.Id ? ViewStates.Visible : ViewStates.Gone;
            filterFeatureFlagList.Visibility = layoutId == filterFeatureFlagLayout.Id ? ViewStates.Visible : ViewStates.Gone;
            filterSolutionTypeList.Visibility = layoutId == filterSolutionTypeLayout.Id ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Tapping "all" clears every row and checks only "all". Tapping any other row toggles it
        /// and then checks "all" only when no row is left checked. Example: from the start state
        /// {all}, tapping Import gives all and Import checked, so the count is 2 and "all" is
        /// cleared; tapping Import again leaves zero checked rows, so "all" is checked again.
        /// </summary>
        void filterFeatureSourceTypeList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // An out-of-range position throws inside the try and is only logged.
                if (filterFeatureSourceTypeItems[e.Position].SourceType == FeatureSourceType.AllItems)
                {
                    for (int i = 0; i < filterFeatureSourceTypeItems.Count; i++)
                    {
                        filterFeatureSourceTypeItems[i].Checked = false;
                    }
                    filterFeatureSourceTypeItems[e.Position].Checked = true;
                }
                else
                {
                    filterFeatureSourceTypeItems[e.Position].Checked = !filterFeatureSourceTypeItems[e.Position].Checked;
                    // The count includes row 0 itself, so this relies on the "all" row being
                    // first; it is what keeps at least one row checked at all times.
                    filterFeatureSourceTypeItems[0].Checked = filterFeatureSourceTypeItems.Where(t => t.Checked).ToList().Count == 0;
                }
                 
                // Redraws the list so the new check marks show before the field is recomputed.
                filterListFeatureSourceTypeAdapter.NotifyDataSetChanged();

                // Keeps sourceType in step with the checks on every click, so the ok button needs
                // no extra sync step.
                SetFeatureSourceType();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same rules as the source type handler applied to the solution type rows; row 0 is the
        /// AllSolutions row.
        /// </summary>
        void filterSolutionTypeList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (filterSolutionTypeItems[e.Position].SolutionType == SolutionType.AllSolutions)
                {
                    for (int i = 0; i < filterSolutionTypeItems.Count; i++)
                    {
                        filterSolutionTypeItems[i].Checked = false;
                    }
                    filterSolutionTypeItems[e.Position].Checked = true;
                }
                else
                {
                    filterSolutionTypeItems[e.Position].Checked = !filterSolutionTypeItems[e.Position].Checked;
                    filterSolutionTypeItems[0].Checked = filterSolutionTypeItems.Where(t => t.Checked).ToList().Count == 0;
                }

                filterListSolutionTypeAdapter.NotifyDataSetChanged();
                SetSolutionType();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Same rules as the source type handler applied to the feature flag rows; row 0 is the ANY
        /// row.
        /// </summary>
        void filterFeatureFlagList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (filterFeatureFlagItems[e.Position].Flag == FeatureFlag.ANY)
                {
                    for (int i = 0; i < filterFeatureFlagItems.Count; i++)
                    {
                        filterFeatureFlagItems[i].Checked = false;
                    }
                    filterFeatureFlagItems[e.Position].Checked = true;
                }
                else
                {
                    filterFeatureFlagItems[e.Position].Checked = !filterFeatureFlagItems[e.Position].Checked;
                    filterFeatureFlagItems[0].Checked = filterFeatureFlagItems.Where(t => t.Checked).ToList().Count == 0;
                }
                
                filterListFeatureFlagAdapter.NotifyDataSetChanged();
                
                SetFlag();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }


        /// <summary>
        /// Walks the rows in list order, so the "all" row is seen first. If it is checked, AllItems
        /// is added to the current value and the loop returns without touching the others. If not,
        /// every row's value, AllItems included, is added when checked and removed when unchecked.
        /// </summary>
        private void SetFeatureSourceType()
        {
            foreach (var item in filterFeatureSourceTypeItems)
            {
                if (item.Checked && item.SourceType == FeatureSourceType.AllItems)
                {
                    sourceType = sourceType.Add(item.SourceType);
                    return;
                }
                else if (item.Checked && item.SourceType != FeatureSourceType.AllItems)
                    sourceType = sourceType.Add(item.SourceType);
                else
                    sourceType = sourceType.Remove(item.SourceType);
            }
        }

        /// <summary>
        /// If ANY is checked, flag is replaced outright with ANY. Otherwise the first row removes
        /// ANY and each later row adds or removes its own flag. Example: with only MAIN checked,
        /// ANY is removed, ANCHOR removed, MAIN added and VARIANCE removed.
        /// </summary>
        private void SetFlag()
        {
            foreach (var item in filterFeatureFlagItems)
            {
                if (item.Checked && item.Flag == FeatureFlag.ANY)
                {
                    flag = FeatureFlag.ANY;
                    return;
                }
                else if (item.Checked && item.Flag != FeatureFlag.ANY)
                    flag = flag.Add(item.Flag);
                else
                    flag = flag.Remove(item.Flag);
            }
        }

        /// <summary>
        /// Same walk as SetFlag: a checked AllSolutions row replaces the value outright, and
        /// otherwise each solution type is added or removed to match its row.
        /// </summary>
        private void SetSolutionType()
        {
            foreach (var item in filterSolutionTypeItems)
            {
                if (item.Checked && item.SolutionType == App.Services.Utils.SolutionType.AllSolutions)
                {
                    solutionType = App.Services.Utils.SolutionType.AllSolutions;
                    return;
                }
                else if (item.Checked && item.SolutionType != App.Services.Utils.SolutionType.AllSolutions)
                    solutionType = solutionType.Add(item.SolutionType);
                else
                    solutionType = solutionType.Remove(item.SolutionType);
            }
        }

        private void InitCancel()
        {
            cancel.Click += cancel_Click;
        }

        void cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The null check skips raising the event when nothing is subscribed; an exception
                // from a subscriber is caught and logged.
                if (OnCancel != null)
                    OnCancel();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void InitOk()
        {
            ok.Click += ok_Click;
        }

        /// <summary>
        /// The values sent are the ones the last item clicks wrote, or the caller's initial values
        /// if nothing was clicked.
        /// </summary>
        void ok_Click(object sender, EventArgs e)
        {
            try
            {
                if (OnOk != null)
                    OnOk(sourceType, flag, solutionType);

            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
    }
}
