/*
 * Creates, edits, copies or shows a coordinate system. The mode comes from the CoordSysParam
 * carried in the intent. Four fragments in a sliding pager each hold one part of the system:
 * datum, projection, horizontal adjustment and vertical adjustment. InitConfig loads an existing
 * system into those fragments' fields. Accept then has every fragment validate and store its
 * input, builds or updates the system through coordSysService, and returns a CoordSysPoco to the
 * activity type named in the parameter. coorParam and IsNew are set first in Initialize, and
 * FindViews, InitConfig and Accept all read them.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views.InputMethods;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;

namespace App.Droid.Activities {
    [Activity(Label = "CoordSysActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
                                                                                        Android.Content.PM.ConfigChanges.Orientation |
                                                                                        Android.Content.PM.ConfigChanges.KeyboardHidden |
                                                                                        Android.Content.PM.ConfigChanges.ScreenSize |
                                                                                        Android.Content.PM.ConfigChanges.Locale |
                                                                                        Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class CoordSysActivity : AtomBaseActivity {
        private LinearLayout coordSys;
        private SlideViewPager slideViewPager;
        private TableLayout coordSysTable;
        private EditText coorName;
        private CoordSysProjectionFragment projectionFragment;
        private CoordSysDatumFragment datumFragment;
        private CoordSysHorizontalAdjustFragment horizontalAdjustFragment;
        private CoordSysVerticalAdjustFragment verticalAdjustFragment;
        private CoordSysParam coorParam;
        /// <summary>
        /// coor is the system loaded for Edit, NewFromExist or View. In the create path of Accept
        /// it is replaced by the newly created system.
        /// </summary>
        private ICrs coor;
        /// <summary>
        /// Names a new system may not reuse. The list is filled only when IsNew is true and is read
        /// only on that path of Accept.
        /// </summary>
        private List<string> existCoors;
        /// <summary>
        /// True for New and NewFromExist. A copy counts as new, so it needs a fresh name and is
        /// saved through CreateCoordSys rather than UpdateCoordSys.
        /// </summary>
        protected bool IsNew;

        protected override void SetContentView() {
            SetContentView(Resource.Layout.coord_sys);
        }

        protected override void Initialize() {
            coorParam = JsonConvert.DeserializeObject<CoordSysParam>(this.Intent.GetStringExtra(ConstValue.NavToKey));

            IsNew = ((coorParam.type == OperationType.New) || (coorParam.type == OperationType.NewFromExist));
            if (this.ActionBar != null) {
                AtomActionBarMethods.SetTitle(this.ActionBar,
                    this.Resources.GetString(Resource.String.coord_system), PlateauService.jobService.ActiveJob);
                // View mode gets no accept action, which makes the screen read-only. Every other
                // mode adds an accept button that calls Accept.
                if (coorParam.type != OperationType.View) {
                    actions = new List<CustomViewAction>() { new CustomViewAction(Resource.Id.action_accept, Accept) };
                    actionViewList = BaseActionBarMethods.setActionBarCustomView(this, this.ActionBar, Resource.Layout.action_bar_actions_accept,
                        actions);
                }
            }
            // The base call comes after coorParam and IsNew are set, so both are available to the
            // other hooks.
            base.Initialize();
        }

        protected override void DestroyEvents() {

        }

        protected override void DestroyObjects() {

        }

        protected override void FindViews() {
            // Any exception during view lookup is logged and swallowed, and the fields not yet
            // assigned stay null.
            try {
                coordSysTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.coord_sys_table);

                coorName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.coord_sys_coor_name);
                // In Edit and View the name cannot be changed, because Accept passes this same
                // text to UpdateCoordSys.
                if (!IsNew) coorName.Enabled = false;
                
                coordSys = BaseViewMethods.FindViewById<LinearLayout>(viewList, this, Resource.Id.coord_sys);

                InitSlideViewPager();
            }
            catch (Exception ex) {
                Log.Logger<CoordSysActivity>(this).Error(ex.ToString());
            }
        }

        private void InitSlideViewPager() {
            slideViewPager = BaseViewMethods.FindViewById<SlideViewPager>(viewList, this, Resource.Id.slide_view_pager);
            // The limit passed here equals the number of pages added below.
            slideViewPager.SetPagerOffsetLimited(4);
            // Titles and fragments are listed in the same order, so the title at each index labels
            // the fragment at that index.
            List<string> titleList = new List<string>() {
                    this.Resources.GetString(Resource.String.coord_datum),
                    this.Resources.GetString(Resource.String.coord_projection),
                    this.Resources.GetString(Resource.String.coord_horiz_adjust),
                    this.Resources.GetString(Resource.String.coord_vert_adjust)};
            // InitConfig writes the loaded values straight into these fragment fields, and Accept
            // reads them back after SetConfig, so the fragments must exist before either runs.
            datumFragment = new CoordSysDatumFragment();
            projectionFragment = new CoordSysProjectionFragment();
            horizontalAdjustFragment = new CoordSysHorizontalAdjustFragment();
            verticalAdjustFragment = new CoordSysVerticalAdjustFragment();
            List<Android.Support.V4.App.Fragment> fragments = new List<Android.Support.V4.App.Fragment>() {
                datumFragment, projectionFragment, horizontalAdjustFragment, verticalAdjustFragment};
            slideViewPager.Initialize(titleList, SupportFragmentManager, fragments, Resources.DisplayMetrics.WidthPixels, BaseMethods.GetViewPagerTitleColor());
        }

        protected override void InitFields() {

        }

        protected override void InitConfig() {
            try {
                if (IsNew) {
                    // A new name is checked against both the listed systems and the zone names of
                    // the customized system.
                    existCoors = PlateauService.coordSysService.ListCoordSys(false);
                    existCoors.AddRange(PlateauService.coordSysService.GetZoneNamesOfSystem(PlateauService.coordSysService.CustomizedSystem));
                }

                if (coorParam.type == OperationType.New) {
                    coorName.Text = string.Empty;
                }
                else if ((coorParam.type == OperationType.Edit)
                    || (coorParam.type == OperationType.NewFromExist)
                    || (coorParam.type == OperationType.View)) {
                    // The existing system is looked up by the system and zone names in the
                    // parameter's CoordSysPoco. If it is not found, coor is null and the fragments
                    // keep their defaults.
                    coor = PlateauService.coordSysService.GetCoordSys(coorParam.coordSysPoco.SystemName,
                        coorParam.coordSysPoco.ZoneName);
                    if (coor != null) {
                        // When the loaded system has no datum but the parameter names one, the
                        // supported datum whose Name matches exactly is used instead. Find returns
                        // null if none matches, which leaves the datum empty.
                        datumFragment.datum = (coor.Datum == null) && !string.IsNullOrWhiteSpace(coorParam.datum) ?
                            PlateauService.coordSysService.SupportedDatums.ToList().Find(x => x.Name.Equals(coorParam.datum)) : coor.Datum;
                        datumFragment.geoid = coor.Geoid;
                        datumFragment.shiftGrid = coor.ShiftGrid;
                        projectionFragment.projection = coor.Projection;
                        horizontalAdjustFragment.horizontalAdjust = coor.HorizAdjustment;
                        verticalAdjustFragment.verticalAdjust = coor.VertAdjustment;
                    }

                    // A copy starts with a blank name, so the user has to enter one, which Accept
                    // checks against existCoors.
                    if (coorParam.type == OperationType.NewFromExist) {
                        coorName.Text = string.Empty;
                    }
                    else {
                        if (coor != null) coorName.Text = coor.Name;
                    }
                }

                // A non-blank password from the service sets isEncryption on all four fragments.
                // In View mode the flags keep their defaults.
                if (!string.IsNullOrWhiteSpace(PlateauService.coordSysService.GetPassword())
                    && coorParam.type != OperationType.View) {
                    datumFragment.isEncryption = true;
                    projectionFragment.isEncryption = true;
                    horizontalAdjustFragment.isEncryption = true;
                    verticalAdjustFragment.isEncryption = true;
                }
            }
            catch (Exception ex) {
                // On failure the user sees a general error, the details are logged, and the
                // activity stays open.
                BasePopupMethods.AlertOK(this, Resource.String.error_alert_another);
                Log.Logger<CoordSysActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews() {

        }

        private void Accept(object sender, EventArgs e) {
            try {
                // A blank or whitespace-only name stops the save at once, and the popup names the
                // field.
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, coorName.Text.ToString(), Resource.String.coord_sys_coor_name)) {
                    return;
                }
                // The fragments are checked in this order, and the first one that returns false
                // ends Accept without checking the ones after it.
                if (!datumFragment.SetConfig(true)) return;
                if (!projectionFragment.SetConfig(true)) return;
                if (!horizontalAdjustFragment.SetConfig(true)) return;
                if (!verticalAdjustFragment.SetConfig(true)) return;

                // A null datum is accepted, but a datum that is present must have an ellipsoid. A
                // projection is always required.
                if ((datumFragment.datum != null) && (datumFragment.datum.Ellipsoid == null)) {
                    BasePopupMethods.AlertOK(this, Resource.String.error_alert_ellipsoid1);
                    return;
                }
                if (projectionFragment.projection == null) {
                    BasePopupMethods.AlertOK(this, Resource.String.error_alert_projection);
                    return;
                }

                if (IsNew) {
                    // The duplicate-name check runs only for new systems and returns early if the
                    // name is already in existCoors.
                    if (BaseValidateMethods.IsInputExist(this, coorName.Text, existCoors)) {
                        return;
                    }
                    coor = PlateauService.coordSysService.CreateCoordSys(coorName.Text, datumFragment.datum, datumFragment.geoid, datumFragment.shiftGrid,
                        projectionFragment.projection, horizontalAdjustFragment.horizontalAdjust, verticalAdjustFragment.verticalAdjust);
                    if (coor != null) {
                        // Passing true marks the result as a creation. The result is set before
                        // Close so the caller receives it.
                        SetResult(new CoordSysPoco(coor.SystemName, coor.Name, coor.UpdatedUtc), true);
                        Close();
                    }
                    else BasePopupMethods.AlertOK(this, Resource.String.save_fail);
                }
                else {
                    // A null return means the update failed. An alert is shown and the activity
                    // stays open for another try.
                    ICrs tmpCoor = PlateauService.coordSysService.UpdateCoordSys(coorName.Text, datumFragment.datum, datumFragment.geoid, datumFragment.shiftGrid,
                        projectionFragment.projection, horizontalAdjustFragment.horizontalAdjust, verticalAdjustFragment.verticalAdjust);
                    if (tmpCoor == null) {
                        BasePopupMethods.AlertOK(this, Resource.String.edit_fail);
                        return;
                    }
                    // Unlike the create path, the update result is built with the service as an
                    // extra argument, and it is flagged false as not being a creation.
                    SetResult(new CoordSysPoco(tmpCoor.SystemName, tmpCoor.Name, tmpCoor.UpdatedUtc, PlateauService.coordSysService), false);
                    Close();
                }
            }
            catch (Exception ex) {
                BasePopupMethods.AlertOK(this, Resource.String.error_alert_another);
                Log.Logger<CoordSysActivity>(this).Error(ex.ToString());
            }
        }

        private void SetResult(CoordSysPoco poco, bool create) {
            // The result intent targets the caller's type taken from coorParam. It carries the
            // create flag under AtomConst.CoordSysManageType and the JSON poco under
            // ConstValue.NavBackKey, and is returned with Result.Ok.
            var navBackParam = new Intent(this, coorParam.typeActivity);
            navBackParam.PutExtra(AtomConst.CoordSysManageType, create);
            navBackParam.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(poco));
            SetResult(Result.Ok, navBackParam);
        }
    }
}
