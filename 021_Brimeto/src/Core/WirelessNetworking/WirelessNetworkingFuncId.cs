/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.WirelessNetworking
{
    internal enum FunctionId : byte
    {
        WirelessScan = 1 ,
        SetUserCredentials = 2 ,
        InstallCertificate = 3 ,
        /// <summary>
        /// TestInfrastructureNetwork (241) sits apart from the contiguous 1–16 run it is listed
        /// among.
        /// </summary>
        TestInfrastructureNetwork = 241 ,
        GetNetworkInfo = 4 ,
        SetNetworkInfo = 5 ,
        SetChannelRange = 6 ,
        GetChannelRange = 7 ,
        GetUser = 8 ,
        GetInterfaceState = 9 ,
        GetCirronetNetworkConfiguration = 10 ,
        SetCirronetNetworkConfiguration = 11 ,
        ApplyWirelessChanges = 12 ,
        SetActiveRadio = 13 ,
        GetActiveRadio = 14 ,
        RevertWirelessChanges = 15 ,
        /// <summary>
        /// ApplyWirelessChanges2 (16) is a separate request from ApplyWirelessChanges (12), each
        /// keeping its own number.
        /// </summary>
        ApplyWirelessChanges2 = 16 ,
    }
	
	/// <summary>
	/// WirelessChangesApplied (1) is the only event, in its own enum, so it does not collide with
	/// WirelessScan (1).
	/// </summary>
	internal enum EventId : byte
    {
        WirelessChangesApplied = 1,
	}
}
