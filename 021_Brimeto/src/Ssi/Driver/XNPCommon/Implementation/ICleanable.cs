/* Generated Source File. Do not modify */

using Brimeto.Ssi.Driver.XNPCommon.Core;
using Brimeto.Ssi.Driver.XNPCommon.DeviceDriver;
using Brimeto.Ssi.Driver.XNPCommon.Types;
using Brimeto.Types.CalrivoType;
using Brimeto.Types.ScriptParser;
using Brimeto.Core.Supervisor;
using Brimeto.Core.XnpProtocol;
using Brimeto.Types;

namespace Brimeto.Ssi.Driver.XNPCommon.Implementation
{
    /// <summary>
    /// Implemented by types that can be asked to Clean; the method takes and returns nothing, so
    /// any outcome shows through state or exceptions.
    /// </summary>
    internal interface ICleanable
    {
        void Clean();
    }
}
