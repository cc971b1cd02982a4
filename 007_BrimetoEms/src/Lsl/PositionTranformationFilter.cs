/*
 * Position filter that fills a reading's North, East and Elevation from its latitude, longitude
 * and height. When Srid is the default id it uses a plain UTM conversion; otherwise it uses a
 * coordinate reference system fetched by that id. Only readings without IsNEECalculated set are
 * processed, and a failed or impossible transform leaves all three values NaN.
 */
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Misc;

namespace Brimeto.Ems.Lsl
{
    [Code(Developers.Peter, "2015-04-14, initialized, these kinds of filters are supposed to be used in application level, it'll be much more flexible.")]
    public class PositionTranformationFilter : PositionFilter
    {
        /// <summary>
        /// Cached for the last Srid used; when Srid changes, the old instance is disposed and
        /// replaced.
        /// </summary>
        private ICrs crs;

        public PositionTranformationFilter(int srid = 0)
            : base()
        {
            this.Srid = srid;
            this.Priority = Defaults.PositionTranformationFilterPriority;
        }

        public int Srid { get; set; }  

        public override bool Predicate(IGnssPositionReading obj)
        {
            return obj != null && !obj.IsNEECalculated;
        }

        public override IGnssPositionReading Process(IGnssPositionReading obj)
        {
            double north = double.NaN, east = double.NaN, elevation = double.NaN;

            if (Defaults.IsDefaultId(Srid))
            {
                // LatLonToUTM takes longitude first here and returns east at index 0 and north at
                // index 1. Elevation is set to 0 instead of being taken from the height.
                double[] res = LlToUtm.LatLonToUTM(obj.Longitude, obj.Latitude);
                north = res[1];
                east = res[0];
                elevation = 0.0;
            }
            else
            {
                if (crs == null || crs.Id != Srid)
                {
                    if(crs != null) crs.Dispose();
                    crs = PlatBase.GetDenpendency<ICrsManager>().GetCrsById(Srid);
                }

                if (crs != null)
                {
                    // Raw RTX readings are transformed only if the CRS supports it, starting from
                    // the frame's coordinate type at the reading's epoch. If it does not support
                    // it, the outputs stay NaN.
                    if (obj.ReferenceSystemReferenceFrame.IsRawRtx())
                    {
                        if (crs.CanTransformRtx)
                        {
                            double epoch = obj.ReferenceSystemEpoch;
                            double offset = 0.0;
                            if (!crs.Transform(obj.ReferenceSystemReferenceFrame.GetCoordinateTypeByReferenceFrame(), ref epoch, obj.Latitude, obj.Longitude, obj.Height,
                                CoordinateTypes.OrientatedNEE, ref offset, out north, out east, out elevation))
                            {
                                north = double.NaN;
                                east = double.NaN;
                                elevation = double.NaN;
                            }
                        }
                    }
                    else
                    {
                        // All other readings are transformed as global LLH.
                        if (!crs.Transform(CoordinateTypes.ReferenceGlobalLLH, obj.Latitude, obj.Longitude, obj.Height, CoordinateTypes.OrientatedNEE, out north, out east, out elevation))
                        {
                            north = double.NaN;
                            east = double.NaN;
                            elevation = double.NaN;
                        }
                    }
                }
            }

            obj.North = north; obj.East = east; obj.Elevation = elevation;
            return obj;
        }
    }
}
