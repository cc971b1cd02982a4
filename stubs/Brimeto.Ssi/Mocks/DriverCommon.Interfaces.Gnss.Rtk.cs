// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Rtk: the
// RTK survey feature base, the links corrections come over, the correction sources, radio channels,
// Bluetooth devices and RTK features. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Rtk;
using Brimeto.Ssi.Interfaces.Gnss.RtxQuickStart;
using Brimeto.Ssi.Interfaces.Gnss.Survey;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Rtk
{
    public abstract class SsiRtkBase : ISsiRtkSurvey
    {
        private SurveyState surveyState = SurveyState.Idle;

        public event EventHandler<SurveyStateChangedEventArgs> SurveyStateChanged;

        public event EventHandler<ReferenceStationUpdateEventArgs> ReferenceStationUpdated;

        public event EventHandler<DatumRtcmParametersEventArgs> DatumRTCMParametersUpdate;

        public event EventHandler<DatumRtcmGridResidualsEventArgs> DatumRTCMGridResidualsUpdate;

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.RtkSurvey; }
        }

        public SurveyState SurveyState
        {
            get { return surveyState; }
            protected set
            {
                if (value == surveyState)
                    return;
                surveyState = value;
                SurveyStateChanged?.Invoke(this, new SurveyStateChangedEventArgs(value));
            }
        }

        /// <summary>The settings of the running survey.</summary>
        public abstract SurveySettings SurveySettings { get; }

        public bool IsSupported(LinkParameterType linkParameterType)
        {
            return ListSupportedLinkParameterTypes().Contains(linkParameterType);
        }

        public abstract IEnumerable<LinkParameterType> ListSupportedLinkParameterTypes();

        public abstract IEnumerable<CorrectionDataSourceType> ListSupportedCorrectionDataSourceTypes(LinkParameterType linkParameterType);

        public abstract IEnumerable<RtkFeatureType> ListSupportedRtkFeatureTypes(CorrectionDataSourceType correctionDataSourceType);

        public abstract ILinkParameter CreateLinkParameter(LinkParameterType linkParameterType);

        public abstract ICorrectionDataSource CreateCorrectionDataSource(CorrectionDataSourceType correctionDataSourceType);

        public abstract IRtkFeature CreateRtkFeature(RtkFeatureType rtkFeatureType);

        public IEnumerable<CorrectionDataFormat> GetSupportedRoverRtkCorrectionFormats(CorrectionDataSourceType correctionDataSourceType)
        {
            return GetSupportedFormats(correctionDataSourceType, false);
        }

        public IEnumerable<CorrectionDataFormat> GetSupportedBaseRtkCorrectionFormats(CorrectionDataSourceType correctionDataSourceType)
        {
            return GetSupportedFormats(correctionDataSourceType, true);
        }

        /// <summary>The formats of the source, when one of the receiver's links offers it and it is (or is not) a base source.</summary>
        private IEnumerable<CorrectionDataFormat> GetSupportedFormats(CorrectionDataSourceType correctionDataSourceType, bool asBase)
        {
            if (!ListSupportedLinkParameterTypes().SelectMany(ListSupportedCorrectionDataSourceTypes).Contains(correctionDataSourceType))
                return Enumerable.Empty<CorrectionDataFormat>();
            var source = CreateCorrectionDataSource(correctionDataSourceType) as ICorrectionDataSourceFormatSettings;
            if (source == null || source is ICorrectionDataSourceBaseSettings != asBase)
                return Enumerable.Empty<CorrectionDataFormat>();
            return source.SupportedFormats;
        }

        public abstract void StartSurvey(SurveySettings settings);

        public abstract void CancelStartSurvey();

        public abstract void EndSurvey();

        public abstract void DisconnectCorrectionSource(LinkParameterType linkParameterType);

        public IAsyncResult BeginStartSurvey(SurveySettings settings, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(StartSurvey, settings, callback, state);
        }

        public void EndStartSurvey(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IAsyncResult BeginEndSurvey(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(EndSurvey, callback, state);
        }

        public void EndEndSurvey(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IAsyncResult BeginDisconnectCorrectionSource(LinkParameterType linkParameterType, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(DisconnectCorrectionSource, linkParameterType, callback, state);
        }

        public void EndDisconnectCorrectionSource(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        protected void OnReferenceStationUpdate(object sender, ReferenceStationUpdateEventArgs e)
        {
            ReferenceStationUpdated?.Invoke(sender, e);
        }
    }

    public class RadioChannel : IRadioChannel
    {
        public RadioChannel(int id, double frequency, bool inUse)
        {
            Id = id;
            Frequency = frequency;
            InUse = inUse;
        }

        public int Id { get; private set; }

        public double Frequency { get; private set; }

        public bool InUse { get; private set; }
    }

    public class BluetoothDevice : IBluetoothDevice
    {
        public BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>Internet through the receiver's own modem.</summary>
    public class LinkParameterInternalInternetSettings : ILinkParameterInternalInternetSettings
    {
        public string APN { get; set; }

        public string Pin { get; set; }

        public string User { get; set; }

        public string Password { get; set; }
    }

    /// <summary>Internet through the controller; the callback opens the controller's connection.</summary>
    public class LinkParameterControllerInternetSettings : ILinkParameter
    {
        private readonly Action connect;

        public LinkParameterControllerInternetSettings(Action connect)
        {
            this.connect = connect;
        }

        public void Connect()
        {
            connect();
        }
    }

    public class LinkParameterInternalModemSettings : ILinkParameter
    {
    }

    public class LinkParameterControllerModemSettings : ILinkParameter
    {
    }

    /// <summary>A modem reached over Bluetooth; the driver lists the devices in reach.</summary>
    public class LinkParameterBluetoothModemSettings : ILinkParameter
    {
        private readonly Func<BluetoothDeviceListContainer> loadBluetoothDevices;

        public LinkParameterBluetoothModemSettings(Func<BluetoothDeviceListContainer> loadBluetoothDevices)
        {
            this.loadBluetoothDevices = loadBluetoothDevices;
        }

        public string DeviceAddress { get; set; }

        public BluetoothDeviceListContainer LoadBluetoothDevices()
        {
            return loadBluetoothDevices();
        }
    }

    /// <summary>The receiver's internal radio; the driver scans for its channels.</summary>
    public class LinkParameterInternalRadioSettings : ILinkParameterInternalRadioSettings
    {
        private readonly Func<IEnumerable<IRadioChannel>> scanForChannels;

        public LinkParameterInternalRadioSettings(Func<IEnumerable<IRadioChannel>> scanForChannels)
        {
            this.scanForChannels = scanForChannels;
        }

        public int ChannelId { get; set; }

        public IEnumerable<IRadioChannel> ScanForChannels()
        {
            return scanForChannels();
        }
    }

    /// <summary>A radio on a serial port; the driver scans for its channels over the port settings.</summary>
    public class LinkParameterExternalRadioSettings : ILinkParameterExternalRadioSettings
    {
        private readonly Func<int, int, int, int, Parity, IEnumerable<IRadioChannel>> scanForChannels;

        public LinkParameterExternalRadioSettings(Func<int, int, int, int, Parity, IEnumerable<IRadioChannel>> scanForChannels)
        {
            this.scanForChannels = scanForChannels;
        }

        public int Port { get; set; }

        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        public Parity Parity { get; set; }

        public int StopBits { get; set; }

        public int ChannelId { get; set; }

        public IEnumerable<IRadioChannel> ScanForChannels()
        {
            return scanForChannels(Port, BaudRate, DataBits, StopBits, Parity);
        }
    }

    public class LinkParameterInternalBluetoothSettings : ILinkParameterInternalBluetoothSettings
    {
    }

    public class LinkParameterRTXSatelliteSettings : ILinkParameterRTXSatelliteSettings
    {
    }

    /// <summary>A source of corrections and the data formats it can deliver.</summary>
    public abstract class CorrectionDataSourceSettings : ICorrectionDataSourceFormatSettings
    {
        protected CorrectionDataSourceSettings(CorrectionDataSourceType type, IEnumerable<CorrectionDataFormat> supportedFormats)
        {
            Type = type;
            SupportedFormats = supportedFormats.ToList();
        }

        public CorrectionDataSourceType Type { get; private set; }

        public IEnumerable<CorrectionDataFormat> SupportedFormats { get; private set; }

        public CorrectionDataFormat? Format { get; set; }
    }

    /// <summary>Corrections from an NTRIP caster's mount point.</summary>
    public class CorrectionDataSourceNTRIPSettings : CorrectionDataSourceSettings, ICorrectionDataSourceNtripSettings
    {
        public CorrectionDataSourceNTRIPSettings(IEnumerable<CorrectionDataFormat> supportedFormats)
            : this(CorrectionDataSourceType.NTRIP, supportedFormats)
        {
        }

        protected CorrectionDataSourceNTRIPSettings(CorrectionDataSourceType type, IEnumerable<CorrectionDataFormat> supportedFormats)
            : base(type, supportedFormats)
        {
        }

        public string Server { get; set; }

        public int Port { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public string MountPoint { get; set; }

        /// <summary>The caster's source table, one row of fields per mount point, as last requested.</summary>
        public string[][] MountPointTable { get; private set; }

        /// <summary>Loads the caster's source table so a mount point can be chosen from it.</summary>
        public void RequestMountPoint(Func<string[][]> loadMountPointTable)
        {
            MountPointTable = loadMountPointTable();
        }
    }

    /// <summary>NTRIP corrections for a virtual reference station at the given position.</summary>
    public class CorrectionDataSourceNTRIPWithVRSPositionSettings : CorrectionDataSourceNTRIPSettings
    {
        public CorrectionDataSourceNTRIPWithVRSPositionSettings(IEnumerable<CorrectionDataFormat> supportedFormats, Coordinates position)
            : base(CorrectionDataSourceType.VirtualReferenceStation, supportedFormats)
        {
            Position = position;
        }

        public Coordinates Position { get; set; }
    }

    public class CorrectionDataSourceGSMInternalSettings : CorrectionDataSourceSettings
    {
        public CorrectionDataSourceGSMInternalSettings(IEnumerable<CorrectionDataFormat> supportedFormats)
            : base(CorrectionDataSourceType.GSM_Internal, supportedFormats)
        {
        }
    }

    public class CorrectionDataSourceGSMExternalSettings : CorrectionDataSourceSettings
    {
        public CorrectionDataSourceGSMExternalSettings(IEnumerable<CorrectionDataFormat> supportedFormats)
            : base(CorrectionDataSourceType.GSM_External, supportedFormats)
        {
        }
    }

    public class CorrectionDataSourceRadioRoverSettings : CorrectionDataSourceSettings
    {
        public CorrectionDataSourceRadioRoverSettings(IEnumerable<CorrectionDataFormat> supportedFormats)
            : base(CorrectionDataSourceType.RoverViaRadio, supportedFormats)
        {
        }
    }

    /// <summary>Sends corrections over radio as a base at the given position.</summary>
    public class CorrectionDataSourceRadioBaseSettings : CorrectionDataSourceSettings, ICorrectionDataSourceBaseSettings
    {
        public CorrectionDataSourceRadioBaseSettings(IEnumerable<CorrectionDataFormat> supportedFormats)
            : base(CorrectionDataSourceType.BaseViaRadio, supportedFormats)
        {
        }

        public Coordinates Coordinates { get; set; }

        public int StationIndex { get; set; }

        public string StationName { get; set; }

        public string StationCode { get; set; }
    }

    public class CorrectionDataSourcePPPServiceSettings : CorrectionDataSourceSettings
    {
        public CorrectionDataSourcePPPServiceSettings()
            : base(CorrectionDataSourceType.PPPViaInternet, Enumerable.Empty<CorrectionDataFormat>())
        {
        }
    }

    /// <summary>RTX corrections; they come in the receiver's own format.</summary>
    public abstract class CorrectionDataSourceRtxSettings : CorrectionDataSourceSettings, ICorrectionDataSourceRtxSettings
    {
        protected CorrectionDataSourceRtxSettings(CorrectionDataSourceType type)
            : base(type, Enumerable.Empty<CorrectionDataFormat>())
        {
        }

        public string ReferenceFrame { get; set; }

        public string ReferenceFrameEpoch { get; set; }

        public string TectonicPlate { get; set; }

        public RTXDataStream? Stream { get; set; }
    }

    public class CorrectionDataSourceRtxViaSatelliteSettings : CorrectionDataSourceRtxSettings
    {
        public CorrectionDataSourceRtxViaSatelliteSettings()
            : base(CorrectionDataSourceType.RTXViaSatellite)
        {
        }
    }

    public class CorrectionDataSourceRtxViaIpSettings : CorrectionDataSourceRtxSettings, ICorrectionDataSourceRtxViaIpSettings
    {
        public CorrectionDataSourceRtxViaIpSettings()
            : base(CorrectionDataSourceType.RTXViaIP)
        {
        }

        public IEnumerable<RTXDataStream> ListSupportedRTXDataStreams()
        {
            return Enumerable.Empty<RTXDataStream>();
        }
    }

    public class RtkFeatureXFill : IRtkFeature
    {
    }

    public class RtkFeaturePPP : IRtkFeature
    {
    }

    public class RtkFeatureUserIdentification : IRtkFeature
    {
    }
}
