namespace Brimeto.Types.Devices
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Wrapping class for CalrivoFIResponse.
    /// </summary>
    /// <typeparam name="T">The response arguments type.</typeparam>
    internal abstract class DeviceResponse<T> : DeviceMethodBase, IResponseData, IFunctionBase
    {
        #region Initializing

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DeviceResponse()
        {
        }

        #endregion Initializing

        #region Properties

        /// <summary>
        /// Specifies that this is a response.
        /// </summary>
        [Browsable(false)]
        public override CalrivoFIMessageType MessageType => CalrivoFIMessageType.Response;

        #endregion Properties

        #region Methods

        /// <summary>
        /// UnPacking the arguments.
        /// </summary>
        /// <param name="reader">The stream to use for the conversion.</param>
        /// <returns>The request arguments.</returns>
        public static new T UnPack(BinaryReader reader)
        {
            // Responses unpack through Globals.UnPack, while requests use
            // CalrivoSerializeRoot.UnPack; keep the two paths apart when changing either one.
            T val;
            // Callers get back whatever value Globals.UnPack assigns to the out parameter; no
            // check is made on it here.
            Globals.UnPack(reader, out val);
            return val;
        }

        #endregion Methods
    }
}
