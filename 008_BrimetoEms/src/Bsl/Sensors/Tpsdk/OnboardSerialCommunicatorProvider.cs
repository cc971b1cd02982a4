/*
 * Builds a communicator for the onboard serial port by opening the port's device path as a
 * read-write file stream. IntializeCommunicator replaces the stored communicator and raises
 * CommunicatorReady synchronously with it. The inner client opens the file only on Connect;
 * Disconnect or Dispose releases it and clears Stream, so Connect can run again.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using Brimeto.Ems.Bsi.Communication;
    using Brimeto.Ems.Cross;
    using Brimeto.Ssi.Connection;
    using ConnectionType = Brimeto.Ssi.Connection.ConnectionType;

    /// <summary>
    /// Provider for the handheld's onboard serial port, whose address is the port's device file
    /// (e.g. /dev/ttyS1); the port is opened as a file, so it runs at the rate the system set.
    /// </summary>
    [Code(Developers.Cyclone)]
    internal class OnboardSerialCommunicatorProvider : ICommunicatorProvider {
        OnboardSerialCommunicator _communicator;

        public EventHandler<CommunicatorArgs> CommunicatorReady { get; set; }

        public ICommunicator Communicator => _communicator;

        public ConnectionType ConnectionType => ConnectionType.OnboardSerialConnection;

        public void IntializeCommunicator(string address) {
            _communicator = new OnboardSerialCommunicator(address);
            CommunicatorReady?.Invoke(this, new CommunicatorArgs(_communicator));
        }
    }

    [Code(Developers.Cyclone)]
    internal class OnboardSerialCommunicator : ConnectionCommunicator {
        public OnboardSerialCommunicator(string devicePath) : base(default(Bsi.Communication.ConnectionType)) {
            ConnectionClient = new DeviceFileClient(devicePath);
        }

        /// <summary>The device file as a connection client.</summary>
        private sealed class DeviceFileClient : IConnectionClient {
            readonly string _path;

            public DeviceFileClient(string path) {
                _path = path;
            }

            public Stream Stream { get; private set; }

            public bool Connect() {
                try {
                    // A buffer size of 1 turns off FileStream buffering, so each write goes
                    // straight to the port; FileShare.ReadWrite lets other handles open the same
                    // device.
                    Stream = new FileStream(_path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                    return true;
                } catch (Exception) {
                    return false;
                }
            }

            /// <summary>
            /// Runs the blocking open on a thread pool thread.
            /// </summary>
            public Task<bool> ConnectAsync() => Task.Run(() => Connect());

            public void Disconnect() {
                // Stream is null before the first connect, so repeated disconnects do nothing.
                Stream?.Dispose();
                Stream = null;
            }

            public void Dispose() => Disconnect();
        }
    }
}
