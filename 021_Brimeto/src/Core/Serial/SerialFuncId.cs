/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.Serial
{
    /// <summary>
    /// Open and Close are 1 and 2 under interface 23.
    /// </summary>
    internal enum FunctionId : byte
    {
        Open = 1 ,
        Close = 2 ,
    }
	
	/// <summary>
	/// Event ids start at 101, apart from the function ids 1 and 2.
	/// </summary>
	internal enum EventId : byte
    {
        DataIn = 101 ,
        DataOut = 102,
	}
}
