// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.Joystick: the joystick
// turn kinds (preset direction, variable speeds). Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.Joystick
{
    public enum DirectionPreset
    {
        Up,
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }

    /// <summary>Turns in one of the preset directions at a speed up to MaximumSpeed.</summary>
    public interface IJoystickTurnPresetDirection : IJoystickTurn
    {
        DirectionPreset Preset { get; set; }

        double Speed { get; set; }

        double MaximumSpeed { get; }
    }

    /// <summary>Turns at a horizontal and a vertical speed, each up to MaximumSpeed.</summary>
    public interface IJoystickTurnVariableDirection : IJoystickTurn
    {
        double HorizontalSpeed { get; set; }

        double VerticalSpeed { get; set; }

        double MaximumSpeed { get; }
    }
}
