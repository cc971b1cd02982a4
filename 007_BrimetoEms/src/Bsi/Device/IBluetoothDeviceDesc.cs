/*
 * Read-only name and address pair describing one Bluetooth device, as returned by a scan.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Joshua)]
    public interface IBluetoothDeviceDesc
    {
        string Name { get; }
        string Address { get; }

    }
}
