/*
 * Turns a GenericError into an SsiException carrying its error code and the message "Protocol
 * error " followed by the error string.
 */
using Brimeto.Core.XnpProtocol;
using Brimeto.Types;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    internal abstract partial class DriverBase
    {
        private static SsiException MapProtocolError(GenericError genericError) {
            TStringA errorString = genericError.ErrorString;
            byte errorCode = genericError.ErrorCode;

            return new SsiException("Protocol error " + errorString, errorCode);
        }
    }
}
