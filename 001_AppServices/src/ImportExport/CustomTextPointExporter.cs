/*
 * Writes point geometries as delimited text, one line per point, with the columns laid out by a
 * template of item parsers. WriteBegin opens the output stream, looks up a coordinate system when
 * the srid is not the default id, and writes a header row for CSV output. WriteNext then builds
 * each line through GetStringFromPoint. That method fills the coordinate columns by converting
 * between grid, geographic and Cartesian forms, and fills the remaining columns from the attribute
 * dictionary. Angles can be written as decimal degrees, packed DMS, radians or gon, and distances
 * are converted from meters into the caller's unit. A point whose line cannot be built is skipped
 * and not written.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Defaults = Brimeto.Ems.Cross.Defaults;
using PlatBase = Brimeto.Ems.PlatBase;
using ECA = Brimeto.Ems.Cross.CodeAttribute;
using EA = Brimeto.Ems.Cross.Developers;
using Log = Brimeto.Ems.Cross.Log;

namespace App.Services.ImportExport
{
	[ECA(EA.RentaLio)]
	public class CustomTextPointExporter : IExporter
	{
		/// <summary>
		/// Created in WriteBegin; WriteNamesCols and WriteNext write through it, so they need a
		/// successful WriteBegin first.
		/// </summary>
		protected StreamWriter writer;
		protected int srid;
		protected bool isWgs84;
		/// <summary>
		/// Set only when the srid is not the default id. While it is null, only the coordinate form
		/// the point already has is filled, and the derived columns stay empty.
		/// </summary>
		protected ICrs crs;
		protected ICrs crsDefault;
		protected string name;

		/// <summary>
		/// Ordered column items; every written row has exactly template.Count fields, in this
		/// order.
		/// </summary>
		protected readonly IReadOnlyList<ItemParser> template;
		/// <summary>
		/// Maps template item names to the header titles written by WriteNamesCols.
		/// </summary>
		protected readonly Dictionary<string, string> dictionary;
		protected readonly bool isCSVfile;
		protected string textDelimiter = ",";
		private readonly AngleType angleType;

		/// <summary>
		/// Scratch values for the point being formatted. GetStringFromPoint resets them to NaN at
		/// the start of each call, so values from one point never reach the next row.
		/// </summary>
		protected double latitude = double.NaN, longitude = double.NaN, height = double.NaN, north = double.NaN,
			east = double.NaN, elevation = double.NaN;

		public CustomTextPointExporter(IReadOnlyList<ItemParser> template, string delimiter = ",",
			Dictionary<string, string> _dictionary = null, bool csvFile = false,
			AngleType _angleType = AngleType.Decimal)
		{
			this.template = template;
			textDelimiter = delimiter;
			dictionary = _dictionary;
			isCSVfile = csvFile;
			angleType = _angleType;
		}

		public bool WriteBegin(
			string name,
			System.Func<string, Stream> streamCreator,
			int srid,
			ICrs crsDefault = null)
		{
			this.name = name;
			var stream = streamCreator(name);
			// A stream that cannot be written ends the export before any writer exists.
			if (!stream.CanWrite)
				return false;
			// Output is UTF-8 without a byte order mark and uses CRLF line ends on every platform.
			writer = new StreamWriter(stream, new UTF8Encoding(false))
			{
				NewLine = "\r\n"
			};
			this.srid = srid;
			this.crsDefault = crsDefault;
			isWgs84 = Defaults.IsDefaultId(srid);
			if (!isWgs84)
			{
				var cm = PlatBase.GetManager<ICrsManager>();
				crs = cm.GetCrsById(srid);
			}

			// The header row is written right after the writer is created, so it is always the
			// first line.
			if (isCSVfile)
				WriteNamesCols();
			return true;
		}

		public bool WriteNamesCols()
		{
			if (dictionary == null || template == null || template.Count <= 0)
				return false;
			var names = new string[template.Count];
			for (int i = 0; i < template.Count; i++)
				try
				{
					// A template name missing from the dictionary is logged and given an empty
					// title, so the header still has one field per column.
					names[i] = dictionary[template[i].Name];
				}
				catch (KeyNotFoundException e)
				{
					Log.Logger(this).Error("WriteCsv error: {0}", e.ToString());
					names[i] = "";
				}

			string name = string.Join(textDelimiter, names);
			writer.WriteLine(name);
			return true;
		}

		public bool WriteNext(IGeometry geometry, Dictionary<string, string> attributes, DistanceType distanceType,
			bool isNoCoordinate = false)
		{
			// Only non-empty Point geometries are written; anything else returns false and writes
			// nothing.
			var p = geometry as Point;
			if (p == null || p.IsEmpty)
				return false;
			string point = GetStringFromPoint(p.Coordinate, attributes, distanceType, isNoCoordinate);
			// An empty result means a column failed to parse or a mandatory attribute was missing,
			// so the whole point is skipped.
			if (string.IsNullOrWhiteSpace(point))
				return false;
			writer.WriteLine(point);
			return true;
		}

		public bool WriteEnd(bool success)
		{
			// Nothing is finished here; output is flushed and the stream closed only when Dispose
			// disposes the writer.
			return true;
		}

		public void Dispose()
		{
			writer?.Dispose();
		}

		private string GetStringFromPoint(Coordinate point, Dictionary<string, string> attributes,
			DistanceType distanceType, bool isNoCoordinate = false)
		{
			if (template == null || template.Count == 0)
				return "";
			// Null when the coordinate has no Z; in that case the height and elevation columns
			// come out empty.
			var point3 = point as CoordinateZ;
			string[] parts = new string[template.Count];
			latitude = double.NaN;
			longitude = double.NaN;
			height = double.NaN;
			north = double.NaN;
			east = double.NaN;
			elevation = double.NaN;

			// With isNoCoordinate all six values stay NaN, so the coordinate columns are empty
			// while attribute columns are still filled.
			if (!isNoCoordinate)
			{
				// Grid points hold north in X and east in Y. A missing Z is passed to the
				// transform as 0, and the derived height is reset to NaN afterwards so that it is
				// written empty.
				if (point.CoordinateType == CoordinateType.GridENUpZ)
				{
					north = point.X;
					east = point.Y;

					elevation = point3 == null ? 0 : point3.Z;

					if (crs != null)
						crs.Transform(CoordinateTypes.OrientatedNEE, point.X, point.Y, point3 == null ? 0 : point3.Z,
							CoordinateTypes.ReferenceGlobalLLH, out latitude, out longitude, out height);

					if (point3 == null)
						height = double.NaN;
				}
				else if (point.CoordinateType == CoordinateType.LatLon)
				{
					latitude = point.X;
					longitude = point.Y;
					height = point3 == null ? 0 : point3.Z;
					if (crs != null)

						crs.Transform(CoordinateTypes.ReferenceGlobalLLH, point.X, point.Y, point3 == null ? 0 : point3.Z,
							CoordinateTypes.OrientatedNEE, out north, out east, out elevation);
					if (point3 == null)
						elevation = double.NaN;
				}
				else if (point.CoordinateType == CoordinateType.Cartesian)
				{
					// Cartesian points fill no coordinate column without a CRS; with one, both the
					// geographic and the grid values are derived from the same XYZ.
					if (crs != null)
					{
						crs.Transform(CoordinateTypes.ReferenceGlobalXYZ, point.X, point.Y, point3 == null ? 0 : point3.Z,
							CoordinateTypes.ReferenceGlobalLLH, out latitude, out longitude, out height);
						if (point3 == null)
							height = double.NaN;
						crs.Transform(CoordinateTypes.ReferenceGlobalXYZ, point.X, point.Y, point3 == null ? 0 : point3.Z,
							CoordinateTypes.OrientatedNEE, out north, out east, out elevation);
						if (point3 == null)
							elevation = double.NaN;
					}
				}
			}

			for (int i = 0; i < template.Count; i++)
				if (!template[i].IsAttribute)
				{
					if (template[i].Name.Equals(ImportExportColName.Latitude, System.StringComparison.OrdinalIgnoreCase))
					{
						// A parser failure on any column drops the whole row.
						if (template[i].ParseExport(latitude, out parts[i]) != ImportExportParseResult.Success)
							return "";

						// NaN is detected by comparing the parser's text with NaN's text in the
						// current culture, and the field is then blanked.
						if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
							parts[i] = string.Empty;
						if (parts[i] != string.Empty && angleType != AngleType.Decimal)
						{
							// Non-decimal angle output needs this item to be an ItemParserDouble,
							// or the cast throws. Radians get two more decimals than the item's
							// ExportDecimalDigits.
							int exportDecimalDigits = ((ItemParserDouble) template[i]).ExportDecimalDigits;
							if (angleType == AngleType.DMS)
								parts[i] = DegreeToDms(latitude, exportDecimalDigits);
							else if (angleType == AngleType.Radian)
								parts[i] = DegreeToRad(latitude, exportDecimalDigits + 2);
							else if (angleType == AngleType.Gon)
								parts[i] = DegreeToGon(latitude, exportDecimalDigits);
						}
					}
					else if (template[i].Name.Equals(ImportExportColName.Longitude,
						System.StringComparison.OrdinalIgnoreCase))
					{
						if (template[i].ParseExport(longitude, out parts[i]) != ImportExportParseResult.Success)
							return "";
						if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
							parts[i] = string.Empty;
						if (parts[i] != string.Empty && angleType != AngleType.Decimal)
						{
							int exportDecimalDigits = ((ItemParserDouble) template[i]).ExportDecimalDigits;
							if (angleType == AngleType.DMS)
								parts[i] = DegreeToDms(longitude, exportDecimalDigits);
							else if (angleType == AngleType.Radian)
								parts[i] = DegreeToRad(longitude, exportDecimalDigits + 2);
							else if (angleType == AngleType.Gon)
								parts[i] = DegreeToGon(longitude, exportDecimalDigits);
						}
					}
					else if (template[i].Name.Equals(ImportExportColName.Height, System.StringComparison.OrdinalIgnoreCase))
					{
						// Without Z the field is left null, which string.Join writes as an empty
						// field.
						if (point3 != null)
						{
							if (template[i].ParseExport(height, out parts[i]) != ImportExportParseResult.Success)
								return "";
							if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
								parts[i] = string.Empty;
							else
								parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
						}
					}
					else if (template[i].Name.Equals(ImportExportColName.North, System.StringComparison.OrdinalIgnoreCase))
					{
						// Grid distances that are real numbers are converted from meters into
						// distanceType; NaN is written as an empty field.
						if (template[i].ParseExport(north, out parts[i]) != ImportExportParseResult.Success)
							return "";
						if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
							parts[i] = string.Empty;
						else
							parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
					}
					else if (template[i].Name.Equals(ImportExportColName.East, System.StringComparison.OrdinalIgnoreCase))
					{
						if (template[i].ParseExport(east, out parts[i]) != ImportExportParseResult.Success)
							return "";
						if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
							parts[i] = string.Empty;
						else
							parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
					}
					else if (template[i].Name.Equals(ImportExportColName.Elevation,
						System.StringComparison.OrdinalIgnoreCase))
					{
						// Elevation is blanked explicitly when Z is missing, which gives the same
						// output as the null left in the Height field.
						if (point3 != null)
						{
							if (template[i].ParseExport(elevation, out parts[i]) != ImportExportParseResult.Success)
								return "";
							if (double.NaN.ToString().Equals(parts[i], System.StringComparison.OrdinalIgnoreCase))
								parts[i] = string.Empty;
							else
								parts[i] = UnitMethods.ConvertToStringFromMeter(distanceType, parts[i], 4);
						}
						else
							parts[i] = "";
					}
				}
				else if (!AssignAttribute(attributes, i, parts, distanceType))
					return "";

			// Fields are joined with the configured delimiter as they are, with no quoting.
			return string.Join(textDelimiter, parts);
		}

		/// <summary>
		/// Parses the attribute named like the template item and passes it through ConvertDistance.
		/// A missing optional attribute becomes an empty field. A missing mandatory attribute or a
		/// parse failure returns false, and the caller then drops the row.
		/// </summary>
		protected virtual bool AssignAttribute(Dictionary<string, string> attributes, int i, string[] parts,
			DistanceType distanceType)
		{
			if (attributes.TryGetValue(template[i].Name, out string value))
			{
				if (template[i].ParseExport(value, out parts[i]) != ImportExportParseResult.Success)
					return false;
				parts[i] = ConvertDistance(template[i].Name, parts[i], distanceType);
			}
			else
			{
				if (!template[i].Mandatory)
					parts[i] = "";
				else
					return false;
			}

			return true;
		}

		/// <summary>
		/// Applies the column-specific conversion to an already parsed attribute text; columns not
		/// listed below are returned unchanged.
		/// </summary>
		private string ConvertDistance(string name, string value, DistanceType distanceType)
		{
			if (name.Equals(ImportExportColName.Offset, System.StringComparison.OrdinalIgnoreCase)
			    || name.Equals(ImportExportColNameGnss.H_Precision, System.StringComparison.OrdinalIgnoreCase)
			    || name.Equals(ImportExportColNameGnss.V_Precision, System.StringComparison.OrdinalIgnoreCase)
			    || name.Equals(ImportExportColNameOptical.SD, System.StringComparison.OrdinalIgnoreCase)
			    || name.Equals(ImportExportColNameOptical.InstrumentHeight, System.StringComparison.OrdinalIgnoreCase)
			    || name.Equals(ImportExportColNameOptical.TargetHeight, System.StringComparison.OrdinalIgnoreCase))
			{
				// Distance columns must parse as a number in the current culture to be converted
				// from meters; any other text becomes empty.
				if (double.TryParse(value, out _))
					return UnitMethods.ConvertToStringFromMeter(distanceType, value, 4);
				return string.Empty;
			}

			// Only CSV output reformats DateTime, from the compact yyyyMMddHHmmss form into the
			// invariant culture's general date and time text; an unparsable value becomes empty.
			if (isCSVfile && name.Equals(ImportExportColName.DateTime, System.StringComparison.OrdinalIgnoreCase))
			{
				var res = false;
				System.DateTime dt;
				try
				{
					res = System.DateTime.TryParseExact(value, "yyyyMMddHHmmss",
						System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
						out dt);
				}
				catch (System.ArgumentException e)
				{
					Log.Logger(this).Error("Error parse DateTime: {0}", e.ToString());
					return string.Empty;
				}

				if (!res)
					return string.Empty;

				// The parsed value has an unspecified kind, which ToLocalTime treats as UTC before
				// shifting it to the local zone.
				return dt.ToLocalTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			return value;
		}

		//Convert Degree to [+-]ddd.mmss
		public string DegreeToDms(double value, int count)
		{
			// count is the total number of digits after the point: two for minutes, two for whole
			// seconds and count-4 for second decimals. For 12.5 with count 6: d=12, temp=30, m=30,
			// s=0, t1 becomes {0:00.00}, and the result is 012.300000.
			int d = (int) value;
			decimal temp = (System.Convert.ToDecimal(value,System.Globalization.CultureInfo.InvariantCulture) - d) * 60;
			int m = (int) temp;
			decimal s = (temp - m) * 60;
			string t1 = "0:00.";
			decimal t0 = decimal.One;
			for (int i = 0; i < count - 4; i++)
			{
				t0 *= 10;
				t1 += "0";
			}

			t1 = "{" + t1 + "}";
			// Seconds are rounded away from zero at count-4 decimals; 60 seconds carry into the
			// minutes, and 60 minutes into the degrees.
			decimal rs = System.Math.Round(s * t0, System.MidpointRounding.AwayFromZero) / t0;
			// For 10.99999999 with count 4, the seconds round to 60 and carry into m=60, which
			// then carries into d=11 with m=0.
			if (System.Math.Abs(rs) >= 60)
			{
				m += System.Math.Sign(rs);
				rs = 0;
			}
			if (System.Math.Abs(m) >= 60)
			{
				d += System.Math.Sign(m);
				m = 0;
			}
			// D3 pads degrees to three digits and D2 pads minutes to two, with any minus sign
			// placed before the digits.
			string degreeStr = d.ToString("D3", System.Globalization.CultureInfo.InvariantCulture);
			string minuteStr = m.ToString("D2", System.Globalization.CultureInfo.InvariantCulture);
			string secondStr = string.Format(System.Globalization.CultureInfo.InvariantCulture, t1, rs);
			// The decimal point of the seconds is removed, so minutes and seconds follow the
			// degree point as one run of digits.
			int index = secondStr.IndexOf('.');
			if (index >= 0)
				secondStr = (index > 0 ? secondStr.Substring(0, index) : string.Empty) + secondStr.Substring(index + 1);
			// For -12.5: d=-12 and m=-30. The minus signs of the parts are trimmed so that a
			// single sign leads, giving -012.300000.
			if (d.CompareTo(0) < 0 || m.CompareTo(0) < 0 || s.CompareTo(0) < 0)
				return "-" + degreeStr.TrimStart(new char[] {'-'}) + "." + minuteStr.TrimStart(new char[] {'-'}) +
				       secondStr.TrimStart(new char[] {'-'});
			return degreeStr + "." + minuteStr + secondStr;
		}

		//Convert Degree to Radian
		public string DegreeToRad(double value, int count)
		{
			// count sets the number of fixed decimals, and the invariant culture always writes a
			// point as the decimal separator.
			value = UnitMethods.DegreeToRadian(value);
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0:F" + count.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}", value);
		}

		//Convert Degree to Gon
		public string DegreeToGon(double value, int count)
		{
			value = UnitMethods.DegreeToGon(value);
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
				"{0:F" + count.ToString(System.Globalization.CultureInfo.InvariantCulture) + "}", value);
		}
	}
}
