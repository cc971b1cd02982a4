using System;
using System.Globalization;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Latitude and longitude are in radians; DistanceFrom and BearingTo depend on that.
    /// </summary>
    [Code(Developers.Peter)]
    internal class GnssPositionReading : SensorReadingBase, IGnssPositionReading
    {
        /// <summary>
        /// Latitude angle in radians.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Longitude angle in radians.
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Height above the ellipsoid.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Grid North, in Unit... For example, for UTM projections
        /// the north is signed toward to the north pole.
        /// </summary>
        public double North { get; set; }
        /// <summary>
        /// Grid East, in Unit...For example, for UTM projections
        /// the east is signed toward to the east.
        /// </summary>
        public double East { get; set; }

        /// <summary>
        /// Grid Elevation, in Unit...
        /// </summary>
        public double Elevation { get; set; }

        /// <summary>
        /// Human readable display solution type
        /// </summary>
        public string SolutionType { get; set; }

        /// <summary>
        /// Age in seconds of correction data.
        /// </summary>
        public double AgeOfCorrection { get; set; }

        /// <summary>
        /// Position dilution of precision.
        /// </summary>
        public double PDOP { get; set; }

        /// <summary>
        /// Horizontal dilution of precision.
        /// </summary>
        public double HDOP { get; set; }

        /// <summary>
        /// Vertical dilution of precision.
        /// </summary>
        public double VDOP { get; set; }

        /// <summary>
        /// Horizontal precision in meter.
        /// </summary>
        public double HPrecision { get; set; }

        /// <summary>
        /// Vertical precision in meter.
        /// </summary>
        public double VPrecision { get; set; }

        /// <summary>
        /// When calculating the solution, the RMS.
        /// </summary>
        public double RMS { get; set; }

        /// <summary>
        /// Number of epochs used in the solution.
        /// </summary>
        public int NumOfEpochs { get; set; }

        /// <summary>
        /// Number of satellites used in the solution.
        /// </summary>
        public int NumOfSatsInUse { get; set; }

        /// <summary>
        /// When RTX, the reference frame of the reference system. ignored when other position type.
        /// </summary>
        public string ReferenceSystemReferenceFrame { get; set; }

        /// <summary>
        /// When RTX, the epoch of the reference system. ignored when other position type.
        /// </summary>
        public double ReferenceSystemEpoch { get; set; }

        /// <summary>
        /// When RTX, the tectonic plate of the reference system. ignored when other position type.
        /// </summary>
        public string RreferenceSystemTectonicPlate { get; set; }

        /// <summary>
        /// When RTX, the RTX position type. ignored when other position type.
        /// </summary>
        public string RtxPositionType { get; set; }

        /// <summary>
        /// When calculating the solution, the unit variance.
        /// </summary>
        public double UnitVariance { get; set; }

        /// <summary>
        /// Position Covariance matrix xx element.
        /// </summary>
        public double VCVxx { get; set; }

        /// <summary>
        /// Position Covariance matrix xy element.
        /// </summary>
        public double VCVxy { get; set; }

        /// <summary>
        /// Position Covariance matrix xz element.
        /// </summary>
        public double VCVxz { get; set; }

        /// <summary>
        /// Position Covariance matrix yy element.
        /// </summary>
        public double VCVyy { get; set; }

        /// <summary>
        /// Position Covariance matrix yz element.
        /// </summary>
        public double VCVyz { get; set; }

        /// <summary>
        /// Position Covariance matrix zz element.
        /// </summary>
        public double VCVzz { get; set; }

        /// <summary>
        /// Photo path when collecting positions.
        /// </summary>
        public string Photo { get; set; }

        /// <summary>
        /// A flag to determine NEE value.
        /// </summary>
        public bool IsNEECalculated
        {
            get
            {
                // Grid coordinates count as calculated only when all three are set, so one unset
                // axis makes the whole grid position unusable.
                return !Defaults.IsDefaultValue(East)
                    && !Defaults.IsDefaultValue(North)
                    && !Defaults.IsDefaultValue(Elevation);
            }
        }

        /// <summary>
        /// The name of the coordinate system datum(default this will be WGS84).
        /// </summary>
        public string Datum { get; set; }

        public string RtkStatus { get; set; }

        /// <summary>
        /// Horizontal velocity
        /// </summary>
        public double HVelocity { get; set; }

        /// <summary>
        /// Vertical velocity
        /// </summary>
        public double VVelocity { get; set; }

        public double Heading { get; set; }

        public double GDOP { get; set; }

        public double TDOP { get; set; }

        public double ClockOffset { get; set; }
        /// <summary>
        /// Receiver clock drift
        /// </summary>
        public double ClockDrift { get; set; }

        public double HeightCorrection { get; set; }

        public int Epoch { get; set; }

        public GnssPositionDimension Dimension { get; set; }

        /// <summary>
        /// Unset numbers start as NaN and not 0, so a missing value is not mistaken for a real
        /// zero; the solution type starts as "Autonomous".
        /// </summary>
        public GnssPositionReading(DateTime timeStampStart, DateTime timeStampEnd, bool isValid)
            : base(timeStampStart, timeStampEnd, isValid)
        {
            Latitude = Double.NaN;
            Longitude = Double.NaN;
            Height = Double.NaN;
            North = Double.NaN;
            East = Double.NaN;
            Elevation = Double.NaN;
            SolutionType = "Autonomous";
            AgeOfCorrection = Double.NaN;
            PDOP = Double.NaN;
            HDOP = Double.NaN;
            VDOP = Double.NaN;
            HPrecision = Double.NaN;
            VPrecision = Double.NaN;
            RMS = Double.NaN;
            // A single reading counts as one epoch; Average overwrites this with the sample count.
            NumOfEpochs = 1;
            NumOfSatsInUse = 0;
            RreferenceSystemTectonicPlate = "";
            ReferenceSystemEpoch = Double.NaN;
            ReferenceSystemReferenceFrame = string.Empty;
            RtxPositionType = string.Empty;
            UnitVariance = Double.NaN;
            VCVxx = Double.NaN;
            VCVxy = Double.NaN;
            VCVxz = Double.NaN;
            VCVyy = Double.NaN;
            VCVyz = Double.NaN;
            VCVzz = Double.NaN;
            Photo = string.Empty;
            Datum = "";
            RtkStatus = "";
            HVelocity = Double.NaN;
            VVelocity = Double.NaN;
            Heading = Double.NaN;
            Dimension = GnssPositionDimension.LatLonHgt;
            Epoch = 0;
            ClockOffset = Double.NaN;
            ClockDrift = Double.NaN;
            GDOP = Double.NaN;
            TDOP = Double.NaN;
            HeightCorrection = Double.NaN;
        }

        /// <summary>
        /// Calls the base only, so none of the NaN defaults above are applied: doubles stay 0 and
        /// strings stay null.
        /// </summary>
        public GnssPositionReading(bool isValid = true)
            : base(DateTime.Now, DateTime.Now, isValid)
        {
        }

        public override string ToString()
        {

            // Index 12 is the timestamp and comes first; the first "L" is longitude and the second
            // is latitude.
            return string.Format(CultureInfo.InvariantCulture,
                "{12} L:{0:0.000000}, L:{1:0.000000}, H:{2:0.000000}, E:{6:0.000000}, N:{7:0.000000}, H:{8:0.000000}, PDOP:{3:0.00}, RMS:{4:0.00}, FIX:{5}, HeightCorrection:{9:0.000000}, NumOfEpochs:{10}, Photo:{11}"
                , Longitude, Latitude, Height, PDOP, RMS, SolutionType, East, North, Elevation, HeightCorrection, NumOfEpochs, TimeStampStart, Photo);
        }
    }
}
