namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Base class for the events.
    /// </summary>
    internal abstract class DeviceEvent : DeviceFuncBase, IEventData, IFunctionBase
    {
        #region Properties

        /// <summary>
        /// The source from which the event origins.
        /// </summary>
        public abstract CalrivoOriginSource Origin { get; }


        #endregion Properties
    }
}
