namespace Brimeto.Types.Devices
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines a driver.
    /// </summary>
    internal class DeviceDefinitionGeneral : DeviceDefinition
    {
        /// <summary>
        /// The interfaces member.
        /// </summary>
        protected List<InterfaceDefinition> interfaces = new List<InterfaceDefinition>();

        /// <summary>
        /// The deviceType member.
        /// </summary>
        protected int deviceType = -1;

        /// <summary>
        /// The deviceName member.
        /// </summary>
        protected string deviceName = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDefinitionGeneral"/> class.
        /// </summary>
        /// <param name="deviceType">
        /// The device type.
        /// </param>
        /// <param name="deviceName">
        /// The device name.
        /// </param>
        public DeviceDefinitionGeneral(int deviceType, string deviceName)
        {
            this.deviceType = deviceType;
            this.deviceName = deviceName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDefinitionGeneral"/> class.
        /// </summary>
        /// <param name="deviceType">
        /// The device type.
        /// </param>
        /// <param name="deviceName">
        /// The device name.
        /// </param>
        /// <param name="interfaces">
        /// The interfaces.
        /// </param>
        public DeviceDefinitionGeneral(int deviceType, string deviceName, InterfaceDefinition[] interfaces)
            : this(deviceType, deviceName)
        {
            // AddRange throws ArgumentNullException when interfaces is null. The array elements
            // are copied into the list, so later changes to the caller's array do not show here.
            this.interfaces.AddRange(interfaces);
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        public override int DeviceType
        {
            // The -1 field default is always replaced, because both constructors set deviceType.
            get { return this.deviceType; }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>
        /// The name of the device.
        /// </value>
        public override string DeviceName
        {
            get { return this.deviceName; }
        }

        /// <summary>
        /// Gets the interfaces.
        /// </summary>
        /// <value>
        /// The interfaces.
        /// </value>
        public override InterfaceDefinition[] Interfaces
        {
            // Each call returns a new array, so changing it leaves the stored list untouched;
            // AddInferface is the only way to add entries.
            get { return this.interfaces.ToArray(); }
        }

        /// <summary>
        /// Adds the inferface.
        /// </summary>
        /// <param name="interfaceId">The interface id.</param>
        /// <param name="interfaceName">The interface name.</param>
        public void AddInferface(int interfaceId, string interfaceName)
        {
            // Duplicate ids are not checked, so the same interface id can appear more than once.
            this.interfaces.Add(new InterfaceDefinition(interfaceId, interfaceName));
        }
    }
}
