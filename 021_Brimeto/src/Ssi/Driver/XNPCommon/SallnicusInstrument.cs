using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brimeto.Core.Battery;
using Brimeto.Core.CommonTypes;
using Brimeto.Core.CoreCommon;
using Brimeto.Core.WirelessNetworking;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    /// <summary>
    ///     Base class for all Sallnicus Instruments.
    /// </summary>
    internal abstract class SallnicusInstrument : IDisposable
    {
        protected readonly Connection Connection;
        private EventHandler<BatteryStatusUpdateEventArgs> _batteryUpdated;
        public BatteryStatus LastBatteryStatus;

        /// <summary>
        /// Lock-free add and remove: the handler is swapped in with CompareExchange and retried
        /// until no other thread changed it in between, so concurrent subscriptions are never lost.
        /// </summary>
        public event EventHandler<BatteryStatusUpdateEventArgs> BatteryUpdated {
            add {
                var newEvent = _batteryUpdated;
                EventHandler<BatteryStatusUpdateEventArgs> currentEvent;
                do
                {
                    currentEvent = newEvent;
                    var expectedEvent = (EventHandler<BatteryStatusUpdateEventArgs>)Delegate.Combine(currentEvent, value);
                    newEvent = Interlocked.CompareExchange(ref _batteryUpdated, expectedEvent, currentEvent);
                } while (currentEvent != newEvent);
            }
            remove {
                var newEvent = _batteryUpdated;
                EventHandler<BatteryStatusUpdateEventArgs> currentEvent;
                do {
                    currentEvent = newEvent;
                    var expectedEvent = (EventHandler<BatteryStatusUpdateEventArgs>)Delegate.Remove(currentEvent, value);
                    newEvent = Interlocked.CompareExchange(ref _batteryUpdated, expectedEvent, currentEvent);
                } while (currentEvent != newEvent);
            }
        }

        protected SallnicusInstrument(Connection connection) {
            Connection = connection;
            // The instrument subscribes to the connection here, which keeps it reachable from the
            // connection until Dispose unsubscribes.
            Connection.BatteryUpdated += OnConnectionBatteryUpdated;
        }

        private void OnConnectionBatteryUpdated(object sender, BatteryStatusUpdateEventArgs eventArgs) {
            // The status is stored before handlers run, so a handler reading LastBatteryStatus
            // sees the new value.
            LastBatteryStatus = eventArgs.Status;

            // The field is read twice, so a concurrent unsubscribe between the check and the call
            // could leave it null.
            if (_batteryUpdated != null)
                _batteryUpdated(sender, eventArgs);
        }

        /// <summary>
        ///     Check if the connection supports the given capability id.
        /// </summary>
        /// <remarks>Derived from <see cref="Connection.Supports(CapabilityId)"/>.</remarks>
        /// <param name="capability">suspected capability</param>
        /// <returns>true if capability is supported, otherwise false.</returns>
        protected internal bool Supports(CapabilityId capability) { return Connection.Supports(capability); }
        /// <summary>
        ///     Returns the firmware version of the instrument.
        /// </summary>
        /// <returns>the firmware version</returns>
        public string GetFirmware() { return Connection.SensorDataFirmware; }

        /// <summary>
        ///     Returns the name of the instrument.
        /// </summary>
        /// <returns>the name of the instrument</returns>
        public string GetInstrumentName() { return Connection.SensorDataName; }

        /// <summary>
        ///     Returns the model of the instrument.
        /// </summary>
        /// <returns>the model of the instrument</returns>
        public string GetModel() { return Connection.SensorDataModel; }

        /// <summary>
        ///     Returns the serial number of the instrument.
        /// </summary>
        /// <returns>the serial number</returns>
        public string GetSerialNumber() { return Connection.SensorDataSerial; }

        /// <summary>
        ///     Return the list of broken capabilties since the last reset.
        /// </summary>
        /// <remarks>Derived from <see cref="Connection.BrokenCapabilities"/>.</remarks>
        /// <returns>the list of broken capabilities.</returns>
        public CapabilityV2[] GetBrokenCapabilities() { return Connection.BrokenCapabilities; }
        /// <summary>
        ///     Returns the root causes reported by the connection.
        /// </summary>
        /// <remarks>Derived from <see cref="Connection.RootCauses"/>.</remarks>
        /// <returns>a copy of the list of root causes.</returns>
        public List<string> GetRootCause() { return Connection.RootCauses.Select(cause => cause).ToList(); }

        /// <summary>
        /// Forwards to the connection. Battery results arrive through BatteryUpdated, not as a
        /// return value.
        /// </summary>
        public void UpdatePower() { Connection.UpdatePower(); }
        /// <summary>
        /// The SSID comes from the instrument. The key is always taken from DefaultWlanKey, not
        /// from the network status.
        /// </summary>
        public void GetNetworkInfo(out string ssid, out string key)
        {
            var status = Connection.GetNetworkInfo() ;
            var defaultKey = new DefaultWlanKey();
            ssid = status.Ssid ;
            key = defaultKey.HexNibbleValue.Value ;
        }

        public GetChannelRange_Response GetChannelRange() { return Connection.GetChannelRange(); }

        /// <summary>
        /// All channel validation is done by the connection. This only forwards the values.
        /// </summary>
        public void SetChannelRange(int serverChannel, RadioFrequency freq, IEnumerable<int> channels) { Connection.SetChannelRange(serverChannel, freq, channels); }

        /// <summary>
        ///     Disposes all resources of the connected instrument.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // The class has no finalizer. Calling SuppressFinalize still covers derived classes
            // that add one.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose only removes the battery subscription. It does not close the Connection,
            // which the caller still owns.
            Connection.BatteryUpdated -= OnConnectionBatteryUpdated;
        }
    }
}
