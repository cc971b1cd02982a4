/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.SupervisorDiagnostic
{
    /// <summary>
    /// Function ids run 1–20 with no gaps, in listed order.
    /// </summary>
    internal enum FunctionId : byte
    {
        AutoConfigMountedDevices = 1 ,
        CheckLockedOperatingSystem = 2 ,
        ResetServiceStatus = 3 ,
        ReadAllOwire = 4 ,
        VerifyCapabilitiesWithOWire = 5 ,
        VerifyMountedDevices = 6 ,
        GetProtocolVersions = 7 ,
        GetTransitionErrors = 8 ,
        ClearTransitionError = 9 ,
        GetDeviceHandlerStates = 10 ,
        GetInternalCapabilitiesV2 = 11 ,
        VerifyDeviceStates = 12 ,
        SetDeviceTestMode = 13 ,
        GetDeviceTestMode = 14 ,
        SetDevicePowerState = 15 ,
        /// <summary>
        /// ClearOwireCache (16) has a namesake in OneWireManagement, ClearOneWireCache, which is
        /// numbered 1 there.
        /// </summary>
        ClearOwireCache = 16 ,
        GetNetworkAdapters = 17 ,
        PerformTestAction = 18 ,
        RunProcess = 19 ,
        GetOwireBusStatusAtScan = 20 ,
    }
	
	/// <summary>
	/// RunProcessCompleted takes 19, the same number as the RunProcess function; it sits in a
	/// separate enum, so the two do not collide.
	/// </summary>
	internal enum EventId : byte
    {
        RunProcessCompleted = 19,
	}
}
