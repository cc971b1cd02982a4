/*
 * Shows the result of a site calibration fit as one RMS value plus a list of per-point residuals,
 * all taken from a ResidualRMSParam that arrives as JSON in the launching intent. Initialize
 * deserializes that parameter, FindViews binds the RMS text view and the list view, InitFields
 * creates the row list, and InitConfig turns each residual into a two-string row and hands the
 * rows to a ListViewExAdapter. The residuals list is shared between InitFields and InitConfig, so
 * InitFields has to run first.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Content.PM;
using Android.Preferences;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Definition;

using App.Services.Poco;
using App.Services.Interface;

using App.Droid.Utils;
using App.Droid.Adapters;
using App.Droid.CustomViews;
using App.Droid.Methods;
using CheckBox = Android.Widget.CheckBox;

namespace App.Droid.Activities
{
    [Activity(Label = "ResidualRmsActivity", Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation)]
    public class SiteCalibrationResidualRmsActivity : AtomBaseActivity
    {
        #region ATTENTION: Controllers

        //xml控件
        private DistanceTextView rms;
        private ListView residual;

        //自定义adapter
        private ListViewExAdapter residualAdapter;
        #endregion

        #region ATTENTION: Parameters
        //navigation parameters 
        private ResidualRMSParam residualRmsParam;
        /// <summary>
        /// One entry per residual, each a two-item list: the point label, then the residual value
        /// as text.
        /// </summary>
        List<List<string>> residuals;
        #endregion


        protected override void SetContentView()
        {  
            SetContentView(Resource.Layout.SiteCalibrationResidualRmsActivity);
        }

        protected override void Initialize()
        {
            if (ActionBar != null)
            {
                AtomActionBarMethods.SetTitle(ActionBar, Resources.GetString(Resource.String.site_calibration_title), PlateauService.jobService.ActiveJob);
            }


            // The parameter is read before base.Initialize() is called, so it is already set if
            // the base setup goes on to InitConfig, which reads residualRmsParam.
            residualRmsParam = Newtonsoft.Json.JsonConvert.DeserializeObject<ResidualRMSParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            base.Initialize();
        }
        protected override void FindViews()
        {
            rms = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.distanceTextView_calibration_result_rms);
            residual = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.listView_calibration_result_residual);
        }
        protected override void InitFields()
        {
            residuals = new List<List<string>>();
        }
        protected override void InitConfig()
        {
            // Clearing first keeps a repeated InitConfig from appending a second copy of every
            // row.
            residuals.Clear();
            // Invariant culture keeps a dot as the decimal separator whatever the device locale
            // is.
            rms.DistanceText = residualRmsParam.residualRms.RMS.ToString(CultureInfo.InvariantCulture);

            // With no residuals the list stays empty, but the adapter below is still created and
            // attached, so the list shows no rows.
            if (residualRmsParam.residualRms.Reziduals!=null)
            {
                for (int i = 0; i < residualRmsParam.residualRms.Reziduals.Count; i++)
                {
                    List<string> item = new List<string>();
                    // Labels are numbered from 1: index 0 becomes the point text followed by "1",
                    // index 4 by "5".
                    item.Add(Resources.GetString(Resource.String.text_point)+(i+1).ToString(CultureInfo.InvariantCulture));
                    item.Add(residualRmsParam.residualRms.Reziduals[i].ToString(CultureInfo.InvariantCulture));
                    residuals.Add(item);
                }
            }
            
            residualAdapter = new ListViewExAdapter(this, Resource.Layout.item_listview_common, residuals, false);
            residual.Adapter = residualAdapter;
        }
        protected override void InitViews()
        {

        }

        protected override void DestroyEvents()
        {

        }
        protected override void DestroyObjects()
        {
            
        }
    }
}
