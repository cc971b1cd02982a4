using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Brimeto.Ems.Bsi.Communication;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Units;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;

using CorrectionDataSourceType = Brimeto.Ssi.Interfaces.Gnss.Rtk.CorrectionDataSourceType;
using LinkParameterType = Brimeto.Ssi.Interfaces.Gnss.Rtk.LinkParameterType;

namespace Brimeto.Ems.Bsl.Sensors
{
    /// <summary>
    /// The RTK start with its correction source, the caster's mount points, the correction formats
    /// of the capabilities, the end of the RTX quick start and the removal of all receiver files.
    /// </summary>
    partial class XamarinGnssProviderAndController
    {
        /// <summary>
        /// Starts an RTK survey over the named link and correction source, as StartRtx does for RTX.
        /// A name that is no link or source type, or a value the source cannot take, gives
        /// InvalidParameter; a start the receiver refuses gives ExecutionError.
        /// </summary>
        public async Task<ReturnCode> StartRtk(string linkParamTypeStr, string corrDataSourceTypeStr, string apn = "", string pin = "",
                                               string user = "", string pwd = "", int radioChannelId = -1, int portExRadio = -1, BaudRate rate = BaudRate.Baudrate_NONE,
                                               CharSize bits = CharSize.Bits4, Parity parity = Parity.None, StopBits stopbits = StopBits.None,
                                               string ip = "", int port = -1, string userName = "", string password = "",
                                               string correctionFormatStr = "", string mountPoint = "", string bluetoothAddr = "",
                                               int baseStationIndex = -1, double basePointLat = -1, double basePointLon = -1, double basePointH = -1,
                                               string basePointName = "", string basePointCode = "")
        {
            if (!IsReady)
            {
                return ReturnCode.InvalidParameter;
            }
            try
            {
                var ssiRtkSurvey = sensor.GetInterface<ISsiRtkSurvey>();
                // The app's names: its link types are numbered as the SDK's, its sources are the SDK's under the SDK's names.
                if (!Enum.TryParse(linkParamTypeStr, out Ems.Definition.LinkParameterType appLinkType) || !Enum.TryParse(corrDataSourceTypeStr, out Ems.Definition.CorrectionDataSourceType appSourceType) ||
                    !Enum.TryParse(Enum.GetNames(typeof(CorrectionDataSourceType)).FirstOrDefault(n => Enum.TryParse(n, out Ems.Definition.CorrectionDataSourceType x) && x == appSourceType), out CorrectionDataSourceType dataSourceType))
                {
                    return ReturnCode.InvalidParameter;
                }
                var linkType = (LinkParameterType)appLinkType;
                var linkParam = GetLinkParameter(ssiRtkSurvey, linkType, apn, pin, user, pwd, radioChannelId, portExRadio, rate, bits, parity, stopbits);
                var corrParam = GetCorrectionDataSource(ssiRtkSurvey, dataSourceType, ip, port, userName, password, correctionFormatStr, mountPoint,
                    bluetoothAddr, baseStationIndex, basePointLat, basePointLon, basePointH, basePointName, basePointCode);
                if (linkParam == null || corrParam == null)
                {
                    return ReturnCode.InvalidParameter;
                }
                await Task.Factory.FromAsync(ssiRtkSurvey.BeginStartSurvey, ssiRtkSurvey.EndStartSurvey, new SurveySettings(linkParam, corrParam, new List<IRtkFeature>()), null);
                return ReturnCode.Success;
            }
            catch (Exception e)
            {
                Log.Logger(this).Error($"StartRtk failed {e.Message}");
                return ReturnCode.ExecutionError;
            }
        }

        /// <summary>
        /// Reads the mount points of the NTRIP caster at ip and port: a survey started without a
        /// mount point makes the receiver load the caster's source table, and is ended again. Any
        /// failure gives an empty list.
        /// </summary>
        public async Task<IReadOnlyList<string>> GetMountPoints(string linkParamTypeStr, string ip, int port, string apn = "",
                                                                string pin = "", string user = "", string pwd = "")
        {
            try
            {
                if (IsReady && Enum.TryParse(linkParamTypeStr, out LinkParameterType linkType))
                {
                    var ssiRtkSurvey = sensor.GetInterface<ISsiRtkSurvey>();
                    var caster = (ICorrectionDataSourceNtripSettings)GetCorrectionDataSource(ssiRtkSurvey, CorrectionDataSourceType.NTRIP, ip, port);
                    var settings = new SurveySettings(GetLinkParameter(ssiRtkSurvey, linkType, apn, pin, user, pwd), caster, new List<IRtkFeature>());
                    await Task.Factory.FromAsync(ssiRtkSurvey.BeginStartSurvey, ssiRtkSurvey.EndStartSurvey, settings, null);
                    await Task.Factory.FromAsync(ssiRtkSurvey.BeginEndSurvey, ssiRtkSurvey.EndEndSurvey, null);
                    return (caster.MountPointTable ?? new string[0][]).Select(row => row[0]).ToList();
                }
            }
            catch (Exception e)
            {
                Log.Logger(this).Error($"GetMountPoints failed {e.Message}");
            }
            return new List<string>();
        }

