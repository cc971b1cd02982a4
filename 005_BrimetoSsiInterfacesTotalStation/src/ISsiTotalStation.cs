namespace Brimeto.Ssi.Interfaces.TotalStation
{
    /// <summary>
    /// An error of the instrument's axes or optics that it corrects for.
    /// </summary>
    public interface IInstrumentError
    {
    }

    public interface ISsiTrackLight : ISsiInterface
    {
    }

    public interface ISsiReticle : ISsiInterface
    {
    }

    public interface ISsiReferenceCircle : ISsiInterface
    {
    }

    public interface ISsiHorizontalAngleAdjustment : ISsiInterface
    {
    }

    public interface ISsiLaserPlummet : ISsiInterface
    {
    }

    public interface ISsiFace : ISsiInterface
    {
    }

    public interface ISsiIdleAngles : ISsiInterface
    {
    }

    public interface ISsiServoFocus : ISsiInterface
    {
    }

    public interface ISsiServoFocusAdvanced : ISsiInterface
    {
    }

    public interface ISsiTargetIdScanning : ISsiInterface
    {
    }
}
