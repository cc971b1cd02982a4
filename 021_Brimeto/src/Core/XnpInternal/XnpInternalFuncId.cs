/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.XnpInternal
{
    /// <summary>
    /// Ids span 100–117 with 101–103, 107 and 112 unassigned; VerifySyncTime (115) is listed before
    /// GetSyncTime (113).
    /// </summary>
    internal enum FunctionId : byte
    {
        RegisterClient = 100 ,
        TraceSettings = 104 ,
        UnregisterClient = 105 ,
        SetPowerState = 106 ,
        GetPowerState = 108 ,
        SetSyncTime = 109 ,
        SyncClockAvailable = 110 ,
        GetCapabilities = 111 ,
        VerifySyncTime = 115 ,
        GetSyncTime = 113 ,
        GetFirmwareVersion = 114 ,
        GetCapabilitiesV2 = 116 ,
        PrepareStateChange = 117 ,
    }
	
	/// <summary>
	/// Events 113 and 115 share their numbers with GetSyncTime and VerifySyncTime but live in a
	/// separate enum; MaintenanceServiceNeeded alone is low, at 1.
	/// </summary>
	internal enum EventId : byte
    {
        MaintenanceServiceNeeded = 1 ,
        PowerStateReached = 112 ,
        CapabilitiesChanged = 113 ,
        MyCurrentSystemTime = 115,
	}
}
