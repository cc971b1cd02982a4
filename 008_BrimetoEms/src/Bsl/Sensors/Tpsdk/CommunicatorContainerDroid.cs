/*
 * Platform container that maps a connection type to a newly created provider.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk
{
    using Brimeto.Ssi.Connection;

    using System.Composition;
    using Brimeto.Ems.Cross;

    [Code(Developers.Cyclone)]
    internal class CommunicatorContainerDroid : CommunicatorContainer
    {
        public CommunicatorContainerDroid() {
        }

        public static void CreateInstance() {
            // Keeps any instance already assigned, so repeated calls create at most one container.
            Instance = Instance ?? new CommunicatorContainerDroid();
        }
        public override ICommunicatorProvider CreateCommunicatorProvider(ConnectionType connectionType) {
            // Returns a new provider on each call. Types other than Bluetooth, TCP/IP and onboard
            // serial give null.
            switch (connectionType) {
                case ConnectionType.BluetoothConnection:
                    return new BluetoothCommunicatorProvider();
                case ConnectionType.TcpIpConnection:
                    return new TCPCommunicatorProvider();
                case ConnectionType.OnboardSerialConnection:
                    return new OnboardSerialCommunicatorProvider();
                default:
                    return null;
            }
        }
    }
}
