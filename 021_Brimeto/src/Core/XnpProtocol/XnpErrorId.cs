namespace Brimeto.Core.XnpProtocol
{
    /// <summary>
    /// Error codes the client puts in a GenericError for failures it finds itself. The codes are
    /// not known from these files: Generic is the 1 the client gives its other errors, the rest
    /// follow it.
    /// </summary>
    internal static class XnpErrorId
    {
        public const byte Generic = 1;
        public const byte Busy = 2;
        public const byte InvalidPinPuk = 3;
    }
}
