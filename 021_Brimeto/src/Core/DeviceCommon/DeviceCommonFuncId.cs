/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.DeviceCommon
{
    /// <summary>
    /// Ids are not in numeric order: 1–5 sit apart from the 210–237 block, and 218–222 follow 237,
    /// so check every value before adding one.
    /// </summary>
    internal enum FunctionId : byte
    {
        Bounce = 210 ,
        StartStreamWithData = 211 ,
        StopStreamWithData = 212 ,
        /// <summary>
        /// StopCommand shares 216 with EventId.StopCommandEvent; they are separate enums, so the
        /// equal numbers do not clash.
        /// </summary>
        StopCommand = 216 ,
        Stop = 217 ,
        ReadTraceSettings = 220 ,
        TraceMaskBitInformation = 237 ,
        SendLocallyStoredTrace = 218 ,
        ClearLocallyStoredTrace = 219 ,
        StoreTraceStartSettings = 221 ,
        ClearStoredTraceSettings = 222 ,
        SetClientBounceMode = 1 ,
        SendServiceLogEntries = 2 ,
        ClearServiceLogEntries = 3 ,
        WriteServiceLogEntry = 4 ,
        QueryRequestStatus = 5 ,
    }
	
	/// <summary>
	/// StreamWithData is 203, a number that neither stream function (211, 212) uses.
	/// </summary>
	internal enum EventId : byte
    {
        BounceExpired = 1 ,
        ServiceLogEntry = 2 ,
        StreamWithData = 203 ,
        StopCommandEvent = 216,
	}
}
