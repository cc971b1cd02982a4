namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks a request; handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IRequestData
    {
    }
}
