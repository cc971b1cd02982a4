/*
 * Wraps a GNSS instrument manager for the app's service layer. It subscribes to the instrument's
 * events and passes them on through its own events, keeping the latest satellite list, reference
 * station and logging state. It builds or reloads an RTD datum file from RTCM transformation
 * parameters and grid residuals, widening the valid area when the grid falls outside it. It also
 * stores rover, base and static-survey settings through the configuration manager, and turns a
 * rover or base setting into the arguments for starting RTK or RTX. Most instrument calls first
 * check IsReady and return a fallback when it is false. The constructor attaches the event
 * handlers and ReleaseManagedResources detaches them.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi;
using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.IoImpl.Rtd;
using Brimeto.Ems.Lsi;

namespace App.Services.Services
{
    /// <summary>
    /// Marked Shared for System.Composition, so all imports of IReceiverService get one common
    /// instance; the event caches and RTD state below are therefore shared by every consumer.
    /// </summary>
    [Shared]
    [Export(typeof(IReceiverService))]
    public class ReceiverService : ServiceBase, IReceiverService
    {
        private IGnssInstrumentManager instrumentManager;
        private IConfigureManager configManager;
        private IPositionManager positionManager;
        private ICrsManager crsManager;
        /// <summary>
        /// The RTD file most recently loaded or built by UpdateRtd. It is replaced on each
        /// successful pass even when nothing changed, and CorrectRtdHeaderInfo compares incoming
        /// data against it.
        /// </summary>
        private RtdFile currentRtdFile;

        /// <summary>
        /// Taken only by UpdateRtd, so two RTD updates never run at once. The event handlers set
        /// the datum fields and "new" flags before entering it, so those writes are not covered.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Rewritten by the log-info handler before OnLogInfoUpdate is raised, so subscribers read
        /// the updated state.
        /// </summary>
        public LoggingState LoggingState { get; set; } = new LoggingState();

        /// <summary>
        /// The composition container calls this constructor and supplies the four managers it
        /// needs. InitFields runs before InitEvent, so LastSatelliteStatus is already an empty list
        /// when the first satellite event can arrive.
        /// </summary>
        [ImportingConstructor]
        public ReceiverService(IGnssInstrumentManager instrumentManager,
            IConfigureManager configManager,
            IPositionManager positionManager,
            ICrsManager crsManager)
        {
            this.instrumentManager = instrumentManager;
            this.configManager = configManager;
            this.positionManager = positionManager;
            this.crsManager = crsManager;

            InitFields();
            InitEvent();
        }

        /// <summary>
        /// Detaches the same eight handlers that InitEvent attached, so the instrument manager no
        /// longer holds this service through its events. Any exception is logged and not rethrown,
        /// so disposal continues.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            try
            {
                if (instrumentManager != null)
                {
                    instrumentManager.OnSatellitesUpdate -= instrumentManager_OnSatellitesUpdate;
                    instrumentManager.OnReferenceStationUpdate -= instrumentManager_OnReferenceStationUpdate;
                    instrumentManager.OnDatumRtcmParametersUpdate -= InstrumentManager_OnDatumRtcmParametersUpdate;
                    instrumentManager.OnDatumRtcmGridResidualsUpdate -= InstrumentManager_OnDatumRtcmGridResidualsUpdate;
                    instrumentManager.OnLogInfoUpdate -= instrumentManager_OnLogInfoUpdate;
                    instrumentManager.OnRtxInitializationStateChanged -= InstrumentManager_OnRtxInitializationStateChanged;
                    instrumentManager.SurveyStateChanged -= InstrumentManager_SurveyStateChanged;
                    instrumentManager.OnDownloadFileProgress -= InstrumentManager_OnDownloadFileProgress;
                }
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }

        }

        private void InitFields()
        {
            LastSatelliteStatus = new List<SatelliteDetails>();
        }

        private void InitEvent()
        {
            // With no instrument manager, no handlers are attached and no instrument events reach
            // this service.
            if (instrumentManager == null)
            {
                return;
            }
            instrumentManager.OnSatellitesUpdate += instrumentManager_OnSatellitesUpdate;
            instrumentManager.OnReferenceStationUpdate += instrumentManager_OnReferenceStationUpdate;
            instrumentManager.OnDatumRtcmParametersUpdate += InstrumentManager_OnDatumRtcmParametersUpdate;
            instrumentManager.OnDatumRtcmGridResidualsUpdate += InstrumentManager_OnDatumRtcmGridResidualsUpdate;
            instrumentManager.OnLogInfoUpdate += instrumentManager_OnLogInfoUpdate;
            instrumentManager.OnRtxInitializationStateChanged += InstrumentManager_OnRtxInitializationStateChanged;
            instrumentManager.SurveyStateChanged += InstrumentManager_SurveyStateChanged;
            instrumentManager.OnDownloadFileProgress += InstrumentManager_OnDownloadFileProgress;
        }

        /// <summary>
        /// This handler and the next two only forward the instrument event with the same argument;
        /// nothing is cached.
        /// </summary>
        private void InstrumentManager_OnDownloadFileProgress(int obj)
        {
            OnDownloadFileProgress?.Invoke(obj);
        }

        private void InstrumentManager_SurveyStateChanged(GnssSurveyState obj)
        {
            OnSurveyStateChanged?.Invoke(obj);
        }

        private void InstrumentManager_OnRtxInitializationStateChanged(RtxInitializationState obj)
        {
            OnRtxQuickStartInitializationChanged?.Invoke(obj);
        }
        /// <summary>
        /// Only the exact string "Active" counts as logging. SurveyType is copied only while
        /// logging, so after logging stops it keeps the last active survey type.
        /// </summary>
        private void instrumentManager_OnLogInfoUpdate(StaticLogInfo obj)
        {
            if (obj.Logstate == "Active")
            {
                LoggingState.IsLogging = true;
                LoggingState.SurveyType = obj.SurveyType;
            }
            else
            {
                LoggingState.IsLogging = false;
            }

            OnLogInfoUpdate?.Invoke(obj);
        }

        /// <summary>
        /// Caches the station before raising the event, so a subscriber reading ReferenceStation
        /// sees the new value. StartRtkRtx clears it after a successful start.
        /// </summary>
        private void instrumentManager_OnReferenceStationUpdate(ReferenceStation obj)
        {
            ReferenceStation = obj;
            OnReferenceStationStatusChanged?.Invoke(obj);
        }

        /// <summary>
        /// 更新数据灾变图
        /// </summary>
        private DatumRtcmParameters datumRtcmParameters = null;
        /// <summary>
        /// Latest grid residuals from the instrument. UpdateRtd needs them only when bit 0 of
        /// InvolvedTransformationMessages is set.
        /// </summary>
        private DatumRtcmGridResiduals datumRtcmGridResiduals = null;
        /// <summary>
        /// Set when a new message of each kind arrives and cleared at the start of each UpdateRtd
        /// pass, so one pair of messages triggers one update.
        /// </summary>
        private bool isDatumRtcmParametersNew = false;
        private bool isDatumRtcmGridResidualsNew = false;
        /// <summary>
        /// Any angle below this limit is treated as missing by SubtractAngles, which then returns
        /// MISSING_VALUE. Because MISSING_VALUE is negative, a caller comparing the result with
        /// zero sees it as below zero.
        /// </summary>
        private double MISSING_LIMIT = -9.99e+27;
        private double MISSING_VALUE = -9.99e+7;

        /// <summary>
        /// 数据灾变参数更新时响应，判断是否需要更新灾变文件
        /// </summary>
        /// <param name="obj"></param>
        private void InstrumentManager_OnDatumRtcmParametersUpdate(DatumRtcmParameters obj)
        {
            // Stores the parameters and marks them new, then asks IsUpdateRtd whether everything
            // needed has arrived. If not, the update waits for the grid residuals handler.
            datumRtcmParameters = obj;
            isDatumRtcmParametersNew = true;
            if (IsUpdateRtd())
            {
                UpdateRtd();
            }
        }

        private void InstrumentManager_OnDatumRtcmGridResidualsUpdate(DatumRtcmGridResiduals obj)
        {
            // Grid residuals alone never start an update (see IsUpdateRtd). If they arrive after
            // parameters that need a grid, this is the call that triggers UpdateRtd.
            datumRtcmGridResiduals = obj;
            isDatumRtcmGridResidualsNew = true;
            if (IsUpdateRtd())
            {
                UpdateRtd();
            }
        }

        /// <summary>
        /// Returns true only when new parameters are pending and either they do not need a grid or
        /// new grid residuals are pending too. Example: InvolvedTransformationMessages 0x03 has bit
        /// 0 set, so the grid flag must also be true; with 0x02, parameters alone are enough.
        /// </summary>
        private bool IsUpdateRtd()
        {
            bool bRet = false;
            if (isDatumRtcmParametersNew)
            {
                if ((datumRtcmParameters.InvolvedTransformationMessages & 0x01) == 0x01)
                {
                    if (isDatumRtcmGridResidualsNew)
                    {
                        bRet = true;
                    }
                }
                else
                {
                    bRet = true;
                }

            }

            return bRet;
        }

        /// <summary>
        /// Turns the pending parameters and grid into an RTD file under the lock. It first asks
        /// subscribers whether to force an update, then may adjust the valid area and clears the
        /// "new" flags. Next it builds a file name from the parameters and either loads an existing
        /// file and compares it, or builds a new one from the datum data. Finally it records the
        /// file as current and, if something changed or an update was forced, raises
        /// OnDatumRtcmUpdate with a callback that writes the file. Returns false on an empty name,
        /// a failed build or any exception.
        /// </summary>
        private bool UpdateRtd()
        {
            try
            {
                lock (lockObj)
                {
                    bool hacked = false;
                    // With several subscribers, a Func delegate returns only the last subscriber's
                    // result, so the last handler decides whether the update is forced.
                    if (OnDatumRtcmRecieved?.Invoke() == true)
                    {
                        hacked = true;
                    }
                    // Must run before MakeFilenameFromParams, because it can rewrite the
                    // valid-area origin and extents and set parms.hacked, and the file name and
                    // loading both use those values.
                    CorrectRtdHeaderInfo(datumRtcmParameters, datumRtcmGridResiduals);
                    /// 更新后重置
                    isDatumRtcmParametersNew = false;
                    // Cleared before any early return, so a failed pass is not retried until fresh
                    // messages arrive.
                    isDatumRtcmGridResidualsNew = false;
                    bool isRtdChanged = false;
                    int nMsgType = 0;
                    RtdFile rtdFile = new RtdFile();
                    string fileName = rtdFile.MakeFilenameFromParams(datumRtcmParameters, datumRtcmGridResiduals);
                    if (string.IsNullOrWhiteSpace(fileName))
                    {
                        this.Logger().Error("rtdFile.MakeFilenameFromParams return NullOrWhiteSpace");
                        return false;
                    }
                    // The hacked flag passed here is the one CorrectRtdHeaderInfo may have set on
                    // the parameters, not the local subscriber result.
                    if (!GetRtdFile(fileName, rtdFile, datumRtcmParameters.hacked))
                    {
                        //文件不存在
                        if (rtdFile.LoadFromDatum(datumRtcmParameters, datumRtcmGridResiduals))
                        {
                            isRtdChanged = true;
                            // nMsgType is 2 when no existing file could be loaded and one was
                            // built from datum data. It is 1 when an existing file's parameters
                            // differ. It stays 0 when only the grid changed or when nothing
                            // changed.
                            nMsgType = 2;
                        }
                        else
                        {
                            // Building from datum data failed, so currentRtdFile keeps its
                            // previous value.
                            return false;
                        }
                    }
                    ///rtd.file 已经存在
                    else
                    {
                        if (rtdFile.IsDifferentParams(datumRtcmParameters, true))
                        {
                            isRtdChanged = true;
                            nMsgType = 1;
                        }

                        // The grid is compared only when the parameters say a residual grid is
                        // involved; otherwise residual changes are ignored.
                        if ((datumRtcmParameters.InvolvedTransformationMessages & 0x01) == 0x01)
                        {
                            if (rtdFile.IsGridChanged(datumRtcmGridResiduals, true))
                            {
                                isRtdChanged = true;
                            }
                        }
                    }

                    // Set even when nothing changed, so GetCurrentRTDFile reflects the file
                    // matching the latest messages.
                    currentRtdFile = rtdFile;
                    if (isRtdChanged || hacked)
                    {
                        // The subscriber decides whether to accept and calls back with true or
                        // false. The file is written to the geodata directory only when the
                        // content really changed and the subscriber passed true, so a forced
                        // update with no change never writes.
                        OnDatumRtcmUpdate?.Invoke(nMsgType, fileName, hacked, (update) =>
                        {
                            if (isRtdChanged & update)
                            {
                                rtdFile.WriteFile(crsManager.GeodataDirPath);
                            }
                        });
                    }

                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }

        }

        /// <summary>
        /// 读取RTD文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="rtdFile"></param>
        /// <param name="hacked"></param>
        /// <returns></returns>
        private bool GetRtdFile(String fileName, RtdFile rtdFile, bool hacked)
        {
            try
            {
                string dir = null == crsManager ? "Geodata" : crsManager.GeodataDirPath;
                string file = System.IO.Path.Combine(dir, fileName);
                if (System.IO.File.Exists(file))
                {
                    if (rtdFile.LoadFile(file, hacked))
                        return true;
                }
            }
            catch (Exception e)
            {

            }

            return false;
        }

        /// <summary>
        /// 检查是否为当前rtd
        /// </summary>
        /// <param name="parms"></param>
        /// <param name="resGrid"></param>
        /// <returns></returns>
        private bool CheckForEquivelentRtdFileInUse(DatumRtcmParameters parms, DatumRtcmGridResiduals resGrid)
        {
            // True only when a current RTD file exists, matches the parameters apart from the
            // valid-area origin and extents, and holds the given residual grid.
            RtdFile holdRtd = GetCurrentRTDFile();
            if (null != holdRtd)
            {
                if (holdRtd.CompareToParamsExceptOriginAndExtents(parms) && holdRtd.ContainsResidualGrid(parms, resGrid))
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        public void TestBroadcastRtcm(int id)
        {
        }

        /// <summary>
        /// Works only when bit 0 of the field's InvolvedTransformationMessages is set. It checks
        /// whether the 3x3-cell box around the grid origin lies inside the valid area given by the
        /// parameters. If the box sticks out, it reuses the current file's area when that file is
        /// equivalent and covers the box; otherwise it widens the area to 900 grid spacings around
        /// the box and marks the parameters hacked. Returns true whenever it changed parms, and
        /// false otherwise.
        /// </summary>
        private bool CorrectRtdHeaderInfo(DatumRtcmParameters parms, DatumRtcmGridResiduals resGrid)
        {
            if ((datumRtcmParameters.InvolvedTransformationMessages & 0x01) == 0x01)
            {
                double validHighLat, validLowLat, validHighLong, validLowLong;
                double rtdHighLat, rtdLowLat, rtdHighLong, rtdLowLong;

                // Valid area is origin plus or minus half the extents. Example: latitude origin
                // 0.7 with extents 0.02 gives bounds 0.69 to 0.71.
                validHighLat = parms.ValidAreaLatOrigin + parms.ValidAreaLatExtents / 2.0;
                validLowLat = parms.ValidAreaLatOrigin - parms.ValidAreaLatExtents / 2.0;
                validHighLong = parms.ValidAreaLongOrigin + parms.ValidAreaLongExtents / 2.0;
                validLowLong = parms.ValidAreaLongOrigin - parms.ValidAreaLongExtents / 2.0;

                // The checked box is three grid spacings wide, centred on the grid origin.
                // Example: origin 0.7 with spacing 0.0001 gives rtdLowLat 0.69985 and rtdHighLat
                // 0.70015.
                rtdLowLat = resGrid.GridAreaLatOrigin - resGrid.GridAreaLatSpacing * 1.5;
                rtdHighLat = rtdLowLat + 3.0 * resGrid.GridAreaLatSpacing;
                rtdLowLong = resGrid.GridAreaLongOrigin - resGrid.GridAreaLongSpacing * 1.5;
                rtdHighLong = rtdLowLong + 3.0 * resGrid.GridAreaLongSpacing;

                // Latitudes are compared directly, while longitudes go through SubtractAngles so
                // that a box crossing the 0/2π wrap is still compared correctly. Any one bound
                // outside the valid area triggers the correction.
                if (rtdHighLat > validHighLat || rtdLowLat < validLowLat || SubtractAngles(rtdHighLong, validHighLong, false) > 0 || SubtractAngles(rtdLowLong, validLowLong, false) < 0)
                {
                    // An equivalent file may already carry a widened area from an earlier
                    // correction. Reusing its area keeps the file name and contents steady and
                    // avoids rebuilding.
                    bool rtdFileInUseIsComparableToGrid = CheckForEquivelentRtdFileInUse(parms, resGrid);
                    RtdFile holdRtd = GetCurrentRTDFile();
                    if (rtdFileInUseIsComparableToGrid)
                    {
                        // corrected RTDfile is still in use. Good. Make sure we are corrected.
                        double rtdFileHighLat_;
                        double rtdFileLowLat_;
                        double rtdFileHighLong_;
                        double rtdFileLowLong_;

                        rtdFileHighLat_ = holdRtd.header.validAreaLatOrigin + holdRtd.header.validAreaLatExtents / 2.0;
                        rtdFileLowLat_ = holdRtd.header.validAreaLatOrigin - holdRtd.header.validAreaLatExtents / 2.0;
                        rtdFileHighLong_ = holdRtd.header.validAreaLonOrigin + holdRtd.header.validAreaLonExtents / 2.0;
                        rtdFileLowLong_ = holdRtd.header.validAreaLonOrigin - holdRtd.header.validAreaLonExtents / 2.0;

                        if (rtdHighLat <= rtdFileHighLat_ && rtdLowLat >= rtdFileLowLat_
                         && SubtractAngles(rtdHighLong, rtdFileHighLong_, false) <= 0 && SubtractAngles(rtdLowLong, rtdFileLowLong_, false) >= 0)
                        {
                            // Copies the in-use file's area into the incoming parameters without
                            // setting hacked, so the later comparison in UpdateRtd sees matching
                            // parameters.
                            parms.ValidAreaLatExtents = holdRtd.header.validAreaLatExtents;
                            parms.ValidAreaLatOrigin = holdRtd.header.validAreaLatOrigin;
                            parms.ValidAreaLongExtents = holdRtd.header.validAreaLonExtents;
                            parms.ValidAreaLongOrigin = holdRtd.header.validAreaLonOrigin;
                            return true;
                        }
                    }

                    // Latitude uses rtdLowLat for both ends, so the new extents are 1800 spacings
                    // and the new origin is rtdLowLat. Example: rtdLowLat 0.69985 with spacing
                    // 0.0001 gives minLat 0.60985, maxLat 0.78985, extents 0.18 and origin
                    // 0.69985. Longitude spans from rtdLowLong minus 900 spacings to rtdHighLong
                    // plus 900, so it covers 1803 spacings centred on the grid origin.
                    double maxLat = rtdLowLat + 900 * resGrid.GridAreaLatSpacing;
                    double minLat = rtdLowLat - 900 * resGrid.GridAreaLatSpacing;
                    double maxLong = rtdHighLong + 900 * resGrid.GridAreaLongSpacing;
                    double minLong = rtdLowLong - 900 * resGrid.GridAreaLongSpacing;

                    parms.ValidAreaLatExtents = maxLat - minLat;
                    parms.ValidAreaLatOrigin = minLat + parms.ValidAreaLatExtents / 2;
                    parms.ValidAreaLongExtents = maxLong - minLong;
                    parms.ValidAreaLongOrigin = minLong + parms.ValidAreaLongExtents / 2;
                    // Marks the parameters as rewritten; UpdateRtd passes this flag on to
                    // RtdFile.LoadFile.
                    parms.hacked = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns angle1 minus angle2 after both are normalized into the same turn, so the result
        /// lies between -π and π. Example: angle1 0.1 and angle2 6.2 are more than π apart, so 2π
        /// is added to angle1, giving 6.383 - 6.2 = 0.183; angle1 is just past angle2 across the
        /// wrap. If either input is below MISSING_LIMIT it returns MISSING_VALUE without comparing.
        /// </summary>
        private double SubtractAngles(double angle1, double angle2, bool absolute)
        {
            if (angle1 < MISSING_LIMIT || angle2 < MISSING_LIMIT)
            {
                return MISSING_VALUE;
            }

            NormalizeAngles(ref angle1, ref angle2);

            if (absolute)
            {
                return Math.Abs(angle1 - angle2);
            }
            else
            {
                return angle1 - angle2;
            }
        }

        /// <summary>
        /// Reduces both angles into [0, 2π). When they are more than π apart, it adds a full turn
        /// to the smaller one so their difference is the short way round.
        /// </summary>
        private void NormalizeAngles(ref double a1, ref double a2)
        {
            a1 = mod2PI(a1);
            a2 = mod2PI(a2);

            /* taking difference between the two angles, normalize them to be no more than half a circle */
            /* apart.                                                                                    */

            if (Math.Abs(a1 - a2) > Math.PI)
            {
                if (a1 > a2)
                {
                    a2 = a2 + 2.0 * Math.PI;
                }
                else
                {
                    a1 = a1 + 2.0 * Math.PI;
                }
            }
        }

        /// <summary>
        /// The C# % operator keeps the sign of the dividend, so a negative input needs one more
        /// turn added. Example: -0.5 % 2π is -0.5, which becomes about 5.783.
        /// </summary>
        private double mod2PI(double x)
        {
            x = x % (2 * Math.PI);
            if (x < 0)
            {
                x = x + 2 * Math.PI;
            }

            return x;
        }

        /// <summary>
        /// Null until an UpdateRtd pass has loaded or built a file.
        /// </summary>
        public RtdFile GetCurrentRTDFile()
        {
            return currentRtdFile;
        }

        /// <summary>
        /// Stores both inputs, marks both as new and runs UpdateRtd directly, skipping the
        /// IsUpdateRtd check. The result of UpdateRtd is dropped.
        /// </summary>
        public void SetUpdateTestParameters(DatumRtcmParameters datumRtcmParameters, DatumRtcmGridResiduals datumRtcmGridResiduals)
        {
            this.datumRtcmParameters = datumRtcmParameters;
            this.datumRtcmGridResiduals = datumRtcmGridResiduals;
            isDatumRtcmParametersNew = true;
            isDatumRtcmGridResidualsNew = true;
            UpdateRtd();
        }

        private void instrumentManager_OnSatellitesUpdate(IReadOnlyList<SatelliteDetails> obj)
        {
            // ToList makes a new list owned by this service, so later changes to the instrument's
            // list do not alter the cached copy passed to subscribers.
            LastSatelliteStatus = obj.ToList();
            this.OnSatelliteStatusChanged?.Invoke(this.LastSatelliteStatus);
        }

        /// <summary>
        /// Reads every rover record whose key matches the rover pattern. Each record's content
        /// (Item2) is deserialized only to get its Name, and Item3 is used as the update time.
        /// Returns null when the store returns null, and an empty list when nothing matches.
        /// </summary>
        public List<NamePoco> ListRoverConfig()
        {
            var listResult = configManager.GetValuesNameLike(ConfigTags.ReceiverRoverPattern);
            if (listResult != null)
            {
                System.Collections.Generic.List<NamePoco> roverList = new System.Collections.Generic.List<NamePoco>();
                listResult.ForEach((item) =>
                {
                    var poco = item.Item2.DeserialContent<RtkRtxPoco>();
                    roverList.Add(new NamePoco() { Name = poco.Name, UpdateTime = item.Item3 });
                });
                return roverList;
            }
            return null;
        }

        public RtkRtxPoco GetRoverConfig(NamePoco poco)
        {
            // Record keys are the rover prefix followed by the setting's Name, so renaming a
            // setting changes its key.
            string name = ConfigTags.ReceiverRoverConfigHead + poco.Name;
            Tuple<string, DateTime, DateTime> value;
            // Item1 holds the serialized content and Item3 the time used as UpdateTime. A record
            // that deserializes to null is returned as null, and a missing record also gives null.
            if (configManager.TryGetValueWithTime(name, out value).IsSuccess())
            {
                var p = value.Item1.DeserialContent<RtkRtxPoco>();
                if (p != null)
                {
                    p.UpdateTime = value.Item3;
                }
                return p;
            }
            return null;
        }

        public bool AddRoverConfig(RtkRtxPoco poco)
        {
            // Stamps local time on the caller's object before serializing, so the stored content
            // and the object both carry the new time.
            poco.UpdateTime = DateTime.Now;
            string name = ConfigTags.ReceiverRoverConfigHead + poco.Name;
            string content = poco.SerialContent();
            return configManager.Add(name, content).IsSuccess();
        }

        public bool UpdateRoverConfig(RtkRtxPoco poco)
        {
            // Same key scheme and stamping as AddRoverConfig, but written with Update, so it
            // targets an existing record.
            poco.UpdateTime = DateTime.Now;
            string name = ConfigTags.ReceiverRoverConfigHead + poco.Name;
            string content = poco.SerialContent();
            return configManager.Update(name, content).IsSuccess();
        }

        public bool DeleteRoverConfig(NamePoco poco)
        {
            // Removes by key alone, so only Name on the argument matters.
            string name = ConfigTags.ReceiverRoverConfigHead + poco.Name;
            return configManager.Remove(name).IsSuccess();
        }

        /// <summary>
        /// Reads the fixed default-rover record, which SetRoverConfigDefault writes after a
        /// successful start. Returns null when the record is absent.
        /// </summary>
        public RtkRtxPoco GetRoverConfigDefault()
        {
            Tuple<string, DateTime, DateTime> value;
            if (configManager.TryGetValueWithTime(ConfigTags.ReceiverRoverConfigDefault, out value).IsSuccess())
            {
                var poco = value.Item1.DeserialContent<RtkRtxPoco>();
                poco.UpdateTime = value.Item3;
                return poco;
            }
            return null;
        }

        /// <summary>
        /// 保存最近的移动站配置
        /// </summary>
        private bool SetRoverConfigDefault(RtkRtxPoco roverConfigPoco)
        {
            if (roverConfigPoco == null)
            {
                return false;
            }
            roverConfigPoco.Name = "";
            string content;
            if (!configManager.TryGetValue(ConfigTags.ReceiverRoverConfigDefault, out content).IsSuccess())
            {
                var config = CreateRoverConfigDefault();
                if (config == null)
                {
                    return false;
                }
            }
            var updateContent = roverConfigPoco.SerialContent();
            return configManager.Update(ConfigTags.ReceiverRoverConfigDefault, updateContent).IsSuccess();
        }

        /// <summary>
        /// 首次保存移动站配置时创建默认配置到本地，需要保存到本地的原因是：如果默认配置没有在需要保存的时候创建，则会保存失败。
        /// </summary>
        private RtkRtxPoco CreateRoverConfigDefault()
        {
            RtkRtxPoco poco = new RtkRtxPoco();
            string content = poco.SerialContent();
            if (configManager.Add(ConfigTags.ReceiverRoverConfigDefault, content).IsSuccess())
            {
                return poco;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Base-station counterpart of ListRoverConfig, using the base key pattern; same null and
        /// empty results.
        /// </summary>
        public List<NamePoco> ListBaseConfig()
        {
            var listResult = configManager.GetValuesNameLike(ConfigTags.ReceiverBasePattern);
            if (listResult != null)
            {
                System.Collections.Generic.List<NamePoco> baseList = new System.Collections.Generic.List<NamePoco>();
                listResult.ForEach((item) =>
                {
                    var poco = item.Item2.DeserialContent<RtkRtxPoco>();
                    baseList.Add(new NamePoco() { Name = poco.Name, UpdateTime = item.Item3 });
                });
                return baseList;
            }
            return null;
        }

        /// <summary>
        /// Base-station counterpart of GetRoverConfig, keyed by the base prefix plus Name.
        /// </summary>
        public RtkRtxPoco GetBaseConfig(NamePoco poco)
        {
            string name = ConfigTags.ReceiverBaseConfigHead + poco.Name;
            Tuple<string, DateTime, DateTime> value;
            if (configManager.TryGetValueWithTime(name, out value).IsSuccess())
            {
                var p= value.Item1.DeserialContent<RtkRtxPoco>();
                if (p != null)
                {
                    p.UpdateTime = value.Item3;
                }
                return p;
            }
            return null;
        }

        /// <summary>
        /// Stamps local time on the caller's object and adds it under the base prefix plus Name.
        /// </summary>
        public bool AddBaseConfig(RtkRtxPoco poco)
        {
            poco.UpdateTime = DateTime.Now;
            string name = ConfigTags.ReceiverBaseConfigHead + poco.Name;
            string content = poco.SerialContent();
            return configManager.Add(name, content).IsSuccess();
        }

        /// <summary>
        /// Stamps local time and overwrites the record under the base prefix plus Name.
        /// </summary>
        public bool UpdateBaseConfig(RtkRtxPoco poco)
        {
            poco.UpdateTime = DateTime.Now;
            string name = ConfigTags.ReceiverBaseConfigHead + poco.Name;
            string content = poco.SerialContent();
            return configManager.Update(name, content).IsSuccess();
        }

        /// <summary>
        /// Removes the base record keyed by Name.
        /// </summary>
        public bool DeleteBaseConfig(NamePoco poco)
        {
            string name = ConfigTags.ReceiverBaseConfigHead + poco.Name;
            return configManager.Remove(name).IsSuccess();
        }

        /// <summary>
        /// Reads the fixed default-base record written after a successful base start; null when
        /// absent.
        /// </summary>
        public RtkRtxPoco GetBaseConfigDefault()
        {
            Tuple<string, DateTime, DateTime> value;
            if (configManager.TryGetValueWithTime(ConfigTags.ReceiverBaseConfigDefault, out value).IsSuccess())
            {
                var poco = value.Item1.DeserialContent<RtkRtxPoco>();
                poco.UpdateTime = value.Item3;
                return poco;
            }
            return null;
        }

        /// <summary>
        /// 保存最近的基准站配置
        /// </summary>
        private bool SetBaseConfigDefault(RtkRtxPoco poco)
        {
            if (poco == null)
            {
                return false;
            }
            poco.Name = "";
            string content;
            if (!configManager.TryGetValue(ConfigTags.ReceiverBaseConfigDefault, out content).IsSuccess())
            {
                var config = CreateBaseConfigDefault();
                if (config == null)
                {
                    return false;
                }
            }
            var updateContent = poco.SerialContent();
            return configManager.Update(ConfigTags.ReceiverBaseConfigDefault, updateContent).IsSuccess();
        }

        /// <summary>
        /// 首次保存基准站配置时创建默认配置到本地，需要保存到本地的原因是：如果默认配置没有在需要保存的时候创建，则会保存失败。
        /// </summary>
        private RtkRtxPoco CreateBaseConfigDefault()
        {
            RtkRtxPoco poco = new RtkRtxPoco();
            string content = poco.SerialContent();
            if (configManager.Add(ConfigTags.ReceiverBaseConfigDefault, content).IsSuccess())
            {
                return poco;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 开始RTK/RTX
        /// </summary>
        /// <param name="poco"></param>
        /// <returns></returns>
        public async Task<ReturnCode> StartRtkRtx(RtkRtxPoco poco, InstrumentSeries instrumentSerie, bool isDefault = false)
        {
            if (IsReady)
            {
                ReturnCode ret;
                /// RTX
                if (poco.CorrectionDataSourceType == CorrectionDataSourceType.RTXNetwork
                    || poco.CorrectionDataSourceType == CorrectionDataSourceType.RTXTest)
                {
                    ret = await instrumentManager.StartRtx(
                        poco.LinkParameterType.ToString(),
                        poco.CorrectionDataSourceType.ToString(),
                        poco.RtxPoco.ReferenceFrame,
                        poco.RtxPoco.ReferenceFrameEpoch,
                        poco.RtxPoco.TectonicPlate,
                        poco.RtxPoco.Stream,
                        poco.RtxPoco.Apn,
                        poco.RtxPoco.Pin,
                        poco.RtxPoco.User,
                        poco.RtxPoco.Password
                    );
                }
                /// RTK
                else
                {
                    // network
                    string RtkSettingApn = string.Empty;
                    string RtkSettingPin = string.Empty;
                    string RtkSettingGprsUser = string.Empty;
                    string RtkSettingGprsPassword = string.Empty;

                    // Cellular credentials are passed only when the link is cellular; for other
                    // links these stay empty.
                    if (poco.LinkParameterType == LinkParameterType.DataLink_Cellular)
                    {
                        if (poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetwork
                            || poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkRelay
                            || poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkFreeRelay)
                        {
                            RtkSettingApn = poco.RtkNetwork.Apn;
                            RtkSettingPin = poco.RtkNetwork.Pin;
                            RtkSettingGprsUser = poco.RtkNetwork.GprsUser;
                            RtkSettingGprsPassword = poco.RtkNetwork.GprsPassword;
                        }
                        else if (poco.CorrectionDataSourceType == CorrectionDataSourceType.RTXNetwork)
                        {
                            RtkSettingApn = poco.RtxPoco.Apn;
                            RtkSettingPin = poco.RtxPoco.Pin;
                            RtkSettingGprsUser = poco.RtxPoco.User;
                            RtkSettingGprsPassword = poco.RtxPoco.Password;
                        }
                    }

                    // radio
                    int RtkSettingRadioChannel = -1;
                    string format = string.Empty;
                    if (poco.LinkParameterType == LinkParameterType.DataLink_InternalRadio)
                    {
                        // A missing radio channel is sent as -1 rather than failing.
                        RtkSettingRadioChannel = poco.RtkRadio.InternalRadio.RadioChannel == null ? -1 : poco.RtkRadio.InternalRadio.RadioChannel.RadioChannelId;
                        format = poco.RtkRadio.InternalRadio.BroadcastFormat;
                    }
                    // sr9500 radio
                    int RtkSettingRadioPort = -1;
                    BaudRate RtkSettingRadioRate = BaudRate.Default;
                    CharSize RtkSettingRadioBits = CharSize.Default;
                    Parity RtkSettingRadioParity = Parity.Default;
                    StopBits RtkSettingRadioStopbits = StopBits.Default;

                    if (poco.LinkParameterType == LinkParameterType.DataLink_ExternalRadio)
                    {
                        RtkSettingRadioPort = poco.RtkRadio.ExternalRadio.port;
                        RtkSettingRadioRate = poco.RtkRadio.ExternalRadio.rate;
                        RtkSettingRadioBits = poco.RtkRadio.ExternalRadio.bits;
                        RtkSettingRadioParity = poco.RtkRadio.ExternalRadio.parity;
                        RtkSettingRadioStopbits = poco.RtkRadio.ExternalRadio.stopbits;
                        format = poco.RtkRadio.ExternalRadio.BroadcastFormat;
                    }

                    // RTK network
                    string ip = string.Empty;
                    int port = -1;
                    string username = string.Empty;
                    string password = string.Empty;
                    string mountpoint = string.Empty;
                    // Caster address, login and mount point are used for RTKNetwork,
                    // RTKNetworkRelay and RTKNetworkFreeRelay; every other source sends an empty
                    // ip and port -1.
                    if (poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetwork)
                    {
                        ip = poco.RtkNetwork.Ip;
                        port = poco.RtkNetwork.Port;
                        username = poco.RtkNetwork.UserName;
                        password = poco.RtkNetwork.Password;
                        format = poco.RtkNetwork.BroadcastFormat;
                        mountpoint = poco.RtkNetwork.SelectedMountPoint;
                        ip = poco.RtkNetwork.Ip;
                    }
                    else
                    {
                        if (poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkRelay
                            || poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkFreeRelay)
                        {
                            ip = poco.RtkNetwork.Ip;
                            port = poco.RtkNetwork.Port;
                            username = poco.RtkNetwork.UserName;
                            password = poco.RtkNetwork.Password;
                            format = poco.RtkNetwork.BroadcastFormat;
                            mountpoint = poco.RtkNetwork.SelectedMountPoint;
                        }
                    }

                    // Bluetooth
                    string peripheralUuid = "";
                    if (poco.CorrectionDataSourceType == CorrectionDataSourceType.Bluetooth)
                    {
                        peripheralUuid = poco.RtkBluetooth.SelectedDevice.MacAddress;
                        format = poco.RtkBluetooth.BroadcastFormat;
                    }
                    else if (poco.CorrectionDataSourceType == CorrectionDataSourceType.Controller)
                    {
                        format = poco.RtkBluetooth.BroadcastFormat;
                    }

                    // Base station
                    int baseIndex = -1;
                    double latitude = -1;
                    double longitude = -1;
                    double height = -1;
                    string baseSiteName = "";
                    string measureStr = "";
                    // Direct, RTKNetworkFreeRelay and Controller are the sources that send
                    // base-station coordinates; the same three choose the base default below.
                    // Other sources send -1 values and empty names.
                    if (poco.CorrectionDataSourceType == CorrectionDataSourceType.Direct ||
                        poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkFreeRelay ||
                        poco.CorrectionDataSourceType == CorrectionDataSourceType.Controller)
                    {
                        height = poco.baseConfig.Height;
                        baseIndex = poco.baseConfig.BaseIndex;
                        latitude = poco.baseConfig.Latitude;
                        longitude = poco.baseConfig.Longitude;
                        baseSiteName = poco.baseConfig.BaseSiteName;
                        measureStr = GetMeasureToPashStr(poco.baseConfig.Antenna.MeasureTo);
                    }

                    ret = await instrumentManager.StartRtk(
                        poco.LinkParameterType.ToString(),
                        poco.CorrectionDataSourceType.ToString(),
                        RtkSettingApn,
                        RtkSettingPin,
                        RtkSettingGprsUser,
                        RtkSettingGprsPassword,
                        RtkSettingRadioChannel,
                        RtkSettingRadioPort,
                        RtkSettingRadioRate,
                        RtkSettingRadioBits,
                        RtkSettingRadioParity,
                        RtkSettingRadioStopbits,
                        ip,
                        port,
                        username,
                        password,
                        format,
                        mountpoint,
                        peripheralUuid,
                        baseIndex,
                        latitude,
                        longitude,
                        height,
                        baseSiteName,
                        measureStr
                    );
                }

                // Defaults are saved only on success and only when the caller did not start from a
                // default. Saving blanks Name on the caller's object.
                if (ret.IsSuccess() && !isDefault)
                {
                    if (poco.CorrectionDataSourceType == CorrectionDataSourceType.Direct ||
                        poco.CorrectionDataSourceType == CorrectionDataSourceType.RTKNetworkFreeRelay ||
                        poco.CorrectionDataSourceType == CorrectionDataSourceType.Controller)
                    {
                        SetBaseConfigDefault(poco);
                    }
                    else
                    {
                        SetRoverConfigDefault(poco);
                    }
                    // Clears the station from a previous session so the next reference-station
                    // event fills it again.
                    ReferenceStation = null;
                }

                return ret;
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// Maps the two known antenna measurement labels to one-letter codes. Any other text,
        /// including null, gives "V".
        /// </summary>
        private string GetMeasureToPashStr(string measureTo)
        {
            if (measureTo == "Bottom of antenna mount")
            {
                return "V";
            }
            else if (measureTo == "Slant measure mark")
            {
                return "S";
            }
            return "V";
        }

        /// <summary>
        /// 结束RTK/RTX
        /// </summary>
        /// <returns></returns>
        public async Task<bool> StopRTK()
        {
            if ((await instrumentManager.StopRTK()).IsSuccess())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取蓝牙设备的列表
        /// </summary>
        /// <returns></returns>
        public Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth()
        {
            // When not ready, returns a finished task with an empty list, never null.
            if (IsReady)
            {
                return instrumentManager.ScanReceiverByBluetooth();
            }
            return Task.FromResult<IEnumerable<IBluetoothDeviceDesc>>(new List<IBluetoothDeviceDesc>());
        }
        /// <summary>
        /// 获取RTK网络的所有基准站
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public Task<IReadOnlyList<string>> GetRTKNetMountPoints(LinkParameterType linkParameterType, string broadcastFormat, string ip, int port, string apn = "", string pin = "", string userNameGprs = "", string passwordGprs = "")
        {
            // When not ready, returns a finished task with an empty list. The link type is passed
            // as its enum name.
            if (IsReady)
            {
                return instrumentManager.GetMountPoints(linkParameterType.ToString(), ip, port, apn, pin, userNameGprs, passwordGprs);
            }
            return Task.FromResult<IReadOnlyList<string>>(new List<string>());
        }

        public Task<ReturnCode> DisconnectCorrectionSourceAsync(LinkParameterType linkParameterType)
        {
            // When not ready, reports INSTRUMENT_NOT_CONNECTED, unlike most methods here, which
            // use INSTRUMENT_NOT_CONFIGURED.
            if (IsReady)
            {
                return instrumentManager.DisconnectCorrectionSourceAsync(linkParameterType);
            }

            return Task.FromResult(ReturnCode.INSTRUMENT_NOT_CONNECTED);
        }

        public void DisconnectCorrectionSource(LinkParameterType linkParameterType)
        {
            // When not ready, does nothing and gives no result.
            if (IsReady)
            {
                instrumentManager.DisconnectCorrectionSource(linkParameterType);
            }
        }

        /// <summary>
        /// Receivers initialize rtx/quick start
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public Task<ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height)
        {
            return instrumentManager.RtxQuickStartInitialize(latitude, longitude, height);
        }

        /// <summary>
        /// Receivers cancel rtx/quick start
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> RtxQuickStartCancel()
        {
            return instrumentManager.RtxQuickStartCancel();
        }

        /// <summary>
        /// Receivers complete rtx/quick start
        /// </summary>
        /// <returns></returns>
        public Task<ReturnCode> RtxQuickStartComplete()
        {
            return instrumentManager.RtxQuickStartComplete();
        }

        /// <summary>
        /// Receivers is support rtx quick start
        /// </summary>
        /// <returns></returns>
        public bool IsSupportRtxQuickStart()
        {
            return instrumentManager.IsSupportRtxQuickStart();
        }

        /// <summary>
        /// 获取支持的RTX数据流
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> ListSupportedRTXDataStreams()
        {
            return instrumentManager.ListSupportedRTXDataStreams();
        }

        /// <summary>
        /// 获取支持的RTX相关信息
        /// </summary>
        /// <param name="linkTypeStr"></param>
        /// <returns></returns>
        public List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr)
        {
            return instrumentManager.GetSupportedCorrectionDataSourceType(linkTypeStr);
        }

        /// <summary>
        /// 获取仪表支持的信息。
        /// </summary>
        /// <returns></returns>
        public GnssInstrumentCapability GetGnssInstrumentCapability()
        {
            // Null when not ready; callers must check before reading capabilities.
            if (IsReady)
            {
                return instrumentManager.GnssInstrumentCapabilities;
            }
            return null;
        }

        /// <summary>
        /// Asynchronously obtaining radio channel.
        /// </summary>
        /// <returns>Radio Channel.</returns>
        public Task<RadioChannel> GetCurrentRadioChannelAsync()
        {
            // Task.Factory.StartNew runs the synchronous call on the current task scheduler, the
            // thread pool by default. The IsReady check happens on that thread.
            return Task.Factory.StartNew(() =>
            {
                return GetCurrentRadioChannel();
            });
        }

        /// <summary>
        /// Obtaining radio channel.
        /// </summary>
        /// <returns>Radio channel.</returns>
        public RadioChannel GetCurrentRadioChannel()
        {
            // Null when not ready.
            if (IsReady)
            {
                return instrumentManager.GetCurrentRadioChannel();
            }
            return null;
        }

        /// <summary>
        /// 获取获取receiver内部电台的配置
        /// </summary>
        public Task<GNSSRadio> GetInternalRadioParamters()
        {
            return instrumentManager.GetRadioParamters();
        }

        /// <summary>
        /// 获取内部电台支持的速率，功率,灵敏度。注意：仅支持获取支持的速率，功率和灵敏度的列表，先不设置当前值。 内部电台参数设置的接口是SetInternalRadioParameters()。
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public GNSSRadio GetInternalRadioSupportedItems(string protocol)
        {
            return instrumentManager.GetInternalRadioSupportedItems(protocol);
        }

        /// <summary>
        /// 获取内部电台支持的调制方式
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> ListSupportedRadioModes()
        {
            return instrumentManager.ListSupportedRadioModes();
        }

        /// <summary>
        /// 获取RTCM，当前电台参数配置，速率，功率，灵敏度集合
        /// </summary>
        public void GetInternalRadioRelatedParameters(string protocol, out GNSSRadio gnssRadio, out IEnumerable<int> supportedSpeedRates, out IEnumerable<double> supportedPowers, out IEnumerable<string> supportedSensitivities)
        {
            instrumentManager.GetInternalRadioRelatedParameters(protocol, out gnssRadio, out supportedSpeedRates, out supportedPowers, out supportedSensitivities);
        }

        /// <summary>
        /// 获取摸个模式下支持的速率
        /// </summary>
        /// <param name="protocol">模式</param>
        /// <returns></returns>
        public IEnumerable<int> ListSupportedSpeedRates(string protocol)
        {
            return instrumentManager.ListSupportedSpeedRates(protocol);
        }

        /// <summary>
        /// 获取摸个模式下支持的输出功率
        /// </summary>
        /// <param name="protocol">模式</param>
        /// <returns></returns>
        public IEnumerable<double> ListSupportedOutputPowerModes(string protocol)
        {
            return instrumentManager.ListSupportedOutputPowerModes(protocol);
        }

        public IEnumerable<string> ListSupportedSensitivityModes(string protocol)
        {
            return instrumentManager.ListSupportedSensitivityModes(protocol);
        }

        /// <summary>
        /// Obtaining the radio Channel for receiver.
        /// </summary>
        /// <param name="cap">Gnss Instrument Capability.</param>
        /// <returns>Radio channel.</returns>
        public List<RadioChannel> GetRadioChannel(GnssInstrumentCapability cap)
        {
            // Empty list when not ready, never null.
            if (IsReady)
            {
                return instrumentManager.GetRadioChannel(cap);
            }
            return new List<RadioChannel>();
        }

        /// <summary>
        /// Asynchronously obtaining radio channel for receiver.
        /// </summary>
        /// <param name="cap">Gnss Instrument Capability.</param>
        /// <returns>Radio channel.</returns>
        public Task<List<RadioChannel>> GetRadioChannelAsyn(GnssInstrumentCapability cap)
        {
            // Runs GetRadioChannel through Task.Factory.StartNew, so it also returns an empty list
            // when not ready.
            return Task.Factory.StartNew(() =>
            {
                return GetRadioChannel(cap);
            });
        }

        /// <summary>
        /// 保存内部电台相关信息到rtk
        /// </summary>
        public Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio)
        {
            return instrumentManager.SetInternalRadioParameters(gnssRadio);
        }

        /// <summary>
        /// 设置可追踪的卫星状态
        /// </summary>
        /// <param name="useSatelliteTrack"></param>
        /// <returns></returns>
        public async Task<bool> SetSatelliteTrack(List<SatelliteTrack> useSatelliteTrack)
        {
            // False when not ready or when the instrument reports failure.
            if (IsReady)
            {
                ReturnCode b = await instrumentManager.SetSatelliteTrack(useSatelliteTrack);
                if (b.IsSuccess())
                {
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> SetSatelliteMinElevation(double minimumElevation)
        {
            // False when not ready or when the instrument rejects the elevation.
            if (IsReady)
            {
                ReturnCode b = await instrumentManager.SetSatelliteMinElevation(minimumElevation);
                if (b.IsSuccess())
                {
                    return true;
                }
            }
            return false;
        }

        public async Task<bool> SetSatellite(List<Satellite> SatelliteEnableList, List<Satellite> SatelliteDisableList)
        {
            // Sends the enable list first, then the disable list. If enabling fails, the disable
            // list is never sent. If disabling fails, the enabled satellites stay enabled, because
            // nothing is rolled back.
            if (IsReady)
            {
                ReturnCode ret = await instrumentManager.SetSatellite(SatelliteEnableList, true);
                if (!ret.IsSuccess())
                {
                    return false;
                }
                ret = await instrumentManager.SetSatellite(SatelliteDisableList, false);
                if (!ret.IsSuccess())
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置天线高
        /// </summary>
        /// <param name="antennaHeight"></param>
        public async Task<bool> SetDeviceAntennaHeight(double antennaHeight, string measureMethod)
        {
            // False when not ready or when the instrument reports failure.
            if (IsReady)
            {
                ReturnCode b = await instrumentManager.SetDeviceAntennaHeight(antennaHeight, measureMethod);
                {
                    if (b.IsSuccess())
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 设置天线相位
        /// </summary>
        /// <param name="id"></param>
        /// <param name="serialNumber"></param>
        public bool SetAntenna(int id, string serialNumber)
        {
            // A synchronous call; false when not ready or when the instrument refuses.
            if (IsReady)
            {
                if (instrumentManager.SetAntenna(id, serialNumber))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 开始静态
        /// </summary>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="interval"></param>
        /// <param name="duration"></param>
        /// <param name="antennaHeight"></param>
        /// <param name="measureMethod"></param>
        /// <returns></returns>
        public async Task<ReturnCode> StartStaticSurvey(string name, string code, double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName, SurveyType surveyType)
        {
            // The surveyType argument is always replaced: StaticSingle when the capabilities list
            // that session type, otherwise GNSS_STATIC_SURVEY.
            if (IsReady)
            {
                if (GetGnssInstrumentCapability().SupportSurveyLogSessionType.Contains("StaticSingle"))
                {
                    surveyType = SurveyType.StaticSingle;
                }
                else
                {
                    surveyType = SurveyType.GNSS_STATIC_SURVEY;
                }

                return (await instrumentManager.StartStaticSurvey(surveyType, name, code, interval, duration, antennaHeight, measureMethod, filePath, fileName));
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 结束静态
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> StopStaticSurvey()
        {
            if (IsReady)
            {
                return (await instrumentManager.StopStaticSurvey());
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 开始快速静态
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="duration"></param>
        /// <param name="antennaHeight"></param>
        /// <param name="measureMethod"></param>
        /// <returns></returns>
        public async Task<ReturnCode> StartStopAndGoSurvey(double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName, SurveyType surveyType)
        {
            // The surveyType argument is always replaced: FastStatic when supported, otherwise
            // GNSS_STOP_AND_GO_SURVEY. It then uses the same StartStaticSurvey call as static
            // surveys, with empty name and code, because point names are given per occupation.
            if (IsReady)
            {
                if (GetGnssInstrumentCapability().SupportSurveyLogSessionType.Contains("FastStatic"))
                {
                    surveyType = SurveyType.FastStatic;
                }
                else
                {
                    surveyType = SurveyType.GNSS_STOP_AND_GO_SURVEY;
                }

                return (await instrumentManager.StartStaticSurvey(surveyType, string.Empty, string.Empty, interval, duration, antennaHeight, measureMethod, filePath, fileName));
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 结束快速静态
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> StopStopAndGoSurvey()
        {
            // Stop-and-go sessions are ended by the same StopStaticSurvey call as static sessions.
            if (IsReady)
            {
                return (await instrumentManager.StopStaticSurvey());
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }


        /// <summary>
        /// 开始快速静态点开始命令
        /// </summary>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="antennaHeight"></param>
        /// <param name="measureMethod"></param>
        /// <returns></returns>
        public async Task<ReturnCode> StartStopAndGoSurveyLog(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName)
        {
            // Marks the start of one point occupation within a running stop-and-go session.
            if (IsReady)
            {
                return await instrumentManager.BeginPointOccupation(name, code, antennaHeight, measureMethod, filePath, fileName);
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 开始快速静态点结束命令
        /// </summary>
        /// <param name="name"></param>
        /// <param name="code"></param>
        /// <param name="antennaHeight"></param>
        /// <param name="measureMethod"></param>
        /// <returns></returns>
        public async Task<ReturnCode> StopStopAndGoSurveyLog(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName)
        {
            // Marks the end of that occupation; it takes the same arguments as the start call.
            if (IsReady)
            {
                return await instrumentManager.EndPointOccupation(name, code, antennaHeight, measureMethod, filePath, fileName);
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 检测静态
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> StartStaticCheck()
        {
            if (IsReady)
            {
                return await instrumentManager.StartStaticCheck();
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }


        /// <summary>
        /// 继续静态记录
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> ContinueStaticLogSession()
        {
            if (IsReady)
            {
                return await instrumentManager.ContinueStaticLogSession();
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        /// <summary>
        /// 读取静态参数配置
        /// </summary>
        /// <returns></returns>
        public StaticParamPoco GetStaticSurveyReport(bool isStatic = true)
        {
            // Picks the static or stop-and-go record by isStatic. A missing record is created with
            // defaults and returned. Any exception, including one from a record that deserializes
            // to null, is logged and gives null.
            try
            {
                Tuple<string, DateTime, DateTime> value;
                if (!configManager.TryGetValueWithTime((isStatic ? ConfigTags.StaticSurveyReport : ConfigTags.StopAndGoSurveyReport), out value).IsSuccess())
                {
                    return CreateStaticSurveyReport(isStatic);
                }

                var staticParam = value.Item1.DeserialContent<StaticParamPoco>();
                staticParam.UpdateTime = value.Item3;
                return staticParam;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }

        }
        /// <summary>
        /// 保存静态参数配置
        /// </summary>
        /// <param name="staticParamPoco"></param>
        /// <returns></returns>
        public bool SetStaticSurveyReport(StaticParamPoco staticParamPoco, bool isStatic = true)
        {
            // Writes with Update only; the record is created by CreateStaticSurveyReport, which
            // GetStaticSurveyReport calls when the record is missing. Exceptions are logged and
            // give false.
            try
            {
                var name = isStatic ? ConfigTags.StaticSurveyReport : ConfigTags.StopAndGoSurveyReport;
                var updateContent = staticParamPoco.SerialContent();
                return configManager.Update(name, updateContent).IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 首次创建默认静态配置
        /// </summary>
        public StaticParamPoco CreateStaticSurveyReport(bool isStatic = true)
        {
            var name = isStatic ? ConfigTags.StaticSurveyReport : ConfigTags.StopAndGoSurveyReport;
            StaticParamPoco poco = new StaticParamPoco() { UpdateTime = default(DateTime), interval = 1.0 };
            string content = poco.SerialContent();
            if (configManager.Add(name, content).IsSuccess())
            {
                Tuple<string, DateTime, DateTime> value;
                if (!configManager.TryGetValueWithTime(name, out value).IsSuccess())
                {
                    configManager.Remove(name);
                    return null;
                }

                return poco;
            }
            return null;
        }

        /// <summary>
        /// 删除数据文件中所有文件
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> DeleteAllFiles()
        {
            // This method and the file methods below return INSTRUMENT_NOT_CONFIGURED or an empty
            // list when not ready; otherwise they forward to the instrument.
            if (IsReady)
            {
                return await instrumentManager.DeleteAllFiles();
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        public async Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos()
        {
            if (IsReady)
            {
                return await instrumentManager.GetReceiverFileInfos();
            }
            return new List<ReceiverFileInfo>();
        }

        public async Task<ReturnCode> DownloadReceiverFile(string filename, string dest_path)
        {
            if (IsReady)
            {
                return await instrumentManager.DownloadReceiverFile(filename, dest_path);
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        public async Task<ReturnCode> CancelDownloadReceiverFile()
        {
            if (IsReady)
            {
                return await instrumentManager.CancelDownloadReceiverFile();
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }


        /// <summary>
        /// 删除数据文件中指定文件
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnCode> DeleteFile(string filename)
        {
            if (IsReady)
            {
                return await instrumentManager.DeleteFile(filename);
            }
            return ReturnCode.INSTRUMENT_NOT_CONFIGURED;
        }

        #region Properties

        /// <summary>
        /// Set by the reference-station event and cleared to null after a successful StartRtkRtx.
        /// </summary>
        public ReferenceStation ReferenceStation { get; set; }

        /// <summary>
        /// This property and the read-through properties below read the instrument manager live on
        /// every access and cache nothing.
        /// </summary>
        public GnssSurveyState SurveyState
        {
            get
            {
                return this.instrumentManager.Surveystate;
            }
        }

        public string DownloadDirectory
        {
            get
            {
                return this.instrumentManager.DownloadDirectory;
            }
        }

        public double MinElevation
        {
            get
            {
                return this.instrumentManager.MinElevation;
            }
        }

        public List<SatelliteTrack> SatelliteTrackList
        {
            get
            {
                return this.instrumentManager.SatelliteTrackList;
            }
        }

        public List<string> MeasurementMethod
        {
            get
            {
                return this.instrumentManager.MeasurementMethod;
            }
        }

        /// <summary>
        /// An empty list from construction until the first satellite update; each update then
        /// replaces it with a new list.
        /// </summary>
        public List<SatelliteDetails> LastSatelliteStatus { get; private set; }

        /// <summary>
        /// The gate used by most methods here; it reads the instrument's state on every call.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return this.instrumentManager.IsReady;
            }
        }

        public bool IsContinueFastStatic
        {
            get
            {
                return instrumentManager.IsContinueFastStatic;
            }
        }


        #endregion

        #region Event 

        /// <summary>
        /// Receives the cached list itself, not a copy.
        /// </summary>
        public event System.Action<List<SatelliteDetails>> OnSatelliteStatusChanged;
        public event System.Action<ReferenceStation> OnReferenceStationStatusChanged = null;
        /// <summary>
        /// Asked once per UpdateRtd pass; a true result forces OnDatumRtcmUpdate even when the RTD
        /// file did not change.
        /// </summary>
        public event System.Func<bool> OnDatumRtcmRecieved = null;
        /// <summary>
        /// Arguments are the message type (0, 1 or 2, see UpdateRtd), the RTD file name, the forced
        /// flag, and a callback. Passing true to the callback writes the file when its content
        /// changed.
        /// </summary>
        public event System.Action<int, String, bool, Action<bool>> OnDatumRtcmUpdate = null;

        public event System.Action<StaticLogInfo> OnLogInfoUpdate = null;
        public event System.Action<RtxInitializationState> OnRtxQuickStartInitializationChanged;
        public event System.Action<GnssSurveyState> OnSurveyStateChanged;
        public event System.Action<int> OnDownloadFileProgress = null;

#endregion

    }
}
