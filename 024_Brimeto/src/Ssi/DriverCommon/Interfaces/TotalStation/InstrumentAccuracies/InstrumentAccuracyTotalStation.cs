/*
 * Stores the stated accuracy of a total station: horizontal and vertical angle accuracy, plus the
 * constant and scale-factor parts of the EDM distance accuracy.
 */
using Brimeto.Ssi.Interfaces.TotalStation.InstrumentAccuracies;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.InstrumentAccuracies
{
    public class InstrumentAccuracyTotalStation : IInstrumentAccuracyTotalStation
    {
        /// <summary>
        /// All four values are stored as given, with no unit conversion or range check.
        /// </summary>
        public InstrumentAccuracyTotalStation(double horizontalAngleAccuracy,
                                              double verticalAngleAccuracy,
                                              double edmAccuracyConstant,
                                              double edmAccuracyScaleFactor)
        {
            HorizontalAngleAccuracy = horizontalAngleAccuracy;

            VerticalAngleAccuracy = verticalAngleAccuracy;

            // The edmAccuracyConstant parameter fills EDMAccuracyAdditionConstant; the names
            // differ but the value passes through unchanged.
            EDMAccuracyAdditionConstant = edmAccuracyConstant;

            EDMAccuracyScaleFactor = edmAccuracyScaleFactor;
        }

        public double HorizontalAngleAccuracy { get; private set; }

        public double VerticalAngleAccuracy { get; private set; }

        public double EDMAccuracyAdditionConstant { get; private set; }

        public double EDMAccuracyScaleFactor { get; private set; }
    }
}
