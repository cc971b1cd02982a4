/*
 * Reads delimited text, one point per line, and turns each line into a Point geometry plus a
 * dictionary of attribute strings. ReadBegin must run first: it opens the stream, looks up the CRS
 * when the data is not WGS84 and skips the header line of CSV files. Each ReadNext call then reads
 * one line and hands it to GetPointFromString, which matches the split fields to the template by
 * position and converts them to metres or angles. Errors are not thrown; they are collected with
 * their line index in ErrorsInfo, and the call returns false for that line.
 */
using App.Services.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Brimeto.Ems;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Units;

namespace App.Services.ImportExport
{
    public class CustomTextPointImporter : IImporter
    {
        protected string textDelimiter = ",";
        /// <summary>
        /// A single key reused for every line: each SetGeometry call passes createNew: true, and
        /// GetGeometry then reads the point back under the same key.
        /// </summary>
        protected readonly string topoKey;
        protected readonly GeometryFactory factory;
        protected ICrs crs;
        protected StreamReader reader;
        protected string line;
        protected int srid;
        protected bool isWgs84;
        protected bool isFromLlh;
        protected string name;
        protected int lineIndex;
        /// <summary>
        /// Column layout: entry i parses field i, so the template count must equal the field count
        /// of every line.
        /// </summary>
        protected IReadOnlyList<ItemParser> template;
        protected List<TextPointErrorInfo> errorsInfo;
        protected bool isCsvFile;
        public IReadOnlyList<TextPointErrorInfo> ErrorsInfo
        {
            get { return errorsInfo; }
        }

        public CustomTextPointImporter(IReadOnlyList<ItemParser> template, string delimiter = ",", bool csvFile = false)
        {
            this.template = template;
            this.textDelimiter = delimiter;
            errorsInfo = new List<TextPointErrorInfo>();
            topoKey = Uuid.NewUuid();
            factory = new GeometryFactory();
            isCsvFile = csvFile;
        }

        public bool ReadBegin(string name, Func<string, Stream> streamCreator, int srid, bool isWgs84, bool isFromLlh)
        {
            this.name = name;
            var stream = streamCreator(name);
            if (!stream.CanRead)
                return false;
            // Detects the encoding from a byte order mark and falls back to UTF-8. With leaveOpen
            // false, disposing the reader also closes the stream from streamCreator.
            reader = new StreamReader(stream, System.Text.Encoding.UTF8, true, 4096, false);
            this.srid = srid;
            lineIndex = 0;
            this.isWgs84 = isWgs84;
            this.isFromLlh = isFromLlh;
            // For WGS84 input no CRS is looked up, so crs stays as it was and ENH lines get no
            // WGS84 position.
            if (!this.isWgs84)
            {
                var crsManager = PlatBase.GetManager<ICrsManager>();
                crs = crsManager.GetCrsById(srid);
            }
            // Bo qua 1 dong tieu de tren cung
            if (isCsvFile)
            {
                // Because the header is read here and not in ReadNext, lineIndex 0 refers to the
                // first data line.
                reader.ReadLine();
            }
            return true;
        }

        public bool ReadNext(DistanceType distanceType, AngleType angleType, out List<IGeometry> geometries, out Dictionary<string, string> attributes, out bool finish)
        {
            geometries = new List<IGeometry>();
            attributes = null;
            bool success = false;
            if ((line = reader.ReadLine()) == null)
                finish = true;
            else
            {
                // Set from EndOfStream, so the last line is still parsed on the same call that
                // reports finish as true.
                finish = reader.EndOfStream;
                if (string.IsNullOrWhiteSpace(line))
                {
                    // A blank line is logged and returns false, but finish is usually still false,
                    // so the caller can keep reading.
                    errorsInfo.Add(new TextPointErrorInfo(lineIndex, ImportExportParseResult.ErrorNullOrSpace.ToString()));
                    success = false;
                }
                else
                    success = GetPointFromString(distanceType, angleType, ref geometries, ref attributes);
            }
            // Incremented on every call, including blank and failed lines, so error indices stay
            // aligned with data lines.
            lineIndex++;
            return success;
        }

