using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsi.Sensors;

using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Definition;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition.Enums;

using Brimeto.Ems.Base;

namespace Brimeto.Ems.Lsi
{
	/// <summary>
	/// Contract for a satellite receiver manager: correction links (RTK and RTX), static surveys,
	/// receiver file storage, internal radio settings and satellite tracking. Link and correction
	/// types are passed as strings holding enum value names, so a renamed enum member breaks
	/// callers that build those strings.
	/// </summary>
	[Code(Developers.Jianlin)]
    public interface IGnssInstrumentManager : IInstrumentManager
    {
        /// <summary>
        /// Raised when the static survey state changes; the current value can also be read from
        /// Surveystate.
        /// </summary>
        event Action<GnssSurveyState> SurveyStateChanged;
        /// <summary>
        /// Reports download progress as an integer for DownloadReceiverFile; the range and unit are
        /// set by the implementation.
        /// </summary>
        event Action<int> OnDownloadFileProgress;
        /// <summary>
        /// Reports each step of the RTX quick start that RtxQuickStartInitialize begins and
        /// RtxQuickStartComplete or RtxQuickStartCancel ends.
        /// </summary>
        event Action<RtxInitializationState> OnRtxInitializationStateChanged;

        /// <summary>
        /// Pushes logging details while a static session runs.
        /// </summary>
        event Action<StaticLogInfo> OnLogInfoUpdate;
        /// <summary>
        /// Delivers the full list of satellites on each update, not a change set.
        /// </summary>
        event Action<IReadOnlyList<SatelliteDetails>> OnSatellitesUpdate;
        /// <summary>
        /// Raised when details of the reference station that supplies corrections arrive or change.
        /// </summary>
        event Action<ReferenceStation> OnReferenceStationUpdate;

        /// <summary>
        /// Raised when datum parameters carried in the correction stream arrive.
        /// </summary>
        event Action<DatumRtcmParameters> OnDatumRtcmParametersUpdate;
        /// <summary>
        /// Raised when grid residuals for the datum carried in the correction stream arrive.
        /// </summary>
        event Action<DatumRtcmGridResiduals> OnDatumRtcmGridResidualsUpdate;
        
