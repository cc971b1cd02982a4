namespace Brimeto.Types.Devices
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Wrapping class for CalrivoFIRequest.
    /// </summary>
    /// <typeparam name="T">The request arguments type.</typeparam>
    internal abstract class DeviceRequest<T> : DeviceMethodBase, IRequestData, IFunctionBase
    {
        #region Properties

        /// <summary>
        /// Specifies that this is a request.
        /// </summary>
        [Browsable(false)]
        public override CalrivoFIMessageType MessageType => CalrivoFIMessageType.Request;

        #endregion Properties

        #region Initializing

        /// <summary>
        /// Unpacking the arguments.
        /// </summary>
        /// <param name="reader">The binary reader with access to the message bytes.</param>
        /// <returns>The request arguments.</returns>
        public static new T UnPack(BinaryReader reader)
        {
            // The new modifier hides the base UnPack, so which method runs depends on the static
            // type named at the call, not on the instance.
            return CalrivoSerializeRoot.UnPack<T>(reader);
        }

        #endregion Initializing
    }
}
