/*
 * Writes an INI-like text report of the receiver's stored static and stop-and-go session settings
 * to a named file in the export folder. The base class supplies the file list, the folder picker,
 * the start button and the progress dialog; this class adds a file name and a distance unit.
 * Start_Click checks the name, builds the whole text synchronously with GetReport and hands it to
 * ExportStringAsync. A continuation then reports the outcome and relists the folder. Each session
 * writes a bracketed header followed by its key=value lines, and a session with no stored settings
 * is left out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;

namespace App.Droid.Activities
{
    /// <summary>
    /// Writes the static report (.jsg): the settings the receiver stored for the last static and
    /// stop-and-go sessions (point, code, start, interval, duration, antenna height in the chosen
    /// unit, measuring method, occupation time), one "key=value" line each, through
    /// IImportExportService.ExportStringAsync.
    /// </summary>
    [Activity(Label = "ExportStaticReportActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = UIHelperCreator.connguration)]
    public class ExportStaticReportActivity : ImportExportFileBaseActivity
    {
        private EditText fileName;
        private Spinner unitDistance;
        private ArrayAdapter<string> unitDistanceAdapter;

        /// <summary>
        /// Backs the unit spinner through unitDistanceAdapter. The items are the localized unit
        /// names in the order meter, feet, US feet.
        /// </summary>
        public List<string> DistanceItems { get; set; } = new List<string>();

        protected override ImportExport FileListType => ImportExport.Export;
        /// <summary>
        /// Serves as the file pattern for listing. Start_Click strips its first character to form
        /// the extension, so "*.jsg" gives ".jsg".
        /// </summary>
        protected override string Ext => "*.jsg";
        protected override int TitleId => Resource.String.exportJsg;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.export_static_report_activity);
        }

        protected override void FindViews()
        {
            fileName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.export_static_report_file_name_value);
            unitDistance = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.export_static_report_unit_distance);
            // The adapter wraps DistanceItems itself, which is why InitFields changes the list
            // only through the CollectionView helpers.
            unitDistanceAdapter = new ArrayAdapter<string>(this, Resource.Layout.SpinnerAdapter, DistanceItems);
            unitDistanceAdapter.SetDropDownViewResource(Resource.Layout.SpinnerDropdownAdapter);
            unitDistance.Adapter = unitDistanceAdapter;
            FindFileViews(Resource.Id.export_static_report_start_export, Resource.Id.export_static_report_export_expand, Resource.Id.export_static_report_file_list);
        }

        protected override void InitFields()
        {
            // The base call creates the progress dialog that Start_Click shows.
            base.InitFields();
            DistanceItems.CollectionViewClear(unitDistanceAdapter);
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_meter));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_feet));
            DistanceItems.CollectionViewAdd(unitDistanceAdapter, Resources.GetString(Resource.String.unit_us_feet));
        }

        protected override void InitConfig()
        {
            base.InitConfig();
            try
            {
                var systemSettingPoco = PlateauService.systemSettingService.Open();
                // Without stored units the first item, meter, is selected; otherwise the stored
                // length unit is matched by its localized name. This needs InitFields to have
                // filled DistanceItems first, or the indexing throws and the error is only logged.
                unitDistance.SetSpinnerSelection(DistanceItems.GetConstIndex(systemSettingPoco?.Unit == null ? DistanceItems[0] : AtomTypeParseMethods.GetLengthString(Resources, systemSettingPoco.Unit.Length)));
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        protected override void DestroyObjects()
        {
            base.DestroyObjects();
            unitDistanceAdapter.DisposeAdapter();
        }

        protected override void Start_Click(object sender, EventArgs e)
        {
            try
            {
                BaseMiscMethods.HideKeyboard(this, CurrentFocus);
                if (BaseValidateMethods.IsInputEmptyOrOnlySpacePopup(this, fileName.Text, Resource.String.info_cannot_empty_and_space))
                    return;
                // Typing "site1" gives the file name "site1.jsg".
                var exportFileName = fileName.Text + Ext.Substring(1);
                // The comparison ignores case, so "Site1" clashes with an existing "site1.jsg".
                if (BaseValidateMethods.IsInputExist(this, exportFileName.ToLowerInvariant(), fileList.FileItems.Select(x => x.Name.ToLowerInvariant()).ToList()))
                    return;
                var file = Path.Combine(fileList.GetPath(), exportFileName);
                // The unit is read from the spinner's position at click time, not from a stored
                // selection.
                var distanceType = AtomTypeParseMethods.GetLengthType(Resources, DistanceItems[unitDistance.SelectedItemPosition]);
                // The continuation is posted to the click's synchronization context. It therefore
                // runs on the UI thread only after this handler, including progress.Show below,
                // has finished.
                PlateauService.importExportService.ExportStringAsync(file, GetReport(distanceType)).ContinueWith(x =>
                {
                    progress.Dismiss();
                    // Checking the status first keeps a faulted or canceled task's Result from
                    // being read, which would rethrow.
                    if (x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccess())
                    {
                        BasePopupMethods.ToastShow(this, Resource.String.Exported);
                        AtomMiscMethods.FourceFileVisble(this, new string[] { file });
                    }
                    else
                        BasePopupMethods.AlertOK(this, Resource.String.ExportFailure);
                    // The folder is relisted after both success and failure.
                    fileList.ListFiles(Ext);
                }, TaskScheduler.FromCurrentSynchronizationContext());
                progress.Show();
            }
            catch (Exception ex)
            {
                // Reached when something throws before the task is started, when the dialog is
                // usually not yet shown.
                if (progress.IsShowing) progress.Dismiss();
                this.Logger().Error(ex.ToString());
                BasePopupMethods.AlertOK(this, Resource.String.ExportFailure);
            }
        }

        private string GetReport(DistanceType distanceType)
        {
            var report = new StringBuilder();
            // true selects the static session and false the stop-and-go session. A null session is
            // skipped, so the report can be empty.
            AppendSession(report, "static", PlateauService.receiverService.GetStaticSurveyReport(true), distanceType);
            AppendSession(report, "stopandgo", PlateauService.receiverService.GetStaticSurveyReport(false), distanceType);
            return report.ToString();
        }

        private static void AppendSession(StringBuilder report, string session, StaticParamPoco poco, DistanceType distanceType)
        {
            if (poco == null) return;
            report.AppendLine("[" + session + "]");
            report.AppendLine("pointName=" + poco.ptName);
            report.AppendLine("pointCode=" + poco.ptCode);
            report.AppendLine("startTime=" + poco.startTime);
            // Invariant culture always writes a point as the decimal separator, for example "1.5"
            // and never "1,5".
            report.AppendLine("interval=" + poco.interval.ToString(CultureInfo.InvariantCulture));
            report.AppendLine("duration=" + poco.duration.ToString(CultureInfo.InvariantCulture));
            // The height is stored in meters and converted to the chosen unit here, so the same
            // session gives different numbers for each unit.
            report.AppendLine("antennaHeight=" + UnitMethods.ConvertToDoubleFromMeter(distanceType, poco.antennaHeight, 4).ToString(CultureInfo.InvariantCulture));
            report.AppendLine("measureMethod=" + poco.measureMethodOriginal);
            report.AppendLine("occupationTime=" + poco.occupationTime.ToString(CultureInfo.InvariantCulture));
            report.AppendLine("logFile=" + poco.logFile);
        }
    }
}
