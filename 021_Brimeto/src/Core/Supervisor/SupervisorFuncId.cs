/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.Supervisor
{
    /// <summary>
    /// The ids fill 1–50, each number used once but not in listed order: 6 follows 7, 8 comes after
    /// 23, and 30 comes after 15; the next free id is 51.
    /// </summary>
    internal enum FunctionId : byte
    {
        Subscribe = 1 ,
        GetDeviceInfo = 2 ,
        RegisterDevice = 3 ,
        RegisterClientToDevice = 4 ,
        UnregisterDevice = 5 ,
        TraceSettings = 7 ,
        UnregisterClientFromDevice = 6 ,
        RegisterClientToSupervisor = 9 ,
        UnregisterClientFromSupervisor = 10 ,
        GetClientInfo = 11 ,
        TrafficLog = 12 ,
        GetTrafficSettings = 13 ,
        CollectLogData = 14 ,
        /// <summary>
        /// GetCapabilities (15), GetCapabilitiesV2 (30) and GetCapabilitiesEx (32) are three
        /// separate requests, each with its own id.
        /// </summary>
        GetCapabilities = 15 ,
        GetCapabilitiesV2 = 30 ,
        UnlockAccessLevel = 16 ,
        SetState = 17 ,
        GetState = 18 ,
        RebootDevice = 19 ,
        GetInstrumentInfo = 20 ,
        SetUsbPortsPower = 21 ,
        GetUsbPositions = 22 ,
        GetDeviceState = 23 ,
        GetDeviceFirmwareVersions = 8 ,
        CreateSession = 24 ,
        ResumeSession = 25 ,
        JoinSession = 26 ,
        TryTerminateSession = 27 ,
        GetSessionInfo = 28 ,
        AbandonSession = 29 ,
        GetUnlockAccessCode = 31 ,
        GetCapabilitiesEx = 32 ,
        SetSystemTime = 33 ,
        GetSystemTime = 34 ,
        ReadDeviceTraceSettings = 35 ,
        DeviceTraceMaskBitInformation = 36 ,
        StoreDeviceTraceStartSettings = 37 ,
        ClearDeviceStoredTraceSettings = 38 ,
        GetLinkAdapters = 39 ,
        /// <summary>
        /// SetActiveRadio (40) and GetActiveRadio (41) share their names with WirelessNetworking
        /// functions 13 and 14, which belong to a different interface.
        /// </summary>
        SetActiveRadio = 40 ,
        GetActiveRadio = 41 ,
        ClearLogData = 42 ,
        RegisterClientToSupervisor2 = 43 ,
        CapabilityRootCause = 44 ,
        TryUnlockWithPin = 45 ,
        UnlockWithPuk = 46 ,
        GetLowestAllowedFwVersion = 47 ,
        SetLowestAllowedFwVersion = 48 ,
        GetNextServiceDate = 49 ,
        SetNextServiceDate = 50 ,
    }
	
	/// <summary>
	/// Event numbers differ from the SubscriptionType values of the same name, e.g. Network is 3
	/// here but 1 there and Trace is 1 here but 2 there, so map by name, not by cast; PowerChange
	/// has no event in this enum.
	/// </summary>
	internal enum EventId : byte
    {
        Trace = 1 ,
        Log = 2 ,
        Network = 3 ,
        Server = 4 ,
        StateChange = 5 ,
        Session = 6 ,
        DeviceStateChange = 7,
	}
}
