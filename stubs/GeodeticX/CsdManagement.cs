// Stand-in for the maker's native CsdManagement library and its C# wrapper: it loads the
// coordinate-system database (Csd.xml), lists its zone groups and zones, hands out coordinate
// systems (from the database, from a JobXML CoordinateSystem element or from a CSIB blob) and turns
// a coordinate system into its CSIB blob, which GeodeticX.geoCreateTransformer takes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using Brimeto.Ems.CoreX;
using Brimeto.GeodeticXWrapper;

namespace Brimeto.CsdManagementWrapper
{
    public static class CsdManagement
    {
        /// <summary>Separates the entries of a CSMStringListContainer.</summary>
        public const string STRING_SEPARATOR = "\n";

        /// <summary>Separates the id and the name inside one entry ("id\tname").</summary>
        public const char ITEM_SEPERATOR = '\t';

        static XElement database;

        internal static string GeodataPath { get; private set; } = "";

        public static csmErrorCode csmLoadCoordinateSystemDatabase(string xml)
        {
            try
            {
                var root = XElement.Parse(xml);
                if (root.Name.LocalName != "BrimetoCoordinateSystemDatabase")
                {
                    return csmErrorCode.ecsmCSS_INVALID_DATABASE;
                }
                database = root;
                return csmErrorCode.ecsmCSS_NO_ERROR;
            }
            catch (XmlException)
            {
                return csmErrorCode.ecsmCSS_INVALID_DATABASE;
            }
        }

        public static void csmUninitNewCSD() => database = null;

        public static void csmSetGeodataPath(string path) => GeodataPath = path ?? "";

        public static csmErrorCode csmGetListOfZoneGroups(CSMStringListContainer list)
        {
            if (database == null)
            {
                return csmErrorCode.ecsmCSS_DATABASE_NOT_LOADED;
            }
            list.stringList = ToList(Groups());
            return csmErrorCode.ecsmCSS_NO_ERROR;
        }

        public static csmErrorCode csmGetListOfZones(string system, CSMStringListContainer list)
        {
            if (database == null)
            {
                return csmErrorCode.ecsmCSS_DATABASE_NOT_LOADED;
            }
            var group = Groups().FirstOrDefault(g => Text(g, "Name") == system);
            if (group == null)
            {
                return csmErrorCode.ecsmCSS_NOT_FOUND;
            }
            list.stringList = ToList(Zones(group));
            return csmErrorCode.ecsmCSS_NO_ERROR;
        }

        public static csmErrorCode csmGetEmptyCoordinateSystem(CSMCoordinateSystemContainer container)
        {
            container.Record = new CoordinateSystem();
            return csmErrorCode.ecsmCSS_NO_ERROR;
        }

        public static csmErrorCode csmGetCoordinateSystemFromCSDSelectionDefaults(string system, string zone, bool useEmbeddedData,
            CppFileListCallback fileList, CppEmbeddedDataCallback embeddedData, CSMCoordinateSystemContainer container)
        {
            if (database == null)
            {
                return csmErrorCode.ecsmCSS_DATABASE_NOT_LOADED;
            }
            var group = Groups().FirstOrDefault(g => Text(g, "Name") == system);
            var zoneElement = group == null ? null : Zones(group).FirstOrDefault(z => Text(z, "Name") == zone);
            return Select(group, zoneElement, useEmbeddedData, fileList, embeddedData, container);
        }

        public static csmErrorCode csmGetCoordinateSystemFromCSDSelectionDefaultsById(uint id, bool useEmbeddedData,
            CppFileListCallback fileList, CppEmbeddedDataCallback embeddedData, CSMCoordinateSystemContainer container)
        {
            if (database == null)
            {
                return csmErrorCode.ecsmCSS_DATABASE_NOT_LOADED;
            }
            foreach (var group in Groups())
            {
                var zone = Zones(group).FirstOrDefault(z => Text(z, "SystemID") == id.ToString(CultureInfo.InvariantCulture));
                if (zone != null)
                {
                    return Select(group, zone, useEmbeddedData, fileList, embeddedData, container);
                }
            }
            return csmErrorCode.ecsmCSS_NOT_FOUND;
        }

