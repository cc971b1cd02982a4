namespace Brimeto.Types.Devices
{
    /// <summary>
    /// Marks a device variable; handlers cast it to its base class to serialize it.
    /// </summary>
    internal interface IVariableType
    {
    }
}
