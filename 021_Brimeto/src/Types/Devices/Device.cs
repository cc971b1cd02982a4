namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Defines an interface for a driver.
    /// </summary>
    internal class InterfaceDefinition
    {
        /// <summary>
        /// The interfaceId member.
        /// </summary>
        private int interfaceId = 0;

        /// <summary>
        /// The interfaceName member.
        /// </summary>
        private string interfaceName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceDefinition"/> class.
        /// </summary>
        /// <param name="interfaceId">
        /// The interface id.
        /// </param>
        /// <param name="interfaceName">
        /// The interface name.
        /// </param>
        public InterfaceDefinition(int interfaceId, string interfaceName)
        {
            // The name is stored as given and may be null.
            this.interfaceId = interfaceId;
            this.interfaceName = interfaceName;
        }

        /// <summary>
        /// Gets the interface id.
        /// </summary>
        /// <value>
        /// The interface id.
        /// </value>
        public int InterfaceId
        {
            get { return this.interfaceId; }
        }

        /// <summary>
        /// Gets the interface name.
        /// </summary>
        /// <value>
        /// The interface name.
        /// </value>
        public string InterfaceName
        {
            // Both values are set only in the constructor, so an instance never changes after it
            // is built.
            get { return this.interfaceName; }
        }
    }

    /// <summary>
    /// Defines a driver.
    /// </summary>
    internal abstract class DeviceDefinition
    {
        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        public abstract int DeviceType
        {
            // Implementations return a fixed description of one device type and name.
            get;
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public abstract string DeviceName
        {
            get;
        }

        /// <summary>
        /// Gets the interfaces.
        /// </summary>
        /// <value>
        /// The interfaces.
        /// </value>
        public abstract InterfaceDefinition[] Interfaces
        {
            get;
        }
    }
}