        /// <summary>
        /// Creates the correction source of the given type and hands it what the caller supplied;
        /// an empty string or -1 is a value not supplied. The RTX sources need the reference frame,
        /// its epoch and the tectonic plate. Returns null when a supplied value does not fit.
        /// </summary>
        private ICorrectionDataSource GetCorrectionDataSource(ISsiRtkSurvey ssiRtkSurvey, CorrectionDataSourceType type, string ip = "", int port = -1,
            string userName = "", string password = "", string format = "", string mountPoint = "", string bluetoothAddr = "",
            int baseStationIndex = -1, double basePointLat = -1, double basePointLon = -1, double basePointH = -1, string basePointName = "",
            string basePointCode = "", string referenceFrame = "", string referenceFrameEpoch = "", string tectonicPlate = "", string stream = "",
            string posAiding = "")
        {
            // No receiver here takes a position aiding, so posAiding is not handed on.
            var source = ssiRtkSurvey.CreateCorrectionDataSource(type);
            if (!string.IsNullOrEmpty(format))
            {
                if (!(source is ICorrectionDataSourceFormatSettings formatSettings) || !Enum.TryParse(format, out CorrectionDataFormat dataFormat))
                {
                    return null;
                }
                formatSettings.Format = dataFormat;
            }
            if (source is ICorrectionDataSourceNtripSettings ntrip)
            {
                ntrip.Server = ip;
                ntrip.Port = port;
                ntrip.User = userName;
                ntrip.Password = password;
                ntrip.MountPoint = mountPoint;
            }
            else if (source is ICorrectionDataSourceBaseSettings baseSettings)
            {
                baseSettings.StationIndex = baseStationIndex;
                baseSettings.StationName = basePointName;
                baseSettings.StationCode = basePointCode;
                // Without a base point the receiver keeps the position it was given.
                if (basePointLat != -1 && basePointLon != -1 && basePointH != -1)
                {
                    baseSettings.Coordinates = new Coordinates(Degree.ToRadian(basePointLon), Degree.ToRadian(basePointLat), basePointH);
                }
            }
            else if (source is ICorrectionDataSourceBluetoothRoverSettings bluetooth)
            {
                bluetooth.DeviceAddress = bluetoothAddr;
            }
            else if (source is ICorrectionDataSourceRtxSettings rtx)
            {
                RTXDataStream dataStream = default;
                if (string.IsNullOrEmpty(referenceFrame) || string.IsNullOrEmpty(referenceFrameEpoch) || string.IsNullOrEmpty(tectonicPlate)
                    || (!string.IsNullOrEmpty(stream) && !Enum.TryParse(stream, out dataStream)))
                {
                    return null;
                }
                rtx.ReferenceFrame = referenceFrame;
                rtx.ReferenceFrameEpoch = referenceFrameEpoch;
                rtx.TectonicPlate = tectonicPlate;
                rtx.Stream = string.IsNullOrEmpty(stream) ? (RTXDataStream?)null : dataStream;
            }
            return source;
        }

        /// <summary>
        /// Fills the correction formats of the radio, NTRIP, direct IP and Bluetooth sources. The
        /// receiver's sources have no base form for direct IP and Bluetooth, so those stay empty.
        /// </summary>
        void GetBroadcastFormat(GnssInstrumentCapability cap)
        {
            try
            {
                var ssiRtkSurvey = sensor.GetInterface<ISsiRtkSurvey>();
                cap.supportedRadioRoverDataFormats.AddRange(ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.RoverViaRadio).Select(x => x.ToString()));
                cap.supportedRadioBaseDataFormats.AddRange(ssiRtkSurvey.GetSupportedBaseRtkCorrectionFormats(CorrectionDataSourceType.BaseViaRadio).Select(x => x.ToString()));
                cap.supportedNtripRoverDataFormats.AddRange(ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.NTRIP).Select(x => x.ToString()));
                cap.supportedDirectIPRoverDataFormats.AddRange(ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.DirectIP).Select(x => x.ToString()));
                cap.supportedBluetoothRoverDataFormats.AddRange(ssiRtkSurvey.GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType.BluetoothRover).Select(x => x.ToString()));
            }
            catch (Exception)
            {
            }
        }

        public Task<ReturnCode> RtxQuickStartCancel()
        {
            return RunRtxQuickStart(quickStart => quickStart.CancelInitRtxReferencePosition());
        }

        public Task<ReturnCode> RtxQuickStartComplete()
        {
            return RunRtxQuickStart(quickStart => quickStart.CompleteInitialization());
        }

        /// <summary>
        /// Runs a quick start step with the result codes of RtxQuickStartInitialize.
        /// </summary>
        private Task<ReturnCode> RunRtxQuickStart(Action<ISsiRtxQuickStartBeta> step)
        {
            if (!IsReady)
            {
                return Task.FromResult(ReturnCode.NotReady);
            }
            return Task.Run(() =>
            {
                try
                {
                    step(sensor.GetInterface<ISsiRtxQuickStartBeta>());
                    return ReturnCode.Success;
                }
                catch (Exception)
                {
                    return ReturnCode.Failed;
                }
            });
        }

        /// <summary>
        /// Deletes the receiver's files one by one and stops at the first that fails; a failure
        /// gives RXSENSOR_CMD_FAILED as DeleteFile does.
        /// </summary>
        public Task<ReturnCode> DeleteAllFiles()
            => Task.Run(() =>
            {
                if (!IsReady)
                {
                    return ReturnCode.RXSENSOR_CMD_FAILED;
                }
                try
                {
                    receiverFilesHoster.ListReceiverFiles(receiverFilesHoster.PendingFiles).ToList().ForEach(receiverFilesHoster.DeleteReceiverFile);
                    return ReturnCode.Success;
                }
                catch (Exception)
                {
                    return ReturnCode.RXSENSOR_CMD_FAILED;
                }
            });
    }
}
