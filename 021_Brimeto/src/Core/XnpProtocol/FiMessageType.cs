/* Generated File. Do not modify. */

namespace Brimeto.Core.XnpProtocol
{
    // MetaEnumInternal
    internal enum FiMessageType : byte
    {
        /// <summary>
        /// None = 0 is unset. It says whether a message is a request, a response or an event.
        /// </summary>
        None = 0,
        Request = 1,
        Response = 2,
        DeviceEvent = 3,
        ClientEvent = 4,
        /// <summary>
        /// The name the client gives the request type when it builds request headers.
        /// </summary>
        DeviceRequest = Request
    }
}