        #region RTK API
        /// <summary>
        /// Start a RTK session.
        /// </summary>
        /// <param name="linkParamTypeStr">
        /// <para>The string value of LinkParameterType.</para>
        /// <para>There are three valid types for this argument.</para>
        /// <para>If set to LinkParameterType.Radio, arguments of radio link are required.</para>
        /// <para>If set to LinkParameterType.Bluetooth, arguments of bluetooth link are required.</para>
        /// <para>If set to LinkParameterType.InternetTCPIP, arguments of IP and modem are required.</para>
        /// </param>
        /// <param name="corrDataSourceTypeStr">
        /// <para>The string value of CorrectionDataSourceType as the RTK correction source.</para>
        /// <para>There are four valid types for this argument.</para>
        /// <para>If set to CorrectionDataSourceType.BaseReceiver for a two-instrument RTK system, base station coordinates are required.</para>
        /// <para>If set to CorrectionDataSourceType.BaseBroadcast, isn't need to input argument.</para>
        /// <para>If set to CorrectionDataSourceType.InternetCors for a Internet RTK, argments of mount point are required.</para>
        /// <para>If set to CorrectionDataSourceType.PrivateCors for a Private CORS RTK, argments of mount point are required,
        /// site lib with/without KeyOperation are likely to be used.</para>
        /// </param>
        /// <param name="apn">
        /// <para> Only valid for modem connection via TCP/IP. arguments of apn, pin, user and pwd are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP.</para>
        /// </param>
        /// <param name="pin">
        /// <para> Only valid for modem connection via TCP/IP. arguments of apn, pin, user and pwd are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP. </para>
        /// </param>
        /// <param name="user">
        /// <para> Only valid for modem connection via TCP/IP. arguments of apn, pin, user and pwd are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP. </para>
        /// </param>
        /// <param name="pwd">
        /// <para> Only valid for modem connection via TCP/IP. arguments of apn, pin, user and pwd are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP. </para>
        /// </param>
        /// <param name="radioChannelId">
        /// <para>Only valid for internal radio communication via serial port, channel ID will indicate the radio parameter used for base-rover communication.</para>
        /// </param>
        /// <param name="portExRadio">
        /// <para>Only valid for external radio communication, "1" for serial port 1, "2" for serial port 2.</para>
        /// </param>
        /// <param name="rate">
        /// <para>Only valid for external radio communication, baudrate setting for <paramref name="portExRadio"/>.</para>
        /// </param>
        /// <param name="bits">
        /// <para>Only valid for external radio communication, characterSize setting for <paramref name="portExRadio"/>.</para>
        /// </param>
        /// <param name="parity">
        /// <para>Only valid for external radio communication, parity mode setting for <paramref name="portExRadio"/>.</para>
        /// </param>
        /// <param name="stopbits">
        /// <para>Only valid for external radio communication, stopbits setting for <paramref name="portExRadio"/>.</para>
        /// </param>
        /// <param name="ip">
        /// <para> Only valid for TCP/IP connection. argument of ip and port are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP. </para>
        /// </param>
        /// <param name="port">
        /// <para> Only valid for TCP/IP connection. argument of ip and port are available when setting GnssInstrumentManager.linkParamType to LinkParameterType.InternetTCPIP. </para>
        /// </param>
        /// <param name="userName">
        /// <para>Only valid for private broadcast CORS.</para>
        /// </param>
        /// <param name="password">
        /// <para>Only valid for private broadcast CORS.</para>
        /// </param>
        /// <param name="correctionFormatStr">
        /// <para>Correction format for internet RTK and private broadcast CORS.</para>
        /// </param>
        /// <param name="mountPoint">
        /// <para>Mount point for internet RTK and private CORS.</para>
        /// </param>
        /// <param name="bluetoothAddr">
        /// <para>bluetooth address</para>
        /// </param>
        /// <param name="baseStationIndex">
        /// <para>Only valid for base-rover RTK</para>
        /// <para>Only valid for base-broadcast RTK</para>
        /// </param>
        /// <param name="basePointLat">
        /// <para>Only valid for base-rover RTK</para>
        /// </param>
        /// <param name="basePointLon">
        /// <para>Only valid for base-rover RTK</para>
        /// </param>
        /// <param name="basePointH">
        /// <para>Only valid for base-rover RTK</para>
        /// </param>
        /// <param name="basePointName">
        /// <para>Only valid for base-rover RTK</para>
        /// <paramref name="basePointLat"/>
        /// <paramref name="basePointLon"/>
        /// <paramref name="basePointH"/>
        /// <paramref name="basePointName"/>
        /// <paramref name="basePointCode"/>
        /// are satisfied when base-rover RTK or base-broadcast RTK is the corerction data source.
        /// <para>1. Base-rover RTK: the parameters mentioned above are used by rover receiver to calculate correction.</para>
        /// <para>2. Base-broadcast RTK: the parameters mentioned above are used to define base point.</para>
        /// </param>
        /// <param name="basePointCode">
        /// <para>Only valid for base-rover RTK</para>
        /// </param>
        Task<ReturnCode> StartRtk(string linkParamTypeStr, string corrDataSourceTypeStr, string apn = "", string pin = "", string user = "", string pwd = "", int radioChannelId = -1, int portExRadio = -1,
            BaudRate rate = BaudRate.Baudrate_NONE, CharSize bits = CharSize.Bits4, Parity parity = Parity.None, StopBits stopbits = StopBits.None,
            string ip = "", int port = -1, string userName = "", string password = "", string correctionFormatStr = "", string mountPoint = "",
            string bluetoothAddr = "", int baseStationIndex = -1, double basePointLat = -1, double basePointLon = -1,
            double basePointH = -1, string basePointName = "", string basePointCode = "");

        /// <summary>
        /// Start a RTX session.
        /// </summary>
        Task<ReturnCode> StartRtx(string linkParamTypeStr, string corrDataSourceTypeStr, string referenceFrame, string referenceFrameEpoch, string tectonicPlate, string stream = "", string apn = "", string pin = "", string user = "", string pwd = "");

        /// <summary>
        /// Stop all correction sources.
        /// </summary>
        Task<ReturnCode> StopRTK();

        /// <summary>
        /// Get RTK mountpoint configuration information.
        /// </summary>
        Task<IReadOnlyList<string>> GetMountPoints(string linkParamTypeStr, string ip, int port, string apn = "", string pin = "", string user = "", string pwd = "");

        /// <summary>
        /// Scan receiver by bluetooth
        /// </summary>
        Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth();

        /// <summary>
        /// Close the link between GnssInstrument and correction data source.
        /// </summary>
        Task<ReturnCode> DisconnectCorrectionSourceAsync(LinkParameterType linkParameterType);

