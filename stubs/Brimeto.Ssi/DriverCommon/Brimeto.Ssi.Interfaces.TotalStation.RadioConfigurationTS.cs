// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS
// (the configuration; the feature is in Interfaces/TotalStation.cs). Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS
{
    public enum RadioMode
    {
        Single,
        Base
    }

    /// <summary>The radio channel and network of a robotic total station.</summary>
    public interface IRadioConfigurationTS
    {
        int Channel { get; set; }

        int NetworkId { get; set; }

        RadioMode Mode { get; }
    }
}
