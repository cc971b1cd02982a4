namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks a device value type; handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IValueType
    {
    }
}
