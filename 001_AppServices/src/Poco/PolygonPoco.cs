/*
 * Geometry made of a list of points; the list is null until assigned.
 */
using System.Collections.Generic;

namespace App.Services.Poco
{
	public class PolygonPoco : GeometryPoco
	{
		public List<PointPoco> points { get; set; }
	}
}
