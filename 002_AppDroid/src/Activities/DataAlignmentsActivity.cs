/*
 * Lists the horizontal alignments of a job and acts on the row the user picks. The
 * ViewAlignmentsParam from the intent decides what a tap does: ViewAndSelect returns the tapped
 * alignment to the caller, and RoadCenterLine opens it read-only in AlignmentHorizontalActivity. A
 * long press offers edit or delete. Edit comes back through OnActivityResult, which replaces the
 * matching list entry. Delete removes the alignment from the road service and from the list. The
 * alignments list is shared by the adapter and every handler, and row positions index into it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using App.Services.Roads;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using static Android.Widget.AdapterView;

namespace App.Droid.Activities {
    [Activity(Label = "DataAlignmentsActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges =
                                                                                        Android.Content.PM.ConfigChanges.Orientation |
                                                                                        Android.Content.PM.ConfigChanges.KeyboardHidden |
                                                                                        Android.Content.PM.ConfigChanges.ScreenSize |
                                                                                        Android.Content.PM.ConfigChanges.Locale |
                                                                                        Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class DataAlignmentsActivity : AtomBaseActivity {
        private ListView alignmentTable;
        private ListViewAlignmentListAdapter alignmentTableAdapter;

        private JobPoco jobPoco;
        /// <summary>
        /// This is the same list object handed to the adapter, so changing it in place and calling
        /// NotifyDataSetChanged updates the rows on screen.
        /// </summary>
        private List<AlignmentHorizontal> alignments;
        private ViewAlignmentsParam param;

        protected override void SetContentView() {
            SetContentView(Resource.Layout.data_alignments);
        }

        protected override void Initialize() {
            if (this.ActionBar != null) AtomActionBarMethods.SetTitle(this.ActionBar, this.Resources.GetString(Resource.String.data_alignments), PlateauService.jobService.ActiveJob);
            // The parameter is parsed before the base call, and InitConfig and the click handlers
            // read it later.
            param = JsonConvert.DeserializeObject<ViewAlignmentsParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            base.Initialize();
        }

        protected override void DestroyEvents() {
            if (alignmentTable != null) {
                alignmentTable.ItemClick -= alignmentTable_ItemClick;
                alignmentTable.ItemLongClick -= alignmentTable_ItemLongClick;
            }
        }

        protected override void DestroyObjects() {

        }

        protected override void FindViews() {
            alignmentTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.data_alignments_table);
        }

        protected override void InitFields() {
            // Starts with an empty list, which stays in place if the job lookup in InitConfig
            // fails.
            alignments = new List<AlignmentHorizontal>();
        }

        protected override void InitConfig() {
            try {
                // If the job cannot be resolved, no adapter is attached and the list shows
                // nothing. Exceptions are logged and swallowed.
                jobPoco = PlateauService.jobService.GetJobInfo(param.jobPoco);
                if (jobPoco != null) {
                    // The sort direction comes from the app's data-order setting.
                    alignments = PlateauService.roadService.ListAlignmentInfo(jobPoco, AtomMiscMethods.IsDataOrderDesending());
                    alignmentTableAdapter = new ListViewAlignmentListAdapter(this, alignments);
                    alignmentTable.Adapter = alignmentTableAdapter;
                }
            }
            catch (Exception ex) {
                Log.Logger<DataAlignmentsActivity>(this).Error(ex.ToString());
            }
        }

        protected override void InitViews() {
            alignmentTable.ItemClick += alignmentTable_ItemClick;
            alignmentTable.ItemLongClick += alignmentTable_ItemLongClick;
        }

        private void alignmentTable_ItemClick(object sender, ItemClickEventArgs e) {
            // Any other view type ignores taps.
            if (param.viewAlignmentsType == ViewAlignmentsType.ViewAndSelect) {
                Intent navBackParam = new Intent(this, param.typeActivity);
                // The whole tapped alignment is returned as JSON to the activity type named in the
                // parameter, and then this screen closes.
                navBackParam.PutExtra(ConstValue.NavBackKey, JsonConvert.SerializeObject(alignments[e.Position]));
                this.SetResult(Result.Ok, navBackParam);
                Close();
            }
            else if (param.viewAlignmentsType == ViewAlignmentsType.RoadCenterLine) {
                Intent i = new Intent(this, typeof(AlignmentHorizontalActivity));
                i.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                // Opening in View mode without a typeActivity shows the alignment without asking
                // for a result back.
                i.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam {
                    poco = alignments[e.Position],
                    type = OperationType.View
                }));
                StartActivity(i);
            }
        }

        private void alignmentTable_ItemLongClick(object sender, ItemLongClickEventArgs e) {            
            List<string> actionList = new List<string> {
                Resources.GetString(Resource.String.confirm_action_edit),
                Resources.GetString(Resource.String.confirm_action_delete)};

            // The actions match the labels by index, so 0 is edit and 1 is delete. Both capture e,
            // so they act on the row that was long-pressed.
            List<Action> actions = new List<Action> {
                new Action( () => { EditItem(e); } ),
                new Action( () => { DeleteItem(e); } )
            };

            BasePopupMethods.AlertSelect(this, actionList, actions, Resources.GetString(Resource.String.confirm_select_option));
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            try {
                // Only successful results from the edit request are handled. The entry whose Name
                // equals the returned name is replaced with a freshly opened alignment; if no name
                // matches, the list is left as it was.
                if (requestCode == AtomRequestCode.alignment_edit) {
                    if (resultCode == Result.Ok) {
                        NamePoco namePoco = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        for (int i = 0; i < alignments.Count; i++) {
                            if (alignments[i].Name == namePoco.Name) {
                                alignments[i] = PlateauService.roadService.OpenAlignment(namePoco, jobPoco);
                                alignmentTableAdapter.NotifyDataSetChanged();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                Log.Logger<DataAlignmentsActivity>(this).Error(ex.ToString());
            }
        }

        private void EditItem(ItemLongClickEventArgs e) {
            Intent i = new Intent(this, typeof(AlignmentHorizontalActivity));
            i.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            // Passing Edit mode, the alignment's define method and this activity's type, and
            // starting for result with alignment_edit, lets OnActivityResult recognise the reply.
            i.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new AlignmentDefineParam {
                method = alignments[e.Position].horizontalDefineMethod,
                poco = alignments[e.Position],
                type = OperationType.Edit,
                typeActivity = this.GetType()
            }));
            StartActivityForResult(i, AtomRequestCode.alignment_edit);
        }

        private void DeleteItem(ItemLongClickEventArgs e) {
            // Nothing is deleted until the user confirms. The service deletion runs first, then
            // the same position is removed from the list and the rows refresh. For example,
            // confirming on row 2 deletes alignments[2] and the rows below it move up one place.
            BasePopupMethods.AlertConfirm(this, Resource.String.remove_obj, Resource.String.alignment_h_name, () => {
                PlateauService.roadService.DeleteAlignment(alignments[e.Position], jobPoco);
                alignments.RemoveAt(e.Position);
                alignmentTableAdapter.NotifyDataSetChanged();
                return true;
            });
        }
    }
}
