namespace Brimeto.SerialPort
{
    internal partial class SerialPort
    {
        // Close closes the serial target once the event loop has stopped using it.
        private int Close()
        {
            if (serial_handle == -1)
            {
                return -1;
            }

            // A handle of -1 ends the event loop; its last read returns within the read timeout.
            int handle = serial_handle;
            serial_handle = -1;
            event_loop_end.WaitOne();

            return TcuSerialPinvoke.tcu_serial_close(handle);
        }
    }
}
