/*
 * Opens a Bluetooth connection to one device address by trying up to three parameter sets in turn
 * and stopping at the first that connects. Each attempt builds a parameter string, asks the
 * inherited factory for a client, and hands off to the base Connect, which starts the read
 * listener.
 */
namespace Brimeto.Ems.Bsl.Sensors.Tpsdk {
    using System;
    using System.Globalization;
    using Brimeto.Ems.Bsi.Communication;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Cross.Types;

    [Code(Developers.Cyclone)]
    internal class BluetoothCommunicator : ConnectionCommunicator {
        /// <summary>
        /// Service UUID used by the secure and RF-socket attempts.
        /// </summary>
        private static readonly String BaseUuid = "00000000-0000-1000-8000-00805F9B34FB";
        /// <summary>
        /// Service UUID used only by the first, insecure attempt.
        /// </summary>
        private static readonly String SppUuid = "00001101-0000-1000-8000-00805F9B34FB";
        
        public string Address { get; private set; }

        public BluetoothCommunicator(string address) : base(Bsi.Communication.ConnectionType.Bluetooth) {
            Address = address;
        }
        
        /// <summary>
        /// Attempts run in this order: insecure with SppUuid, then secure with BaseUuid, then RF
        /// socket with BaseUuid, all with CheckBond false. Returns false only when all three fail.
        /// </summary>
        public override bool Connect() {
            // Each Disconnect drops the client left by the previous attempt and sets it to null,
            // so every attempt starts from a new factory client.
            Disconnect();

            if (ConnectWithParameters(MakeInsecureConnectParameters()))
                return true;

            Disconnect();

            if (ConnectWithParameters(MakeSecureConnectParameters()))
                return true;

            Disconnect();
            
            return ConnectWithParameters(MakeRFSocketConnectParameters());
        }

        private bool ConnectWithParameters(string parameters) {            
            // A null client from the factory counts as a failed attempt, and the base Connect is
            // not called.
            ConnectionClient = ConnectionFactory.GetOrCreate(ConnectionType, parameters);
            if (ConnectionClient == null) {
                return false;
            }
            return base.Connect();
        }

        private string MakeRFSocketConnectParameters() {
            var parameterPack = new ParameterPack();
            parameterPack.Add(ParameterKeysBluetooth.Address, Address);
            parameterPack.Add(ParameterKeysBluetooth.Uuid, BaseUuid);
            // Booleans are written with invariant culture, giving "True" or "False".
            parameterPack.Add(ParameterKeysBluetooth.Insecure, false.ToString(CultureInfo.InvariantCulture));
            parameterPack.Add(ParameterKeysBluetooth.CheckBond, false.ToString(CultureInfo.InvariantCulture));
            // Differs from the secure set only by this RFSocket flag.
            parameterPack.Add(ParameterKeysBluetooth.RFSocket, true.ToString(CultureInfo.InvariantCulture));

            return parameterPack.ToString();
        }

        private string MakeSecureConnectParameters() {
            var parameterPack = new ParameterPack();
            parameterPack.Add(ParameterKeysBluetooth.Address, Address);
            parameterPack.Add(ParameterKeysBluetooth.Uuid, BaseUuid);
            parameterPack.Add(ParameterKeysBluetooth.Insecure, false.ToString(CultureInfo.InvariantCulture));
            parameterPack.Add(ParameterKeysBluetooth.CheckBond, false.ToString(CultureInfo.InvariantCulture));

            return parameterPack.ToString();
        }

        private string MakeInsecureConnectParameters() {
            var parameterPack = new ParameterPack();
            parameterPack.Add(ParameterKeysBluetooth.Address, Address);
            parameterPack.Add(ParameterKeysBluetooth.Uuid, SppUuid);
            parameterPack.Add(ParameterKeysBluetooth.Insecure, true.ToString(CultureInfo.InvariantCulture));
            parameterPack.Add(ParameterKeysBluetooth.CheckBond, false.ToString(CultureInfo.InvariantCulture));
            return parameterPack.ToString();
        }
    }
}
