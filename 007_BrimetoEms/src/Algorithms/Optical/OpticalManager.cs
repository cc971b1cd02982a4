using Brimeto.Ems.Cross.Mathematic;
using Brimeto.Ems.Units;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ems.Algorithms.Optical
{
    /// <summary>
    /// OpticalManager class servers as a algorithm utility class to provide
    /// observation computation.
    /// </summary>
    public class OpticalManager
    {
        #region Optical algorithm

        /// <summary>
        /// Calculates horizontal distance.
        /// </summary>
        /// <param name="sd">Slop distance, corrected for atmosphere.</param>
        /// <param name="va">Vertical angle.</param>
        /// <returns>Horizontal distance.</returns>
        public static double CalcHorizontalDistance(double sd, double va)
        {
            // va is a zenith angle in degrees, so 90° gives hd = sd.
            return sd * Math.Sin(Degree.ToRadian(va));
        }

        /// <summary>
        /// Calculates vertical distance.
        /// </summary>
        /// <param name="sd">Slop distance, corrected for atmosphere.</param>
        /// <param name="va">Vertical angle.</param>
        /// <returns>Vertical distance.</returns>
        public static double CalcVerticalDistance(double sd, double va)
        {
            // With a zenith angle, vd is positive above the horizon. Example: sd=100 at 80° gives
            // vd ≈ 17.36.
            return sd * Math.Cos(Degree.ToRadian(va));
        }

        /// <summary>
        /// Calculate the target point based on the survey point, given the horizontal
        /// and vertical distances and a horizontal direction.
        /// </summary>
        /// <param name="north">North of survey point.</param>
        /// <param name="east">East of survey point.</param>
        /// <param name="elevation">Elevation of survey point.</param>
        /// <param name="hd">Horizontal distance.</param>
        /// <param name="vd">Vertical distance.</param>
        /// <param name="azimuth">Azimuth.</param>
        /// <param name="northTarget">North of the computed point.</param>
        /// <param name="eastTarget">East of the computed point.</param>
        /// <param name="elevationTarget">Elevation of the computed point.</param>
        public static void CalcNee(double north, double east, double elevation,
            double hd, double vd, double azimuth,
            out double northTarget, out double eastTarget, out double elevationTarget)
        {
            double angle = Degree.ToRadian(azimuth);
            // Azimuth is clockwise from north, so north uses cos and east uses sin. Example:
            // azimuth 90°, hd 10 gives east +10.
            northTarget = north + hd * Math.Cos(angle);
            eastTarget = east + hd * Math.Sin(angle);
            elevationTarget = elevation + vd;
        }

        /// <summary>
        /// Prism constant:
        /// ConstantValueInMillimetre = ActualValueInMillimetre - 30
        /// SD0 = slope distance before correction.
        /// SD1 = slope distance after correction.
        /// Slope distance correction of prism constant (mm)
        /// SD1 = SD0 + ((PrismConstant - 30) / 1000)
        /// PrismConstant in meter.
        /// </summary>
        public static double CalcSlopDistanceCorrectionByPrismConstant(double sd0, double prismConstant)
        {
            // The constant is taken in millimetres and added as metres. Example: -30 mm turns
            // 100.000 m into 99.970 m.
            double sd1 = sd0 + (prismConstant / 1000);
            return sd1;
        }

        /// <summary>
        /// SD1 = slope distance before temperature/pressure correction.
        /// SD2 = slope distance after temperature/pressure correction.
        /// Slope distance correction of atmospheric condition (ppm)
        /// RF = Refraction Index = Nd
        /// BFC = Base Frequency Correction value = Ft = 299792.4
        /// SF = Scale Factor, e.g. for a Sokkia/Topcon SET550: 108600 Hz = 
        /// Fm = 108600
        /// PPM = 299792.4/108600 - ((0.29540 * Pm) / (273.16 + Tm))
        /// Instrumental frequency correction: Ft = fo * (1+m)
        /// Where Ft is the instruments actual frequency after correction.
        /// fo is the instrument original frequency.
        /// m is the scale factor.
        /// 
        /// Ft = 299792.4
        /// fo = 108600
        /// b = 0.29540
        /// Pm = barometric pressure: unit is mbar.
        /// Tm = temperature: unit is C.
        /// Pm = (101.325 * ((273.16 + Tm) / 273.16) * Math.Pow((1-0.0065*H/(273.16+Tm)), 5.255))
        /// </summary>
        public static double CalcPpm(double pressure, double temperature, double carrierWaveLength, double refractiveIndex)
        {
            // Result in ppm. Pressure is multiplied by carrierWaveLength and divided by absolute
            // temperature (°C + 273.16).
            double ppm = refractiveIndex - ((carrierWaveLength * pressure) / (273.16 + temperature));
            return ppm;
        }

        /// <summary>
        /// SD1 = slope distance before temperature/pressure correction.
        /// SD2 = slope distance after temperature/pressure correction.
        /// Slope distance correction of atmospheric condition (ppm)
        /// RF = Refraction Index = Nd
        /// BFC = Base Frequency Correction value = Ft = 299792.4
        /// SF = Scale Factor, e.g. for a Sokkia/Topcon SET550: 108600 Hz = 
        /// Fm = 108600
        /// PPM = 299792.4/108600 - ((0.29540 * Pm) / (273.16 + Tm))
        /// SD2 = SD1 * (PPM/1000 + 1) = SD1 * ((RF - BFC/SF * Pm/(273.16 + Tm)) *1e-6 + 1)
        /// 
        /// Instrumental frequency correction: Ft = fo * (1+m)
        /// Where Ft is the instruments actual frequency after correction.
        /// fo is the instrument original frequency.
        /// m is the scale factor.
        /// 
        /// Ft = 299792.4
        /// fo = 108600
        /// b = 0.29540
        /// Pm = barometric pressure: unit is mbar.
        /// Tm = temperature: unit is C.
        /// Pm = (101.325 * ((273.16 + Tm) / 273.16) * Math.Pow((1-0.0065*H/(273.16+Tm)), 5.255))
        /// </summary>
        public static double CalcSlopDistanceCorrectionByPpm(double sd1, double pressure, double temperature, double carrierWaveLength, double refractiveIndex)
        {
            double ppm = refractiveIndex - ((carrierWaveLength * pressure) / (273.16 + temperature));
            // Applies ppm as a scale. Example: 10 ppm on 1000 m adds 0.01 m.
            double sd2 = sd1 * ((ppm * 1e-6) + 1);
            return sd2;
        }

        /// <summary>
        /// SD2 = slope distance before instrument and target height correction.
        /// SD = real slope distance.
        /// VA1 = vertical angle with the apparent horizontal plane passing through the instrument center.
        /// VA2 = vertical angle with the apparent horizontal plane passing through the target center.
        /// Slope distance correction of atmospheric condition (ppm)
        /// SD = SD2 * sin(VA1) / sin(VA2)
        /// </summary>
        public static double CalcSlopDistanceCorrectionByInstrumentAndTargetHeight(double sd2, double va1, double va2)
        {
            // Example: sd2=100, va1=90°, va2=80° gives 100/sin80° ≈ 101.54.
            double sd = sd2 * Math.Sin(Degree.ToRadian(va1)) / Math.Sin(Degree.ToRadian(va2));
            return sd;
        }

        /// <summary>
        /// VA1 = ReadingVaWithCurvatureAndRefraction = Measured average angle for round trip observation.
        /// VA2 = RealVaWithCurvatureAndRefraction = True average angle for round trip observation.
        /// VA0 = PreComparison = Precalculated angle required for comparison, the target point is in the same height level as the instrument.
        /// Arc = Curvature correction, the curvature correction is usually preset in the total station, but because of the setting precision or during the data recording and exporting, the value may not be right.
        /// </summary>
        public static double CalcVaCorrectionByCurvatureAndRefraction(double va0, double sd1, bool isCurvatureEnabled, bool isRefractionEnabled, double refractionValue)
        {
            int curvature = isCurvatureEnabled ? 1 : 0;
            int refraction = isRefractionEnabled ? 1 : 0;
            if (!isRefractionEnabled)
            {
                refractionValue = 0.0;
            }
            double earthRadius = 6.378137e6;
            // Curvature minus refraction over 2R, times the distance, gives the angle correction
            // in radians. The result is wrapped to [0, 360).
            double va = MathTool.ModPositive(va0 - Radian.ToDegree(((curvature - refractionValue * refraction) * sd1) / (2 * earthRadius)), 360.0);
            return va;
        }

        /// <summary>
        /// VA2 = ReadingVaWithCurvatureAndRefraction = Measured length in the sloped direction between total station and target.
        /// SD = RealVaWithCurvatureAndRefraction = Vertical angle corrected in the direction when the target point is in the same height level as the instrument.
        /// Itl = Instrument height.
        /// Tgt = Target height.
        /// VA2 = ReadingVaWithCurvatureAndRefraction = ATan(SD*sin(SD)/(SD*cos(VA1) + Itl - Tgt))
        /// </summary>
        public static double CalcVaCorrectionByInstrumentAndTargetHeight(double va1, double sd2, double instrumentHeight, double targetHeight)
        {
            // The vertical leg includes HI - HT; Atan2 keeps a target below the instrument above 90°.
            double va = Radian.ToDegree(Math.Atan2(sd2 * Math.Sin(Degree.ToRadian(va1)), sd2 * Math.Cos(Degree.ToRadian(va1)) + instrumentHeight - targetHeight));
            return va;
        }

        /// <summary>
        /// To calculate the reading angle with curvature and refraction.
        /// "VA1 = VARoundToVA", VARoundToVA is the "VA correction by both face" ifcurvature is on and the refraction is off.
        /// Input VABothFace, VA, output VARoundToVA
        /// </summary>
        public static double TransformVARoundToVA(double vaF1, double vaF2)
        {
            // Arithmetic mean then wrap. Readings that straddle 0/360 (e.g. 359 and 1) average to
            // 180, not 0.
            double vaF1F2 = 0.5 * (vaF1 + vaF2);
            var vaF1Fd = MathTool.ModPositive(vaF1F2, 360.0);
            return vaF1Fd;
        }

        /// <summary>
        /// Calculating mean VA with multiple rounds measurement.
        /// </summary>
        /// <param name="vas"></param>
        /// <returns></returns>
        public static double CalcVAMultipleRounds(List<double> vas)
        {
            // An empty list divides by zero, giving NaN. Wrap-around readings are averaged the
            // same plain way.
            var va = MathTool.ModPositive(vas.Sum() / vas.Count, 360.0);
            return va;
        }

        /// <summary>
        /// Transform VA face 2 to VA face 1.
        /// </summary>
        public static double TransformVAF2ToVAF1(double va)
        {
            // Face 2 zenith z2 maps to face 1 as 360 - z2. Example: 270 becomes 90.
            return MathTool.ModPositive(360.0 - va, 360.0);
        }

        /// <summary>
        /// Calculate vertical angle based on F1/F2.
        /// </summary>
        /// <returns>VA</returns>
        public static double CalcVAByF1F2(double vaF1, double vaF2)
        {
            return MathTool.ModPositive((vaF1 + vaF2) / 2, 360.0);
        }

        /// <summary>
        /// Calculate slop distance based on F1/F2.
        /// </summary>
        /// <returns>SD</returns>
        public static double CalcSDByF1F2(double sdF1, double sdF2)
        {
            return (sdF1 + sdF2) / 2;
        }

        /// <summary>
        /// Transform horizontal angle F2 to horizontal angle F1.
        /// </summary>
        public static double TransformHAF2ToHAF1(double ha)
        {
            // 180 exactly maps to 360, and the wrap makes it 0.
            return MathTool.ModPositive(ha <= 180 ? ha + 180 : ha - 180, 360.0);
        }

        /// <summary>
        /// To calculate the horizontal angle with both F1 and F2.
        /// </summary>
        /// <param name="haF1"></param>
        /// <param name="haF2"></param>
        /// <returns></returns>
        public static double CalcHAByF1F2(double haF1, double haF2)
        {
            // The mean of face 2 taken on face 1's side of the 0/360 seam.
            var ha = 2 * haF1 + Math.IEEERemainder(haF2 - haF1, 360.0);
            ha = MathTool.ModPositive((ha / 2),360.0);
            return ha;
        }

        /// <summary>
        /// Calculating mean HA with multiple round measurement.
        /// </summary>
        public static double CalcHAF1F2MultipleRounds(List<double> hasF1, List<double> hasF2)
        {
            // Every reading from both lists gets equal weight, taken on the first reading's side of the 0/360 seam.
            var ha = MathTool.ModPositive(hasF1.Concat(hasF2).Sum(x => hasF1[0] + Math.IEEERemainder(x - hasF1[0], 360.0)) / (hasF1.Count() + hasF2.Count()), 360.0);
            return ha;
        }

        /// <summary>
        /// Calculate foresight azimuth by backsight.
        /// </summary>
        public static double CalcForesightAzimuthByBacksight(double ha, double azimuthBs, double haBs)
        {
            // Orientation offset = backsight azimuth - backsight reading. Example: az 45, haBs 10,
            // ha 100 gives 135.
            return MathTool.ModPositive(ha + (azimuthBs - haBs), 360.0);
        }

        /// <summary>
        /// Calculate foresight HA by azimuth.
        /// </summary>
        public static double CalcForesightHAByBacksight(double azimuthFs, double azimuthBs, double haBs)
        {
            return MathTool.ModPositive(azimuthFs - (azimuthBs - haBs), 360.0);
        }

        /// <summary>
        /// To get the face of instrument.
        /// </summary>
        /// <returns>
        /// Face 1 or Face 2.
        /// </returns>
        public static Definition.FaceType GetFace(double verticalAngle)
        {
            // A zenith above 180 means face 2. Exactly 180 counts as face 1.
            return verticalAngle > 180.0 ?
                Definition.FaceType.F2 : Definition.FaceType.F1;
        }

        /// <summary>
        /// Calculate 2C (F1 and F2).
        /// </summary>
        /// <param name="haF2"></param>
        /// <param name="haF1"></param>
        /// <returns>2C</returns>
        public static double Calc2C(double haF2, double haF1)
        {
            return Math.Abs(Math.IEEERemainder(haF2 - haF1, 360.0));
        }

        /// <summary>
        /// Calculate 2C discrepancy within a round.
        /// </summary>
        public static double Calc2CDiscrepancy(List<double> twoCs)
        {
            return CalcMaxOffsetInList(twoCs);
        }
        /// <summary>
        /// Cacluate the max offset in a list.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static double CalcMaxOffsetInList(List<double> values)
        {
            // Fewer than two values leaves double.MinValue as the result.
            double maxValue = double.MinValue;

            for (int ii = 0; ii < values.Count - 1; ++ii)
            {
                for (int jj = ii + 1; jj < values.Count; ++jj)
                {
                    double s = Math.Abs(values[ii] - values[jj]);
                    if (s > maxValue)
                    {
                        maxValue = s;
                    }
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Cacluate the angle difference. The value is in absolute value.
        /// </summary>
        public static List<double> CalcAngleOffsetBetweenRounds(double ha, List<double> haAngles)
        {
            return CalcOffsetInList(ha, haAngles).Select(x => Math.Abs(Math.IEEERemainder(x, 360.0))).ToList();
        }

        /// <summary>
        /// Cacluate the offset between the value and all the values in List.
        /// The value is in absolute value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        private static List<double> CalcOffsetInList(double value,
            List<double> values)
        {
            var offsets = new List<double>();
            for (int ii = 0; ii < values.Count; ++ii)
            {
                offsets.Add(Math.Abs(values[ii] - value));
            }

            return offsets;
        }

        /// <summary>
        /// Calculate vertical angle index error.
        /// </summary>
        public static double CalcVerticalAngleIndexError(double vaF1, double vaF2)
        {
            // Example: F1 89.9990 and F2 270.0030 give 0.0010° index error.
            return 0.5 * (vaF1 + vaF2 - 360.0);
        }

        /// <summary>
        /// Calculate Slop Distance Offset In Round.
        /// </summary>
        public static double CalcSlopDistanceOffsetInRound(double sdF1, double sdF2)
        {
            return Math.Abs(sdF2 - sdF1);
        }

        /// <summary>
        /// Calculate Slop Distance Offset Between Rounds.
        /// </summary>
        public static List<double> CalcSlopDistanceOffsetBetweenRounds(double slopDistance,
            List<double> slopDistances)
        {
            return CalcOffsetInList(slopDistance, slopDistances);
        }

        public static double CalcStd(List<double> values)
        {
            var sum = values.Sum();
            var count = values.Count;
            // Squared deviations from the mean.
            var dValues = values.ToList().Select(x => Math.Pow(x - sum / count, 2)).ToList();
            // The usual sample deviation sqrt(Σ/(n-1)). One value gives 0/0, which is NaN.
            double std = Math.Sqrt(dValues.Sum() / (count-1));
            return std;
        }

        #endregion

        #region Offset Computation Function

        /// <summary>
        /// Oblique, along line, offset
        /// </summary>
        /// <param name="northStation"></param>
        /// <param name="eastStation"></param>
        /// <param name="elevationstation"></param>
        /// <param name="northObervation"></param>
        /// <param name="eastObervation"></param>
        /// <param name="elevationObervation"></param>
        /// <param name="leftRight"></param>
        /// <param name="backwordForward"></param>
        /// <param name="downUp"></param>
        /// <param name="north"></param>
        /// <param name="east"></param>
        /// <param name="elevation"></param>
        public static void CalcPointByDistanceOffset(double northStation, double eastStation, double elevationstation,
            double northObervation, double eastObervation, double elevationObervation, 
            double leftRight, double backwordForward, double downUp,
            out double north, out double east, out double elevation)
        {
            // Direction from station to observed point, clockwise from north, in radians.
            double azimuthOb = Degree.ToRadian(MathTool.ModPositive(
                Radian.ToDegree(Math.Atan2(eastObervation - eastStation,
                northObervation - northStation)), 360.0));
            // Positive backwordForward moves away from the station along the line of sight.
            var northOffset = northObervation + backwordForward * Math.Cos(azimuthOb);
            var eastOffset = eastObervation + backwordForward * Math.Sin(azimuthOb);
            // Negative leftRight turns 90° counter-clockwise (left). Otherwise the turn is 90°
            // clockwise (right) by the absolute offset.
            if (leftRight < 0.0)
            {
                azimuthOb = azimuthOb - Math.PI / 2;
            }
            else
            {
                azimuthOb = azimuthOb + Math.PI / 2;
            }
            north = northOffset + Math.Abs(leftRight) * Math.Cos(azimuthOb);
            east = eastOffset + Math.Abs(leftRight) * Math.Sin(azimuthOb);
            elevation = elevationObervation + downUp;
        }

        /// <summary>
        /// Vertical, along vertical angle, offset.
        /// </summary>
        /// <param name="northFirst"></param>
        /// <param name="eastFirst"></param>
        /// <param name="elevationFirst"></param>
        /// <param name="sdFirst"></param>
        /// <param name="vaFirst"></param>
        /// <param name="vaSecond"></param>
        /// <param name="north"></param>
        /// <param name="east"></param>
        /// <param name="elevation"></param>
        public static void CalcPointByVerticalAngleOffset(double northFirst,
            double eastFirst, double elevationFirst,
            double sdFirst, double vaFirst, double vaSecond,
            out double north, out double east, out double elevation)
        {
            north = northFirst;
            east = eastFirst;
            // A horizontal second sight (zenith 90°) would make tan infinite. In that case the
            // point is taken at the instrument-height level below the first target.
            if (Math.Abs(vaSecond - 90.0) < double.Epsilon)
            {
                elevation = elevationFirst -
                    CalcVerticalDistance(sdFirst, vaFirst);
                return;
            }

            // Height at the first horizontal distance along the second zenith, relative to the
            // first target.
            elevation = elevationFirst +
                (CalcHorizontalDistance(sdFirst, vaFirst) /
                Math.Tan(Degree.ToRadian(vaSecond)) -
                CalcVerticalDistance(sdFirst, vaFirst));
        }

        /// <summary>
        /// Horizontal, along horizontal angle, offset.
        /// </summary>
        public static void CalcPointByHorizontalAngleOffset(double northStation, double eastStation, double elevationFirst, 
            double vaFirst, double sdFirst,
            double haSecond, double azimuthBs, double haBs,
            double combineScaleFactor,
            out double north, out double east, out double elevation)
        {
            var az = CalcForesightAzimuthByBacksight(haSecond,
                azimuthBs, haBs);
            var horizontalDistance =
                CalcHorizontalDistance(sdFirst, vaFirst) *
                combineScaleFactor;
            var azRaidian = Degree.ToRadian(az);
            north = northStation + horizontalDistance *
                Math.Cos(azRaidian);
            east = eastStation + horizontalDistance *
                Math.Sin(azRaidian);
            elevation = elevationFirst;
        }

        /// <summary>
        /// Angle, Along vertical angle and horizontal angle.
        /// </summary>
        public static void CalcPointByAngleOffset(double northStation, double eastStation,
            double elevationStation, double sdFirst, double vaFirst,
            double haSecond, double vaSecond, double azimuthBs, double haBs,
            double combineScaleFactor,
            out double north, out double east, out double elevation)
        {
            var az = CalcForesightAzimuthByBacksight(haSecond,
                azimuthBs, haBs);
            var horizontalDistance =
                CalcHorizontalDistance(sdFirst, vaFirst) * combineScaleFactor;
            var azRaidian = Degree.ToRadian(az);
            north = northStation + horizontalDistance *
                Math.Cos(azRaidian);
            east = eastStation + horizontalDistance *
                Math.Sin(azRaidian);
            // tan(90° - zenith) is the slope, so the rise = hd × slope, on the ground hd (not the grid one).
            elevation = elevationStation + CalcHorizontalDistance(sdFirst, vaFirst) *
                Math.Tan(Math.PI / 2 - Degree.ToRadian(vaSecond));

        }

        #endregion

        #region Resection computation function
        /// <summary>
        /// The definitaion of missing value.
        /// </summary>
        static double MissingValue = -9.99e27;

        static double MissingLimit = -9.99e7;

        /// <summary>
        /// Earth radius in meter.
        /// </summary>
        static double EarthRadius = 6.378e6;

        /// <summary>
        /// One second angle in radian.
        /// </summary>
        static double OneSecondRadian = 0.000004848136811095360;

        /// <summary>
        /// Max iterration count for computation.
        /// </summary>
        static int IterrationCount = 15;

        /// <summary>
        /// Vertical distance standard error, suppose it to be 50 meter, 50*0.000001.
        /// </summary>
        static double VerticalDistanceStdErr = 0.05 * 0.001;

        static double DeterminantTolerance = 0.001;

        static double ResectionTolerance = 0.0001;

        /// <summary>
        /// Instrument minimal angle resolution for angle encoder. Changed for libraries.
        /// </summary>
        static double InstrumentHorizontalAnglePrecision =
            5 * (Degree.ToRadian(1) / 3600.0);

        /// <summary>
        /// Instrument vertical angle precision is the same as 
        /// instrument horizontal angle precison, changed for libraries.
        /// </summary>
        static double InstrumentVerticalAnglePrecision =
            5 * (Degree.ToRadian(1) / 3600.0);

        /// <summary>
        /// Instrument precision accross measurement distance (N2)
        /// </summary>
        static double InstrumentEdmPrecision = 0.005;

        /// <summary>
        /// Instrument precision along measurement distance (N1), the unit is ppm .
        /// </summary>
        static double InstrumentEdmPpm = 5.0;

        /// <summary>
        /// Peg pole instrument, it is meter, the unit is meter
        /// </summary>
        static double InstrumentCenteringError = 0.0;
        /// <summary>
        /// Optical observation point.
        /// </summary>
        public class OpticalPoint
        {
            public double north;
            public double east;
            public double elevation;
            public double ha;
            public double va;
            public double sd;
            public double hd;
            public double vd;
            public double instrumentHeight;
            public double targetHeight;

            public double F1OrientationCorrection;
            public double F2OrientationCorrection;

            public double northStdErr;
            public double eastStdErr;
            public double elevationStdErr;
            public double F1OrientationStdErr;
            public double F2OrientationStdErr;
        }

        /// <summary>
        /// The observation equation paramters defined in GeoMedia Roadway Designer.
        /// </summary>
        private class ResectionObservationEquation
        {
            public double XTerm;
            public double YTerm;
            public double ZTerm;
            public double F1OrientationTerm;
            public double F2OrientationTerm;
            public double ScaleTerm;
        }

        /// <summary>
        /// Resection with two points, paramter defined by GeoMedia Roadway Designer.
        /// </summary>
        public class ResectionTwoPointParam
        {
            public double az1;
            public double len1;
            public double len2;
            public double len3;
            public double east2;
            public double north2;
            public double a0;
            public double a1;
        }

        /// <summary>
        /// Resection with three points, paramter defined by GeoMedia Roadway Designer.
        /// </summary>
        public class ResectionThreePointParam
        {
            public double alpha;
            public double beta;
            public double az1;
            public double az2;
            public double len1;
            public double len2;
            public double east3;
            public double north3;
        }

        private static IMatrix CoefficentMatrix;
        private static IMatrix InverseCoefficentMatrix;
        private static IMatrix MisclosureVector;
        private static IMatrix SolvedDeltas;
        static OpticalPoint pointEst;

        /// <summary>
        /// Iterative least-squares resection: starts from a closed-form estimate and applies
        /// corrections to east, north, elevation and two orientation unknowns until the position
        /// change is below ResectionTolerance. Returns null if any step fails, if there is no
        /// convergence within IterrationCount passes, or if an exception is thrown. The state lives
        /// in static fields, so two calls running at the same time would overwrite each other's
        /// matrices.
        /// </summary>
        public static OpticalPoint CalcOccupiedPointByResection(List<OpticalPoint> points)
        {
            try
            {
                int countFace2 = 0;
                int count2d = 0;
                int count1d = 0;
                double sumOfHzSolnResiduals = 0.0;
                double sumOfVtSolnResiduals = 0.0;

                // The first estimate needs exactly two or three points for east/north. With any
                // other count the estimate stays at 0,0 and only the elevation is seeded from
                // points[0].
                pointEst = CalcEstimatePoint(points);
                CoefficentMatrix = MathTool.CreateMatrix(5, 5, 
                    MatrixInitType.InitZero, MatrixType.Square);
                InverseCoefficentMatrix = MathTool.CreateMatrix(5, 5,
                    MatrixInitType.InitZero, MatrixType.Square);
                MisclosureVector = MathTool.CreateMatrix(5, 1,
                    MatrixInitType.InitZero, MatrixType.Square);
                SolvedDeltas = MathTool.CreateMatrix(5, 1,
                    MatrixInitType.InitZero, MatrixType.Square);

                int iter;
                for (iter = 0; iter < IterrationCount; ++iter)
                {
                    // The normal matrix and the right-hand side are rebuilt from scratch around
                    // the updated estimate on every pass, because the partial derivatives depend
                    // on pointEst.
                    CoefficentMatrix.SetZero();
                    MisclosureVector.SetZero();
                    BuildCoefficentMatrix(points, ref sumOfHzSolnResiduals,
                        ref count2d, ref sumOfVtSolnResiduals,
                        ref count1d, ref countFace2);
                    if (!SolveEquation())
                    {
                        return null;
                    }

                    pointEst.east += GetMisCloseDeltaX(SolvedDeltas);
                    pointEst.north += GetMisCloseDeltaY(SolvedDeltas);
                    // A Z delta at or below MissingLimit marks elevation as not solved, so the
                    // elevation is left alone.
                    if (GetMisCloseDeltaZ(SolvedDeltas) > MissingLimit)
                    {
                        pointEst.elevation += GetMisCloseDeltaZ(SolvedDeltas);
                    }
                    if (IsMisCloseConvergence(SolvedDeltas))
                    {
                        break;
                    }
                }

                // iter reaches IterrationCount only when the loop ran out without breaking on
                // convergence.
                if (iter >= IterrationCount)
                {
                    // Resection failed, too many iterrations.
                    return null;
                }

                pointEst.F1OrientationCorrection =
                    GetMisCloseDeltaF1Orientation(SolvedDeltas);
                pointEst.F2OrientationCorrection =
                    GetMisCloseDeltaF2Orientation(SolvedDeltas);

                // After SolveEquation the inverse holds the cofactor matrix. Its diagonal is
                // replaced by square roots so it can be scaled into standard errors below. A
                // negative variance means the inverse is not positive definite.
                int i;
                for (i = 0; i < InverseCoefficentMatrix.Rows; ++i)
                {
                    double var = InverseCoefficentMatrix.Get(i, i);
                    if (var < 0.0)
                    {
                        // Negative variance found.
                        return null;
                    }

                    InverseCoefficentMatrix.Set(i, i, Math.Sqrt(var));
                }

                // Computed coefficent standard error.
                CoefficentMatrix.SetZero();
                MisclosureVector.SetZero();
                count1d = 0;
                count2d = 0;
                countFace2 = 0;
                sumOfHzSolnResiduals = 0.0;
                sumOfVtSolnResiduals = 0.0;
                BuildCoefficentMatrix(points, ref sumOfHzSolnResiduals,
                    ref count2d, ref sumOfVtSolnResiduals,
                    ref count1d, ref countFace2);

                // Three horizontal unknowns: east, north and the F1 orientation. Any face-2
                // observations add the F2 orientation as a fourth.
                int horizontalDegreeOfFreedom = count2d - 3;
                if (countFace2 > 0)
                {
                    horizontalDegreeOfFreedom -= 1;
                }

                // With zero degrees of freedom the standard errors stay at their default of 0.
                if (horizontalDegreeOfFreedom > 0)
                {
                    double horizontalScale = Math.Sqrt(
                        sumOfHzSolnResiduals / horizontalDegreeOfFreedom);
                    pointEst.eastStdErr =
                        horizontalScale * InverseCoefficentMatrix.Get(0, 0);
                    pointEst.northStdErr =
                        horizontalScale * InverseCoefficentMatrix.Get(1, 1);
                    pointEst.F1OrientationStdErr =
                        horizontalScale * InverseCoefficentMatrix.Get(3, 3);
                    pointEst.F2OrientationStdErr =
                        horizontalScale * InverseCoefficentMatrix.Get(4, 4);
                }

                // One vertical unknown, the elevation.
                int verticalDegreeOfFreedom = count1d - 1;
                if (verticalDegreeOfFreedom > 0)
                {
                    double verticalScale = Math.Sqrt(
                        sumOfVtSolnResiduals / verticalDegreeOfFreedom);
                    pointEst.elevationStdErr = 
                        verticalScale * InverseCoefficentMatrix.Get(2, 2);
                }

                return pointEst;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        /// <summary>
        /// Solves the 5x5 normal equations N·d = u for d = (dE, dN, dZ, dF1, dF2). When N is
        /// near-singular (|det| &lt; DeterminantTolerance), unknowns are frozen one after another
        /// by replacing their row and column with an identity entry and zeroing the matching
        /// misclosure. The order is F2 orientation first, then Z with F2 restored, then both.
        /// Returns false if N is still singular or the step exceeds an Earth radius.
        /// </summary>
        private static bool SolveEquation()
        {
            bool is3D = false;
            bool isF2Orientation = false;

            double determinant = CoefficentMatrix.Determinant;
            if (Math.Abs(determinant) < DeterminantTolerance)
            {
                // there is no information about orientation.
                isF2Orientation = true;
                // Six slots, but only indices 0..4 are used, since the matrix is 5x5.
                double[] halfOrientationRow = new double[6];
                double[] halfOrientationColumn = new double[6];
                // F2 misclosure is kept so it can be restored if freezing F2 alone does not help.
                double backup = GetMisCloseDeltaF2Orientation(MisclosureVector);
                for (int icolumn = 0; icolumn < CoefficentMatrix.Rows; ++icolumn)
                {
                    halfOrientationRow[icolumn] =
                        CoefficentMatrix.Get(4, icolumn);
                    halfOrientationColumn[icolumn] =
                        CoefficentMatrix.Get(icolumn, 4);
                }

                CoefficentMatrix.SetZeroRow(4);
                CoefficentMatrix.SetZeroColumn(4);
                CoefficentMatrix.Set(4, 4, 1.0);
                SetMisCloseDeltaF2Orientation(MisclosureVector, 0.0);
                determinant = CoefficentMatrix.Determinant;
                if (Math.Abs(determinant) < DeterminantTolerance)
                {
                    // there is no information about z.
                    isF2Orientation = false;
                    for (int icolumn = 0; icolumn < CoefficentMatrix.Rows; ++icolumn)
                    {
                        CoefficentMatrix.Set(4, icolumn, 
                            halfOrientationRow[icolumn]);
                        CoefficentMatrix.Set(icolumn, 4, 
                            halfOrientationColumn[icolumn]);
                    }

                    SetMisCloseDeltaF2Orientation(MisclosureVector, backup);
                    CoefficentMatrix.SetZeroRow(2);
                    CoefficentMatrix.SetZeroColumn(2);
                    CoefficentMatrix.Set(2, 2, 1.0);
                    SetMisCloseDeltaZ(MisclosureVector, 0.0);
                    determinant = CoefficentMatrix.Determinant;
                    if (Math.Abs(determinant) < DeterminantTolerance)
                    {
                        // there is no information about z and orientation.
                        isF2Orientation = true;
                        // At this point both Z and F2 are frozen.
                        CoefficentMatrix.SetZeroRow(4);
                        CoefficentMatrix.SetZeroColumn(4);
                        CoefficentMatrix.Set(4, 4, 1.0);
                        SetMisCloseDeltaF2Orientation(MisclosureVector, 0.0);
                        determinant = CoefficentMatrix.Determinant;
                        if (Math.Abs(determinant) >= DeterminantTolerance)
                        {
                            // there is only information about z and orientation.
                            is3D = true;
                        }
                    }
                    else
                    {
                        // there is only information about orientation 
                        is3D = true;
                    }
                }
            }

            // Reached here only if every fallback left the matrix singular, or if the first
            // determinant was already fine.
            if (Math.Abs(determinant) < DeterminantTolerance)
            {
                return false;
            }

            if (CoefficentMatrix.Invertable)
            {

                InverseCoefficentMatrix = CoefficentMatrix.Inverse();
            }
            else
            {
                return false;
            }

            SolvedDeltas = InverseCoefficentMatrix.Multiply(MisclosureVector);
            // A correction larger than the Earth radius is taken as divergence.
            if (Math.Abs(GetMisCloseDeltaX(SolvedDeltas)) > EarthRadius ||
                Math.Abs(GetMisCloseDeltaY(SolvedDeltas)) > EarthRadius)
            {
                return false;
            }

            // The frozen unknowns get zero corrections, so the dummy identity rows cannot move
            // them.
            if (is3D)
            {
                SetMisCloseDeltaZ(SolvedDeltas, 0.0);
            }

            if (isF2Orientation)
            {
                SetMisCloseDeltaF2Orientation(SolvedDeltas, 0.0);
            }

            return true;
        }

        /// <summary>
        /// Closed-form starting position from the first two or three points, using hd and ha. A
        /// null list gives a zeroed point.
        /// </summary>
        private static OpticalPoint CalcEstimatePoint(List<OpticalPoint> points)
        {
            var pointEst = new OpticalPoint();
            if (points != null)
            {
                if (points.Count == 2)
                {
                    var paramsTwoPoint = new ResectionTwoPointParam();
                    paramsTwoPoint.az1 = RobustAtan2(
                        points[0].north - points[1].north,
                        points[0].east - points[1].east);
                    paramsTwoPoint.len1 = CalcDistance(points[1].north,
                        points[1].east, points[0].north, points[0].east);
                    paramsTwoPoint.len2 = points[1].hd;
                    paramsTwoPoint.len3 = points[0].hd;
                    paramsTwoPoint.east2 = points[1].east;
                    paramsTwoPoint.north2 = points[1].north;
                    // Both readings go to [0, 2π) and are unwrapped so their difference is at most
                    // π. For example 359° and 1° become 359° and 361°, a 2° gap instead of 358°.
                    double a0 = Degree.ToRadian(points[0].ha);
                    double a1 = Degree.ToRadian(points[1].ha);
                    NormalizeAngles(ref a0, ref a1);
                    paramsTwoPoint.a0 = a0;
                    paramsTwoPoint.a1 = a1;
                    CalEstimateCoordinateByTwo(paramsTwoPoint,
                        out pointEst.east, out pointEst.north);
                }
                else if (points.Count == 3)
                {
                    var paramsThreePoint = new ResectionThreePointParam();
                    double a0 = Degree.ToRadian(points[0].ha);
                    double a1 = Degree.ToRadian(points[1].ha);
                    NormalizeAngles(ref a0, ref a1);
                    // alpha is the angle subtended at the station between points 0 and 1. beta is
                    // the angle between points 1 and 2.
                    paramsThreePoint.alpha = a0 - a1;
                    a0 = Degree.ToRadian(points[1].ha);
                    a1 = Degree.ToRadian(points[2].ha);
                    NormalizeAngles(ref a0, ref a1);
                    paramsThreePoint.beta = a0 - a1;
                    
                    paramsThreePoint.az1 = RobustAtan2(
                        points[0].north - points[1].north,
                        points[0].east - points[1].east);
                    paramsThreePoint.az2 = RobustAtan2(
                        points[2].north - points[1].north,
                        points[2].east - points[1].east);
                    paramsThreePoint.len1 = CalcDistance(
                        points[1].north, points[1].east,
                        points[0].north, points[0].east);
                    paramsThreePoint.len2 = CalcDistance(
                        points[1].north, points[1].east,
                        points[2].north, points[2].east);
                    paramsThreePoint.east3 = points[2].east;
                    paramsThreePoint.north3 = points[2].north;
                    CalEstimateCoordinateByThree(paramsThreePoint,
                        out pointEst.east, out pointEst.north);
                }

                // The elevation seed always comes from the first point only, even when three are
                // given.
                pointEst.elevation = CalcEstimateElevation(
                    points[0].elevation,
                    points[0].vd, points[0].instrumentHeight,
                    points[0].targetHeight);
            }
            return pointEst;
        }

        /// <summary>
        /// Brings both angles into [0, 2π) and then lifts the smaller by 2π when they differ by
        /// more than π. Afterwards a1 - a2 is the short signed difference. For example 6.2 and 0.1
        /// become 6.2 and 6.383.
        /// </summary>
        private static void NormalizeAngles(ref double a1, ref double a2)
        {
            a1 = MathTool.ModPositive(a1, 2 * Math.PI);
            a2 = MathTool.ModPositive(a2, 2 * Math.PI);
            if (Math.Abs(a1 - a2) > Math.PI)
            {
                if (a1 > a2)
                {
                    a2 = a2 + 2 * Math.PI;
                }
                else
                {
                    a1 = a1 + 2 * Math.PI;
                }
            }
        }

        /// <summary>
        /// To build the resection coefficent matrix.
        /// </summary>
        private static void BuildCoefficentMatrix(
            List<OpticalPoint> points, ref double sumOfHzSolnResiduals,
            ref int count2d, ref double sumOfVtSolnResiduals,
            ref int count1d, ref int countFace2)
        {
            foreach (OpticalPoint pt in points)
            {
                AddHorizontalDistance(pt, ref sumOfHzSolnResiduals, ref count2d);
                AddHorizontalAngle(pt, ref sumOfHzSolnResiduals, ref count2d);

                AddVerticalDistance(pt, ref sumOfVtSolnResiduals, ref count1d);
                AddVerticalAngle(pt, ref sumOfVtSolnResiduals, ref count1d);
            }
        }

        /// <summary>
        /// Add horizontal distance observation equation to matrix.
        /// </summary>
        private static void AddHorizontalDistance(OpticalPoint point,
            ref double sumOfHzSolnResiduals, ref int count2d)
        {
            // Linearised distance equation: the partials of the computed distance with respect to
            // the station's east and north are the unit vector from target to station.
            var equation = new ResectionObservationEquation();
            // Add horizontal distance observation
            double distance = CalcDistance(point.north, point.east,
                pointEst.north, pointEst.east);
            equation.XTerm = (pointEst.east - point.east) / distance;
            equation.YTerm = (pointEst.north - point.north) / distance;
            equation.ScaleTerm = -distance;
            // Misclosure = observed hd minus the distance computed from the current estimate. It
            // is the right-hand side for this row.
            double misClose = point.hd - distance;

            // the formula from GeoMedia equationWeight method
            // return (N2 + N1 * 1.0e-6 * length) * sin (zenithAngle); 
            // N1 is the precision measured along the measured distance 
            // and is expressed in ppm
            // N2 is the precision measured accross the measured distance 
            // and is expressed in absolute terms
            double tmpValue = (InstrumentEdmPrecision +
                InstrumentEdmPpm * 1.0e-6 * point.sd) *
                Math.Sin(Degree.ToRadian(point.va));
            double vdValue = point.vd * InstrumentVerticalAnglePrecision;
            double value = Math.Pow(tmpValue, 2) + Math.Pow(vdValue, 2);
            double weight = 1.0 / (value +
                Math.Pow(InstrumentCenteringError, 2) * 2.0);
            AddEquationResectionCoefficent(equation, weight);
            AddEquationMisclosur(equation, misClose, weight);
            sumOfHzSolnResiduals = sumOfHzSolnResiduals +
                ComputeResidual(equation, misClose, weight);
            count2d = count2d + 1;
        }

        /// <summary>
        /// Compute resid: {Bu - (AxX1hat + AyY1hat + AzZ1hat
        /// + Aθf1θf1hat + Aθf2θf2hat)}.
        /// </summary>
        private static double ComputeResidual(ResectionObservationEquation equation,
            double misClose, double weight)
        {
            // Weighted squared residual after applying the current SolvedDeltas. These feed the
            // a-posteriori variance factor.
            double resid = misClose - (equation.XTerm * GetMisCloseDeltaX(SolvedDeltas) +
                equation.YTerm * GetMisCloseDeltaY(SolvedDeltas) +
                equation.ZTerm * GetMisCloseDeltaZ(SolvedDeltas) +
                equation.F1OrientationTerm * GetMisCloseDeltaF1Orientation(SolvedDeltas) +
                equation.F2OrientationTerm * GetMisCloseDeltaF2Orientation(SolvedDeltas));
            return weight * Math.Pow(resid, 2);
        }

        /// <summary>
        /// Add horizontal angle observation equation to matrix.
        /// </summary>
        private static void AddHorizontalAngle(OpticalPoint point,
            ref double sumOfHzSolnResiduals, ref int count2d)
        {
            var equation = new ResectionObservationEquation();
            // Converts the clockwise reading from north into a counter-clockwise math angle from
            // east (π/2 - ha), to match RobustAtan2(dN, dE).
            double ha = Degree.ToRadian(point.ha);
            ha = MathTool.ModPositive(ha, 2 * Math.PI);
            ha = 0.0 - ha;
            ha += Math.PI / 2;

            double distance = CalcDistance(point.north, point.east,
                pointEst.north, pointEst.east);
            equation.XTerm = (point.north - pointEst.north) /
                Math.Pow(distance, 2);
            equation.YTerm = -(point.east - pointEst.east) /
                Math.Pow(distance, 2);
            // Only the F1 orientation is ever given a coefficient. No observation sets
            // F2OrientationTerm, so the F2 row of N stays zero and SolveEquation always takes its
            // first fallback.
            equation.F1OrientationTerm = -1.0;
            double az = RobustAtan2(point.north - pointEst.north,
                point.east - pointEst.east);
            // Unwrapping keeps the misclosure within ±π even across the 0/2π seam.
            NormalizeAngles(ref ha, ref az);
            double misClose = ha - az;
            var distanceChanged = Math.Pow(InstrumentCenteringError, 2) / Math.Pow(distance, 2);
            // Angle variance is the encoder precision squared plus the centering error of both
            // ends converted to angle (e/d)².
            var weight = 1.0 / (Math.Pow(InstrumentHorizontalAnglePrecision, 2) + 2.0 * distanceChanged);
            AddEquationResectionCoefficent(equation, weight);

            AddEquationMisclosur(equation, misClose, weight);
            sumOfHzSolnResiduals = sumOfHzSolnResiduals +
                ComputeResidual(equation, misClose, weight);
            count2d = count2d + 1;
        }

        /// <summary>
        /// Add vertical distance observation equation to matrix.
        /// </summary>
        private static void AddVerticalDistance(OpticalPoint point,
            ref double sumOfVtSolnResiduals, ref int count1d)
        {
            var equation = new ResectionObservationEquation();
            // Only the elevation unknown enters. Its coefficient is -1 because a higher station
            // shortens the observed rise.
            double deltaZ = point.elevation - pointEst.elevation;

            equation.ZTerm = -1.0;

            double misClose = (point.vd + point.instrumentHeight -
                point.targetHeight) - deltaZ;
            // Distances under 30 m are clamped to 30 so a very short sight cannot get an unbounded
            // weight.
            double atLeastDistance = point.hd < 30.0 ? 30.0 : point.hd;
            double vdValue = atLeastDistance * VerticalDistanceStdErr;
            double vaValue = atLeastDistance * InstrumentVerticalAnglePrecision;

            double weight = 1.0 / (Math.Pow(vdValue, 2) + Math.Pow(vaValue, 2));
            AddEquationResectionCoefficent(equation, weight);
            AddEquationMisclosur(equation, misClose, weight);
            sumOfVtSolnResiduals = sumOfVtSolnResiduals +
                ComputeResidual(equation, misClose, weight);
            count1d = count1d + 1;
        }

        /// <summary>
        /// Add vertical angle observation equation to matrix.
        /// </summary>
        private static void AddVerticalAngle(OpticalPoint point,
            ref double sumOfVtSolnResiduals, ref int count1d)
        {
            var equation = new ResectionObservationEquation();
            double distance = CalcDistance(point.north, point.east,
                pointEst.north, pointEst.east);
            // Target point minus station point, both including their heights.
            double deltaZ = (point.elevation + point.targetHeight) -
                (pointEst.elevation + point.instrumentHeight);
            // Zenith is turned into an elevation angle. Face-2 zeniths above π are mirrored first.
            double va = ZenithToVertical(Degree.ToRadian(point.va));
            double az = RobustAtan2(deltaZ, distance);
            NormalizeAngles(ref va, ref az);
            // The angle misclosure is turned into a height misclosure at the horizontal distance,
            // so it shares units with the vertical-distance rows.
            double misClose = distance * Math.Tan(va - az);
            // Guards against the MissingValue sentinel carried through from a degenerate
            // RobustAtan2. Such observations are skipped and not counted.
            if (misClose < MissingLimit)
            {
                return;
            }

            equation.ZTerm = -1.0;
            if (distance < MissingLimit || distance < 30.0)
            {
                distance = 30.0;
            }
            double horValue = distance * VerticalDistanceStdErr;
            double vaValue = distance * InstrumentVerticalAnglePrecision;
            double weight = 1.0 / (Math.Pow(horValue, 2) + Math.Pow(vaValue, 2));
            AddEquationResectionCoefficent(equation, weight);
            AddEquationMisclosur(equation, misClose, weight);
            sumOfVtSolnResiduals = sumOfVtSolnResiduals +
                ComputeResidual(equation, misClose, weight);
            count1d = count1d + 1;
        }

        /// <summary>
        /// An atan2 implementation that is robust against Atan2 errors hen 
        /// supplied with extreme numbers.
        /// </summary>
        private static double RobustAtan2(double y, double x)
        {
            // Coincident points have no direction, so the MissingValue sentinel is returned
            // instead of an angle.
            if (Math.Abs(y) < double.Epsilon && Math.Abs(x) < double.Epsilon)
            {
                return MissingValue;
            }

            if (Math.Abs(x) < double.Epsilon)
            {
                if (y > 0.0)
                {
                    return Math.PI / 2.0;
                }
                return -Math.PI / 2.0;
            }

            // The quadrant is rebuilt from the signs of y and x. The result is in (-π, π] like
            // Math.Atan2.
            double tmpAngle = Math.Abs(Math.Atan(y / x));
            if (y > 0.0)
            {
                if (x > 0.0)
                {
                    return tmpAngle;
                }
                return Math.PI - tmpAngle;
            }

            if (x > 0.0)
            {
                return -tmpAngle;
            }
            return -Math.PI + tmpAngle;
        }

        /// <summary>
        /// Convert Zenith Angle (In Russia, it is SZ) to Vertical Angle (Elevation Angle).
        /// </summary>
        private static double ZenithToVertical(double angle)
        {
            if (angle > Math.PI)
            {
                angle = MathTool.ModPositive(2 * Math.PI - angle, 2 * Math.PI);
            }
            angle = Math.PI / 2 - angle;
            return angle;
        }

        /// <summary>
        /// Calculates the approximate coordinates position by computing,
        /// as if the two point sightings were made to stations from the occupied point.
        /// </summary>
        private static void CalEstimateCoordinateByThree(ResectionThreePointParam param,
            out double east, out double north)
        {
            // Interior angle at the middle known point, from the two observed angles and the
            // azimuths of the sides to the outer points.
            double thchi = (2 * Math.PI) - (param.alpha + param.beta + (param.az1 - param.az2));
            double temp = Math.Cos(thchi) + param.len2 * Math.Sin(param.alpha) / (param.len1 * Math.Sin(param.beta));
            // A value within one arc-second of zero is snapped to exactly zero so the atan2 below
            // lands on ±π/2 cleanly.
            if (MathTool.AngleEqual(temp, 0.0, OneSecondRadian))
            {
                temp = 0.0;
            }

            double thetaP = RobustAtan2(Math.Sin(thchi), temp);
            double thphi = Math.PI - (param.beta + thetaP);
            // Sine rule in the triangle formed by point 2, point 1 and the station gives the
            // station-to-point-2 distance.
            double distanceP = param.len2 * Math.Sin(thphi) / Math.Sin(param.beta);
            double thetaD = param.az2 - thetaP + Math.PI;
            east = param.east3 + distanceP * Math.Cos(thetaD);
            north = param.north3 + distanceP * Math.Sin(thetaD);
        }

        /// <summary>
        /// Calculates the approximate coordinates position by computing, as if the two point sightings
        /// were made to stations from the occupied point.
        /// </summary>
        private static void CalEstimateCoordinateByTwo(ResectionTwoPointParam param,
            out double east, out double north)
        {
            // Law of cosines for the angle at point 1 between the baseline and the side to the
            // station. The sides are baseline len1, len2 = hd to point 1 and len3 = hd to point 0.
            // Example: 100, 100, 100 gives 0.5, so 60°.
            double angleTmp = (Math.Pow(param.len1, 2) + Math.Pow(param.len2, 2) -
                Math.Pow(param.len3, 2)) / (2 * param.len1 * param.len2);
            // A slight overshoot past ±1 from rounding (under 1e-4) is clamped. A larger one means
            // the distances cannot form a triangle, and NaN is returned.
            if (Math.Abs(angleTmp) > 1.0)
            {

                if (Math.Abs(angleTmp) - 1.0 < 0.0001)
                {
                    if (angleTmp > 0.0)
                    {
                        angleTmp = 1.0;
                    }
                    else
                    {
                        angleTmp = -1.0;
                    }
                }
                else
                {
                    east = double.NaN;
                    north = double.NaN;
                    return;
                }
            }

            double angle = Math.Acos(angleTmp);
            double az;
            // The sign of the angle difference picks which side of the baseline the station lies
            // on.
            if (param.a0 - param.a1 < 0.0)
            {
                az = param.az1 + angle;
            }
            else
            {
                az = param.az1 - angle;
            }

            east = param.east2 + param.len2 * Math.Cos(az);
            north = param.north2 + param.len2 * Math.Sin(az);
        }

        private static double CalcEstimateElevation(double elevation, double vd,
            double instrumentHeight, double targetHeight)
        {
            // Station elevation = target elevation minus the rise vd + HI - HT.
            return elevation - (vd + instrumentHeight - targetHeight);
        }
        #endregion

        #region Geometry calculation

        /// <summary>
        /// Calculate azimuth based on ECEF coordinate.
        /// </summary>
        public static double CalcAzimuth(double northStart, double eastStart,
            double northEnd, double eastEnd)
        {
            var az = MathTool.ModPositive(
                Radian.ToDegree(Math.Atan2(eastEnd - eastStart,
                northEnd - northStart)), 360.0);
            return az;
        }

        /// <summary>
        /// Distance between two point.
        /// </summary>
        public static double CalcDistance(double northStart, double eastStart,
            double northEnd, double eastEnd)
        {
            return Math.Sqrt(
               Math.Pow((northStart - northEnd), 2) + Math.Pow((eastStart - eastEnd), 2));
        }
        #endregion

        #region Variable misclosure function

        private static void AddEquationMisclosur(ResectionObservationEquation equation,
            double misclose, double weight)
        {
            // Accumulates Aᵀ·W·misclosure, one row per unknown, in the same order as the matrix
            // rows.
            MisclosureVector.Set(0, 0, MisclosureVector.Get(0, 0) +
                equation.XTerm * weight * misclose);
            MisclosureVector.Set(1, 0, MisclosureVector.Get(1, 0) +
                equation.YTerm * weight * misclose);
            MisclosureVector.Set(2, 0, MisclosureVector.Get(2, 0) +
                equation.ZTerm * weight * misclose);
            MisclosureVector.Set(3, 0, MisclosureVector.Get(3, 0) +
                equation.F1OrientationTerm * weight * misclose);
            MisclosureVector.Set(4, 0, MisclosureVector.Get(4, 0) +
                equation.F2OrientationTerm * weight * misclose);
        }

        private static bool IsMisCloseConvergence(IMatrix matrix)
        {
            double maxCorr = MissingValue;
            double horCorr = Math.Sqrt(
                Math.Pow(matrix.Get(0, 0), 2) +
                Math.Pow(matrix.Get(1, 0), 2));
            // Z is left out of the convergence norm when it is flagged as not solved.
            if (matrix.Get(2, 0) > MissingLimit)
            {
                maxCorr = Math.Sqrt(Math.Pow(horCorr, 2) +
                    Math.Pow(matrix.Get(2, 0), 2));
            }
            else
            {
                maxCorr = horCorr;
            }

            // Converged once the combined position step is under 0.1 mm (ResectionTolerance).
            return maxCorr < ResectionTolerance;
        }

        private static double GetMisCloseDeltaX(IMatrix matrix)
        {
            return matrix.Get(0, 0);
        }

        private static void SetMisCloseDeltaX(IMatrix matrix, double value)
        {
            matrix.Set(0, 0, value);
        }

        private static double GetMisCloseDeltaY(IMatrix matrix)
        {
            return matrix.Get(1, 0);
        }

        private static void SetMisCloseDeltaY(IMatrix matrix, double value)
        {
            matrix.Set(1, 0, value);
        }

        private static double GetMisCloseDeltaZ(IMatrix matrix)
        {
            return matrix.Get(2, 0);
        }

        private static void SetMisCloseDeltaZ(IMatrix matrix, double value)
        {
            matrix.Set(2, 0, value);
        }

        private static double GetMisCloseDeltaF1Orientation(IMatrix matrix)
        {
            return matrix.Get(3, 0);
        }

        private static void SetMisCloseDeltaF1Orientation(IMatrix matrix, double value)
        {
            matrix.Set(3, 0, value);
        }

        private static double GetMisCloseDeltaF2Orientation(IMatrix matrix)
        {
            return matrix.Get(4, 0);
        }

        private static void SetMisCloseDeltaF2Orientation(IMatrix matrix, double value)
        {
            matrix.Set(4, 0, value);
        }
        #endregion

        #region Resection adjustment function
        /// <summary>
        /// Add resection equation into coefficent matrix.
        /// </summary>
        /// <param name="equation"></param>
        private static void AddEquationResectionCoefficent(ResectionObservationEquation equation,
            double weight)
        {
            // First solution row.
            CoefficentMatrix.Set(0, 0, CoefficentMatrix.Get(0, 0) +
                equation.XTerm * weight * equation.XTerm);
            CoefficentMatrix.Set(0, 1, CoefficentMatrix.Get(0, 1) +
                equation.XTerm * weight * equation.YTerm);
            CoefficentMatrix.Set(0, 2, CoefficentMatrix.Get(0, 2) +
                equation.XTerm * weight * equation.ZTerm);
            CoefficentMatrix.Set(0, 3, CoefficentMatrix.Get(0, 3) +
                equation.XTerm * weight * equation.F1OrientationTerm);
            CoefficentMatrix.Set(0, 4, CoefficentMatrix.Get(0, 4) +
                equation.XTerm * weight * equation.F2OrientationTerm);

            // Second solution row.
            CoefficentMatrix.Set(1, 0, CoefficentMatrix.Get(1, 0) +
                equation.YTerm * weight * equation.XTerm);
            CoefficentMatrix.Set(1, 1, CoefficentMatrix.Get(1, 1) +
                equation.YTerm * weight * equation.YTerm);
            CoefficentMatrix.Set(1, 2, CoefficentMatrix.Get(1, 2) +
                equation.YTerm * weight * equation.ZTerm);
            CoefficentMatrix.Set(1, 3, CoefficentMatrix.Get(1, 3) +
                equation.YTerm * weight * equation.F1OrientationTerm);
            CoefficentMatrix.Set(1, 4, CoefficentMatrix.Get(1, 4) +
                equation.YTerm * weight * equation.F2OrientationTerm);

            // Third solution row.
            CoefficentMatrix.Set(2, 0, CoefficentMatrix.Get(2, 0) +
                equation.ZTerm * weight * equation.XTerm);
            CoefficentMatrix.Set(2, 1, CoefficentMatrix.Get(2, 1) +
                equation.ZTerm * weight * equation.YTerm);
            CoefficentMatrix.Set(2, 2, CoefficentMatrix.Get(2, 2) +
                equation.ZTerm * weight * equation.ZTerm);
            CoefficentMatrix.Set(2, 3, CoefficentMatrix.Get(2, 3) +
                equation.ZTerm * weight * equation.F1OrientationTerm);
            CoefficentMatrix.Set(2, 4, CoefficentMatrix.Get(2, 4) +
                equation.ZTerm * weight * equation.F2OrientationTerm);

            // Forth solution row.
            CoefficentMatrix.Set(3, 0, CoefficentMatrix.Get(3, 0) +
                equation.F1OrientationTerm * weight * equation.XTerm);
            CoefficentMatrix.Set(3, 1, CoefficentMatrix.Get(3, 1) +
                equation.F1OrientationTerm * weight * equation.YTerm);
            CoefficentMatrix.Set(3, 2, CoefficentMatrix.Get(3, 2) +
                equation.F1OrientationTerm * weight * equation.ZTerm);
            CoefficentMatrix.Set(3, 3, CoefficentMatrix.Get(3, 3) +
                equation.F1OrientationTerm * weight * equation.F1OrientationTerm);
            CoefficentMatrix.Set(3, 4, CoefficentMatrix.Get(3, 4) +
                equation.F1OrientationTerm * weight * equation.F2OrientationTerm);

            // Fifth solution row.
            CoefficentMatrix.Set(4, 0, CoefficentMatrix.Get(4, 0) +
                equation.F2OrientationTerm * weight * equation.XTerm);
            CoefficentMatrix.Set(4, 1, CoefficentMatrix.Get(4, 1) +
                equation.F2OrientationTerm * weight * equation.YTerm);
            CoefficentMatrix.Set(4, 2, CoefficentMatrix.Get(4, 2) +
                equation.F2OrientationTerm * weight * equation.ZTerm);
            CoefficentMatrix.Set(4, 3, CoefficentMatrix.Get(4, 3) +
                equation.F2OrientationTerm * weight * equation.F1OrientationTerm);
            CoefficentMatrix.Set(4, 4, CoefficentMatrix.Get(4, 4) +
                equation.F2OrientationTerm * weight * equation.F2OrientationTerm);
        }

        #endregion

        #region Others offsets
        public static class Traverse
        {
            #region Distance and az

            /// <summary>
            /// Calculate distance and azimuth.
            /// </summary>
            public static void CalcDistanceAndAzimuth(double northStart, double eastStart,
                double northEnd, double eastEnd,
                out double distance, out double azimuth)
            {
                distance = Math.Sqrt(
                    Math.Pow((northStart - northEnd), 2) + Math.Pow((eastStart - eastEnd), 2));
                var tempAzimuth = Radian.ToDegree(Math.Atan2(eastEnd - eastStart, northEnd - northStart));
                azimuth = MathTool.ModPositive(tempAzimuth, 360.0);
            }
            /// <summary>
            /// Calculate the LeftInterior by two azimuth.
            /// </summary>
            /// <param name="azimuth0"></param>
            /// <param name="azimuth1"></param>
            /// <returns></returns>
            public static double CalcLeftInteriorByTwoAzimuth(double azimuth0, double azimuth1)
            {
                // Clockwise angle from azimuth0 to azimuth1 in [0, 360). Example: 350 to 10 gives
                // 20.
                return MathTool.ModPositive(azimuth1 - azimuth0, 360.0);
            }

            /// <summary>
            /// Calculate the RightInterior by two azimuth.
            /// </summary>
            /// <param name="azimuth0"></param>
            /// <param name="azimuth1"></param>
            /// <returns></returns>
            public static double CalcRightInteriorByTwoAzimuth(double azimuth0, double azimuth1)
            {
                return MathTool.ModPositive(azimuth0 - azimuth1, 360.0);
            }

            /// <summary>
            /// Calculate point based on station distance and azimuth.
            /// </summary>
            /// <param name="northStation"></param>
            /// <param name="eastStation"></param>
            /// <param name="distance"></param>
            /// <param name="azimuth"></param>
            /// <param name="northForesight"></param>
            /// <param name="eastForesight"></param>
            public static void CalcPointByStationDistanceAngle(double northStation,
                double eastStation, double distance, double azimuth,
                out double northForesight, out double eastForesight)
            {
                var azRad = Degree.ToRadian(azimuth);
                northForesight = northStation + distance * Math.Cos(azRad);
                eastForesight = eastStation + distance * Math.Sin(azRad);

            }

            /// <summary>
            /// Calculate traverse delta x.
            /// </summary>
            /// <param name="distance"></param>
            /// <param name="azimuth"></param>
            /// <returns></returns>
            public static double CalcTraverseDeltaX(double distance, double azimuth)
            {
                return distance * Math.Cos(Degree.ToRadian(azimuth));
            }

            /// <summary>
            /// Calculate traverse delta y.
            /// </summary>
            /// <param name="distance"></param>
            /// <param name="azimuth"></param>
            /// <returns></returns>
            public static double CalcTraverseDeltaY(double distance, double azimuth)
            {
                return distance * Math.Sin(Degree.ToRadian(azimuth));
            }

            public static double CalcAzimuth(bool left, double azimthBacksight,
                double interiorForesight)
            {
                //az ＝azFs+180° ± 工（内角差）
                var az = left ? azimthBacksight - 180 + interiorForesight :
                    azimthBacksight + 180 - interiorForesight;
                if (az > 360.0)
                {
                    az -= 360.0;
                }
                else if (az < 0.0)
                {
                    az += 360;
                }

                // The wrap already covers the cases above and also values more than 360 out of
                // range.
                return MathTool.ModPositive(az, 360.0);
            }
            #endregion

            #region Error calculation

            public static double CalcAngleClosureErrorTolerance(double coefficient,
                double number)
            {
                // Tolerance grows with the root of the station count. Example: 40″ × √9 = 120″.
                return coefficient * Math.Sqrt(number);
            }

            public static double CalcAngleClosureErrorCorrection(double angleClosureError,
               double number)
            {
                // The closure error is spread equally, with opposite sign, over each angle.
                return -angleClosureError / number;
            }

            public static double CalcTraverseStdAngle(double angleCloseError,
               double numberOfLine, double numberOfStation)
            {
                var value = Math.Pow(angleCloseError, 2) / numberOfStation / numberOfLine;
                return Math.Sqrt(value);
            }
            #endregion
            #region Station azimuth and distance

            public static void CalcLineDeltaByDistanceAndAzimuthDelta(
                double distance, double deltaAzimuth,
                out double deltaNorth, out double deltaEast)
            {
                var deltaRadian = Degree.ToRadian(deltaAzimuth);
                deltaNorth = distance * Math.Cos(deltaRadian);
                deltaEast = distance * Math.Sin(deltaRadian);
            }

            public static double CalcTraverseDistanceRelativeClosureError(List<double> distances, double fd)
            {
                // Relative precision, for example 0.05 m over 1000 m gives 1/20000. An empty
                // distance list gives a division by zero.
                return fd / distances.Sum();
            }
            #endregion

        }

        public static class ClosureTraverse
        {
            #region Error calculation

            public static double CalcAngleClosureError(List<double> interiors)
            {
                // Interior angles of an n-sided polygon sum to (n-2)×180. Example: a square, 4 ×
                // 90 = 360 = 2 × 180.
                return interiors.Sum() - (interiors.Count() - 2) * 180;
            }

            public static double CalcTravreseDistanceClosureError(List<double> deltaNorth, List<double> deltaEast)
            {
                // In a loop the coordinate deltas should sum to zero. The resultant length is the
                // linear misclosure.
                return Math.Sqrt(Math.Pow(deltaNorth.Sum(), 2) +
                    Math.Pow(deltaEast.Sum(), 2));
            }

            public static double CalcTraverseDistanceCorrectionNorth(List<double> deltaNorth, List<double> distances)
            {
                // Per-metre correction, to be multiplied by each leg length.
                return -deltaNorth.Sum() / distances.Sum();
            }

            public static double CalcTraverseDistanceCorrectionEast(List<double> deltaEast, List<double> distances)
            {
                return -deltaEast.Sum() / distances.Sum();
            }
            #endregion
        }

        public static class ConnectingTraverse
        {
            #region Error calculation

            public static double CalcAngleClosureError(List<double> interiors, bool left,
                double azimuthStart, double azimuthEnd)
            {
                var sumInteriors = interiors.Sum();
                var ir = 0.0;
                if (left)
                {
                    // The azimuth is carried from start to end through all angles.
                    ir = MathTool.ModPositive(azimuthStart - (interiors.Count * 180.0) +
                        sumInteriors, 360.0) - azimuthEnd;
                }
                else
                {
                    ir = MathTool.ModPositive(azimuthStart + (interiors.Count * 180.0) -
                        sumInteriors, 360.0) - azimuthEnd;
                }

                // Across the seam (carried 359.9975 against a known 0) the misclosure is the small angle, not near 360.
                return Math.IEEERemainder(ir, 360.0);
            }

            public static List<double> CalcInteriorAfterCorrection(List<double> interiors,
                double correction)
            {
                return interiors.Select(x => x + correction).ToList();
            }

            public static double CalcTravreseDistanceClosureError(List<double> deltaNorth,
                List<double> deltaEast,
                double northStart, double northEnd, double eastStart, double eastEnd)
            {
                // Coordinate misclosure between the known start and end points.
                var deltaNorthInAll = deltaNorth.Sum() + northStart - northEnd;
                var deltaEastInAll = deltaEast.Sum() + eastStart - eastEnd;
                return Math.Sqrt(Math.Pow(deltaNorthInAll, 2) + Math.Pow(deltaEastInAll, 2));
            }

            public static double CalcTraverseDistanceCorrectionNorth(List<double> deltaNorth,
                List<double> distances,
                double northStart, double northEnd)
            {
                var deltaNorthInAll = deltaNorth.Sum() + northStart - northEnd;
                return -deltaNorthInAll / distances.Sum();
            }

            public static double CalcTraverseDistanceCorrectionEast(List<double> deltaEast,
                List<double> distances,
                double eastStart, double eastEnd)
            {
                var deltaEastInAll = deltaEast.Sum() + eastStart - eastEnd;
                return - deltaEastInAll / distances.Sum();
            }
            #endregion
        }

        public static class OpenTraverse
        {
            #region Az

            /// <summary>
            /// Calculates azimuth.
            /// </summary>
            /// <param name="azimuth">foresight azimuth.</param>
            /// <param name="left">True for left, false for foresight</param>
            /// <param name="interior"></param>
            /// <returns></returns>
            public static double CalcAzimuth(double azimuth, bool left, double interior)
            {
                // Next azimuth = previous + 180 ± angle, wrapped to [0, 360). Example: 30 + 180 -
                // 150 = 60.
                var az = azimuth + 180 + (left ? interior : -interior);
                return MathTool.ModPositive(az, 360.0);
            }

            #endregion
        }
        #endregion
    }
}
