/*
 * System settings grouped into unit, decimal count, precision and miscellaneous parts. Every group
 * starts null, but a new Precision or Miscellaneous brings its own defaults.
 */
using App.Services.Utils;

namespace App.Services.Poco
{
	public class SystemSettingPoco : PocoBase
	{
		public Unit Unit { get; set; }

		public DecimalCount DecimalCount { get; set; }

		public Precision Precision { get; set; }

		public Miscellaneous Miscellaneous { get; set; }
	}

	public class Precision
	{
		/// <summary>
		/// Each new Precision starts at 0.015 horizontal, 0.02 vertical and 6 PDOP.
		/// </summary>
		public double HPrecision { get; set; } = 0.015;
		public double VPrecision { get; set; } = 0.02;
		public double PDOP { get; set; } = 6;
		public double HorizontalAngle { get; set; } = 0.0139;
		public double VerticalAngle { get; set; } = 0.0139;
		public double SlopDistance { get; set; } = 0.02;
	}

	public class Miscellaneous
	{
		/// <summary>
		/// Name filtering and camera use default to on; descending data order defaults to off.
		/// </summary>
		public bool FilterInstrumentName { get; set; } = true;
		public bool UseCamera { get; set; } = true;
		public bool DataOrderDesending { get; set; }
		public GridCoordinateDisplayOrder GridCoordinateDisplayOrder { get; set; }
	}
}