        public bool ReadEnd(bool finish)
        {
            return true;
        }

        public void Dispose()
        {
            reader?.Dispose();
            factory.Dispose();
        }

        protected virtual bool GetPointFromString(DistanceType distanceType, AngleType angleType, ref List<IGeometry> points, ref Dictionary<string, string> attributes)
        {
            // StringSplitOptions.None keeps empty fields so columns stay aligned. For example,
            // with a four-column template, "P1,100,200," splits into four parts, the last one
            // empty.
            var parts = line.Split(new string[] { textDelimiter }, StringSplitOptions.None);
            if (template == null || template.Count == 0 || parts.Length != template.Count)
            {
                errorsInfo.Add(new TextPointErrorInfo(lineIndex, ImportExportParseResult.ErrorFileBadFormat.ToString()));
                return false;
            }
            double latitude = double.NaN, longitude = double.NaN, ellipsoidHeight = double.NaN, north = double.NaN, east = double.NaN, elevation = double.NaN; // initialize 6 double values to NaN
            for (int i = 0; i < template.Count; i++)
            {
                object value;
                ImportExportParseResult result = template[i].ParseImport(parts[i].Trim(), out value); // parse from string to object

                if (result != ImportExportParseResult.Success)
                {
                    // An empty optional column is skipped and its coordinate stays NaN; any other
                    // parse failure, or an empty mandatory column, stops the line.
                    if (result == ImportExportParseResult.ErrorNullOrSpace && !template[i].Mandatory)
                        continue;
                    errorsInfo.Add(new TextPointErrorInfo(lineIndex, result.ToString()));
                    return false;
                }

                // determine the correct field by name and export information to double values
                if (template[i].Name.Equals(ImportExportColName.North, StringComparison.CurrentCultureIgnoreCase))
                    north = UnitMethods.ConvertToMeterDouble(distanceType, (double)value); // so khong can abstract Distance class, su dung value khai bao khong chinh xac
                else if (template[i].Name.Equals(ImportExportColName.East, StringComparison.CurrentCultureIgnoreCase))
                    east = UnitMethods.ConvertToMeterDouble(distanceType, (double)value);
                else if (template[i].Name.Equals(ImportExportColName.Elevation, StringComparison.CurrentCultureIgnoreCase))
                    elevation = UnitMethods.ConvertToMeterDouble(distanceType, (double)value);
                else if (template[i].Name.Equals(ImportExportColName.Latitude, StringComparison.CurrentCultureIgnoreCase))
                    latitude = UnitMethods.ConvertToAngleDouble(angleType, (double)value);
                else if (template[i].Name.Equals(ImportExportColName.Longitude, StringComparison.CurrentCultureIgnoreCase))
                    longitude = UnitMethods.ConvertToAngleDouble(angleType, (double)value);
                else if (template[i].Name.Equals(ImportExportColName.Height, StringComparison.CurrentCultureIgnoreCase))
                    ellipsoidHeight = UnitMethods.ConvertToMeterDouble(distanceType, (double)value);
            }
            // truyen topo vao factory de tao point
            double _lat = double.NaN, _long = double.NaN, _height = double.NaN;
            // An LLH line needs latitude and longitude; height may stay NaN. The three WGS84
            // arguments are passed as NaN.
            if (isFromLlh)
            {
                if (double.IsNaN(latitude) || double.IsNaN(longitude))
                {
                    errorsInfo.Add(new TextPointErrorInfo(lineIndex, ImportExportParseResult.ErrorFileBadFormat.ToString()));
                    return false;
                }
                _lat = latitude;
                _long = longitude;
                _height = ellipsoidHeight;
                // la LLH : Latitude, Longitude, Height
                factory.SetGeometry(topoKey, _lat, _long, _height,
                    CoordinateType.Latlong,
                    double.NaN, double.NaN, double.NaN, createNew: true);
            }
            else
            {
                // Here _lat holds north and _long holds east. A missing elevation is passed to
                // Transform as 0 but stored as NaN.
                if (double.IsNaN(north) || double.IsNaN(east))
                {
                    errorsInfo.Add(new TextPointErrorInfo(lineIndex, ImportExportParseResult.ErrorFileBadFormat.ToString()));
                    return false;
                }
                _lat = north;
                _long = east;
                _height = elevation;
                // la ENH : East, North, eLevation
                double latitude_wgs84 = 0, longitude_wgs84 = 0, ellipsoidHeight_wgs84 = 0;
                // With no CRS, the WGS84 values handed to the factory stay 0.
                if (crs != null)
                    crs.Transform(CoordinateTypes.OrientatedNEE, _lat, _long, double.IsNaN(_height) ? 0.0 : _height, CoordinateTypes.ReferenceGlobalLLH, out latitude_wgs84, out longitude_wgs84, out ellipsoidHeight_wgs84); // tim kinh vi do WGS bang dia chi phang
                factory.SetGeometry(topoKey, _lat, _long, _height,
                    CoordinateType.NorthEasting,
                    latitude_wgs84, longitude_wgs84, ellipsoidHeight_wgs84, createNew: true);
            }

            points.Add(factory.GetGeometry<Point>(topoKey));
            attributes = new Dictionary<string, string>();
            // Each field is parsed a second time. Only attribute columns that parse successfully
            // are kept, so empty optional attributes are left out. Two attribute columns with the
            // same name would make Add throw.
            for (int i = 0; i < template.Count; i++)
            {
                object attrValue;
                if (template[i].IsAttribute && template[i].ParseImport(parts[i].Trim(), out attrValue) == ImportExportParseResult.Success)
                    attributes.Add(template[i].Name, ConvertDistance(template[i].Name, parts[i].Trim(), distanceType));
            }

            return true;
        }
        #region
        //ISO-8601 format yyyyMMddHHmmss.fff1234.123
        private bool IsNewFormatDateTime(string value)
        {
            // Only the trimmed length is checked: a value longer than 15 characters counts as the
            // new format, while a 14-character compact value is returned unchanged by
            // ConvertDistance.
            if (value.Trim().Length > 15)
                return true;
            return false;
        }

