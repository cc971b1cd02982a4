/*
 * Edits the point-code list of the active job and the set of quick codes held by a QuickCodesView.
 * Codes can be typed in and added, tapped to copy them into the quick codes, deleted one at a time
 * or all cleared, and the list view serves as the quick codes' drop zone. Edits to the code list
 * stay in memory until OK. OK saves the quick codes, writes the point codes to the job service,
 * and then closes. The drop-zone link is set in FindViews and cleared in DestroyEvents.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "DataPointCodesActivity",Icon = "@drawable/ic_action_atom",ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection,ScreenOrientation = ScreenOrientation.Portrait)]
    public class DataPointCodesActivity : AtomBaseActivity
    {
        private ListView pointCodeTable = null;
        private ListViewPointCodeListAdapter pointCodeTableAdapter = null;

        /// <summary>
        /// Active job; when null, no adapter is created and OK closes without saving.
        /// </summary>
        private JobPoco jobPoco = null;
        /// <summary>
        /// Replaced in InitConfig by the job service's list; the adapter and every edit use that
        /// instance, and OK writes it back.
        /// </summary>
        private List<PointCode> pointCodeList = null;
        private QuickCodesView quickCodesView = null;
        private EditText newPointCodeEdit = null;
        private ImageButton addCodeBtn = null;
        private Button ok = null;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.DataPointCodesView);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(
                    ActionBar, Resources.GetString(Resource.String.dataPointCodesTitle),
                    PlateauService.jobService.ActiveJob);
            }
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
            if (pointCodeTable != null)
            {
                pointCodeTable.ItemLongClick -= pointCodeTable_ItemLongClick;
                pointCodeTable.ItemClick -= pointCode_Click;
            }
            // Clearing it drops the quick codes view's reference to the list view.
            quickCodesView.DropZone = null;
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            pointCodeTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.pointCodeList);
            quickCodesView = BaseViewMethods.FindViewById<QuickCodesView>(viewList, this, Resource.Id.quickCodesview);
            quickCodesView.ReadOnly = false;
            quickCodesView.DropZone = pointCodeTable;
            newPointCodeEdit = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.newPointCodeEditText);
            addCodeBtn = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.addCodeButton);
            addCodeBtn.Click += AddCode_Click;
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.dataPointCodesOk);
        }

        protected override void InitFields()
        {
            pointCodeList = new List<PointCode>();
        }

        protected override void InitConfig()
        {
            try
            {
                // Cleared, then replaced by the job's list when there is an active job; without
                // one it stays empty and the adapter stays null.
                pointCodeList.Clear();
                jobPoco = PlateauService.jobService.GetActiveJob();
                if (jobPoco != null)
                {
                    pointCodeList = PlateauService.jobService.GetPointCodes(jobPoco);
                    pointCodeTableAdapter = new ListViewPointCodeListAdapter(this, pointCodeList);
                    pointCodeTable.Adapter = pointCodeTableAdapter;
                }
            }
            catch (Exception e)
            {
                Log.Logger<DataPointCodesActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            this.pointCodeTable.ItemLongClick += pointCodeTable_ItemLongClick;
            this.pointCodeTable.ItemClick += pointCode_Click;
            ok.Click += Ok_Click;
        }

        private void AddCode_Click(object sender, System.EventArgs e)
        {
            string codeName = newPointCodeEdit.Text;

            // A code is added only when the adapter exists, the text is not empty and no existing
            // code has the same name; the match is case-sensitive, so with "A" and "B" listed,
            // typing "A" does nothing while "a" or "C" adds a row and empties the box.
            if (pointCodeTableAdapter != null && codeName.Length > 0 && pointCodeList.Exists(x => x.Name == codeName) == false)
            {
                pointCodeList.Add(new PointCode { Name = codeName });

                pointCodeTableAdapter.NotifyDataSetChanged();
                newPointCodeEdit.Text = "";
            }
        }

        void Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                // With no active job nothing is saved, but the activity still closes.
                if (jobPoco != null)
                {
                    if (quickCodesView != null)
                    {
                        // Quick codes are saved before the point codes are written to the job.
                        quickCodesView.Save();
                    }

                    PlateauService.jobService.UpdatePointCodes(pointCodeList, jobPoco);
                }
                // Reached only if saving did not throw; on an exception it is logged and the
                // screen stays open.
                Close();
            }
            catch (Exception ex)
            {
                Log.Logger<DataPointCodesActivity>(this).Error(ex.ToString());
            }
        }

        void pointCode_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            string codeData = pointCodeList[e.Position].Name;

            // A return of -1 gets the already-exists toast naming the code, -2 gets the
            // maximum-exceeded toast, and any other value shows nothing.
            int ret = quickCodesView.AddItem(codeData);

            if (ret == -1)
            {
                Toast.MakeText(this, string.Format(GetString(Resource.String.dataPointCodeExist), codeData), ToastLength.Short).Show();
            }
            else if (ret == -2)
            {
                Toast.MakeText(this, Resource.String.dataPointCodeExceedMaximum, ToastLength.Short).Show();
            }
        }

        void pointCodeTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The two options map by index to the two actions: delete the tapped code, or clear
            // every code.
            BasePopupMethods.AlertSelect(this,
                new List<string>()
                {
                    Resources.GetString(Resource.String.delete),
                    Resources.GetString(Resource.String.dataPointCodeAllClear)
                },
                new List<System.Action>()
                {
                    () =>
                    {
                        BasePopupMethods.AlertConfirm(this, Resource.String.judgementTitle, Resource.String.dataPointCodeDelete, () =>
                                {
                                    try
                                    {
                                        // The name is taken from the quick codes before the row
                                        // goes, since RemoveAt would shift what
                                        // pointCodeList[e.Position] refers to.
                                        quickCodesView.RemoveItem(pointCodeList[e.Position].Name);
                                        pointCodeList.RemoveAt(e.Position);
                                        pointCodeTableAdapter.NotifyDataSetChanged();
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.Logger<DataPointCodesActivity>(this).Error(ex.ToString());
                                    }
                                    return true;
                                });
                    },
                    () =>
                    {
                        BasePopupMethods.AlertConfirm(this,
                            Resources.GetString(Resource.String.judgementTitle),
                            Resources.GetString(Resource.String.dataPointCodeAllClear) + "?", () =>
                            {
                                try
                                {
                                    // Empties both the quick codes and the whole point-code list;
                                    // the list change reaches the job service only if OK is
                                    // pressed afterwards.
                                    quickCodesView.Clear();
                                    pointCodeList.Clear();
                                    pointCodeTableAdapter.NotifyDataSetChanged();
                                }
                                catch (Exception ex)
                                {
                                    Log.Logger<DataPointCodesActivity>(this).Error(ex.ToString());
                                }
                                return true;
                            });
                    }
                }, Resources.GetString(Resource.String.selectTitle), null);
        }
    }
}
