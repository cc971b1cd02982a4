using System.Collections.Generic;
using Brimeto.Ems.Units;

namespace App.Services.Poco
{
	/// <summary>
	/// A straight line from StartPosition to EndPosition, with length and interval in meters, an
	/// azimuth and a start station. Points stays null until it is set.
	/// </summary>
	public class LinePoco : GeometryPoco
	{
		/// <summary>
		///     Gets or sets the start position of line.
		/// </summary>
		public PointPoco StartPosition { get; set; }

		/// <summary>
		///     Gets or sets the end position of line.
		/// </summary>
		public PointPoco EndPosition { get; set; }

		/// <summary>
		///     Gets or sets the interval between two points,the unit is meter.
		/// </summary>
		public double Interval { get; set; }

		/// <summary>
		///     Gets or sets the length of line, the unit is meter.
		/// </summary>
		public double Length { get; set; }

		/// <summary>
		///     Gets or sets the azimuth of line.
		/// </summary>
		public Degree Azimuth { get; set; }

		/// <summary>
		///     Gets or sets the start station of line.
		/// </summary>
		public double StartStation { get; set; }

		/// <summary>
		///     Gets or sets the end points when separate.
		/// </summary>
		public List<PointPoco> Points { get; set; }
	}
}
