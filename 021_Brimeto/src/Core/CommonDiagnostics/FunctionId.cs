/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.CommonDiagnostics
{
    /// <summary>
    /// Ids 1–4 run without gaps; this interface is 32 in InterfaceId and has no EventId enum in
    /// this file.
    /// </summary>
    internal enum FunctionId : byte
    {
        GetTemperatures = 1 ,
        GetAdValues = 2 ,
        GetSysInfo = 3 ,
        SimCapabilityError = 4 ,
    }
}
