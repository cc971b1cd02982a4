/*
 * Settable properties with no logic: two PointPoco values, a height, a MeasurementType, a HasError
 * flag, several double error and delta values and a target record name; nothing here computes the
 * errors or sets HasError.
 */
using App.Services.Poco;
using Brimeto.Ems.Definition;

namespace App.Services.Utils
{
    public class Backsight
    {
        public PointPoco BacksightPoint { get; set; }

        public PointPoco BacksightPointMeasured { get; set; }

        public double BacksightHeight { get; set; }

        public MeasurementType MeasurementType { get; set; }

        public bool HasError { get; set; }

        public double HDError { get; set; }

        public double VDError { get; set; }

        public double DeltaNorth { get; set; }

        public double DeltaEast { get; set; }

        public double CoordinateDistanceError { get; set; }

        public string TargetRecordName { get; set; }
    }
}
