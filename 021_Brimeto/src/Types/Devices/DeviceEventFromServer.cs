namespace Brimeto.Types.Devices
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Base class for events that are initiated on the server (receiver) and is received on the client (device).
    /// </summary>
    internal abstract class DeviceEventFromServer<T> : DeviceEvent
    {
        #region Properties

        /// <summary>
        /// Specifies that this is an event.
        /// </summary>
        [Browsable(false)]
        public override CalrivoFIMessageType MessageType => CalrivoFIMessageType.Event;

        /// <summary>
        /// The source where the event is initiated.
        /// </summary>
        public override CalrivoOriginSource Origin => CalrivoOriginSource.Server;

        #endregion Properties

        #region Methods

        /// <summary>
        /// UnPacking the arguments.
        /// </summary>
        /// <param name="reader">The stream to use for the conversion.</param>
        /// <returns>The event arguments.</returns>
        public static new T UnPack(BinaryReader reader)
        {
            // Same unpacking path as the client event; only Origin differs between the two event
            // bases.
            T result;
            Globals.UnPack(reader, out result);
            // The result is returned as assigned by Globals.UnPack, with no validation at this
            // level.
            return result;
        }

        #endregion Methods
    }
}
