/*
 * Declares the internal motion sensor service as an ISsiInterface that adds no members of its own.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.InternalMotionSensor
{
    public interface ISsiInternalMotionSensor : ISsiInterface
    {
    }
}
