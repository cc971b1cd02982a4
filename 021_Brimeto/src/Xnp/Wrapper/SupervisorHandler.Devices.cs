namespace Brimeto.Xnp.Wrapper
{
    using System;
    using Brimeto.Core.CommonTypes;
    using Brimeto.Core.CoreCommon;
    using Brimeto.Types;
    using Brimeto.Xnp.Wrapper.Reflection;

    /// <summary>
    /// Device registration and the capability check of the supervisor handler.
    /// </summary>
    internal partial class SupervisorHandler
    {
        /// <summary>
        /// Registers the client to a device and sets up a handler of the given type for the address
        /// the supervisor gives the device.
        /// </summary>
        /// <typeparam name="TDeviceHandler">The handler type to create.</typeparam>
        /// <param name="deviceActorType">Specified the device actor type to register</param>
        /// <param name="deviceAddress">Specified the device address to register</param>
        /// <param name="deviceSerialNumber">Specified the device serial number to register.</param>
        /// <param name="deviceHandler">The device handler, null when the registration failed</param>
        /// <returns>Request status information</returns>
        public virtual IRequestInfo RegisterClientToDevice<TDeviceHandler>(byte deviceActorType, ushort deviceAddress, uint deviceSerialNumber, out TDeviceHandler deviceHandler)
            where TDeviceHandler : class, IXnpDeviceHandler, new()
        {
            deviceHandler = null;
            var request = new Core.Supervisor.RegisterClientToDevice_Request(deviceActorType, deviceAddress, deviceSerialNumber);
            var result = this.SendRequest(request, out Core.Supervisor.RegisterClientToDevice_Response response);
            if (!result.IsOk)
            {
                return result;
            }

            DeviceHandlerInfo device = response.Device;
            var handler = new TDeviceHandler();
            string deviceName = DeviceSetupHelper.GetDeviceName((byte)device.DeviceHandlerInstance.Type);
            (handler as DeviceHandlerBase)?.Initialize(
                this._xnpClient,
                (byte)device.DeviceHandlerInstance.Type,
                (ushort)device.DeviceHandlerAddress.Value,
                (uint)device.DeviceHandlerInstance.Serial,
                string.IsNullOrEmpty(deviceName) ? "Unknown" : deviceName);

            result = this._xnpClient.SetupConnectionToDevice(handler.Address);
            if (result.IsOk)
            {
                deviceHandler = handler;
            }

            return result;
        }

        /// <summary>
        /// Reads the main capabilities and checks the main operational summary among them.
        /// </summary>
        /// <param name="errorMessage">What is wrong, empty when the summary is fine.</param>
        /// <returns>False when the request fails or the summary reports a status that is not ok.</returns>
        public bool CheckMainOperationalSummary(out string errorMessage)
        {
            errorMessage = string.Empty;
            var request = new Core.Supervisor.GetCapabilitiesEx_Request((TBool)true, CapabilityType.Main, new TArray<TU16>());
            var result = this.SendRequest(request, out Core.Supervisor.GetCapabilitiesEx_Response response);
            if (!result.IsOk)
            {
                errorMessage = $"GetCapabilitiesEx failed: {result}";
                return false;
            }

            foreach (CapabilityV2 capability in response.Caps)
            {
                if ((ushort)capability.Id != (ushort)CapabilityId.MainOperationalSummary)
                {
                    continue;
                }

                if (capability.Valid == CapabilityStatus.NotOk
                    || capability.FactoryCalibrated == CapabilityStatus.NotOk
                    || capability.UserCalibrated == CapabilityStatus.NotOk)
                {
                    errorMessage = $"Main operational summary is not ok (valid: {capability.Valid}, factory calibrated: {capability.FactoryCalibrated}, user calibrated: {capability.UserCalibrated})";
                    return false;
                }
            }

            return true;
        }
    }
}