        /// <summary>
        /// Close the link between GnssInstrument and correction data source in a synchronous way.
        /// You may use this method in <see cref="Cross.AppLifecycle.OnExiting()"/>, or use DisconnectLinkAsync when
        /// using asynchronous feature is possible.
        /// </summary>
        /// <param name="linkParameterType"></param>
        void DisconnectCorrectionSource(LinkParameterType linkParameterType);
        #endregion

        #region RTX QuickStart
        /// <summary>
        /// Gets a value indicating whether the current receiver instrument supports RTX quick start.
        /// </summary>
        /// <returns>true if supports; otherwise, false.</returns>
        bool IsSupportRtxQuickStart();

        /// <summary>
        /// Gets a value indicating whether this instance is continue fast static survey.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is continue fast static survey; otherwise, <c>false</c>.
        /// </value>
        bool IsContinueFastStatic
        {
            // Read-only; which call sets it is left to the implementation.
            get;
        }

        /// <summary>
        /// Initialize the RTX quick start procedure.
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        /// <param name="height">The height.</param>
        /// <returns>ReturnCode on error.</returns>
        Task<ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height);

        /// <summary>
        /// Cancel the RTX quick start initializing procedure.
        /// </summary>
        /// <returns>ReturnCode Returns ReturnCode.Success on success and other ReturnCode values on error.</returns>
        Task<ReturnCode> RtxQuickStartCancel();

        /// <summary>
        /// Complete the RTX initializing procedure.
        /// </summary>
        /// <returns>ReturnCode Returns ReturnCode.Success on success and other ReturnCode values on error.</returns>
        Task<ReturnCode> RtxQuickStartComplete();
        #endregion

        #region static survey and static check
        /// <summary>
        /// Log current instrument session as a dynamic session.
        /// </summary>
        Task<ReturnCode> StartStaticSurvey(SurveyType type, string name, string code, double interval, int duration, double antennaHeight, string measureMethod, string filePath, string fileName);

