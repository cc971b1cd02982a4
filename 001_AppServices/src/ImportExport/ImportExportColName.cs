/*
 * Column names that link template items and attribute keys to the values the exporters write:
 * general point columns, GNSS quality columns and optical survey columns. CustomTextPointExporter
 * matches them case-insensitively, so their spelling decides which template items receive
 * coordinates.
 */
using Brimeto.Ems.Cross;

namespace App.Services.ImportExport
{
	public class ImportExportColName
	{
		public static readonly string Name = "Name";

		public static readonly string Code = "Code";
		public static readonly string North = "North";
		public static readonly string East = "East";
		public static readonly string Elevation = "Elevation";

		public static readonly string Latitude = "Latitude";

		public static readonly string Longitude = "Longitude";
		public static readonly string Height = "Height";

		public static readonly string DateTime = "DateTime";

		public static readonly string SuiteName = "SuiteName";

		/// <summary>
		/// Offset, H_Precision, V_Precision, SD, InstrumentHeight and TargetHeight are the
		/// attribute columns that CustomTextPointExporter converts from meters.
		/// </summary>
		public static readonly string Offset = "Offset";
	}

	public class ImportExportColNameGnss
	{
		public static readonly string H_Precision = "H_Precision";
		public static readonly string V_Precision = "V_Precision";
		public static readonly string PDOP = "PDOP";
		public static readonly string Solution = "Solution";
		public static readonly string Photo = "Photo";
	}

	public class ImportExportColNameOptical
	{
		public static readonly string HA = "HA";
		public static readonly string VA = "VA";
		public static readonly string SD = "SD";

		public static readonly string InstrumentHeight = "InstrumentHeight";

		public static readonly string TargetHeight = "TargetHeight";

		public static readonly string ScaleFactor = "ScaleFactor";
	}
}
