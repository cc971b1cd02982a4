namespace Brimeto.Types.Devices
{
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Base class for events that are initiated on the client (device) and is received on the server (receiver).
    /// </summary>
    internal abstract class DeviceEventFromClient<T> : DeviceEvent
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
        public override CalrivoOriginSource Origin => CalrivoOriginSource.Client;

        #endregion Properties

        #region Methods

        /// <summary>
        /// UnPacking the arguments.
        /// </summary>
        /// <param name="reader">The stream to use for the conversion.</param>
        /// <returns>The event arguments.</returns>
        public static new T UnPack(BinaryReader reader)
        {
            // Hides the base UnPack like the other function bases; callers must name this type to
            // reach it.
            T result;
            Globals.UnPack(reader, out result);
            // The result is returned as assigned by Globals.UnPack, with no validation at this
            // level.
            return result;
        }

        #endregion Methods
    }
}
