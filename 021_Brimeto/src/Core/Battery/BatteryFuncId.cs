/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.Battery
{
    /// <summary>
    /// BatteryStatus (1) is the only function and PowerChanged (1) the only event; both are read
    /// under Battery, interface 96.
    /// </summary>
    internal enum FunctionId : byte
    {
        BatteryStatus = 1 ,
    }
	
	internal enum EventId : byte
    {
        PowerChanged = 1,
	}
}
