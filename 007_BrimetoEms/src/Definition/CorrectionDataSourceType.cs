/*
 * Sources of GNSS correction data, numbered implicitly from NTRIP (0) through RTXTest (15). Most
 * later names are aliases of those values; RtcmNtrip, Gps, NtripInternet and RTKNetwork, for
 * example, all equal NTRIP. Because aliased values are equal, compare values rather than names,
 * since ToString on a shared value may return any of its names.
 */
namespace Brimeto.Ems.Definition
{
    public enum CorrectionDataSourceType
    {
        NTRIP = 0,
        GSMInternal,
        GSM,
        RadioRover,
        RadioBase,
        BluetoothRover,
        BluetoothBase,
        RTXViaSatellite,
        NTRIPWithVRSPosition,
        SBAS,
        DirectIP,
        DirectIPBase,
        BrimetoHub,
        RTXViaIP,
        PPPService,            ///< e.g. ITrans.
        RTXTest,
        // Other names the app uses.
        RTXNetwork = RTXViaIP,
        RTKNetwork = NTRIP,
        RTKNetworkRelay = DirectIP,
        RTKNetworkFreeRelay = DirectIPBase,
        Bluetooth = BluetoothRover,
        Controller = BluetoothBase,
        Direct = RadioBase,
        NtripInternet = NTRIP,
        RTX = RTXViaSatellite,
        Radio = RadioRover,
        RadioTransmit = RadioBase,
        BluetoothRadio = BluetoothRover,
        External_RTKOverBluetooth = BluetoothRover,
        External_RTKOverRadio = RadioRover,
        External_RTKOverNetwork = NTRIP,
        /// <summary>
        /// AtomPcs is RTXTest + 1, so it, HxGnOem and TeriaSat take 16, 17 and 18, which are new
        /// values rather than aliases.
        /// </summary>
        AtomPcs = RTXTest + 1,
        HxGnOem,
        TeriaSat,
        // The app's names for network (NTRIP, TCP), radio, Bluetooth, PPP and satellite sources.
        RtcmNtrip = NTRIP,
        Gps = NTRIP,
        Glonass = NTRIPWithVRSPosition,
        Tcp = DirectIP,
        IntRadio = RadioRover,
        RoverCorrectionIn = BluetoothRover,
        GnssInstrumentPpp = PPPService,
        StarfireItu = RTXViaSatellite,
        // The SDK's names for the sources the receiver lists.
        GSM_Internal = GSMInternal, GSM_External = GSM, RoverViaRadio = RadioRover, BaseViaRadio = RadioBase, VirtualReferenceStation = NTRIPWithVRSPosition, PPPViaInternet = PPPService
    };
}
