// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.Interfaces.TotalStation.InstrumentAccuracies:
// the stated accuracy of a total station. Written from the callers in this repository.
namespace Brimeto.Ssi.Interfaces.TotalStation.InstrumentAccuracies
{
    public interface IInstrumentAccuracyTotalStation
    {
        double HorizontalAngleAccuracy { get; }

        double VerticalAngleAccuracy { get; }

        double EDMAccuracyAdditionConstant { get; }

        double EDMAccuracyScaleFactor { get; }
    }
}
