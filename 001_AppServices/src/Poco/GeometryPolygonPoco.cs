/*
 * Polygon geometry as a list of vertex points, null until assigned.
 */
namespace App.Services.Poco
{
    using System.Collections.Generic;

    public class GeometryPolygonPoco : GeometryPoco
    {
        public List<GeometryPointPoco> Points { get; set; }
    }
}