        /// <summary>
        /// Rewrites an attribute value for output. Distance columns are converted from the user's
        /// unit into a metre string. Long DateTime values are parsed with the invariant culture,
        /// converted to UTC and reformatted as yyyyMMddHHmmss, or become an empty string when they
        /// don't parse. Every other value is returned as given.
        /// </summary>
        private string ConvertDistance(string name, string value, DistanceType distanceType)
        {
            //danh cho cac attribute la khoang cach: convert tu don vi nguoi dung xem sang no
            if (name.Equals(ImportExportColName.Offset, StringComparison.CurrentCultureIgnoreCase)
                || name.Equals(ImportExportColNameGnss.H_Precision, StringComparison.CurrentCultureIgnoreCase)
                || name.Equals(ImportExportColNameGnss.V_Precision, StringComparison.CurrentCultureIgnoreCase)
                || name.Equals(ImportExportColNameOptical.SD, StringComparison.CurrentCultureIgnoreCase)
                || name.Equals(ImportExportColNameOptical.InstrumentHeight, StringComparison.CurrentCultureIgnoreCase)
                || name.Equals(ImportExportColNameOptical.TargetHeight, StringComparison.CurrentCultureIgnoreCase))
                return UnitMethods.ConvertToMeterString(distanceType, value);

            if (name.Equals(ImportExportColName.DateTime, StringComparison.OrdinalIgnoreCase) && IsNewFormatDateTime(value))
            {
                DateTime temp;
                // If not canParse return Datetime = String.Empty
                if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp))
                    return String.Empty;
                return temp.ToUniversalTime().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            return value;
        }
        #endregion
    }
}
