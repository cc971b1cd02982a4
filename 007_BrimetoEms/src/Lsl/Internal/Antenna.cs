/*
 * Wraps an antenna entity and answers per-measure-method questions from its flat offset array,
 * which holds three numbers per method in the same order as the method names: index i*3 is the
 * horizontal offset and i*3+1 the vertical offset for method i. Each lookup scans the names with a
 * culture-sensitive CompareTo, uses the first match, and falls back to 0 or false for an unknown
 * method.
 */
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Lsl.Internal
{
    [Code(Developers.Peter | Developers.Jianlin, "2015-05-19, redesign with use new entity definition")]
    internal class Antenna : IAntenna
    {
        AntennaEntity entity;

        public Int32 Type { get { return entity.Type; } }
        public string Name { get { return entity.Name; } }
        public string[] MeasureMethod { get { return entity.MeasureMethods; } }

        public Antenna(AntennaEntity entity)
        {
            this.entity = entity;
        }

        public double GetHOffsetWithMethod(string method)
        {
            Requires.NotNullOrEmpty(method, "Select measuremethod is null");

            for (int i = 0; i < MeasureMethod.Length; i++)
            {
                if (method.CompareTo(MeasureMethod[i]) == 0)
                {
                    return entity.Offsets[i * 3 + 0];
                }
            }

            return 0;
        }

        public double GetVOffsetWithMethod(string method)
        {
            Requires.NotNullOrEmpty(method, "Select measuremethod is null");

            for (int i = 0; i < MeasureMethod.Length; i++)
            {
                if (method.CompareTo(MeasureMethod[i]) == 0)
                {
                    return entity.Offsets[i * 3 + 1];
                }
            }

            return 0;

        }
        /// <summary>
        /// Get Antenna Height Offset for store in jobRecord
        /// </summary>
        public double GetAntennaHeightOffset(string method, double antennaHeight)
        {
            Requires.NotNullOrEmpty(method, "Select measuremethod is null");

            for (var i = 0; i < MeasureMethod.Length; i++)
            {
                if (method.CompareTo(MeasureMethod[i]) == 0)
                {
                    // The comparison against double.Epsilon holds only for an offset of exactly
                    // zero, so any nonzero horizontal offset takes the slope path.
                    if (Math.Abs(entity.Offsets[i * 3 + 0]) < double.Epsilon)
                    {
                        //If Hoffset is 0, represent a vertical rod. 
                        Requires.ValidState(antennaHeight >= entity.Offsets[i * 3 +0], "Invalid Antenna height");
                    }
                    else
                    {
                        // A slant height not larger than the horizontal offset fails here instead
                        // of reaching the square root below.
                        Requires.ValidState(antennaHeight > entity.Offsets[i * 3 + 0], "Invalid Antenna height");
                        //If Hoffset is not 0, represent a Slope stake. 
                        antennaHeight =
                            Math.Sqrt(Math.Pow(antennaHeight, 2) - Math.Pow(entity.Offsets[i * 3 + 0], 2));
                    }

                    // Example: a measured height of 2.0 with a horizontal offset of 1.2 becomes
                    // sqrt(4.0 - 1.44) = 1.6, and a vertical offset of 0.1 makes the result 1.7;
                    // on the vertical-rod path the height passes through unchanged before the
                    // vertical offset is added.
                    return antennaHeight + entity.Offsets[i * 3 + 1];
                }
            }

            return 0;
        }

        public bool IsSlopeHeight(string method)
        {
            Requires.NotNullOrEmpty(method, "Select measuremethod is null");

            for (int i = 0; i < MeasureMethod.Length; i++)
            {
                if (method.CompareTo(MeasureMethod[i]) == 0)
                {
                    // Same zero test as in GetAntennaHeightOffset, so this returns true exactly
                    // when that method would take the square-root path.
                    if (Math.Abs(entity.Offsets[i * 3 + 0]) < double.Epsilon)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;

        }
    }
}
