/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.InstrumentConnect
{
    internal enum FunctionId : byte
    {
        /// <summary>
        /// The interface has one function, Prepare, and one event, PrepareComplete, both numbered 1
        /// in separate enums.
        /// </summary>
        Prepare = 1 ,
    }
	
	internal enum EventId : byte
    {
        PrepareComplete = 1,
	}
}
