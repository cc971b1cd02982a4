/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.SupervisorManagement
{
    /// <summary>
    /// Three contiguous ids, 1–3; this interface declares no EventId enum in this file.
    /// </summary>
    internal enum FunctionId : byte
    {
        SetPin = 1 ,
        GetPinPukStatus = 2 ,
        GetPinPuk = 3 ,
    }
}
