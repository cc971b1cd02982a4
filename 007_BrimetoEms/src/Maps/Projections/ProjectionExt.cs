/*
 * Extension helpers on IProjection that turn a geographic box into a view-space box and back by
 * converting each corner one axis at a time, plus a scale value built from the projection's
 * resolution.
 */
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Maps.Projections
{
    [Code(Developers.Peter)]
    public static class ProjectionExt
    {
        /// <summary>
        /// Multiplies the projection's resolution at geoY and zoomLevel by Meter.ToInch(dpi).
        /// </summary>
        public static double ToScale(this IProjection proj, double geoY, double zoomLevel, double dpi, double density)
        {
            return proj.ToResolution(geoY, zoomLevel) * Meter.ToInch(dpi);
        }

        /// <summary>
        /// Left and Bottom form the first corner and Right and Top the second, each passed through
        /// its own axis conversion.
        /// </summary>
        public static EnvelopeD ToView(this IProjection proj, EnvelopeLL box)
        {
            return new EnvelopeD(proj.ToViewX(box.Left), proj.ToViewY(box.Bottom),
                proj.ToViewX(box.Right), proj.ToViewY(box.Top));
        }

        public static EnvelopeLL ToGeo(this IProjection proj, EnvelopeD extent)
        {
            return new EnvelopeLL(proj.ToGeoX(extent.MinX), proj.ToGeoY(extent.MinY)
                , proj.ToGeoX(extent.MaxX), proj.ToGeoY(extent.MaxY));
        }
    }
}
