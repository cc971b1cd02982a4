namespace Brimeto.Xnp.Wrapper
{
    using System.Linq;
    using Brimeto.Core.XnpProtocol;

    /// <summary>
    /// Removing devices, the counterpart of AddDevice.
    /// </summary>
    internal partial class XnpClientHandlerUser
    {
        public virtual IRequestInfo RemoveDevice(byte deviceType, uint serialNumber)
        {
            DeviceMatchType deviceMatch = new DeviceMatchType(deviceType, serialNumber);
            IRequestInfo requestInfo = new RequestInfo(RequestStatus.Ok);

            // Matching treats serial 0 as a wildcard, as in AddDevice, so (type 5, serial 0)
            // removes every type-5 device.
            lock (this.m_reservations)
            {
                if (this.m_reservations.RemoveAll(deviceMatch.IsMatchingDevice) == 0)
                {
                    return new RequestInfo(RequestStatus.ProtocolError, new GenericError(0, "Device is not in list"));
                }

                foreach (GenericDeviceHandler handler in this.m_genericDeviceHandlerList.Where(deviceMatch.IsMatchingDevice).ToList())
                {
                    // While disconnected the device was only reserved and has no registration to end.
                    if (this.IsConnected)
                    {
                        requestInfo = this.SupervisorHandler.UnregisterClientFromDevice(handler);
                    }

                    this.m_genericDeviceHandlerList.Remove(handler);
                }
            }

            return requestInfo;
        }
    }
}
