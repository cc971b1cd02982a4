/*
 * Writes a job report of GNSS points as text. The header holds the job name and the current local
 * date and time, then sections of ellipsoid, projection, site, datum and vertical-adjustment
 * parameters taken from the coordinate system for the srid, then a column title line. After that,
 * WriteNext adds one line per point. The layout is fixed, and attribute values are copied as they
 * are, with two exceptions. Start and stop timestamps are reformatted, and the antenna record name
 * is replaced by its antenna type from the DataEnvironment records.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using App.Services.Utils;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using Defaults = Brimeto.Ems.Cross.Defaults;
using PlatBase = Brimeto.Ems.PlatBase;

namespace App.Services.ImportExport
{
	internal class Tender2020Exporter : IExporter
	{
		private StreamWriter writer;
		private string name;
		private string jobName;
		private int srid;
		private bool isWgs84;
		private ICrs crs;
		private ICrs crsDefault;

		/// <summary>
		/// Supplies the antenna records used to turn an antenna record name into its antenna type.
		/// </summary>
		private DataEnvironment env;

		public Tender2020Exporter(string jobName, DataEnvironment env)
		{
			this.jobName = jobName;
			this.env = env;
		}

		public void Dispose()
		{
			writer.Dispose();
		}

		private void WriteKeyValue(string key, Dictionary<string, string> values)
		{
			WriteKeyValue(key, values[key]);
		}

		private void WriteKeyValue(string key, string value)
		{
			writer.WriteLine(string.Format("{0} {1}", key, value));
		}

		/// <summary>
		/// Writes the section name on its own line, then one "key value" line per parameter, in the
		/// dictionary's enumeration order.
		/// </summary>
		private void WriteSection(string name, Dictionary<string, string> parameters)
		{
			writer.WriteLine(name);
			foreach (var p1 in parameters)
				WriteKeyValue(p1.Key, p1.Value);
		}

		public bool WriteBegin(string name, System.Func<string, Stream> streamCreator,
			int srid = 0, ICrs crsDefault = null)
		{
			this.name = name;
			var stream = streamCreator(name);
			if (!stream.CanWrite)
				return false;
			writer = new StreamWriter(stream, new UTF8Encoding(false))
			{
				NewLine = "\r\n"
			};
			this.srid = srid;
			this.crsDefault = crsDefault;
			isWgs84 = Defaults.IsDefaultId(srid);
			// The CRS is looked up for every srid, including the default one, and every header
			// section below reads from it, so the lookup must return a CRS.
			var cm = PlatBase.GetManager<ICrsManager>();
			crs = cm.GetCrsById(srid);

			// The header stamps the local time at the start of the export, as MM/dd/yyyy and
			// HH:mm:ss in the invariant culture.
			var datetime = System.DateTime.Now;
			writer.WriteLine(string.Format("Job Name :   {0}  Time Date {1} Time {2}", jobName,
				datetime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), datetime.ToString("HH:mm:ss", CultureInfo.InvariantCulture)));
			WriteSection("EllipsoidRecord", crs.EllipsoidParameters(crs.Name));
			WriteSection("ProjectionRecord", crs.ProjectionParameters(crs.Name, false));
			WriteSection("LocalSite", crs.LocaleSiteParameters());
			WriteSection("DatumRecord", crs.DatumParameters(crs.Name));
			WriteSection("VerticalAdjustmentRecord", crs.VerticalAdjustmentParameters(crs.Name));
			writer.WriteLine("CoordinateSystemRecord");
			WriteKeyValue("SystemName", crs.SystemName);
			WriteKeyValue("ZoneName", crs.Name);
			WriteKeyValue("DatumName", crs.Datum == null ? string.Empty : crs.Datum.Name);
			// The NTRIP record title is followed directly by the column title line, whose tab and
			// space separators match the row format in PointToString.
			writer.WriteLine("NTRIPDataSourceRecord");
			var history = "PointID\tAntenna Height\tEasting\tNorthing Elevation Latitude Longitude Height Number of Sat\tStart\tStop Number of Epoch\tRMS\tPDOP\tMask Angle\tTilt Angle\tSolution\tCode";
			writer.WriteLine(history);
			return true;
		}

		public bool WriteEnd(bool success)
		{
			return true;
		}


		public bool WriteNext(IGeometry geometry, Dictionary<string, string> attributes, DistanceType distanceType, bool isNoCoordinate = false)
		{
			var p = geometry as Point;
			if (p == null || p.IsEmpty)
				return false;
			string point = PointToString(p.Coordinate, attributes);
			if (string.IsNullOrWhiteSpace(point))
				return false;
			writer.WriteLine(point);
			return true;
		}

		private string PointToString(Coordinate point, Dictionary<string, string> attributes)
		{
			var point3 = point as CoordinateZ;
			double latitude = double.NaN, longitude = double.NaN, height = double.NaN, north = double.NaN,
				east = double.NaN, elevation = double.NaN;
			if (point.CoordinateType == CoordinateType.GridENUpZ)
			{
				north = point.X;
				east = point.Y;

				elevation = point3 == null ? 0 : point3.Z;

				// Geographic values are derived only when the srid is not the default and a CRS
				// exists; otherwise grid points leave latitude, longitude and height as NaN.
				if (!isWgs84 && crs != null)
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
				if (!isWgs84 && crs != null)
					crs.Transform(CoordinateTypes.ReferenceGlobalLLH, point.X, point.Y, point3 == null ? 0 : point3.Z,
						CoordinateTypes.OrientatedNEE, out north, out east, out elevation);
				if (point3 == null)
					elevation = double.NaN;
				
				
			}
			else if (point.CoordinateType == CoordinateType.Cartesian)
			{
				// Cartesian points fill no coordinate at all for the default srid, so all six
				// values are written as NaN.
				if (!isWgs84 && crs != null)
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

			string sourceFormat = "yyyyMMddHHmmss";
			string destFormat = "yyyy/MM/dd HH:mm:ss";

			// Timestamps are rewritten from yyyyMMddHHmmss to yyyy/MM/dd HH:mm:ss. A malformed
			// value makes ParseExact throw FormatException, which leaves WriteNext without writing
			// the row. A missing key gives an empty field.
			var start = "";
			if (attributes.ContainsKey("DateTime"))
			{
				start = System.DateTime.ParseExact(attributes["DateTime"], sourceFormat, CultureInfo.InvariantCulture).ToString(destFormat, CultureInfo.InvariantCulture);
			}

			var stop = "";
			if (attributes.ContainsKey("DateTimeEnd"))
			{
				stop = System.DateTime.ParseExact(attributes["DateTimeEnd"], sourceFormat, CultureInfo.InvariantCulture).ToString(destFormat, CultureInfo.InvariantCulture);
			}

			var antenna = "";
			if (attributes.ContainsKey("AntennaRecordName"))
			{
				antenna = attributes["AntennaRecordName"];
				if (!string.IsNullOrEmpty(antenna))
				{
					// The first antenna record whose name matches supplies the antenna type; with
					// no match, the record name itself is written.
					var result = env.AntennaRecords.Where(x => x.GetAntennaRecordName() == antenna);
					if (result != null && result.Count() > 0)
					{
						antenna = result.ElementAt(0).AntennaType;
					}
				}
			}

			// Coordinates use the current culture's default number format, so NaN values appear as
			// that culture's NaN text. Mask Angle and Tilt Angle are written as those literal
			// words in every row, because no value is supplied for them.
			return string.Format("{0}\t{1} {2}\t{3}\t{4} {5} {6} {7} {8} {9}\t{10}\t{11} {12}\t{13}\t{14}\tMask Angle\tTilt Angle\t{15}\t{16}",
						GetString(attributes,"Name"),
						antenna,
						GetString(attributes, "AntennaHeight"),
						east,
						north,
						elevation,
						latitude,
						longitude,
						height,
						GetString(attributes, "NumberOfSatellites"),
						start,
						stop,
						GetString(attributes, "NumberOfPositionsUsed"),
						GetString(attributes, "RMS"),
						GetString(attributes, "PDOP"),
						GetString(attributes, "Solution"),
						GetString(attributes, "Code")
						);
		}

		/// <summary>
		/// An absent key gives an empty field instead of throwing.
		/// </summary>
		private string GetString(Dictionary<string,string> attributes, string key)
        {
			if (attributes.ContainsKey(key))
			{
				return attributes[key];
			}
			else
			{
				return "";
			}
		}
	}
}