        /// <summary>
        /// Begins logging an occupation at a named point. It takes the same point and file
        /// arguments as EndPointOccupation, which closes it.
        /// </summary>
        Task<ReturnCode> BeginPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);

        /// <summary>
        /// Ends the occupation that BeginPointOccupation opened, so pass the same name, code and
        /// file values.
        /// </summary>
        Task<ReturnCode> EndPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);

        /// <summary>
        /// Stop static survey.
        /// </summary>
        Task<ReturnCode> StopStaticSurvey();

        /// <summary>
        /// Start a static check session.
        /// </summary>
        Task<ReturnCode> StartStaticCheck();

        /// <summary>
        /// Continue static log.
        /// </summary>
        Task<ReturnCode> ContinueStaticLogSession();
        #endregion

        #region Receiver File Management
        /// <summary>
        /// Delete all files in receives data storage.
        /// </summary>
        Task<ReturnCode> DeleteAllFiles();

        /// <summary>
        /// Get the information list of files in receiver data storage.
        /// </summary>
        Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos();

        /// <summary>
        /// Download files from receiver data storage.
        /// </summary>
        /// <param name="filename">file name.</param>
        /// <param name="dest_path">destination path, no support now, it should be null</param>
        Task<ReturnCode> DownloadReceiverFile(string filename, string dest_path);

        /// <summary>
        /// Cancel download files from receiver data storage.
        /// </summary>
        Task<ReturnCode> CancelDownloadReceiverFile();

        /// <summary>
        /// Delete file from receiver data storage.
        /// </summary>
        /// <param name="filename"></param>
        Task<ReturnCode> DeleteFile(string filename);
        #endregion

        #region GNSS radio
        /// <summary>
        /// Get the radio parameters of the Gnss instrument.
        /// </summary>
        Task<GNSSRadio> GetRadioParamters();

        /// <summary>
        /// Get the supported items of the internal radio according to gnssLibPrt. It will dynamically get the current supported items. 
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        GNSSRadio GetInternalRadioSupportedItems(string protocol);

        /// <summary>
        /// Get the supported modes of the Gnss receiver. It will dynamically get the current supported modes.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> ListSupportedRadioModes();

        /// <summary>
        /// Get all internal radio related parameters.
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="gnssRadio"></param>
        /// <param name="supportedSpeedRates"></param>
        /// <param name="supportedPowers"></param>
        /// <param name="supportedSensitivities"></param>
        void GetInternalRadioRelatedParameters(string protocol,
            out GNSSRadio gnssRadio,
            out IEnumerable<int> supportedSpeedRates,
            out IEnumerable<double> supportedPowers,
            out IEnumerable<string> supportedSensitivities);

        /// <summary>
        /// Get the supported speed rates of the Gnss receiver. It will dynamically get the current supported speed rates.
        /// </summary>
        /// <returns></returns>
        IEnumerable<int> ListSupportedSpeedRates(string protocol);

        /// <summary>
        /// Get the supported output powers of the Gnss receiver. It will dynamically get the current supported output powers.
        /// </summary>
        /// <returns></returns>
        IEnumerable<double> ListSupportedOutputPowerModes(string protocol);

        /// <summary>
        /// Get the supported sensitivities of the Gnss receiver. It will dynamically get the current supported sensitivities.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> ListSupportedSensitivityModes(string protocol);

        /// <summary>
        /// Get the supported RTX streams of the Gnss receiver. 
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> ListSupportedRTXDataStreams();

        /// <summary>
        /// Get the correction data source matching current corrType.
        /// </summary>
        /// <returns></returns>
        List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr);
        #endregion


        #region GNSS radio channel
        /// <summary>
        /// Get the current radio channel of the Gnss receiver. It will return null, if no radio channel is set.
        /// </summary>
        /// <returns></returns>
        RadioChannel GetCurrentRadioChannel();

        /// <summary>
        /// Get the radio channels of the Gnss receiver. If the cap is Base, the user-defined base radio channels will return. If the cap is Rover, the user-defined rover radio channels will return
        /// </summary>
        /// <param name="cap"></param>
        /// <returns></returns>
        List<RadioChannel> GetRadioChannel(GnssInstrumentCapability cap);
        #endregion
        #region Instrument Setup
        /// <summary>
        /// Set the radio parameters of the Gnss instrument.
        /// </summary>
        /// <param name="gnssRadio"></param>
        Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio);

        /// <summary>
        /// Set the track of satellites.
        /// </summary>
        Task<ReturnCode> SetSatelliteTrack(IReadOnlyList<SatelliteTrack> trackList);

        /// <summary>
        /// Set the min elevation angle of satellites.
        /// </summary>
        Task<ReturnCode> SetSatelliteMinElevation(double minElevation);

        /// <summary>
        /// Set the enable or disable to the satellite of signal to noise rate.
        /// the state list is similar to the signal tracked list. 
        /// </summary>
        Task<ReturnCode> SetSatellite(IReadOnlyList<Satellite> SatelliteList,bool enble);
        /// <summary>
        /// Returns a bool, not a ReturnCode like the other setup calls, and runs synchronously.
        /// </summary>
        bool SetAntenna(int id,string serialNumber);
        /// <summary>
        /// Set the antenna height of the Gnss instrument.
        /// </summary>
        Task<ReturnCode> SetDeviceAntennaHeight(double antennaHeight, string measureMethod);
        #endregion
        /// <summary>
        /// Gets the type of the instrument currently connected.
        /// </summary>
        /// <value>
        /// The type of the instrument currently connected.
        /// </value>
        PositionInstrumentType InstrumentType { get; }

        /// <summary>
        /// Gets La's static survey state.
        /// </summary>
        /// <value>
        /// State of static survey
        /// </value>
        GnssSurveyState Surveystate { get; }

        /// <summary>
        /// Gets La's instrument capabilities.
        /// </summary>
        /// <value>
        /// Instrument capabilities
        /// </value>
        GnssInstrumentCapability GnssInstrumentCapabilities { get; }

        /// <summary>
        /// Gets the min elevation angle of satellites.
        /// </summary>
        double MinElevation { get; }

        /// <summary>
        /// Gets the track of satellites.
        /// </summary>
        List<SatelliteTrack> SatelliteTrackList { get; }

        /// <summary>
        /// Gets the measurementMethod list.
        /// </summary>
        List<string> MeasurementMethod { get; }

        /// <summary>
        /// Local folder that receives files from DownloadReceiverFile, since its dest_path argument
        /// is documented as unsupported.
        /// </summary>
        string DownloadDirectory { get; set; }

        /// <summary>
        /// Switch to another instrument with current connection.
        /// </summary>
        /// <param name="instrumentType">Instrument type to switch to.</param>
        /// <returns>Return true if switch succeeded. Otherwise return false.</returns>
        bool SwitchTo(PositionInstrumentType instrumentType);
    }
}
