/*
 * Declares member-less marker interfaces: two measurement parameter kinds and a motion
 * observation.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.Observations
{
    public interface IMeasurementParameterEdmTimeout : IMeasurementParameter { }
    public interface IMeasurementParameterPointList : IMeasurementParameter { }
    public interface IMotionObservation : IObservation { }
}
