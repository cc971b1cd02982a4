namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks an event; handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IEventData
    {
    }
}
