/*
 * Declares the GNSS receiver service. Events report satellites, the reference station, logging,
 * RTX initialization, survey state and download progress. Rover and base configurations are stored
 * as RtkRtxPoco records: the List members return NamePoco keys, which the Get and Delete members
 * take back, and an RtkRtxPoco is what StartRtkRtx receives. Other groups cover radio, satellite
 * and antenna settings, static and stop-and-go sessions, and files on the receiver. Most device
 * commands return a Task carrying a ReturnCode or bool, and several come in both synchronous and
 * async forms.
 */
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IReceiverService : IService
    {
        event Action<List<SatelliteDetails>> OnSatelliteStatusChanged;

        event Action<ReferenceStation> OnReferenceStationStatusChanged;

        /// <summary>
        /// This is a Func&lt;bool&gt; event. When several handlers are attached, invoking it yields
        /// only the last handler's return value.
        /// </summary>
        event Func<bool> OnDatumRtcmRecieved;

        /// <summary>
        /// The Action&lt;bool&gt; argument is a callback passed to subscribers, so a handler can
        /// reply later instead of through a return value.
        /// </summary>
        event Action<int, string, bool, Action<bool>> OnDatumRtcmUpdate;

        event Action<StaticLogInfo> OnLogInfoUpdate;

        event Action<RtxInitializationState> OnRtxQuickStartInitializationChanged;

        event Action<GnssSurveyState> OnSurveyStateChanged;

        event Action<int> OnDownloadFileProgress;

        #region Rover config

        List<NamePoco> ListRoverConfig();

        RtkRtxPoco GetRoverConfig(NamePoco poco);

        bool AddRoverConfig(RtkRtxPoco poco);

        bool UpdateRoverConfig(RtkRtxPoco poco);

        bool DeleteRoverConfig(NamePoco poco);

        RtkRtxPoco GetRoverConfigDefault();

        #endregion

        #region Base config

        List<NamePoco> ListBaseConfig();

        RtkRtxPoco GetBaseConfig(NamePoco poco);

        bool AddBaseConfig(RtkRtxPoco poco);

        bool UpdateBaseConfig(RtkRtxPoco poco);

        bool DeleteBaseConfig(NamePoco poco);

        RtkRtxPoco GetBaseConfigDefault();

        #endregion

        #region RTK RTX

        /// <summary>
        /// isDefault defaults to false. The instrument series is passed in alongside the
        /// configuration.
        /// </summary>
        Task<ReturnCode> StartRtkRtx(RtkRtxPoco poco, InstrumentSeries instrumentSerie, bool isDefault = false);

        Task<bool> StopRTK();

        #endregion

        #region Bluetooth

        Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth();

        #endregion

        #region RTK Net Mount Points

        /// <summary>
        /// The APN, PIN and GPRS login default to empty strings, so callers on links without them
        /// pass only link type, format, IP and port.
        /// </summary>
        Task<IReadOnlyList<string>> GetRTKNetMountPoints(LinkParameterType linkParameterType,
           string broadcastFormat, string ip, int port, string apn = "", string pin = "", string userNameGprs = "", string passwordGprs = "");

        #endregion

        #region Disconnect RTK RTX Correction Source.

        /// <summary>
        /// Async and synchronous forms of the same disconnect; only the async form reports a
        /// ReturnCode.
        /// </summary>
        Task<ReturnCode> DisconnectCorrectionSourceAsync(LinkParameterType linkParameterType);

        void DisconnectCorrectionSource(LinkParameterType linkParameterType);

        #endregion

        #region Quick Start for RTX
        /// <summary>
        /// RtxQuickStartInitialize
        /// </summary>
        Task<ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height);
        /// <summary>
        ///  Cancels the RTX quick start by returning the GNSS system to its state before RtxQuickStartInitialize() was called.
        /// </summary>
        Task<ReturnCode> RtxQuickStartCancel();

        /// <summary>
        /// Pairs with RtxQuickStartCancel as the two ways to end a session begun by
        /// RtxQuickStartInitialize. IsSupportRtxQuickStart can be checked before starting.
        /// </summary>
        Task<ReturnCode> RtxQuickStartComplete();

        bool IsSupportRtxQuickStart();

        #endregion

        #region RTX

        IEnumerable<string> ListSupportedRTXDataStreams();

        List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr);

        #endregion

        #region GNSS Instrument Capabilities

        GnssInstrumentCapability GetGnssInstrumentCapability();

        #endregion

        #region internel radio
        Task<RadioChannel> GetCurrentRadioChannelAsync();

        RadioChannel GetCurrentRadioChannel();

        Task<GNSSRadio> GetInternalRadioParamters();

        GNSSRadio GetInternalRadioSupportedItems(string protocol);

        IEnumerable<string> ListSupportedRadioModes();

        /// <summary>
        /// Returns in one call, through out parameters, the same types that
        /// GetInternalRadioSupportedItems and the three List members below return separately for a
        /// protocol.
        /// </summary>
        void GetInternalRadioRelatedParameters(string protocol, out GNSSRadio gnssRadio, out IEnumerable<int> supportedSpeedRates, out IEnumerable<double> supportedPowers, out IEnumerable<string> supportedSensitivities);

        IEnumerable<int> ListSupportedSpeedRates(string protocol);

        IEnumerable<double> ListSupportedOutputPowerModes(string protocol);

        IEnumerable<string> ListSupportedSensitivityModes(string protocol);

        /// <summary>
        /// Get radio initialized channels in frequency band
        /// Only Smart antenna support this
        /// </summary>
        List<RadioChannel> GetRadioChannel(GnssInstrumentCapability cap);

        /// <summary>
        /// Async form of GetRadioChannel. Both take the GnssInstrumentCapability that
        /// GetGnssInstrumentCapability returns.
        /// </summary>
        Task<List<RadioChannel>> GetRadioChannelAsyn(GnssInstrumentCapability cap);

        Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio);
        #endregion

        #region Satellite

        Task<bool> SetSatelliteTrack(List<SatelliteTrack> useSatelliteTrack);

        Task<bool> SetSatelliteMinElevation(double minimumElevation);

        /// <summary>
        /// Takes separate enable and disable lists, so both sets change in one call.
        /// </summary>
        Task<bool> SetSatellite(List<Satellite> SatelliteEnableList, List<Satellite> SatelliteDisableList);

        #endregion

        #region Antenna Height

        Task<bool> SetDeviceAntennaHeight(double antennaHeight,string measureMethod);

        bool SetAntenna(int id, string serialNumber);
        
        #endregion

        #region Static

        /// <summary>
        /// surveyType defaults to GNSS_STATIC_SURVEY. StartStopAndGoSurvey has the same shape
        /// without name and code, and defaults to GNSS_STOP_AND_GO_SURVEY.
        /// </summary>
        Task<ReturnCode> StartStaticSurvey(string name, string code, double interval, int duration, double antennaHeight, string measureMethod,
            string filePath, string fileName, SurveyType surveyType = SurveyType.GNSS_STATIC_SURVEY);

        Task<ReturnCode> StopStaticSurvey();

        Task<ReturnCode> StartStopAndGoSurvey(double interval, int duration, double antennaHeight, string measureMethod,
            string filePath, string fileName, SurveyType surveyType = SurveyType.GNSS_STOP_AND_GO_SURVEY);

        Task<ReturnCode> StopStopAndGoSurvey();

        Task<ReturnCode> StartStopAndGoSurveyLog(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);

        Task<ReturnCode> StopStopAndGoSurveyLog(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);

        Task<ReturnCode> StartStaticCheck();

        Task<ReturnCode> ContinueStaticLogSession();

        /// <summary>
        /// The isStatic flag, true by default, selects which of two reports the get, set and create
        /// members act on.
        /// </summary>
        StaticParamPoco GetStaticSurveyReport(bool isStatic = true);

        bool SetStaticSurveyReport(StaticParamPoco staticParamPoco, bool isStatic = true);

        StaticParamPoco CreateStaticSurveyReport(bool isStatic = true);

        #endregion

        #region File

        Task<ReturnCode> DeleteAllFiles();

        Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos();

        Task<ReturnCode> DownloadReceiverFile(string filename, string dest_path);

        Task<ReturnCode> CancelDownloadReceiverFile();

        Task<ReturnCode> DeleteFile(string filename);

        #endregion

        /// <summary>
        /// Of the state properties below, only LoggingState and ReferenceStation can be set from
        /// outside; the rest are read-only.
        /// </summary>
        LoggingState LoggingState { get; set; }

        ReferenceStation ReferenceStation { get; set; }

        GnssSurveyState SurveyState { get; }

        string DownloadDirectory { get; }

        double MinElevation { get; }

        List<SatelliteTrack> SatelliteTrackList { get; }

        List<string> MeasurementMethod { get; }

        List<SatelliteDetails> LastSatelliteStatus { get; }

        bool IsReady { get; }

        bool IsContinueFastStatic { get; }

        void TestBroadcastRtcm(int id);
    }
}
