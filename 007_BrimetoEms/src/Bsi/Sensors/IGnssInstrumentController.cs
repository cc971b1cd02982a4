/*
 * Contract for driving a GNSS receiver. Its members read as a session: StartDriver picks a driver
 * by DriverCategory, and Connect attaches to an instrument. RTK or RTX correction, static logging,
 * file transfer and radio and satellite settings then act on that receiver before Disconnect and
 * StopDriver. Most operations are asynchronous and report a ReturnCode, while list queries and
 * some setters return directly. Link types, correction sources, measure methods and disconnect
 * modes travel as strings. InstrumentStatus, SurveyState, IsReady and the capability properties
 * expose current state.
 */
using System;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using System.Collections.Generic;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsi.Communication;

namespace Brimeto.Ems.Bsi.Sensors
{
    [Code(Developers.Peter | Developers.Joshua | Developers.Jianlin)]
    public interface IGnssInstrumentController : IDisposable
    {
        /// <summary>
        /// Aliases select shared values: GnssBluetooth equals TpsdkSP80, so passing either selects
        /// the same driver category.
        /// </summary>
        Task<ReturnCode> StartDriver(DriverCategory category, String appName, String appId);
        void StopDriver();

        Task<ReturnCode> Connect(string instrumentId, InstrumentConnectionType connectionType);
        /// <summary>
        /// With no argument the mode is "KeepRunning"; IGnssInstrumentCapability lists the other
        /// mode strings in SupportDisconnectMode.
        /// </summary>
        Task<ReturnCode> Disconnect(string disconnectMode = "KeepRunning");

        //cancel connect to an input timeout internal instrument
        Task<ReturnCode> CancelConnect();

        /// <summary>
        /// Only linkParamTypeStr and corrDataSourceTypeStr have no default. radioChannelId,
        /// portExRadio, port, baseStationIndex and the three base point coordinates default to -1,
        /// the strings default to empty, and serial settings default to BaudRate_NONE, Bits4,
        /// Parity.None and StopBits.None. user and pwd sit beside userName and password, so two
        /// credential pairs can be passed.
        /// </summary>
        Task<ReturnCode> StartRtk(string linkParamTypeStr, string corrDataSourceTypeStr, string apn = "", string pin = "",
                                  string user = "", string pwd = "", int radioChannelId = -1, int portExRadio = -1, BaudRate rate = BaudRate.Baudrate_NONE,
                                  CharSize bits = CharSize.Bits4, Parity parity = Parity.None, StopBits stopbits = Communication.StopBits.None,
                                  string ip = "", int port = -1, string userName = "", string password = "",
                                  string correctionFormatStr = "", string mountPoint = "", string bluetoothAddr = "",
                                  int baseStationIndex = -1, double basePointLat = -1, double basePointLon = -1, double basePointH = -1,
                                  string basePointName = "", string basePointCode = "");

        /// <summary>
        /// referenceFrame, referenceFrameEpoch and tectonicPlate are required here, and the
        /// remaining strings default to empty.
        /// </summary>
        Task<ReturnCode> StartRtx(string linkParamTypeStr, string corrDataSourceTypeStr, string referenceFrame,
                                  string referenceFrameEpoch, string tectonicPlate, string stream = "", string apn = "",
                                  string pin = "", string user = "", string pwd = "");
        Task<ReturnCode> StopRTK();

        /// <summary>
        /// Takes the same link type and mobile credential strings as StartRtk and returns mount
        /// point names for the given ip and port.
        /// </summary>
        Task<IReadOnlyList<String>> GetMountPoints(string linkParamTypeStr, string ip, int port, string apn = "",
                                                   string pin = "", string user = "", string pwd = "");
        Task<IEnumerable<IBluetoothDeviceDesc>> ScanReceiverByBluetooth();

        /// <summary>
        /// This is for disconnect internal radio correction source. if connect external radio, please use USB cable to disconnect it.
        /// </summary>
        Task<ReturnCode> DisconnectCorrectionSourceAsync(LinkParameterType linkParameterType);

        /// <summary>
        /// Returns void, so unlike the asynchronous form above it yields no ReturnCode.
        /// </summary>
        void DisconnectCorrectionSource(LinkParameterType linkParameterType);

        /// <summary>
        /// Reports whether the quick-start calls below apply; those start from a known latitude,
        /// longitude and height, then cancel or complete.
        /// </summary>
        Boolean IsSupportRtxQuickStart();

