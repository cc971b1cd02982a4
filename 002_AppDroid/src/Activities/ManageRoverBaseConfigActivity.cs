/*
 * Shows either rover or base receiver configurations in a list and lets the user switch between
 * the two with a spinner. Setting SelectedRoverBaseTypeItem is the central step: it moves the
 * spinner, reloads the matching NamePoco list from receiverService and rebuilds the display rows
 * in place. The row list and the active poco list stay aligned by index, so long-click deletion
 * and tap selection both use the list position to find the matching poco. In ViewAndSelect mode
 * the type spinner is locked, and tapping a row returns that config as JSON in the activity
 * result.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Poco;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using Brimeto.Ems.Cross;
using static App.Droid.Utils.PlateauService;
using Result = Android.App.Result;
using View = Android.Views.View;

namespace App.Droid.Activities
{
    /// <summary>
    /// This activities displays a list of configurations in accordance with the type of config set
    /// </summary>
    [Activity(Label = "ManageRoverBaseConfigActivity", Icon = "@drawable/ic_action_atom",
           ScreenOrientation = ScreenOrientation.Portrait,
           ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Locale | ConfigChanges.KeyboardHidden |
                                  ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class ManageRoverBaseConfigActivity : AtomBaseActivity
    {

        #region views

        private Spinner roverBaseType = null;
        private ListView roverBaseConfigs = null;

        #endregion

        #region fields

        /// <summary>
        /// One inner list per displayed row: the config name, then its update time. Rows share
        /// indexes with whichever poco list is currently shown.
        /// </summary>
        private List<List<string>> roverBaseConfigsInfo = new List<List<string>>();
        private List<string> roverBaseTypeItems = new List<string>();
        private ArrayAdapter<string> roverBaseTypeAdapter;
        private ListViewAdapter roverBaseConfigsAdapter;
        /// <summary>
        /// Filled by the SelectedRoverBaseTypeItem setter and indexed by list position in
        /// DeleteItem and RoverBaseConfigs_ItemClick.
        /// </summary>
        private List<NamePoco> roverConfigsPocos;
        private List<NamePoco> baseConfigsPocos;

        #endregion

        #region internal

        /// <summary>
        /// Set by the long-click handler and read later by DeleteItem once the popup action runs.
        /// </summary>
        private int selectedPosition;
        private RoverBaseConfigParam roverBaseConfigParam;

        #endregion

        #region set argument activity

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.activity_manage_rover_base_config);
        }

        protected override void Initialize()
        {
            // The navigation parameter is parsed from JSON before base.Initialize. InitConfig and
            // the item-click handler later read its roverBaseType, viewRoverConfigurationsType and
            // typeActivity.
            roverBaseConfigParam = JsonConvert.DeserializeObject<RoverBaseConfigParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }

        #endregion

        #region manage activity

        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // The title template is formatted with the active job from jobService.
                ActionBar.SetTitle(Resources.GetString(Resource.String.FTemplate_ManageConfig),
                              jobService.ActiveJob ?? null);
            }
        }

        protected override void DestroyEvents()
        {
            if (roverBaseType != null)
            {
                roverBaseType.ItemSelected -= RoverBaseType_ItemSelected;
            }

            if (roverBaseConfigs != null)
            {
                roverBaseConfigs.ItemClick -= RoverBaseConfigs_ItemClick;
                roverBaseConfigs.ItemLongClick -= roverBaseConfigs_ItemLongClick;
            }
        }

        protected override void DestroyObjects()
        {
            BaseDisposeMethods.DisposeAdapter(roverBaseTypeAdapter);
        }

        #endregion

        #region activity menhods

        protected override void FindViews()
        {
            roverBaseType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.rbtMrbcaRoverBaseType);

            // The adapter is bound to the RoverBaseTypeItems list itself, so InitFields can fill
            // it through CollectionViewAdd later without rebinding.
            roverBaseTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.item_spinner_email, RoverBaseTypeItems);
            roverBaseTypeAdapter.SetDropDownViewResource(Resource.Layout.item_spinner_dropdown_email);
            roverBaseType.Adapter = roverBaseTypeAdapter;

            roverBaseConfigs = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.lvMrbcaRoverBaseConfigs);
            // The adapter wraps roverBaseConfigsInfo. The setter and DeleteItem change that same
            // list in place and then call NotifyDataSetChanged, so the list instance must not be
            // replaced.
            roverBaseConfigsAdapter = new ListViewAdapter(this, Resource.Layout.item_rover_base_config, roverBaseConfigsInfo);
            roverBaseConfigs.Adapter = roverBaseConfigsAdapter;
        }

        protected override void InitFields()
        {
            // Both lists start empty rather than null, so they exist before any type has been
            // selected.
            roverConfigsPocos = new List<NamePoco>();
            baseConfigsPocos = new List<NamePoco>();

            // Clearing and then adding rover before base fixes the spinner positions: 0 is rover
            // and 1 is base.
            BaseCollectionMethods.CollectionViewClear(RoverBaseTypeItems, roverBaseTypeAdapter);

            BaseCollectionMethods.CollectionViewAdd(RoverBaseTypeItems, roverBaseTypeAdapter,
                                                    Resources.GetString(Resource.String.mrbca_rover));

            BaseCollectionMethods.CollectionViewAdd(RoverBaseTypeItems, roverBaseTypeAdapter,
                                                       Resources.GetString(Resource.String.mrbca_base));
        }

        protected override void InitConfig()
        {
            try
            {
                // Any roverBaseType other than Rover selects the base list.
                if (roverBaseConfigParam.roverBaseType == BaseRover.Rover)
                {
                    SelectedRoverBaseTypeItem = Resources.GetString(Resource.String.mrbca_rover);
                }
                else
                {
                    SelectedRoverBaseTypeItem = Resources.GetString(Resource.String.mrbca_base);
                }

                if (roverBaseConfigParam.viewRoverConfigurationsType == ViewRoverConfigurationsType.ViewAndSelect)
                {
                    // In ViewAndSelect mode the caller has already chosen the type, so the spinner
                    // is disabled and only a config can be picked.
                    roverBaseType.Enabled = false; 
                }            
            }
            catch (Exception ex)
            {
                // Errors are logged, and the activity stays open with whatever was loaded so far.
                Logger.Log(this).Error(ex.ToString());
            }
        }

        protected override void InitViews()
        {
            roverBaseType.ItemSelected += RoverBaseType_ItemSelected;
            roverBaseConfigs.ItemLongClick += roverBaseConfigs_ItemLongClick;
            roverBaseConfigs.ItemClick += RoverBaseConfigs_ItemClick;
        }

        #endregion

        #region roverBaseType (event)

        private void RoverBaseType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // The selection is reapplied only when the spinner's Tag differs from the chosen
                // position. This avoids reloading the list when the spinner reports the item it
                // already shows.
                if ((int)(sender as Spinner).Tag != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedRoverBaseTypeItem = RoverBaseTypeItems[e.Position];
                }
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }

        #endregion

        #region roverBaseConfigs (event)

        private void roverBaseConfigs_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            selectedPosition = e.Position;
            // Builds a single-option popup whose labels and actions pair by index. The only
            // action, the delete-config label, calls DeleteItem.
            BasePopupMethods.AlertSelect(this, new List<string>
            {
                this.Resources.GetString(Resource.String.mrbca_delConfig),
            }, new List<Action>
                {
                    new Action(() => {DeleteItem(); })
            }, this.Resources.GetString(Resource.String.msg_WhatToDo));
        }

        private void DeleteItem()
        {
            bool deleted = false;
            // The rover or base branch is chosen by comparing the current spinner text with the
            // localized rover label.
            if (SelectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_rover))
            {
                deleted = receiverService.DeleteRoverConfig(roverConfigsPocos[selectedPosition]);
            }
            else
            {
                deleted = receiverService.DeleteBaseConfig(baseConfigsPocos[selectedPosition]);
            }

            // On success the row and its poco are removed at the same index, keeping the two lists
            // aligned. For example, deleting position 2 of 5 leaves 4 rows and 4 pocos, and the
            // former position 3 becomes 2.
            if (deleted)
            {
                roverBaseConfigsInfo.RemoveAt(selectedPosition);
                roverBaseConfigsAdapter.NotifyDataSetChanged();

                if (SelectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_rover))
                {
                    roverConfigsPocos.RemoveAt(selectedPosition);
                }
                else
                {
                    baseConfigsPocos.RemoveAt(selectedPosition);
                }
            }
            else
            {
                // On failure neither list changes, and a message specific to rover or base is
                // shown.
                if (SelectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_rover))
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msg_DeleteRoverConfigFailed);
                }
                else
                {
                    BasePopupMethods.AlertOK(this, Resource.String.msg_DeleteBaseConfigFailed);
                }
            }
        }

        private void RoverBaseConfigs_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Taps do nothing unless the mode is ViewAndSelect.
            if (roverBaseConfigParam.viewRoverConfigurationsType == ViewRoverConfigurationsType.ViewAndSelect)
            {
                var intent = new Android.Content.Intent(this, roverBaseConfigParam.typeActivity);
                // The tapped NamePoco is serialized under NavBackKey and returned with Result.Ok
                // before the activity closes. The intent targets the activity type supplied in the
                // navigation parameter.
                intent.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(SelectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_rover)
                                                                                                                  ? roverConfigsPocos[e.Position]
                                                                                                                  : baseConfigsPocos[e.Position]));
                this.SetResult(Result.Ok, intent);
                Close();
            }
        }

        #endregion

        #region properties

        public List<string> RoverBaseTypeItems
        {
            get { return roverBaseTypeItems; }
            set { roverBaseTypeItems = value; }
        }

        private string selectedRoverBaseTypeItem;

        public string SelectedRoverBaseTypeItem
        {
            get { return selectedRoverBaseTypeItem; }
            set
            {
                // The value is mapped to its index in RoverBaseTypeItems. The field and the list
                // change only when SetSpinnerSelection reports success for that index.
                if (BaseViewMethods.SetSpinnerSelection(roverBaseType,
                    BaseCollectionMethods.GetConstIndex(RoverBaseTypeItems, value)))
                {

                    selectedRoverBaseTypeItem = value;

                    List<NamePoco> configs = null;
                    // The chosen list is fetched from receiverService again on every selection,
                    // replacing the cached poco list.
                    if (selectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_rover))
                    {
                        roverConfigsPocos = receiverService.ListRoverConfig();
                        configs = roverConfigsPocos;
                    }
                    else if (selectedRoverBaseTypeItem == Resources.GetString(Resource.String.mrbca_base))
                    {
                        baseConfigsPocos = receiverService.ListBaseConfig();
                        configs = baseConfigsPocos;
                    }

                    // If the value matches neither label, configs stays null and the old rows are
                    // kept, although the adapter is still notified.
                    if (configs != null)
                    {
                        roverBaseConfigsInfo.Clear();
                        foreach (var config in configs)
                        {
                            // Update times are converted to local time and formatted with the
                            // invariant culture's general pattern, month/day/year then 24-hour
                            // time, so the text does not depend on the device locale.
                            roverBaseConfigsInfo.Add(new List<string>
                            {
                               config.Name,
                               config.UpdateTime.ToLocalTime().ToString(CultureInfo.InvariantCulture)
                            });
                        }
                    }
                    roverBaseConfigsAdapter.NotifyDataSetChanged();
                }
            }
        }

        #endregion
    }
}
