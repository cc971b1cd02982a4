namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks a response; handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IResponseData
    {
    }
}
