namespace Brimeto.Ems.Bsi.Sensors
{
    using Cross;

    /// <summary>
    /// Backed by a byte, so any new members must stay within 0 to 255.
    /// </summary>
    [Cross.Code(Developers.Jack)]
    public enum InstrumentConnectionType : byte
    {
        /// <summary>
        /// Implicit values start at 0: Bluetooth is 0 and SerialPortOnBoard is 3.
        /// </summary>
        Bluetooth,
        WiFi,
        SerialPort,
        SerialPortOnBoard,
        Default,
        // The names 008's GNSS controller connects by.
        BluetoothConnection = Bluetooth,
        OnboardConnection = SerialPortOnBoard,
        // The app's names; a handheld connects internally (on board).
        CommunicationTypeBluetooth = Bluetooth,
        CommunicationTypeWifi = WiFi,
        Wifi = WiFi,
        USB = SerialPort,
        Internal = SerialPortOnBoard,
        // The device manager's scan for the controller's instrument, which the scan screen
        // searches over Bluetooth.
        TsmController = Bluetooth
    }
}
