/*
 * Runs a multi-page road definition editor: it reads a navigation parameter from the intent,
 * creates or opens one RoadPoco, and builds six fragments that all work on that same road.
 * Fragments talk back through events to switch pages, set the title, toggle the map button, ask
 * for view or edit mode and fetch the road. The Index property picks the fragment from an ordered
 * list, and setting it reloads the fragment container. The map action checks the active job's
 * coordinate system and, for intersection-point roads, rebuilds the horizontal elements before
 * starting MapActivity. Back and Home return to the first page, or exit with a save confirmation
 * unless viewing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using App.Droid.Fragments;
using App.Services.Poco;
using App.Services.Roads;
using Brimeto.Ems.Cross;
using App.Droid.Methods;
using App.Droid.Utils;
using Android.Content;
using Android.Content.PM;
using Newtonsoft.Json;

namespace App.Droid.Activities
{
    /// <summary>
    /// The listed configuration changes are handled by the activity instead of recreating it, so
    /// the road and fragments survive rotation, keyboard or locale changes.
    /// </summary>
    [Activity(Label = "RoadActivity", Icon = "@drawable/ic_action_atom", Exported = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.LayoutDirection | Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class RoadActivity : AtomFragmentBaseActivity
    {
        private RoadDefineFragment                  roadDefineFragment;
        private AlignmentHorizontalElementFragment  alignmentHorizontalElementFragment;
        private AlignmentHorizontalIntersectionFragment alignmentHorizontalIntersectionFragment;
        private AlignmentVerticalFragment           alignmentVerticalFragment;
        private AlignmentCrossSectionFragment       alignmentCrossSectionFragment;
        private RoadDefineCheckFragment             roadDefineCheckFragment;
        /// <summary>
        /// Order matters: 0 define, 1 horizontal elements, 2 intersection points, 3 vertical, 4
        /// cross-section, 5 check; Index and the literal 1 and 2 checks depend on it.
        /// </summary>
        private List<AtomBaseFragment>              fragmentList;
        private RoadPoco roadPoco;
        /// <summary>
        /// Starts true so the map button shows until a fragment raises OnShowMap with false.
        /// </summary>
        private bool isShowMap = true;
        /// <summary>
        /// Backing field for Index; 0 is the road define page.
        /// </summary>
        private int index;

        /// <summary>
        /// Filled with a ViewRoadsParam; its type, id and typeActivity drive loading, mode checks
        /// and the close result.
        /// </summary>
        private ActivityNavParam param;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // GetFragment indexes fragmentList, so the list must already exist when this load
            // runs.
            LoadFragment(bundle, Resource.Id.fragmentContain, this.Intent);
        }

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.layout_empty);
        }

        protected override void Initialize()
        {
            // The intent extra under NavToKey must hold ViewRoadsParam JSON, because every mode
            // check reads param.type.
            param = JsonConvert.DeserializeObject<ViewRoadsParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.New), PlateauService.jobService.ActiveJob);
                // Binds the action_atom button in the custom action bar to ShowMap.
                this.actions = new List<CustomViewAction>()
                {
                    new CustomViewAction(Resource.Id.action_atom, ShowMap),
                };
                actionViewList = BaseActionBarMethods.setActionBarCustomView(this, ActionBar, Resource.Layout.layout_atom, actions);
            }

            // InitRoad must come first, since InitFragment hands roadPoco's lists to the fragments
            // and would fail on a null road.
            InitRoad();
            InitFragment();

            base.Initialize();
        }

        protected override void DestroyEvents()
        {

        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeFragment(roadDefineFragment);
            BaseDisposeMethods.DisposeFragment(alignmentHorizontalElementFragment);
            BaseDisposeMethods.DisposeFragment(alignmentHorizontalIntersectionFragment);
            BaseDisposeMethods.DisposeFragment(alignmentVerticalFragment);
            BaseDisposeMethods.DisposeFragment(alignmentCrossSectionFragment);
            BaseDisposeMethods.DisposeFragment(roadDefineCheckFragment);
        }

        private void InitFragment()
        {
            roadDefineFragment = new RoadDefineFragment();
            // Only the define fragment gets OnSwitchFragment, OnIsEditMode and OnClose, so page
            // navigation and closing start from it.
            roadDefineFragment.OnShowMap += OnShowMap;
            roadDefineFragment.OnIsViewMode += IsViewMode;
            roadDefineFragment.OnIsEditMode += IsEditMode;
            roadDefineFragment.OnGetRoadPoco += OnGetRoadPoco;
            roadDefineFragment.OnShowTitle += OnShowTitle;
            roadDefineFragment.OnSwitchFragment += SwitchFragment;
            roadDefineFragment.OnClose += RoadDefineFragment_OnClose;

            alignmentHorizontalElementFragment = new AlignmentHorizontalElementFragment();
            alignmentHorizontalElementFragment.OnShowMap += OnShowMap;
            alignmentHorizontalElementFragment.OnIsViewMode += IsViewMode;
            alignmentHorizontalElementFragment.OnShowTitle += OnShowTitle;
            // Gives the fragment the road's horizontal element list, the same list the Index
            // setter later counts through GetElements.
            alignmentHorizontalElementFragment.SetElements(roadPoco.alignmentHorizontal.alignmentHorizontalElements);

            alignmentHorizontalIntersectionFragment = new AlignmentHorizontalIntersectionFragment();
            alignmentHorizontalIntersectionFragment.OnShowMap += OnShowMap;
            alignmentHorizontalIntersectionFragment.OnIsViewMode += IsViewMode;
            alignmentHorizontalIntersectionFragment.OnShowTitle += OnShowTitle;
            alignmentHorizontalIntersectionFragment.SetElements(roadPoco.alignmentHorizontal.alignmentIntersectionPoints);

            alignmentVerticalFragment = new AlignmentVerticalFragment();
            alignmentVerticalFragment.OnShowMap += OnShowMap;
            alignmentVerticalFragment.OnIsViewMode += IsViewMode;
            alignmentVerticalFragment.OnShowTitle += OnShowTitle;
            alignmentVerticalFragment.SetElements(roadPoco.alignmentVerticals);

            alignmentCrossSectionFragment = new AlignmentCrossSectionFragment();
            alignmentCrossSectionFragment.OnShowMap += OnShowMap;
            alignmentCrossSectionFragment.OnIsViewMode += IsViewMode;
            alignmentCrossSectionFragment.OnShowTitle += OnShowTitle;
            alignmentCrossSectionFragment.SetElements(roadPoco.alignmentCrossSectionLefts, roadPoco.alignmentCrossSectionRights);

            // The check fragment gets no map or view-mode handlers, only road access and title
            // updates.
            roadDefineCheckFragment = new RoadDefineCheckFragment();
            roadDefineCheckFragment.OnGetRoadPoco += OnGetRoadPoco;
            roadDefineCheckFragment.OnShowTitle += OnShowTitle;

            fragmentList = new List<AtomBaseFragment>();
            fragmentList.Add(roadDefineFragment);
            fragmentList.Add(alignmentHorizontalElementFragment);
            fragmentList.Add(alignmentHorizontalIntersectionFragment);
            fragmentList.Add(alignmentVerticalFragment);
            fragmentList.Add(alignmentCrossSectionFragment);
            fragmentList.Add(roadDefineCheckFragment);
        }

        private void RoadDefineFragment_OnClose()
        {
            // A caller that named a return activity gets the road back as JSON under NavBackKey
            // with Result.Ok; otherwise the activity just closes.
            if (param.typeActivity != null)
            {
                var intent = new Intent(this, param.typeActivity);
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(roadPoco));
                this.SetResult(Result.Ok, intent);
            }
            Close();
        }

        private void SwitchFragment(int index)
        {
            // Goes through the Index setter so define-method detection and the fragment reload
            // both run.
            Index = index;
        }

        private void OnShowTitle(string title)
        {
            AtomActionBarMethods.SetTitle(ActionBar, title, PlateauService.jobService.ActiveJob);
        }

        private RoadPoco OnGetRoadPoco()
        {
            return roadPoco;
        }

        private void OnShowMap(bool obj)
        {
            IsShowMap = obj;
        }

        /// <summary>
        /// Check if current operation is View Mode
        /// </summary>
        /// <returns>true means operation is View Mode</returns>
        private bool IsViewMode()
        {
            return param.type == OperationType.View;
        }
        /// <summary>
        /// Check if current operation is Edit Mode
        /// </summary>
        private bool IsEditMode()
        {
            return param.type == OperationType.Edit;
        }


        protected override Fragment GetFragment()
        {
            // Valid indexes are 0 to 5; any other value throws when indexing the list.
            return fragmentList[Index];
        }

        private void InitRoad()
        {
            // Any type other than New, such as Edit or View, opens an existing road.
            var operationType = param.type;
            // add
            if (operationType == OperationType.New)
            {
                // A new road gets empty lists rather than nulls so each fragment's SetElements and
                // later Count checks have a collection to use.
                roadPoco = new RoadPoco()
                {
                    UpdateTime = DateTime.Now,
                    alignmentHorizontal = new AlignmentHorizontal()
                    {
                        alignmentHorizontalElements = new List<AlignmentHorizontalElement>(),
                        alignmentIntersectionPoints = new List<AlignmentIntersectionPoint>()
                    },
                    alignmentVerticals = new List<AlignmentVertical>(),
                    alignmentCrossSectionLefts = new List<AlignmentCrossSection>(),
                    alignmentCrossSectionRights = new List<AlignmentCrossSection>()
                };
            }
            // update
            else
            {
                // param.id is a position, not a key: the roads are listed again in the same order
                // the setting requests, and id 2 picks the third road; the RoadCheck wrapping only
                // serves that lookup.
                var selectedRoad = new List<RoadCheck>();
                var roadPocos = PlateauService.roadService.ListRoad(AtomMiscMethods.IsDataOrderDesending());
                selectedRoad.AddRange(roadPocos.Select(x => { return new RoadCheck() { road = x, IsChecked = false }; }).ToList());
                // OpenRoad loads the full road from the listed entry.
                roadPoco = PlateauService.roadService.OpenRoad(selectedRoad[param.id].road);
            }
        }

        private void ShowMap(object sender, EventArgs e)
        {
            try
            {
                var activeJob = PlateauService.jobService.GetActiveJob();
                // Stops with an alert when there is no active job, or when its coordinate system
                // neither exists nor passes the grid-scale check.
                if (activeJob == null || (activeJob != null && (!AtomValidateMethods.IsCoordSysExist(activeJob.CoordSys) && !AtomValidateMethods.IsGridScale(activeJob.CoordSys))))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.label_NoCoordinateSystem);
                    return;
                }

                // The intersection path runs when the road is defined by intersection points or
                // the user is currently on the intersection page (Index 2), even before the define
                // method is set.
                if (roadPoco.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.IntersectionPoint || Index == 2)
                {
                    // Only New and Edit recompute; View shows the stored elements as they are.
                    if (param.type == OperationType.New || param.type == OperationType.Edit)
                    {
                        // Fewer than two points cannot form an alignment, so the map is not
                        // opened.
                        if (roadPoco.alignmentHorizontal.alignmentIntersectionPoints.Count < 2)
                        {
                            BasePopupMethods.AlertOK(this, Resource.String.msg_AtLeastIntersection);
                            return;
                        }
                        // Stations are computed on the points first, then converted into
                        // horizontal elements that replace the road's element list before the map
                        // reads it.
                        RoadIntersection.CalcIntersectionStation(roadPoco.alignmentHorizontal.alignmentIntersectionPoints);
                        roadPoco.alignmentHorizontal.alignmentHorizontalElements = RoadIntersection.TransferIntersectionToXYF(roadPoco.alignmentHorizontal.alignmentIntersectionPoints);
                    }
                }
                ShowMapHandler();
            }
            catch(Exception ex)
            {
                // Any failure while checking or converting is logged and shown as a generic map
                // error instead of crashing.
                this.Logger().Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.msg_UnableLoadMap);
            }
        }

        private void ShowMapHandler()
        {
            var mapParam = new MapParam();
            mapParam.operationType = MapOperationType.ViewRoad;
            mapParam.roadName = roadPoco.Name;
            // An unnamed road, such as a new one, sends its in-memory elements; a named road sends
            // only its name.
            if (string.IsNullOrEmpty(roadPoco.Name))
            {
                mapParam.elements = roadPoco.alignmentHorizontal.alignmentHorizontalElements;
            }
            var intent = new Intent(this, typeof(MapActivity));
            intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(mapParam));
            // ClearTop with SingleTop reuses an existing MapActivity in the task instead of
            // stacking another one.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivity(intent);
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // The button's visibility follows isShowMap each time the menu is rebuilt.
            var imageView = FindViewById<ImageView>(Resource.Id.action_atom);
            if (isShowMap)
            {
                imageView.Visibility = ViewStates.Visible;
            }
            else
            {
                imageView.Visibility = ViewStates.Gone;
            }

            return base.OnCreateOptionsMenu(menu);
        }

        public bool IsShowMap
        {
            get
            {
                return isShowMap;
            }
            set
            {
                isShowMap = value;
                // Invalidating makes Android call OnCreateOptionsMenu again, which applies the new
                // visibility.
                this.InvalidateOptionsMenu();
            }
        }

        public int Index
        {
            get { return index; }
            set
            {
                // For a new road whose define method is still Nothing, the page being left (old
                // index) decides the method: leaving page 1 with 3 elements sets
                // AlignmentHorizontalElement; leaving page 2 with points sets IntersectionPoint.
                // Once set, this setter never changes it.
                if (param.type == OperationType.New && roadPoco.alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Nothing)
                {
                    if (index == 1 && alignmentHorizontalElementFragment.GetElements().Count > 0)
                    {
                        roadPoco.alignmentHorizontal.horizontalDefineMethod = AlignmentHorizontalDefineMethod.AlignmentHorizontalElement;
                    }
                    else if (index == 2 && alignmentHorizontalIntersectionFragment.GetElements().Count > 0)
                    {
                        roadPoco.alignmentHorizontal.horizontalDefineMethod = AlignmentHorizontalDefineMethod.IntersectionPoint;
                    }
                }
                // The old index is read above before being overwritten here, so the detection sees
                // the page being left.
                index = value;
                // Reloads the container even when the value is unchanged.
                LoadFragment(null, Resource.Id.fragmentContain, Intent);
            }
        }

        public override bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                // Back on any inner page returns to the define page, and only on that page exits.
                if (Index != 0)
                {
                    Index = 0;
                }
                else
                {
                    Exit();
                }
                // Returning true consumes the Back key so the system does not also finish the
                // activity.
                return true;
            }
            return base.OnKeyUp(keyCode, e);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The action bar Home button behaves the same as Back.
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                if (Index != 0)
                {
                    Index = 0;
                }
                else
                {
                    Exit();
                }
                return true;
            }
            else
            {
                return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Hides the base Exit so Back and Home use this mode-aware version.
        /// </summary>
        private new void Exit()
        {
            if (!IsViewMode())
            {
                // Outside View mode the activity finishes only from the confirmation's positive
                // callback.
                BasePopupMethods.AlertConfirm(this, Resource.String.title_SaveConfirmation, Resource.String.msg_SaveConfirmation, () => {
                    this.Finish();
                    return true;
                }, null);
            }
            else {
                Finish();
            }
        }

        /// <summary>
        /// The base lifecycle steps are left empty because views and fields are set up in
        /// Initialize and the fragments.
        /// </summary>
        protected override void FindViews() { }

        protected override void InitFields() { }

        protected override void InitConfig() { }

        protected override void InitViews() { }
    }
}
