/*
 * Defaults for measuring in rounds, set by property initializers: the Twoc, discrepancy and offset
 * doubles, face order F1AllF2All and one round. ObervationOrder and BacksightIncluded are left at
 * zero and false, and no value is checked.
 */
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    public class MeasureRoundsSettings
    {
        public double Twoc { get; set; } = 0.0055555556;

        public double TwoCDiscrepancy
        { get; set; } = 0.003611111111111111;

        public double AngleOffsetBetweenRounds
        { get; set; } = 0.0025;

        public double SDOffsetInRounds { get; set; } = 0.001;

        public double SDOffsetBetweenRounds { get; set; } = 0.001;

        public FaceOrderMeasureRounds FaceOrder { get; set; } = FaceOrderMeasureRounds.F1AllF2All;

        public ObervationOrder ObervationOrder { get; set; }

        public int NumberOfRounds { get; set; } = 1;

        public bool BacksightIncluded { get; set; }
    }
}
