/*
 * Data holders for a horizontal alignment. AlignmentIntersectionPoint carries the input point,
 * radius and spiral lengths LS1 and LS2, plus the fields RoadIntersection fills in. Those are the
 * turn angle, tangent lengths, curve length, external distance, leg data and ZH, HY, QZ, YH and HZ
 * stations. AlignmentHorizontalElement describes one line, arc or transition by start point, start
 * station, start bearing, radii and turn side, which RoadXYF integrates.
 */
namespace App.Services.Roads
{
	using System.Collections.Generic;
	using App.Services.Poco;
	using App.Services.Utils;
	using Brimeto.Ems.Definition;

	public class AlignmentHorizontal : NamePoco
	{
		public AlignmentHorizontalDefineMethod horizontalDefineMethod;

		public List<AlignmentHorizontalElement> alignmentHorizontalElements;

		public double StartStation { get; set; } //line的起点里程

		public double EndStation { get; set; } //line的终点里程

		public List<AlignmentIntersectionPoint> alignmentIntersectionPoints;

		public double Interval { get; set; } //line生成的点距离间隔（单位m）
	}

	public class AlignmentIntersectionPoint
	{
		public AlignmentHorizontalIntersectionPointType type;

		public PointPoco point;

		public double station;

		public double curveRadius;

		public double LS1;

		public double LS2;

		public double Angle;

		public double T1;

		public double T2;

		public double L;

		public double E;

		public double LengthOfLine;

		public double distanceOfIntersection;

		public double distanceAzimuth;

		public double ZH_Station;

		public double HY_Station;

		public double QZ_Station;

		public double YH_Station;

		public double HZ_Station;
	}

	public class AlignmentHorizontalElement
	{
		public AlignmentHorizontalElementType type;

		public PointPoco startPoint = new PointPoco();

		public double startStation;

		public double endStation;

		public double length;

		public double azimuth;

		public double startRadius;

		public double endRadius;

		public LineDirection direction;
	}
}
