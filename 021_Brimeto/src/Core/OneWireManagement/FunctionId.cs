/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.OneWireManagement
{
    /// <summary>
    /// Only two functions; ClearOwireCache is also SupervisorDiagnostic function 16, a different
    /// number under a different interface.
    /// </summary>
    internal enum FunctionId : byte
    {
        ClearOneWireCache = 1 ,
        ReadOneWireCache = 2 ,
    }
}
