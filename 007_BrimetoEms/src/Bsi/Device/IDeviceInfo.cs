/*
 * Read-only facts about the device and app: identity, OS and hardware model, RAM sizes as long
 * values, screen size, app version and the app's cache, data and storage directory paths.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Peter)]
    public interface IDeviceInfo
    {
        string Identifier { get; }
        string OSVersion { get; }
        string DeviceModel { get; }
        string Manufacturer { get; }
        string MetaData { get; }
        string SerialNumber { get; }
        long RAMSize { get; }
        long AppRAMSize { get; }
        Screen ScreenSize { get; }
        string CacheDirectory { get; }
        string AppVersion { get; }
        string AppDataDirectory { get; }
        string AppStorageDirectory { get; }
        string CpuArch { get; }
    }

}
