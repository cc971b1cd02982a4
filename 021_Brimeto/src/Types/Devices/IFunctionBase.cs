namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks a device function (request, response or event); handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IFunctionBase
    {
    }
}