        public static csmErrorCode csmGetCSIBFromCoordinateSystem(ICoordinateSystem coordinateSystem, bool useEmbeddedData,
            CppFileListCallback fileList, CppEmbeddedDataCallback embeddedData, CSMCsibBlobContainer csib)
        {
            var cs = coordinateSystem as CoordinateSystem;
            if (cs == null)
            {
                return csmErrorCode.ecsmCSS_INVALID_PARAMETER;
            }
            var result = CheckGeodata(cs, useEmbeddedData, fileList, embeddedData);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR)
            {
                csib.SetData(cs.ToCsib());
            }
            return result;
        }

        public static csmErrorCode csmImportCoordSysFromCsib(CSMCsibBlobContainer csib, CSMCoordinateSystemContainer container)
        {
            var cs = CoordinateSystem.FromCsib(csib.GetData());
            if (cs == null)
            {
                return csmErrorCode.ecsmCSS_INVALID_PARAMETER;
            }
            container.Record = cs;
            return csmErrorCode.ecsmCSS_NO_ERROR;
        }

        /// <summary>
        /// Reads the CoordinateSystem element of a JobXML file, as Crs.ToJxl writes it: the datum
        /// parameters there run from local to WGS 84 and rotations are in degrees.
        /// </summary>
        public static csmErrorCode csmGetCoordinateSystemFromJxlFile(string jxlXml, bool useEmbeddedData,
            CppFileListCallback fileList, CppEmbeddedDataCallback embeddedData, CSMCoordinateSystemContainer container)
        {
            XElement element;
            try
            {
                var root = XElement.Parse(jxlXml);
                element = root.Name.LocalName == "CoordinateSystem" ? root : root.Descendants("CoordinateSystem").FirstOrDefault();
            }
            catch (XmlException)
            {
                return csmErrorCode.ecsmCSS_INVALID_PARAMETER;
            }
            if (element == null)
            {
                return csmErrorCode.ecsmCSS_NOT_FOUND;
            }
            var cs = JxlReader.Read(element, FindGeoidFile);
            var result = CheckGeodata(cs, useEmbeddedData, fileList, embeddedData);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR)
            {
                container.Record = cs;
            }
            return result;
        }

        #region Database

        static IEnumerable<XElement> Groups() => database.Elements("ZoneGroups").Elements("ZoneGroup");

        static IEnumerable<XElement> Zones(XElement group) => group.Elements("Zones").Elements("Zone");

        static string ToList(IEnumerable<XElement> items) =>
            string.Join(STRING_SEPARATOR, items.Select(i => Text(i, "SystemID") + ITEM_SEPERATOR + Text(i, "Name")));

        internal static string Text(XElement element, string name) => element?.Element(name)?.Value.Trim() ?? "";

        static XElement Find(string list, string item, string name) =>
            database.Elements(list).Elements(item).FirstOrDefault(e => Text(e, "Name") == name);

        static string FindGeoidFile(string geoidName) => database == null ? "" : Text(Find("Geoids", "Geoid", geoidName), "GridFileName");

        static csmErrorCode Select(XElement group, XElement zone, bool useEmbeddedData, CppFileListCallback fileList,
            CppEmbeddedDataCallback embeddedData, CSMCoordinateSystemContainer container)
        {
            if (zone == null)
            {
                return csmErrorCode.ecsmCSS_NOT_FOUND;
            }
            var cs = FromDatabase(group, zone);
            var result = CheckGeodata(cs, useEmbeddedData, fileList, embeddedData);
            if (result == csmErrorCode.ecsmCSS_NO_ERROR)
            {
                container.Record = cs;
            }
            return result;
        }

        static CoordinateSystem FromDatabase(XElement group, XElement zone)
        {
            var cs = new CoordinateSystem();
            cs.Set("ReadOnly", true);
            cs.SetSystemName(Text(group, "Name"));
            cs.SetSystemId(Int(Text(group, "SystemID")));
            cs.SetZoneName(Text(zone, "Name"));
            cs.SetRecordName(Text(zone, "Name"));
            cs.SetZoneSystemId(Int(Text(zone, "SystemID")));
            cs.SetProjCSEPSG((uint)Int(Text(zone, "ProjCSEPSG")));
            cs.SetCompdCSEPSG((uint)Int(Text(zone, "CompdCSEPSG")));

            // Datum and its ellipsoid.
            var datum = Find("Datums", "Datum", Text(zone, "DatumRef"));
            if (datum != null)
            {
                SetDatum(cs, datum);
            }

            // Geoid and shift grid.
            var geoid = Find("Geoids", "Geoid", Text(zone, "Geoid"));
            if (geoid != null)
            {
                cs.SetGeoidName(Text(geoid, "Name"));
                cs.SetGeoidFileName(Text(geoid, "GridFileName"));
                cs.SetGeoidSystemId(Int(Text(geoid, "SystemID")));
                cs.SetVertCSEPSG((uint)Int(Text(geoid, "VertCSEPSG")));
                cs.SetVertDatumEPSG((uint)Int(Text(geoid, "VertDatumEPSG")));
            }
            cs.SetZoneShiftGridFileName(Text(zone, "ShiftGridFile"));

            // Projection.
            Enum.TryParse(Text(zone, "Type"), out ProjectionType type);
            cs.SetZoneType(type == 0 ? ProjectionType.None : type);
            cs.SetZoneOriginLatitude(Angle(Text(zone, "OriginLatitude")));
            cs.SetZoneOriginLongitude(Angle(Text(zone, "OriginLongitude")));
            cs.SetZoneOriginNorth(Number(Text(zone, "FalseNorthing")));
            cs.SetZoneOriginEast(Number(Text(zone, "FalseEasting")));
            cs.SetZoneOriginScale(Number(Text(zone, "ScaleFactor")));
            cs.SetZoneNorthParallel(Angle(Text(zone, "NorthParallel")));
            cs.SetZoneSouthParallel(Angle(Text(zone, "SouthParallel")));
            cs.SetZoneRectify(Text(zone, "Rectified") == "true");
            if (Enum.TryParse(Text(zone, "OriginType"), out OriginType originType))
            {
                cs.SetZoneOriginType(originType);
            }
            if (Enum.TryParse(Text(zone, "AzimuthType"), out AzimuthType azimuthType))
            {
                cs.SetZoneAzimuthType(azimuthType);
            }
            cs.SetZoneAzimuth(Angle(Text(zone, "Azimuth")));
            if (Enum.TryParse(Text(zone, "DenmarkZone"), out DenmarkZoneType denmark))
            {
                cs.SetZoneDenmarkCoordinateSystem(denmark);
            }
            cs.SetZoneGridFileName(Text(zone, "ProjectionGridFile"));
            cs.SetZoneNorthGridFileName(Text(zone, "UKNGNorthShiftGridFile"));
            cs.SetZoneEastGridFileName(Text(zone, "UKNGEastShiftGridFile"));
            cs.SetZonePointOneLatitude(Angle(Text(zone, "PointOneLatitude")));
            cs.SetZonePointOneLongitude(Angle(Text(zone, "PointOneLongitude")));
            cs.SetZonePointTwoLatitude(Angle(Text(zone, "PointTwoLatitude")));
            cs.SetZonePointTwoLongitude(Angle(Text(zone, "PointTwoLongitude")));
            cs.SetZoneIsSouthAzimuth(Text(zone, "SouthAzimuth") == "true");
            string orientation = Text(zone, "GridOrientation");
            cs.SetZoneIsSouthGrid(orientation.Contains("South"));
            cs.SetZoneIsWestGrid(orientation.Contains("West"));

            cs.Set("ValidRegionMinLat", Angle(Text(zone, "MinimumLatitude")));
            cs.Set("ValidRegionMaxLat", Angle(Text(zone, "MaximumLatitude")));
            cs.Set("ValidRegionMinLng", Angle(Text(zone, "MinimumLongitude")));
            cs.Set("ValidRegionMaxLng", Angle(Text(zone, "MaximumLongitude")));
            return cs;
        }

        /// <summary>
        /// The database gives rotations in arc seconds and the scale in ppm, by default from WGS 84
        /// to the local datum; the coordinate system holds radians, a scale ratio and always that
        /// direction.
        /// </summary>
        static void SetDatum(CoordinateSystem cs, XElement datum)
        {
            cs.SetDatumName(Text(datum, "Name"));
            cs.SetDatumSystemId(Int(Text(datum, "SystemID")));
            Enum.TryParse(Text(datum, "Type"), out DatumType type);
            cs.SetDatumType(type);
            cs.SetLocalGeogCSEPSG((uint)Int(Text(datum, "LocalGeogCSEPSG")));
            cs.SetLocalGeocCSEPSG((uint)Int(Text(datum, "LocalGeocCSEPSG")));
            cs.SetLocalDatumEPSG((uint)Int(Text(datum, "LocalDatumEPSG")));
            cs.SetDatumTransfoEPSG((uint)Int(Text(datum, "DatumTransfoEPSG")));
            cs.SetGlobalGeogCSEPSG((uint)Int(Text(datum, "GlobalGeogCSEPSG")));
            cs.SetGlobalGeocCSEPSG((uint)Int(Text(datum, "GlobalGeocCSEPSG")));
            cs.SetGlobalDatumEPSG((uint)Int(Text(datum, "GlobalDatumEPSG")));
            cs.SetDatumLatitudeShiftGridFileName(Text(datum, "LatitudeShiftGridFileName"));
            cs.SetDatumLongitudeShiftGridFileName(Text(datum, "LongitudeShiftGridFileName"));
            cs.SetDatumHeightShiftGridFileName(Text(datum, "HeightShiftGridFileName"));
            cs.SetDatumRtdFileName(Text(datum, "FileName"));

            var ellipsoid = Find("Ellipsoids", "Ellipsoid", Text(datum, "Ellipsoid"));
            if (ellipsoid != null)
            {
                double a = Number(Text(ellipsoid, "SemiMajorAxis"));
                double b = Number(Text(ellipsoid, "SemiMinorAxis"));
                cs.SetEllipseName(Text(ellipsoid, "Name"));
                cs.SetEllipseSystemId(Int(Text(ellipsoid, "SystemID")));
                cs.SetEllipsoidEPSG((uint)Int(Text(ellipsoid, "EllipsoidEPSG")));
                cs.SetEllipseA(a);
                cs.SetEllipseInverseFlat(a == b ? 0d : a / (a - b));
            }

            if (type == DatumType.Molodensky || type == DatumType.SevenParameter)
            {
                const double arcSecond = Math.PI / 180d / 3600d;
                var p = new Helmert(Number(Text(datum, "TranslationX")), Number(Text(datum, "TranslationY")), Number(Text(datum, "TranslationZ")),
                    Zero(Number(Text(datum, "RotationX"))) * arcSecond, Zero(Number(Text(datum, "RotationY"))) * arcSecond,
                    Zero(Number(Text(datum, "RotationZ"))) * arcSecond, 1d + Zero(Number(Text(datum, "Scaleppm"))) * 1e-6);
                if (Text(datum, "Direction") == DatumDirectionType.LocalToWGS84.ToString())
                {
                    p = p.Reverse();
                }
                p.Store(cs, type == DatumType.SevenParameter);
            }
        }

        static double Zero(double value) => CoordinateSystem.IsSet(value) ? value : 0d;

        #endregion Database

        internal static int Int(string text) => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;

        internal static double Number(string text) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : CoordinateSystem.Missing;

        /// <summary>Decimal degrees in the text, radians out.</summary>
        internal static double Angle(string text)
        {
            double degrees = Number(text);
            return CoordinateSystem.IsSet(degrees) ? degrees * Math.PI / 180d : degrees;
        }

        /// <summary>
        /// Every geodata file the system names is offered to the file-list callback (or, with
        /// useEmbeddedData, asked of the embedded-data callback); a file refused there fails the call.
        /// </summary>
        static csmErrorCode CheckGeodata(CoordinateSystem cs, bool useEmbeddedData, CppFileListCallback fileList, CppEmbeddedDataCallback embeddedData)
        {
            var files = new List<(string, csmGeodataFileType)>
            {
                (cs.DatumLatitudeShiftGridFileName(), csmGeodataFileType.csmDatumGridFile),
                (cs.DatumLongitudeShiftGridFileName(), csmGeodataFileType.csmDatumGridFile),
                (cs.DatumHeightShiftGridFileName(), csmGeodataFileType.csmDatumGridFile),
                (cs.DatumRtdFileName(), csmGeodataFileType.csmRtdFile),
                (cs.GeoidFileName(), csmGeodataFileType.csmGeoidFile),
                (cs.ZoneShiftGridFileName(), csmGeodataFileType.csmShiftGridFile),
                (cs.ZoneGridFileName(), csmGeodataFileType.csmProjectionGridFile),
            };
            ushort index = 0;
            foreach (var (name, type) in files.Where(f => f.Item1.Length > 0))
            {
                bool available = useEmbeddedData
                    ? embeddedData?.EmbeddedDataCallback(name, index, type) != null
                    : fileList == null || fileList.FileListCallback(name, index, type);
                if (!available)
                {
                    return csmErrorCode.ecsmCSS_GEODATA_FILE_NOT_AVAILABLE;
                }
                index++;
            }
            return csmErrorCode.ecsmCSS_NO_ERROR;
        }
    }

    public class CSMStringListContainer
    {
        public string stringList = "";
    }

    public class CSMCoordinateSystemContainer
    {
        internal ICoordinateSystem Record;

        public ICoordinateSystem GetSelectedRecord() => Record;
    }

    /// <summary>
    /// A CSIB blob in unmanaged memory, as the native library hands it out; the memory is freed
    /// when the container is disposed or collected.
    /// </summary>
    public class CSMCsibBlobContainer : IDisposable
    {
        public CSMCsibBlobContainer()
        {
        }

        public CSMCsibBlobContainer(sbyte[] data)
        {
            SetData((byte[])(Array)data);
        }

        public IntPtr pCSIBData { get; private set; }

        public uint CSIBDataLength { get; private set; }

        internal void SetData(byte[] data)
        {
            Dispose();
            pCSIBData = Marshal.AllocHGlobal(Math.Max(data.Length, 1));
            Marshal.Copy(data, 0, pCSIBData, data.Length);
            CSIBDataLength = (uint)data.Length;
        }

        internal byte[] GetData()
        {
            var data = new byte[CSIBDataLength];
            if (CSIBDataLength > 0)
            {
                Marshal.Copy(pCSIBData, data, 0, data.Length);
            }
            return data;
        }

        public void Dispose()
        {
            if (pCSIBData != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pCSIBData);
                pCSIBData = IntPtr.Zero;
                CSIBDataLength = 0;
            }
            GC.SuppressFinalize(this);
        }

        ~CSMCsibBlobContainer()
        {
            Dispose();
        }
    }

    /// <summary>Geodata handed in by the application instead of a file; empty means none.</summary>
    public class CSMEmbeddedDataContainer
    {
        public byte[] Data = new byte[0];
    }

    /// <summary>Asked whether a geodata file may be used.</summary>
    public abstract class CppFileListCallback : IDisposable
    {
        public abstract bool FileListCallback(string fileName, ushort index, csmGeodataFileType fileType);

        public virtual void Dispose()
        {
        }
    }

    /// <summary>Asked for the contents of a geodata file that is embedded rather than on disk.</summary>
    public abstract class CppEmbeddedDataCallback : IDisposable
    {
        public abstract CSMEmbeddedDataContainer EmbeddedDataCallback(string fileName, uint index, csmGeodataFileType fileType);

        public virtual void Dispose()
        {
        }
    }
}
