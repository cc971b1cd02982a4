/*
 * Line geometry as an ordered list of points, null until assigned.
 */
namespace App.Services.Poco
{
    using Brimeto.Ems;

    using System.Collections.Generic;

    public class GeometryLinePoco : GeometryPoco
    {
        public List<GeometryPointPoco> Points { get; set; }
    }
}
