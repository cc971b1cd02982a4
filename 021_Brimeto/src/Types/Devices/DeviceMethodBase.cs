namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Base class for all the device methods.
    /// </summary>
    internal abstract class DeviceMethodBase : DeviceFuncBase
    {
        #region Properties

        /// <summary>
        /// The default time-out in 1ms. A value of 0xffff indicates no default.
        /// </summary>
        public abstract TU16 DefaultTimeOut { get; }

        #endregion Properties
    }
}
