/*
 * Combines GNSS position readings: Average collapses a sequence into one reading by taking
 * arithmetic means of its numeric fields, while DistanceFrom and BearingTo work on latitude and
 * longitude in radians over a sphere. Average builds a new GnssPositionReading only for two or
 * more inputs, so a caller receives null, the input itself, or a fresh object. String fields of an
 * averaged result come from the last reading. Fields Average does not touch, such as Datum or
 * HVelocity, keep the defaults of the GnssPositionReading constructor.
 */
using Brimeto.Ems.Cross;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimeto.Ems.Definition
{
    [Code(Developers.Peter)]
    public static class GnssPositionReadingExtension
    {
        public static IGnssPositionReading Average(this IEnumerable<IGnssPositionReading> positions)
        {
            // Count() enumerates the sequence; an empty one yields null, so callers must check the
            // result before using it.
            switch (positions.Count())
            {
                case 0: return null;
                case 1:
                    {
                        // With a single reading, the same instance is returned rather than a copy,
                        // and its NumOfEpochs is overwritten with 1 on the caller's object.
                        var p = positions.First();
                        p.NumOfEpochs = 1;
                        return p;
                    }
                default:
                    {
                        // The time span runs from the first reading's start time to the last
                        // reading's start time; end times are not used. Summed fields are reset to
                        // 0 here because the constructor fills them with NaN, which would turn
                        // every sum into NaN.
                        var averagedPosition = new GnssPositionReading(positions.First().TimeStampStart, positions.Last().TimeStampStart, true)
                        {
                            Latitude = 0D,
                            Longitude = 0D,
                            Height = 0D,
                            North = 0D,
                            East = 0D,
                            Elevation = 0D,
                            AgeOfCorrection = 0D,
                            HPrecision = 0D,
                            VPrecision = 0D,
                            PDOP = 0D,
                            HDOP = 0D,
                            VDOP = 0D,
                            RMS = 0D,
                            UnitVariance = 0D,
                            VCVxx = 0D,
                            VCVxy = 0D,
                            VCVxz = 0D,
                            VCVyy = 0D,
                            VCVyz = 0D,
                            VCVzz = 0D
                        };
                        // Stays true only while every reading seen so far reports North, East and
                        // Elevation.
                        bool isNEHCalc = true;

                        positions.ForEach(p => {
                            // A NaN in any one reading's field makes that field's sum, and so its
                            // average, NaN.
                            averagedPosition.Height += p.Height;
                            averagedPosition.Latitude += p.Latitude;
                            averagedPosition.Longitude += p.Longitude;
                            averagedPosition.AgeOfCorrection += p.AgeOfCorrection;
                            averagedPosition.PDOP += p.PDOP;
                            averagedPosition.HDOP += p.HDOP;
                            averagedPosition.VDOP += p.VDOP;
                            averagedPosition.HPrecision += p.HPrecision;
                            averagedPosition.VPrecision += p.VPrecision;
                            averagedPosition.RMS += p.RMS;
                            averagedPosition.NumOfSatsInUse += p.NumOfSatsInUse;
                            averagedPosition.UnitVariance += p.UnitVariance;
                            // The covariance of a variable with itself is just the variance. 
                            averagedPosition.VCVxx += p.VCVxx;
                            averagedPosition.VCVxy += p.VCVxy;
                            averagedPosition.VCVxz += p.VCVxz;
                            averagedPosition.VCVyy += p.VCVyy;
                            averagedPosition.VCVyz += p.VCVyz;
                            averagedPosition.VCVzz += p.VCVzz;
                            // The &= makes the flag sticky: once a reading lacks grid values,
                            // later readings are no longer added, and the partial grid sums are
                            // discarded below. For example, with three readings where only the
                            // third lacks grid values, the first two are summed, but all three
                            // grid fields still end as NaN.
                            isNEHCalc &= p.IsNEECalculated;
                            if (isNEHCalc)
                            {
                                averagedPosition.East += p.East;
                                averagedPosition.North += p.North;
                                averagedPosition.Elevation += p.Elevation;
                            }
                        });
                        // Count() walks the sequence again; here count is at least 2, so none of
                        // the divisions is by zero.
                        var count = positions.Count();
                        averagedPosition.Height /= count;
                        averagedPosition.Latitude /= count;
                        averagedPosition.Longitude /= count;
                        averagedPosition.AgeOfCorrection /= count;
                        averagedPosition.PDOP /= count;
                        averagedPosition.HDOP /= count;
                        averagedPosition.VDOP /= count;
                        averagedPosition.HPrecision /= count;
                        averagedPosition.VPrecision /= count;
                        averagedPosition.RMS /= count;
                        // Integer division truncates: satellite counts 7 and 8 sum to 15 and
                        // average to 7.
                        averagedPosition.NumOfSatsInUse /= count;
                        averagedPosition.UnitVariance /= count;
                        averagedPosition.VCVxx /= count;
                        averagedPosition.VCVxy /= count;
                        averagedPosition.VCVxz /= count;
                        averagedPosition.VCVyy /= count;
                        averagedPosition.VCVyz /= count;
                        averagedPosition.VCVzz /= count;
                        if (isNEHCalc)
                        {
                            averagedPosition.North /= count;
                            averagedPosition.East /= count;
                            averagedPosition.Elevation /= count;
                        }
                        else
                        {
                            averagedPosition.North = Double.NaN;
                            averagedPosition.East = Double.NaN;
                            averagedPosition.Elevation = Double.NaN;
                        }

                        // Text metadata cannot be averaged, so it is copied from the last reading
                        // in the sequence.
                        averagedPosition.SolutionType = positions.Last().SolutionType;
                        averagedPosition.ReferenceSystemReferenceFrame = positions.Last().ReferenceSystemReferenceFrame;
                        averagedPosition.ReferenceSystemEpoch = positions.Last().ReferenceSystemEpoch;
                        averagedPosition.RreferenceSystemTectonicPlate = positions.Last().RreferenceSystemTectonicPlate;
                        averagedPosition.RtxPositionType = positions.Last().RtxPositionType;
                        // Records how many readings went into the average, whatever each input's
                        // own NumOfEpochs was.
                        averagedPosition.NumOfEpochs = count;
                        return averagedPosition;
                    }
            }
        }

        /// <summary>
        /// Uses the spherical law of cosines: d is the cosine of the central angle between the two
        /// points, with inputs in radians. Two identical points give d = 1 and a distance of 0.
        /// </summary>
        public static double DistanceFrom(this IGnssPositionReading current, IGnssPositionReading other)
        {
            double d;
            d = Math.Sin(current.Latitude) * Math.Sin(other.Latitude) +
                    Math.Cos(current.Latitude) * Math.Cos(other.Latitude) * Math.Cos(other.Longitude - current.Longitude);
            // Rounding can push d slightly outside [-1, 1], where Math.Acos returns NaN; clamping
            // keeps the result finite for nearly identical or opposite points.
            d = Math.Acos(Math.Max(-1.0, Math.Min(1.0, d)));
            // The central angle in radians times 6378137 gives the arc length on a sphere of that
            // radius.
            return (6378137f * d);
        }

        /// <summary>
        /// Not declared as an extension method, so it is called as
        /// GnssPositionReadingExtension.BearingTo(start, target). The result is in radians between
        /// -π and π, negative west of north. For start and target both on the equator with the
        /// target to the east, the second Atan2 argument is 0 and the result is π/2.
        /// </summary>
        public static double BearingTo(IGnssPositionReading start, IGnssPositionReading target)
        {
            double deltaLongRad = target.Longitude - start.Longitude;
            double cosLatTgt = Math.Cos(target.Latitude);
            // Atan2 gets (east component, north component), so the result is in radians measured
            // from north, clockwise.
            return Math.Atan2(Math.Sin(deltaLongRad) * cosLatTgt,
                Math.Cos(start.Latitude) * Math.Sin(target.Latitude) - Math.Sin(start.Latitude) * cosLatTgt * Math.Cos(deltaLongRad));
        }
    }
}
