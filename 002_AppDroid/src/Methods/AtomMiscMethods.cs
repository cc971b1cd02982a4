/*
 * Static Android helpers for a surveying app, built over the shared PlateauService services. Most
 * methods read or change global state held by those services: the position source, the spatial
 * reference used for positioning, the coordinate systems and geodata files, the saved job, and the
 * receiver's logging state. Long operations such as geodata downloads and file copies run as
 * tasks. Their continuations are scheduled back onto the caller's synchronization context, so
 * dialogs and callbacks are touched only there. Many methods catch every exception, log it by
 * name, and return a neutral value (false, null or an empty string) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Fragments;
using App.Droid.Utils;
using App.Services;
using App.Services.ImportExport;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Methods
{
    /// <summary>
    /// 其他 - 方法
    /// </summary>
    public static class AtomMiscMethods
    {
        /// <summary>
        /// 切换定位来源
        /// </summary>
        public static void SwitchPositionSource()
        {
            // The instrument becomes the source only when its service reports ready, and otherwise
            // the handheld is used. Nothing else is checked, so calling this again after a connect
            // or disconnect re-evaluates the choice from scratch.
            if (PlateauService.instrumentService.IsReady)
            {
                PlateauService.positionService.UseInstrumentAsPositionSource();
            }
            else
            {
                PlateauService.positionService.UseHandheldAsPositionSource();
            }
        }

        /// <summary>
        /// 刷新文件夹
        /// </summary>
        /// <param name="context"></param>
        /// <param name="fileAbsPaths"></param>
        public static void FourceFileVisble(this Context context, string[] fileAbsPaths)
        {
            try
            {
                // Asks the Android media scanner to index the given paths so that they show up for
                // file browsers and USB transfer. Null MIME types and a null callback mean no
                // completion notice comes back to the caller.
                MediaScannerConnection.ScanFile(context, fileAbsPaths, null, null);
            }
            catch (Exception ex)
            {
                // Scan failures are only logged, so callers never see an exception from this
                // helper.
                Logger("FourceFileAndFolderVisble").Error(ex.ToString());
            }
        }

        /// <summary>
        /// Single-path overload; it wraps the path in a one-element array and defers to the array
        /// version.
        /// </summary>
        public static void FourceFileVisble(this Context context, string fileAbsPath)
        {
            FourceFileVisble(context, new[] { fileAbsPath });
        }

        /// <summary>
        /// 按顺序依次下载Geo文件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="files"></param>
        /// <param name="success">下载成功后的回调</param>
        /// <param name="failed">下载失败后的回调</param>
        /// <param name="showDialog">是否显示下载进度框</param>
        /// <param name="progressChanged">下载过程中的进度回调</param>
        /// <returns></returns>
        public static void DownloadGeoFiles(this Context context, IReadOnlyList<string> files,
                                            Action success = null, Action failed = null, bool showDialog = true, Action<DownloadProgress> progressChanged = null)
        {
            // Nothing is downloaded until the user accepts this prompt. The last argument is wired
            // to failed, so declining the prompt also reports failure to the caller.
            BasePopupMethods.AlertConfirm(
                context,
                Resource.String.DownloadGeoTitle, Resource.String.DownloadGeoSureTo,
                () =>
                {
                    // The network check runs before any token, dialog or task is created. If it
                    // fails, the user is alerted, failed is invoked and the confirm handler
                    // returns false.
                    if (!AtomValidateMethods.IsNetworkConnected(context))
                    {
                        BasePopupMethods.AlertOK(context, Resource.String.ValidateError_PleaseCheckNetworkState);
                        failed?.Invoke();
                        return false;
                    }

                    // A single token source is shared by every download in the chain. Cancelling
                    // it therefore stops whichever file is in flight. Without a dialog there is no
                    // cancel button, so nothing here ever cancels it.
                    var ct = new CancellationTokenSource();
                    ProgressDialogView progress = null;
                    if (showDialog)
                    {
                        progress = new ProgressDialogView(
                            context, Resource.String.DownloadGeoTitle, true);
                        // The cancel button opens a second confirm. Accepting it dismisses the
                        // progress dialog, calls failed, and then cancels the token. Because the
                        // dialog is dismissed first, the continuation's failure branch later sees
                        // it hidden and does not call failed again.
                        progress.SetButton(context.GetString(Resource.String.PopupTips_Cancel),
                                           (s, e) =>
                                           {
                                               BasePopupMethods.AlertConfirm(
                                                   context,
                                                   Resource.String.PopupTips_Cancel, Resource.String.DownloadGeoCancelSureTo,
                                                   () =>
                                                   {
                                                       if (progress != null)
                                                       {
                                                           if (progress.IsShowing) progress.Dismiss();
                                                           failed?.Invoke();
                                                           ct.Cancel();
                                                       }
                                                       return true;
                                                   },
                                                   null, 0,
                                                   (ss, ee) =>
                                                   {
                                                       // If the user backs out of cancelling and the
                                                       // progress dialog is no longer visible, it is shown
                                                       // again so that the download stays observable.
                                                       if (progress != null && !progress.IsShowing)
                                                           progress.Show();
                                                   });
                                           });
                    }

                    // One reporter serves every file in the list, so the percentage restarts for
                    // each file. Its handler runs on the context where it was created. A
                    // PercentComplete of 0.5 formats with "p" as a culture-dependent percent such
                    // as "50.00 %".
                    var progessReporter = new Progress<DownloadProgress>();
                    progessReporter.ProgressChanged +=
                        (s, e) =>
                        {
                            if (progress != null && progress.IsShowing)
                                progress.SetMessage(e.PercentComplete.ToString("p") + "    " +
                                                    e.BytesReceived.ShowSize() + " / " + e.TotalBytes.ShowSize());
                            // The caller's progress callback fires whether or not a dialog exists.
                            progressChanged?.Invoke(e);
                        };

                    // i is the index of the file currently downloading. Only the continuation
                    // advances it, and each next download starts from inside that continuation, so
                    // at most one file is ever in flight.
                    var i = 0;
                    // The delegate is declared as null first so that the lambda assigned to it can
                    // refer to itself when it chains the next download.
                    Action<Task<ReturnCode>> action = null;
                    action =
                        x =>
                        {
                            // On success the local copy is made visible, then the next file starts
                            // or the whole run finishes. With files ["a","b"]: a succeeds and i
                            // becomes 1, so b starts; b succeeds and i becomes 2, which is at
                            // least Count, so the dialog closes, a toast appears and success
                            // fires.
                            if (x.Result.IsSuccess())
                            {
                                //1.打开文件夹所在的目录
                                var path = Path.Combine(
                                    Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,
                                    context.PackageName, "Geodata", files[i]);
                                // The scanned path is built from external storage, the package
                                // name, a "Geodata" folder and the file name just finished.
                                FourceFileVisble(context, new[] { path });

                                //2.判断是否全部文件已经下载,不是则继续下载
                                if (++i >= files.Count)
                                {
                                    //全部文件都已下载
                                    if (progress != null && progress.IsShowing) progress.Dismiss();
                                    // The completion toast is shown even when no progress dialog
                                    // was used.
                                    BasePopupMethods.ToastShow(
                                        context, Resource.String.DownloadGeoComplete);
                                    // success fires once, and only after the last file has
                                    // completed.
                                    success?.Invoke();
                                }
                                else 
                                {
                                    //继续下载下一个文件
                                    PlateauService.coordSysService.DownloadGeodataAsync(
                                        files[i], progessReporter, ct.Token)
                                                 .ContinueWith(
                                                     action,
                                                 TaskScheduler.FromCurrentSynchronizationContext());
                                }
                            }
                            else if (progress == null || progress.IsShowing)
                            {
                                // Failure handling is skipped only when the dialog was already
                                // dismissed by cancelling, so the failed callback is not invoked
                                // twice from this branch.
                                if (progress != null) progress.Dismiss();
                                // A user cancellation shows no error alert. Any other failed
                                // result names the file at index i in the message, by replacing
                                // the placeholder in the string resource.
                                if (x.Result != ReturnCode.UserCanceled)
                                    BasePopupMethods.AlertOK(
                                        context,
                                        context.GetString(Resource.String.DownloadGeoFail)
                                               .Replace(ConstValue.StringReplaceX, files[i]));
                                // When showDialog is false, progress is null, so this branch runs
                                // on every failure and failed is always reported.
                                failed?.Invoke();
                            }
                        };

                    //第一个文件在这里启动
                    PlateauService.coordSysService.DownloadGeodataAsync(
                        files[i], progessReporter, ct.Token)
                                 .ContinueWith(
                                     action,
                                     TaskScheduler.FromCurrentSynchronizationContext());

                    //弹出下载进度条
                    if (progress != null)
                        progress.SetMessage(
                            context.GetString(Resource.String.DownloadGeoTitle) + " : " + files[i]);
                    // The dialog's first message names the first file. Progress updates then
                    // overwrite it, and later file names are never written to the dialog.
                    if (progress != null) progress.Show();

                    // Returning true reports that the download chain has started; the first
                    // continuation is already scheduled at this point.
                    return true;
                }, null,
                0, (s, e) =>
                   {
                       // The dismiss or decline path of the first prompt reports failure, so every
                       // path out of this method calls either success or failed, except a prompt
                       // that is simply left open.
                       failed?.Invoke();
                   });
        }

        /// <summary>
        /// add geo file
        /// </summary>
        public static void LoadGeoFiles(this Context context, Action<string> callback)
        {
            // Every step, including inflating the layout and opening the dialog, sits inside this
            // try, so any setup error is logged and the dialog never appears.
            try
            {
                // The directory is read once, when the dialog opens. Select is lazy, but it
                // projects over an array that GetFileSystemInfos has already filled, so files
                // added later are not seen by the duplicate check. Folder names are included as
                // well as file names.
                var existGeoFiles =
                    new DirectoryInfo(PlateauService.coordSysService.GeodataDirPath)
                        .GetFileSystemInfos()
                        .Select(x => x.Name);

                //布局
                var layout = (LinearLayout)((LayoutInflater)context
                                            .GetSystemService(Context.LayoutInflaterService))
                                          .Inflate(Resource.Layout.CustomView_SelectGeoFileV, null);
                // A file picker view and a name box inside the inflated layout; the user may edit
                // the name after choosing a file.
                var lvFile =
                    layout.FindViewById<FileManagerView>(Resource.Id.lvFile);
                var etFileName =
                    layout.FindViewById<EditText>(Resource.Id.etFileName);
                // Holds the file picked in the list view; it is null until the user makes a
                // choice.
                FileSystemInfo selectedFileInfo = null;
                // Picking a file copies its name into the edit box, and clearing the selection
                // empties the box. The copy target uses the edit box text, not the source file's
                // name.
                lvFile.OnSelectPath +=
                    x =>
                    {
                        selectedFileInfo = x;
                        if (x != null)
                        {
                            etFileName.Text = x.Name;
                        }
                        else
                        {
                            etFileName.Text = string.Empty;
                        }
                    };
                // The OK handler returns false when validation fails and true once the copy has
                // been started. A failure thrown inside the handler is logged and returns false.
                BasePopupMethods.AlertCustomView(context, Resource.String.AlertTitle_ValidateInput, layout,
                                                 () =>
                                                 {
                                                     try
                                                     {
                                                         //为空验证
                                                         if (selectedFileInfo == null || string.IsNullOrWhiteSpace(etFileName.Text))
                                                         {
                                                             // Both a source file and a non-blank target name are
                                                             // required.
                                                             BasePopupMethods.AlertOK(context, Resource.String.ValidateError_EmptyFillIn);
                                                             return false;
                                                         }
                                                         //名称重复验证
                                                         if (existGeoFiles.Contains(etFileName.Text))
                                                         {
                                                             // The duplicate test is an exact, case-sensitive
                                                             // match against the names read when the dialog
                                                             // opened.
                                                             BasePopupMethods.AlertOK(context,
                                                                                      Resource.String.AlertMessage_FileAlreadyExist);
                                                             return false;
                                                         }
                                                         var progress = new ProgressDialogView(context, Resource.String.Global_ProcessingCopy, true);
                                                         // The copy runs on a background task. File.Copy
                                                         // without an overwrite flag throws if the target
                                                         // already exists, and that ends the task as faulted.
                                                         Task.Factory.StartNew(
                                                             () =>
                                                             {
                                                                 //添加文件
                                                                 File.Copy(selectedFileInfo.FullName, Path.Combine(PlateauService.coordSysService.GeodataDirPath, etFileName.Text));
                                                             })
                                                             .ContinueWith(
                                                                 t =>
                                                                 {
                                                                     // The continuation runs on the captured context, so
                                                                     // it closes the dialog from there.
                                                                     if (progress.IsShowing)
                                                                         progress.Dismiss();

                                                                     // Only a copy that ran to completion counts as
                                                                     // success; a faulted or cancelled task goes to the
                                                                     // failure alert.
                                                                     if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion)
                                                                     {
                                                                         //提示
                                                                         BasePopupMethods.ToastShow(context, Resource.String.GeoSelectFile_AddGeoFileComplete);
                                                                         FourceFileVisble(context, new[] { Path.Combine(PlateauService.coordSysService.GeodataDirPath, etFileName.Text) });
                                                                         // The callback receives the name without its
                                                                         // extension, so "site.gsb" becomes "site".
                                                                         callback?.Invoke(Path.GetFileNameWithoutExtension(etFileName.Text));
                                                                     }
                                                                     else
                                                                     {
                                                                         BasePopupMethods.AlertOK(context, Resource.String.GeoSelectFile_AddGeoFileFailed);
                                                                     }
                                                                 }, TaskScheduler.FromCurrentSynchronizationContext());
                                                         // Show is called after the copy is scheduled. The
                                                         // dismissal in the continuation checks IsShowing, so
                                                         // it only closes a dialog that is actually visible.
                                                         progress.Show();
                                                         return true;
                                                     }
                                                     catch (Exception ex)
                                                     {
                                                         Logger("LoadGeoFiles").Error(ex.ToString());
                                                         return false;
                                                     }
                                                 },
                                                 null, 0, null, true);
            }
            catch (Exception ex)
            {
                Logger("LoadGeoFiles").Error(ex.ToString());
            }
        }

        /// <summary>
        /// 获取自定义导入导出数据模板
        /// </summary>
        /// <param name="delimiter"></param>
        /// <param name="isImport">true为导入、false为导出</param>
        /// <param name="isOptical">true为光学、false为GPS</param>
        public static List<ItemParser> GetImportExportCustomTemplate(ref string delimiter, bool isImport, bool isOptical)
        {
            // The template's columns are mapped to parsers in their saved order, so the order of
            // the result list matches the order of the file's columns. A column name that matches
            // none of the branches is skipped silently. The delimiter goes back to the caller
            // through ref.
            var result = new List<ItemParser>();

            //自定义模板
            var tpl = PlateauService.importExportService.GetCustomizeTemplate(isImport, isOptical);

            delimiter = tpl.Delimiter;
            // A single ParameterPack is shared by every parser that the factory adds.
            var parameterPack = new ParameterPack();
            foreach (var item in tpl.ImportExportColNameList)
            {
                //一般列
                if (item == ImportExportColName.Name)
                {
                    // Each factory call appends its parser to result. The coordinate, date-time
                    // and optical columns are passed true, while the name, code and GNSS columns
                    // take no flag.
                    ItemParserFactory.Instance.AddName(parameterPack, result);
                }
                else if (item == ImportExportColName.Code)
                {
                    ItemParserFactory.Instance.AddCode(parameterPack, result);
                }
                else if (item == ImportExportColName.North)
                {
                    ItemParserFactory.Instance.AddNorth(parameterPack, result, true);
                }
                else if (item == ImportExportColName.East)
                {
                    ItemParserFactory.Instance.AddEast(parameterPack, result, true);
                }
                else if (item == ImportExportColName.Elevation)
                {
                    ItemParserFactory.Instance.AddElevation(parameterPack, result, true);
                }
                else if (item == ImportExportColName.Latitude)
                {
                    ItemParserFactory.Instance.AddLatitude(parameterPack, result, true);
                }
                else if (item == ImportExportColName.Longitude)
                {
                    ItemParserFactory.Instance.AddLongitude(parameterPack, result, true);
                }
                else if (item == ImportExportColName.Height)
                {
                    ItemParserFactory.Instance.AddHeight(parameterPack, result, true);
                }
                else if (item == ImportExportColName.DateTime)
                {
                    ItemParserFactory.Instance.AddDateTime(parameterPack, result, true);
                }

                //GNSS列
                else if (item == ImportExportColNameGnss.H_Precision)
                {
                    ItemParserFactory.Instance.AddHPrecision(parameterPack, result);
                }
                else if (item == ImportExportColNameGnss.V_Precision)
                {
                    ItemParserFactory.Instance.AddVPrecision(parameterPack, result);
                }
                else if (item == ImportExportColNameGnss.PDOP)
                {
                    ItemParserFactory.Instance.AddPDOP(parameterPack, result);
                }
                else if (item == ImportExportColNameGnss.Solution)
                {
                    ItemParserFactory.Instance.AddSolution(parameterPack, result);
                }
                else if (item == ImportExportColNameGnss.Photo)
                {
                    ItemParserFactory.Instance.AddPhoto(parameterPack, result);
                }

                //光学列
                else if (item == ImportExportColNameOptical.HA)
                {
                    ItemParserFactory.Instance.AddHA(parameterPack, result, true);
                }
                else if (item == ImportExportColNameOptical.VA)
                {
                    ItemParserFactory.Instance.AddVA(parameterPack, result, true);
                }
                else if (item == ImportExportColNameOptical.SD)
                {
                    ItemParserFactory.Instance.AddSD(parameterPack, result, true);
                }
                else if (item == ImportExportColNameOptical.InstrumentHeight)
                {
                    ItemParserFactory.Instance.AddInstrumentHeight(parameterPack, result, true);
                }
                else if (item == ImportExportColNameOptical.TargetHeight)
                {
                    ItemParserFactory.Instance.AddTargetHeight(parameterPack, result, true);
                }
                else if (item == ImportExportColNameOptical.ScaleFactor)
                {
                    ItemParserFactory.Instance.AddScaleFactor(parameterPack, result, true);
                }
            }

            return result;
        }

        /// <summary>
        /// 获得掩屏角度类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetSatelliteMaskParameterType(string type)
        {
            // Enumerates the enum's member names in declaration order and returns the first whose
            // upper-cased name contains the upper-cased input, or null if none does. A partial
            // input can therefore match the earliest of several members.
            return Enum.GetValues(typeof(SatelliteMaskParameterType)).Cast<SatelliteMaskParameterType>().Select(x => x.ToString())
                       .FirstOrDefault(x => x.ToUpperInvariant().Contains(type.ToUpperInvariant()));
        }

        /// <summary>
        /// 获取插入位置的Index
        /// </summary>
        /// <param name="count"></param>
        /// <param name="index">被选择的index</param>
        /// <param name="offset">上移为负数、下移为正数</param>
        /// <returns></returns>
        public static int GetInsertIndex(this int count, int index, int offset)
        {
            // Moving up (negative offset) gives the target slot, clamped at 0. With count 5: index
            // 1 and offset -3 give -(-3)-1 = 2 > 0, so 0; index 3 and offset -1 give 3 + (-1) = 2.
            if (offset < 0)
            {
                if (-offset - index > 0) return 0;

                return index + offset;
            }
            else
            {
                // Moving down inserts after the target, because the item has not been removed yet,
                // hence the +1. With count 5: index 2 and offset 1 give 4; index 3 and offset 1
                // reach count-1, so the result is count (5), which means append.
                if (index + offset >= count - 1) return count;

                return index + offset + 1;
            }
        }

        /// <summary>
        /// 获取删除位置的Index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="offset">上移为负数、下移为正数</param>
        /// <returns></returns>
        public static int GetRemoveIndex(this int index, int offset)
        {
            // Pairs with GetInsertIndex, and the insert must happen before the remove. On
            // [A,B,C,D,E], moving D (3) up by 1 inserts at 2, which shifts the old D to 4; that is
            // index+1. Moving B (1) down by 1 inserts at 3, so the old B is still at index 1.
            return offset < 0 ? index + 1 : index;
        }


        #region Survey

        /// <summary>
        /// 开始静态、Rtk、码差分数据采集前初始化
        /// </summary>
        /// <param name="context"></param>
        /// <param name="instrumentType">Rover Tab - HipLocation</param>
        /// <param name="antennaFragment"></param>
        /// <param name="targetFragment"></param>
        public static void InitFragmentBeforeSurvey(Context context, PositionInstrumentType instrumentType, out AntennaFragment antennaFragment, out TargetFragment targetFragment,
            Action<int> TargetFragment_OnClose, Action<int> AntennaFragment_OnClose)
        {
            try
            {
                // A remote total station gets a target fragment; every other instrument type gets
                // an antenna fragment. The unused out is set to null, so ConfirmBeforeSurvey must
                // later be called with the same instrument type.
                if (instrumentType == PositionInstrumentType.TotalStationRemote)
                {
                    targetFragment = new TargetFragment();
                    targetFragment.OnClose += TargetFragment_OnClose;
                    antennaFragment = null;
                }
                else
                {
                    antennaFragment = new AntennaFragment();
                    antennaFragment.OnClose += AntennaFragment_OnClose;
                    targetFragment = null;
                }
            }
            catch (Exception ex)
            {
                // Both outs must be assigned on every path, including after an exception, so both
                // are cleared before logging.
                antennaFragment = null;
                targetFragment = null;
                Logger(context).Error(ex.ToString());
            }
        }

        /// <summary>
        /// 开始静态、Rtk、码差分数据采集前确认
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="instrumentType">Rover Tab - HipLocation</param>
        /// <param name="antennaFragment"></param>
        /// <param name="targetFragment"></param>
        /// <param name="requestCode"></param>
        public static void ConfirmBeforeSurvey(Activity activity, PositionInstrumentType instrumentType, AntennaFragment antennaFragment, TargetFragment targetFragment, int requestCode)
        {
            try
            {
                // Uses the same instrument-type split as InitFragmentBeforeSurvey. closeId is set
                // to requestCode before showing. The IsAdded check keeps a fragment that is
                // already attached from being shown twice.
                if (instrumentType == PositionInstrumentType.TotalStationRemote)
                {
                    targetFragment.closeId = requestCode;
                    if (!targetFragment.IsAdded)
                        targetFragment.Show(activity.FragmentManager, AtomConst.TargetFragmentTag);
                }
                else
                {
                    antennaFragment.closeId = requestCode;
                    if (!antennaFragment.IsAdded)
                        antennaFragment.Show(activity.FragmentManager, AtomConst.AntennaFragmentTag);
                }
            }
            catch (Exception ex)
            {
                // A null fragment, for example one whose instrument type differs from the one used
                // at init, ends here and is only logged.
                Logger(activity).Error(ex.ToString());
            }
        }

        /// <summary>
        /// 刷新接头信息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="jobPoco"></param>
        /// <param name="rtdFileName"></param>
        /// <returns></returns>
        public static bool BroadcastRtcmUpdate(Context context, JobPoco jobPoco, string rtdFileName)
        {
            try
            {
                // Returns false without changes when there is no job or no broadcast RTCM info.
                if (jobPoco != null && jobPoco.BroadcastRtcmInfo != null)
                {
                    //------------------------------------------------

                    var baseCrs = PlateauService.coordSysService.GetCoordSys(
                                                    jobPoco.CoordSys.SystemNameBroadcastRtcm, jobPoco.CoordSys.ZoneNameBroadcastRtcm);
                    // The base CRS comes from the job's broadcast system and zone; if it cannot be
                    // found, nothing is created or saved.
                    if (baseCrs == null)
                        return false;

                    //------------------------------------------------

                    //Baseラベルと同じ空間情報
                    var datum = new Datum(string.Empty, baseCrs.Datum.Ellipsoid, rtdFileName);
                    // When the broadcast system is the customized one, the geoid, shift grid and
                    // both adjustments are copied from the base CRS. Otherwise the geoid and shift
                    // grid come from the job's broadcast info and both adjustments are set to
                    // none.
                    var geoid = jobPoco.CoordSys.SystemNameBroadcastRtcm == PlateauService.coordSysService.CustomizedSystem
                        ? baseCrs.Geoid : jobPoco.BroadcastRtcmInfo.Geoid;
                    var shiftGrid = jobPoco.CoordSys.SystemNameBroadcastRtcm == PlateauService.coordSysService.CustomizedSystem
                        ? baseCrs.ShiftGrid : jobPoco.BroadcastRtcmInfo.ShiftGrid;
                    var horizAdj = jobPoco.CoordSys.SystemNameBroadcastRtcm == PlateauService.coordSysService.CustomizedSystem
                        ? baseCrs.HorizAdjustment
                        : HorizontalAdjustment.None;
                    var vertAdj = jobPoco.CoordSys.SystemNameBroadcastRtcm == PlateauService.coordSysService.CustomizedSystem
                        ? baseCrs.VertAdjustment
                        : VerticalAdjustment.None;

                    //------------------------------------------------

                    //Base接続用グリッド情報の名前
                    var zoneName = "Broadcast RTCM_" + jobPoco.Name;

                    //------------------------------------------------

                    //名前の CRS (なければ新規、あれば更新)
                    var crs = PlateauService.coordSysService.GetCoordSys(
                                PlateauService.coordSysService.CustomizedSystem, zoneName);
                    // One CRS per job lives under the customized system with a name built from the
                    // job. For a job named "Site1" the zone is "Broadcast RTCM_Site1". It is
                    // created the first time and updated on later calls.
                    if (crs == null)
                    {
                        crs = PlateauService.coordSysService.CreateCoordSys(
                            zoneName, datum, geoid, shiftGrid, baseCrs.Projection, horizAdj, vertAdj);
                    }
                    else
                    {
                        crs = PlateauService.coordSysService.UpdateCoordSys(
                            zoneName, datum, geoid, shiftGrid, baseCrs.Projection, horizAdj, vertAdj);
                    }
                    // A failed create or update returns false before the job is touched.
                    if (crs == null)
                        return false;

                    //------------------------------------------------

                    jobPoco.BroadcastRtcmInfo.RtdFileName = rtdFileName;

                    //(重要) 再設定の時、指定の座標情報に設定しないと も SetSpatialReferenceWhenLoadJob のときも古情報
                    jobPoco.CoordSys.SystemName = PlateauService.coordSysService.CustomizedSystem;
                    // Pointing the job at the new zone means later loads resolve this CRS.
                    // UpdateTime records when that CRS was last updated.
                    jobPoco.CoordSys.ZoneName = zoneName;
                    jobPoco.CoordSys.UpdateTime = crs.UpdatedUtc;

                    //------------------------------------------------

                    PlateauService.jobService.Save(jobPoco);

                    //更新合ったら、子Tableのデータのｓridも勝手に更新する
                    AtomDataMethods.UpdateDataSetSrid(jobPoco);

                    //------------------------------------------------

                    var path = Path.Combine(
                        PlateauService.coordSysService.GeodataDirPath, rtdFileName);
                    // The scanned file is the one under the coordinate service's geodata directory
                    // that carries the given name.
                    FourceFileVisble(context, new[] { path });

                    //------------------------------------------------

                    return true;
                }
                // Reached only when the job or its broadcast info was missing.
                return false;
            }
            catch (Exception ex)
            {
                Logger("BroadcastRtcmUpdate").Error(ex.ToString());
                // Any exception, including one raised after the job was saved, is reported as
                // false.
                return false;
            }
        }

        /// <summary>
        /// Returns the job's CRS when its coordinate system exists, and also pushes that CRS into
        /// the position service. Otherwise it returns the default CRS while the position service is
        /// given null. isGridCoor tells the caller which case applied.
        /// </summary>
        public static ICrs GetCrs(this JobPoco jobPoco, ref bool isGridCoor, 
                                  bool isStakeout = false, StakeoutNavigation stakeoutNavigation = null, StakeoutNavigationOptical stakeoutNavigationOptical = null)
        {
            try
            {
                ICrs crs = null;
                // isGridCoor is written before anything else, so it already holds its value if a
                // later step throws and null is returned.
                isGridCoor = AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys);

                if (isGridCoor)
                {
                    crs = PlateauService.coordSysService.GetCoordSys(jobPoco.CoordSys.SystemName, jobPoco.CoordSys.ZoneName);
                    PlateauService.positionService.SetSpatialReference(crs, isGridCoor);

                    if (isStakeout)
                    {
                        //ShowStakeoutNav-HorizAdjustment
                        if (crs.HorizAdjustment != HorizontalAdjustment.None)
                        {
                            if (stakeoutNavigation != null)
                            {
                                // During stakeout, a horizontal adjustment's rotation is converted
                                // to degrees and handed to whichever navigation objects were
                                // supplied.
                                stakeoutNavigation.RotateAngle = crs.HorizAdjustment.Rotation.Value.ToDegree();
                            }
                            if (stakeoutNavigationOptical != null)
                            {
                                stakeoutNavigationOptical.RotateAngle = crs.HorizAdjustment.Rotation.Value.ToDegree();
                            }
                        }
                    }
                }
                else
                {
                    // The caller gets a usable default CRS, but the position service is left
                    // without a spatial reference and is told the coordinates are not grid ones.
                    crs = PlateauService.coordSysService.DefaultCrs;
                    PlateauService.positionService.SetSpatialReference(null, false);
                }

                return crs;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and give null.
                Logger("InitCrs").Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 打开Job后初始化坐标系
        /// </summary>
        /// <returns></returns>
        public static void SetSpatialReferenceWhenLoadJob(JobPoco jobPoco)
        {
            // Unlike GetCrs, this also accepts a coordinate system with no datum and no
            // projection, and passes true for both kinds of accepted system.
            if (AtomValidateMethods.IsCoordSysExist(jobPoco.CoordSys) || AtomValidateMethods.IsNoDatumNoProjection(jobPoco.CoordSys))
            {
                PlateauService.positionService.SetSpatialReference(
                    PlateauService.coordSysService.GetCoordSys(jobPoco.CoordSys.SystemName, jobPoco.CoordSys.ZoneName), true);
            }
            else
            {
                // Any other coordinate system clears the spatial reference.
                PlateauService.positionService.SetSpatialReference(null, false);
            }
        }

        /// <summary>
        /// 降序
        /// </summary>
        /// <returns></returns>
        public static bool IsDataOrderDesending()
        {
            // The settings are opened anew on each call; a missing Miscellaneous section reads as
            // false.
            var systemSetting = PlateauService.systemSettingService.Open();
            return systemSetting.Miscellaneous != null ? systemSetting.Miscellaneous.DataOrderDesending : false;
        }

        /// <summary>
        /// 判断是否使用Mms相机
        /// </summary>
        /// <returns></returns>
        public static bool UserCamera()
        {
            // Same pattern as IsDataOrderDesending: the settings are opened anew and a missing
            // Miscellaneous section gives false.
            var systemSetting = PlateauService.systemSettingService.Open();
            return systemSetting.Miscellaneous != null ? systemSetting.Miscellaneous.UseCamera : false;
        }

        /// <summary>
        /// 获取机型型号，如果为MB2，截掉Build.Display中的子型号
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string GetInstrumentModel(string model)
        {
            try
            {
                // Only the MB2 model is rewritten; every other model is returned unchanged.
                if (model == AppBaseConst.MB2)
                {
                    if (Build.Display != null)
                    {
                        if (Build.Display.Contains("."))
                        {
                            // Keeps the text before the first dot, so "X1.2.3" becomes "X1".
                            return Build.Display.Substring(0, Build.Display.IndexOf("."));
                        }
                        else
                        {
                            return Build.Display;
                        }
                    }
                    else
                    {
                        // A null Build.Display gives an empty string, not the model name.
                        return string.Empty;
                    }
                }
                else
                {
                    return model;
                }
            }
            catch (Exception ex)
            {
                Logger("GetInstrumentModel").Error(ex.ToString());
                // Exceptions are logged and give an empty string.
                return string.Empty;
            }
        }

        #endregion

        #region Stakeout

        /// <summary>
        /// 返回true表示找到符合的
        /// </summary>
        /// <returns></returns>
        public static bool Calibrate(string path)
        {
            try
            {
                XElement root;
                // DTD processing is ignored and no XmlResolver is set, so loading the file does
                // not fetch external resources.
                using (var reader = XmlReader.Create(path, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    root = XElement.Load(reader);
                }
                if (root == null)
                    return false;

                bool result = false;
                foreach (var ele in root.Elements("calibration"))
                {
                    // "active" is compared without regard to case. A missing child element or a
                    // number that will not parse throws, which the outer catch turns into false.
                    if (ele.Element("active").Value.ToUpperInvariant() == "true".ToUpperInvariant())
                    {
                        var cameraViewParam = new CameraViewParameter();
                        cameraViewParam.Ax = float.Parse(ele.Element("ax").Value);
                        cameraViewParam.Ay = float.Parse(ele.Element("ay").Value);
                        cameraViewParam.Bx = float.Parse(ele.Element("bx").Value);
                        cameraViewParam.By = float.Parse(ele.Element("by").Value);
                        // The four parsed values are applied to the camera view through the util
                        // service before the method returns.
                        PlateauService.utilService.SetCameraViewParameters(cameraViewParam);
                        result = true;
                        // Only the first active calibration is applied; later entries are ignored.
                        break;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Logger("Calibrate").Error(ex.ToString());
                // Any read or parse error is logged and reported as no match.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// キャリブレーション時、Data Loggingが動いていた場合は自動的に停止させる
        /// </summary>
        public static void StopDataLogging()
        {
            // Nothing happens unless the receiver is logging.
            if (PlateauService.receiverService.LoggingState.IsLogging)
            {
                // Static and stop-and-go surveys each have their own stop call; any other survey
                // type gets no stop call.
                if (PlateauService.receiverService.LoggingState.SurveyType == AtomConst.StaticSurvey)
                {
                    PlateauService.receiverService.StopStaticSurvey();
                }
                else if (PlateauService.receiverService.LoggingState.SurveyType == AtomConst.StopAndGoSurvey)
                {
                    PlateauService.receiverService.StopStopAndGoSurvey();
                }
                // The logging flag is cleared for every survey type, including those for which no
                // stop call was made.
                PlateauService.receiverService.LoggingState.IsLogging = false;
            }
        }
    }
}
