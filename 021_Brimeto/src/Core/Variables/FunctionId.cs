/* Generated File. Do not modify. */
using System.IO;

using Brimeto.Types;
using Brimeto.Types.Devices;
using Brimeto.Types.Taskprocessing;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.CalrivoType.ConvertTypes;
using Brimeto.Types.CalrivoType.Fi;
using Brimeto.Types.CalrivoType.Tsip;


namespace Brimeto.Core.Variables
{
    internal enum FunctionId : byte
    {
        /// <summary>
        /// The ids lie in 230–239, with 232 unassigned; TVarGet (239) is listed after
        /// PtVarClearCommit (238).
        /// </summary>
        PtVarCommit = 230 ,
        TVarCommit = 231 ,
        PVarGetIdList = 233 ,
        PVarGet = 234 ,
        PVarClear = 235 ,
        PVarStore = 236 ,
        /// <summary>
        /// TVarGetIdList (237) uses the same number as DeviceCommon's TraceMaskBitInformation,
        /// under a different interface.
        /// </summary>
        TVarGetIdList = 237 ,
        PtVarClearCommit = 238 ,
        TVarGet = 239 ,
    }
}