        Task<ReturnCode> RtxQuickStartInitialize(double latitude, double longitude, double height);

        Task<ReturnCode> RtxQuickStartCancel();

        Task<ReturnCode> RtxQuickStartComplete();

        Task<ReturnCode> StartStaticCheck();

        Task<ReturnCode> ContinueStaticLogSession();

        /// <summary>
        /// interval is a double and duration an int; antennaHeight and measureMethod match the pair
        /// that SetDeviceAntennaHeight takes.
        /// </summary>
        Task<ReturnCode> StartStaticSurvey(SurveyType type, string name, string code, double interval, int duration,
                                           double antennaHeight, string measureMethod, string filePath, string fileName);
        /// <summary>
        /// Begin and End take identical arguments, so one point's settings can be passed to both.
        /// </summary>
        Task<ReturnCode> BeginPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);
        Task<ReturnCode> EndPointOccupation(string name, string code, double antennaHeight, string measureMethod, string filePath, string fileName);
        Task<ReturnCode> StopStaticSurvey();
        IReadOnlyList<String> GetMeasureMethod();

        Task<IReadOnlyList<ReceiverFileInfo>> GetReceiverFileInfos();
        /// <summary>
        /// dest_path is the local destination; CancelDownloadReceiverFile is the matching call to
        /// stop a transfer.
        /// </summary>
        Task<ReturnCode> DownloadReceiverFile(String filename, String dest_path);
        Task<ReturnCode> CancelDownloadReceiverFile();

        Task<ReturnCode> DeleteAllFiles();

        Task<ReturnCode> DeleteFile(string fileName);

        PowerStatus PowerStatus { get; }
        Task<GNSSRadio> GetRadioParamters();
        GNSSRadio GetInternalRadioSupportedItems(string protocol);
        IEnumerable<string> ListSupportedRadioModes();
        /// <summary>
        /// Bundles into one call, for one protocol, what the single-result methods next to it
        /// return one at a time.
        /// </summary>
        void GetInternalRadioRelatedParameters(string protocol, out GNSSRadio gnssRadio, out IEnumerable<int> supportedSpeedRates, out IEnumerable<double> supportedPowers, out IEnumerable<string> supportedSensitivities);

        IEnumerable<int> ListSupportedSpeedRates(string protocol);
        IEnumerable<double> ListSupportedOutputPowerModes(string protocol);
        IEnumerable<string> ListSupportedSensitivityModes(string protocol);

        Task<IReadOnlyList<SatelliteTrack>> GetSatelliteTrack();
        double GetSatelliteMinElevation();
        IEnumerable<string> ListSupportedRTXDataStreams();
        IEnumerable<Subscription> GetSubscriptions();
        List<string> GetSupportedCorrectionDataSourceType(string linkTypeStr);
        RadioChannel GetCurrentRadioChannel();
        /// <summary>
        /// Takes a GnssInstrumentCapability and returns a mutable List, unlike the read-only
        /// SupportRadioChannelList.
        /// </summary>
        List<RadioChannel> GetRadioChannel(GnssInstrumentCapability cap);

        Task<ReturnCode> SetInternalRadioParameters(GNSSRadio gnssRadio);

        /// <summary>
        /// Uses the same IReadOnlyList&lt;SatelliteTrack&gt; that GetSatelliteTrack returns, so a
        /// list that was read can be edited and written back.
        /// </summary>
        Task<ReturnCode> SetSatelliteTrack(IReadOnlyList<SatelliteTrack> useSatelliteTrack);
        Task<ReturnCode> SetSatelliteMinElevation(double minElevation);
        /// <summary>
        /// A single enable flag covers the whole list.
        /// </summary>
        Task<ReturnCode> SetSatellite(IReadOnlyList<Satellite> SatelliteEnableList, bool enable);

        Task<ReturnCode> SetDeviceAntennaHeight(double antennaHeight, string measureMethod);
        /// <summary>
        /// Returns a Boolean directly rather than a task, selecting the antenna by id and serial
        /// number.
        /// </summary>
        Boolean SetAntenna(int id, string serialNumber);

        InstrumentStatus InstrumentStatus { get; }
        GnssSurveyState SurveyState { get; }
        InstrumentProperty InstrumentProperties { get; }
        InstrumentCapability InstrumentCapabilities { get; }
        GnssInstrumentCapability GnssInstrumentCapabilities { get; }

        Boolean IsReady { get; }
        Boolean IsContinueFastStatic { get; }


    }
}
