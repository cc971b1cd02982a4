/*
 * Serves coordinate reference systems to the rest of the application: predefined systems come from
 * CoreXManager, while customized ones are assembled from user choices and stored as SiteEntity
 * rows through an SQLite CRUD provider. A static constructor parses the bundled Csd.xml once and
 * caches ellipsoids, datums, geoid models, grids and system names in static lists that every
 * instance shares. CreateCustomizedCrs fills a blank ICoordinateSystem setter by setter,
 * CopySiteToCrs rebuilds one from a stored site, and both results are wrapped as Crs objects. The
 * static ProjParamDesc fields describe the parameters each projection type accepts and are matched
 * one by one to pick the setter for each value. Geodata list properties merge the cached
 * predefined entries with files found in the geodata directory, which downloads can also fill.
 */
using System;
using System.Composition;
using System.Globalization;

using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Cross;
using Brimeto.Ems.CoreX;
using Brimeto.Ems.Definition;
using Brimeto.Ems.DomainModel.CoreX;
using Brimeto.Ems.Io.CsdXML;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Lsl.Internal;
using Brimeto.Ems.Bsi.Platform;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Threading.Tasks;

namespace Brimeto.Ems.Lsl
{
   /// <summary>
   /// Exported through MEF as one shared ICrsManager. Each instance reads and writes customized
   /// systems through the SQLite provider, while all CSD metadata lives in the static fields below
   /// and is shared by every instance.
   /// </summary>
   [Code(Developers.HL), Export(typeof(ICrsManager)), Shared]
   internal class CrsManager : ManagerBase, ICrsManager
   {
      /// <summary>
      /// Id boundary between the two sources: GetCrsById reads ids of 20000 and above from the site
      /// table and sends every lower id to CoreXManager.
      /// </summary>
      internal const int MinCustomizedId = 20000;

      /// <summary>
      /// System name that marks user-defined systems. It is listed first by GetSystemNames, and
      /// GetZoneNamesOfSystem, GetCrsByName and GetCrsIdByName switch from CoreXManager to the site
      /// table when they see it.
      /// </summary>
      internal const string CustomizedSystemName = "Customized";

      internal const string NoDatumNoProjection = "No datum no projection";

      /// <summary>
      /// Record and zone name of the placeholder system that GetJxlFromCrs builds for the Grid
      /// coordinate system type.
      /// </summary>
      internal const string GridScale1_0 = "Grid scale 1.0";

      /// <summary>
      /// Record and zone name of the placeholder system that GetJxlFromCrs builds for the NoGrid
      /// coordinate system type.
      /// </summary>
      internal const string NoGridEmpty = "No_Grid_Empty";

      /// <summary>
      /// Zone group names from Csd.xml, with CustomizedSystemName placed first. The static
      /// constructor fills it once.
      /// </summary>
      private static readonly IReadOnlyList<string> St_SystemNames;

      // From CSD
      private static readonly IReadOnlyList<Ellipsoid> St_Ellipsoids;

      /// <summary>
      /// Datum.None followed by every CSD datum the static constructor could build. Skipped datum
      /// types, and datums whose required parameters are missing, are absent.
      /// </summary>
      private static readonly IReadOnlyList<Datum> St_Datums;

      /// <summary>
      /// Geoid models from Csd.xml, each flagged as predefined.
      /// </summary>
      private static readonly IReadOnlyList<GeoidModel> St_GeoidModels;

      /// <summary>
      /// Zone shift grids from Csd.xml, each flagged as predefined.
      /// </summary>
      private static readonly IReadOnlyList<ShiftGrid> St_ShiftGrids;

      /// <summary>
      /// Projection grids from Csd.xml, each flagged as predefined.
      /// </summary>
      private static readonly IReadOnlyList<ProjectionGrid> St_ProjectionGrids;

      /// <summary>
      /// Built from the distinct grid file names that grid datums reference, not from a separate
      /// CSD section.
      /// </summary>
      private static readonly IReadOnlyList<DatumGrid> St_DatumGrids;

      /// <summary>
      /// Fixed list of EPSG codes, kept in the order written and exposed as
      /// ItrfGlobalDatumEpsgList.
      /// </summary>
      private static readonly IReadOnlyList<int> St_ItrfGlobalDatumEpsgs;

      /// <summary>
      /// Global datum EPSG codes collected from St_Datums, made distinct and sorted ascending.
      /// </summary>
      private static readonly IReadOnlyList<int> St_CsdGlobalDatumEpsgs;

      // For customized crs
      private static readonly Ellipsoid El_WGS1984;

      /// <summary>
      /// WGS 1984 datum built directly from El_WGS1984 rather than taken from St_Datums. Wgs84Datum
      /// returns it.
      /// </summary>
      internal static readonly Datum Dt_WGS1984;

      /// <summary>
      /// Every projection parameter list ends with this flag and the two direction flags.
      /// CreateCustomizedCrs passes this bool straight to SetZoneIsSouthAzimuth.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Is_South_Azimuth = new ProjParamDesc()
      {
         Name = "South azimuth",
         ValueType = ProjParamDesc.ValueTypes.Bool,
         Default = false,
         Options = new object[] { false, true },
      };

      /// <summary>
      /// Applied inverted: CreateCustomizedCrs calls SetZoneIsSouthGrid with the negation, so the
      /// default true sets south grid to false.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Is_North_Positive = new ProjParamDesc()
      {
         Name = "North positive direction",
         ValueType = ProjParamDesc.ValueTypes.Bool,
         Default = true,
         Options = new object[] { false, true },
      };

      /// <summary>
      /// Applied inverted like the north flag, so true becomes SetZoneIsWestGrid(false).
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Is_East_Positive = new ProjParamDesc()
      {
         Name = "East positive direction",
         ValueType = ProjParamDesc.ValueTypes.Bool,
         Default = true,
         Options = new object[] { false, true },
      };

      /// <summary>
      /// Entered in degrees and converted with Degree.ToRadian before it is set, so 90 becomes
      /// about 1.5708 radians.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Ori_Lat = new ProjParamDesc()
      {
         Name = "Latitude of natural origin",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -90d,
         MaxValue = 90d,
         Options = new object[0],
      };

      /// <summary>
      /// Degrees, converted to radians like the origin latitude. The two-point oblique Mercator
      /// list leaves it out.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Ori_Lon = new ProjParamDesc()
      {
         Name = "Longitude of natural origin",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -180d,
         MaxValue = 180d,
         Options = new object[0],
      };

      /// <summary>
      /// Unitless factor passed to SetZoneOriginScale as is, with no radian conversion.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Scale = new ProjParamDesc()
      {
         Name = "Scale factor at natural origin",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Unity,
         Default = 1d,
         MinValue = -10d,
         MaxValue = 10d,
         Options = new object[0],
      };

      /// <summary>
      /// Metres, passed unchanged to SetZoneOriginNorth.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_False_Northing = new ProjParamDesc()
      {
         Name = "False Northing",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Metre,
         Default = 0d,
         MinValue = -1e+8,
         MaxValue = 1e+8,
         Options = new object[0],
      };

      /// <summary>
      /// Metres, passed unchanged to SetZoneOriginEast. For grid projections the east and north
      /// origins are zeroed in CreateCustomizedCrs instead, because the grid list has neither
      /// descriptor.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_False_Easting = new ProjParamDesc()
      {
         Name = "False Easting",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Metre,
         Default = 0d,
         MinValue = -1e+8,
         MaxValue = 1e+8,
         Options = new object[0],
      };

      /// <summary>
      /// Applied through SetZoneNorthParallel after degree-to-radian conversion. Only the
      /// two-parallel lists carry it.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Lat_Parallel_1 = new ProjParamDesc()
      {
         Name = "Latitude of first standard parallel",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -90d,
         MaxValue = 90d,
         Options = new object[0],
      };

      /// <summary>
      /// Applied through SetZoneSouthParallel after degree-to-radian conversion.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Lat_Parallel_2 = new ProjParamDesc()
      {
         Name = "Latitude of second standard parallel",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -90d,
         MaxValue = 90d,
         Options = new object[0],
      };

      /// <summary>
      /// Passed unchanged to SetZoneRectify.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Is_Rectified_Coordinates = new ProjParamDesc()
      {
         Name = "Rectified coordinates",
         ValueType = ProjParamDesc.ValueTypes.Bool,
         Default = true,
         Options = new object[] { false, true },
      };

      /// <summary>
      /// Only the exact text "Origin at equator" maps to the equator origin. Any other string, not
      /// only the second option, selects the alternate map projection origin.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Origin_Type = new ProjParamDesc()
      {
         Name = "Origin location",
         ValueType = ProjParamDesc.ValueTypes.String,
         Default = "Origin at equator",
         Options = new string[] { "Origin at equator", "Origin at center of projection" },
      };

      /// <summary>
      /// Degrees between -360 and 360, converted to radians for SetZoneAzimuth.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Azimuth = new ProjParamDesc()
      {
         Name = "Azimuth",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -360d,
         MaxValue = 360d,
         Options = new object[0],
      };

      /// <summary>
      /// Uses the same two option strings as the origin type, but they are mapped to
      /// csmMercAngleAzimuthType. Again, only an exact equator match selects the equator azimuth.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Azimuth_Type = new ProjParamDesc()
      {
         Name = "Azimuth origin",
         ValueType = ProjParamDesc.ValueTypes.String,
         Default = "Origin at equator",
         Options = new string[] { "Origin at equator", "Origin at center of projection" },
      };

      /// <summary>
      /// The four point descriptors fix the line of the two-point oblique Mercator. Each one is
      /// converted from degrees to radians and sent to its own point setter.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Pt1_Lat = new ProjParamDesc()
      {
         Name = "Point 1 latitude",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -90d,
         MaxValue = 90d,
         Options = new object[0],
      };

      internal static readonly ProjParamDesc Ppd_Pt1_Lon = new ProjParamDesc()
      {
         Name = "Point 1 longitude",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -180d,
         MaxValue = 180d,
         Options = new object[0],
      };

      internal static readonly ProjParamDesc Ppd_Pt2_Lat = new ProjParamDesc()
      {
         Name = "Point 2 latitude",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -90d,
         MaxValue = 90d,
         Options = new object[0],
      };

      internal static readonly ProjParamDesc Ppd_Pt2_Lon = new ProjParamDesc()
      {
         Name = "Point 2 longitude",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -180d,
         MaxValue = 180d,
         Options = new object[0],
      };

      /// <summary>
      /// No setter of its own: "North" sets the origin latitude to 90 degrees and any other text
      /// sets -90. This is why the polar list has no origin latitude entry.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Pole = new ProjParamDesc()
      {
         Name = "Pole",
         ValueType = ProjParamDesc.ValueTypes.String,
         Default = "North",
         Options = new string[] { "North", "South" },
      };

      /// <summary>
      /// Degrees, converted to radians for SetZoneFerroConstant.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Ferro_Constant = new ProjParamDesc()
      {
         Name = "Ferro Constant",
         ValueType = ProjParamDesc.ValueTypes.Double,
         Unit = CrsUnits.Degree,
         Default = 0d,
         MinValue = -180d,
         MaxValue = 180d,
         Options = new object[0],
      };

      /// <summary>
      /// Each option maps to one csmDenmarkSystem member. A string outside the three leaves the
      /// enum default.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Denmark_Area = new ProjParamDesc()
      {
         Name = "Area",
         ValueType = ProjParamDesc.ValueTypes.String,
         Default = "Jutland",
         Options = new string[] { "Jutland", "Zeeland", "Bornholm" },
      };

      /// <summary>
      /// Holds a grid file name string that is passed unchanged to SetZoneGridFileName.
      /// </summary>
      internal static readonly ProjParamDesc Ppd_Proj_Gridfile = new ProjParamDesc()
      {
         Name = "Grid file",
         ValueType = ProjParamDesc.ValueTypes.GridFile,
         Default = "None",
         Options = new object[0],
      };

      /// <summary>
      /// These lists are arrays shared by reference, so several projection types below return the
      /// very same instance. Projection.ParamValues is read by the same index as its ParamDescs in
      /// CreateCustomizedCrs, so values must follow the descriptor order.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Mercator = new ProjParamDesc[]
      {
         Ppd_Ori_Lat, Ppd_Ori_Lon, Ppd_False_Northing, Ppd_False_Easting, Ppd_Scale,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      /// <summary>
      /// Alias of Ps_Mercator, like several lists below. Changing what one aliased type accepts
      /// means giving it its own array.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Transverse_Mercator = Ps_Mercator;

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Lambert_1P = Ps_Mercator;

      /// <summary>
      /// The Mercator set without the scale factor, plus both standard parallels.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Lambert_2P = new ProjParamDesc[]
      {
         Ppd_Ori_Lat, Ppd_Ori_Lon, Ppd_False_Northing, Ppd_False_Easting, Ppd_Lat_Parallel_1, Ppd_Lat_Parallel_2,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      /// <summary>
      /// Adds rectification, origin location, azimuth and azimuth origin to the Mercator set.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Oblique_Mercator_Angle_RSO = new ProjParamDesc[]
      {
         Ppd_Ori_Lat, Ppd_Ori_Lon, Ppd_False_Northing, Ppd_False_Easting, Ppd_Scale,
         Ppd_Is_Rectified_Coordinates, Ppd_Origin_Type, Ppd_Azimuth, Ppd_Azimuth_Type,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      /// <summary>
      /// Has no origin longitude, because the two points fix the line instead.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Oblique_Mercator_Two_Points = new ProjParamDesc[]
      {
         Ppd_Ori_Lat, Ppd_False_Northing, Ppd_False_Easting, Ppd_Scale,
         Ppd_Pt1_Lat, Ppd_Pt1_Lon, Ppd_Pt2_Lat, Ppd_Pt2_Lon,
         Ppd_Is_Rectified_Coordinates, Ppd_Origin_Type,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Oblique_Conformal_Cylindrical = Ps_Mercator;

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Oblique_Stereographic = Ps_Mercator;

      /// <summary>
      /// Uses Pole in place of the origin latitude.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Polar_Stereographic = new ProjParamDesc[]
      {
         Ppd_Pole, Ppd_Ori_Lon, Ppd_False_Northing, Ppd_False_Easting, Ppd_Scale,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      /// <summary>
      /// Only the three orientation flags, so this projection takes no numeric parameters here. New
      /// Zealand Map Grid and Hungarian EOV reuse this list.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_RD_Stereographic = new ProjParamDesc[]
      {
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Albers_Equal_Area_Conic = Ps_Lambert_2P;

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Cassini_Soldner = Ps_Mercator;

      /// <summary>
      /// Besides the flags, Krovak takes only the Ferro constant.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Krovak = new ProjParamDesc[]
      {
         Ppd_Ferro_Constant,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_New_Zealand_Map_Grid = Ps_RD_Stereographic;

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Denmark = new ProjParamDesc[]
      {
         Ppd_Denmark_Area,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Hungarian_EOV = Ps_RD_Stereographic;

      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Stereographic_Double = Ps_Mercator;

      /// <summary>
      /// Grid file plus the flags. The false origin is zeroed separately in CreateCustomizedCrs.
      /// </summary>
      internal static readonly IReadOnlyList<ProjParamDesc> Ps_Grid_Projection = new ProjParamDesc[]
      {
         Ppd_Proj_Gridfile,
         Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive,
      };


      /// <summary>
      /// SQLite provider for SiteEntity rows, which store the customized systems.
      /// </summary>
      private readonly ICrudProvider crud;

      /// <summary>
      /// Used to list and test files in the geodata directory.
      /// </summary>
      private readonly ICommonIOFile fileSystem;

      /// <summary>
      /// Non-blank directory for geodata files. The grid and geoid list properties scan it on every
      /// read.
      /// </summary>
      private readonly string geodataDirPath;

      /// <summary>
      /// Download helper bound to the geodata directory, created in the constructor.
      /// </summary>
      private GeoDataWebServiceHelperV2 geoServiceHelperNew = null;

      /// <summary>
      /// Runs once before the type is first used. If Csd.xml cannot be read or parsed, the
      /// exception surfaces as a TypeInitializationException, and every later use of CrsManager
      /// fails the same way.
      /// </summary>
      static CrsManager()
      {
         // NOTE: Only read these metadata one time, so that it will be limited to the crs file version.
         using (var reader = new StreamReader(ResourcesProvider.GetAsset("Csd.xml", null)))
         {
            // The as cast yields null for a result that is not a TglXmlDB, and the next access to
            // doc would then throw.
            var doc = new XmlSerializer(typeof(TglXmlDB)).Deserialize(reader) as TglXmlDB;

            var logger = Log.Logger("CrsManager");
            // Logged once per process, since the static constructor runs only once.
            logger.Info("CSD Version: {0}", doc.databaseVersion);

            // Inverse flattening is derived as a / (a - b). With a = 6378137 and b =
            // 6356752.314245 this gives 6378137 / 21384.685755, about 298.257. When a equals b,
            // the division by zero gives infinity. A blank EPSG becomes Cross.Defaults.Int, and
            // non-numeric text makes int.Parse throw.
            St_Ellipsoids = doc.Ellipsoids.Select(e =>
               new Ellipsoid(e.Name, e.SemiMajorAxis, e.SemiMajorAxis / (e.SemiMajorAxis - e.SemiMinorAxis),
                  string.IsNullOrWhiteSpace(e.EllipsoidEPSG) ? Cross.Defaults.Int : int.Parse(e.EllipsoidEPSG))
            ).ToList();

            // Found by exact name. If Csd.xml has no such entry this is null, so Wgs84Ellipsoid
            // returns null and Dt_WGS1984 is built with a null ellipsoid.
            El_WGS1984 = St_Ellipsoids.FirstOrDefault(e => e.Name == "World Geodetic System 1984");

            // Datum.None goes in first, so DatumList always starts with the empty datum.
            var list_datum = new List<Datum>() { Datum.None, };
            // Collects every grid file name used by grid datums. A name shared by several datums
            // is stored once.
            var set_geofile = new HashSet<string>();
            foreach (var d in doc.Datums)
            {
               // Looked up by name. SingleOrDefault throws if two ellipsoids share the name and
               // gives null if none matches.
               Ellipsoid el = St_Ellipsoids.SingleOrDefault(e => e.Name == d.Ellipsoid);

               Datum datum = null;
               switch (d.Type)
               {
                  case DatumType.WGS84Datum:
                     datum = new Datum(d.Name, el);
                     break;

                  case DatumType.Molodensky:
                     // A datum missing any of the three translations stays null and is left out of
                     // the list.
                     if (d.TranslationXSpecified && d.TranslationYSpecified && d.TranslationZSpecified)
                     {
                        datum = new Datum(d.Name, el, GetDatumDirection(d), d.TranslationX, d.TranslationY, d.TranslationZ);
                     }
                     break;

                  case DatumType.SevenParameter:
                     // All three rotations and all three translations must be specified. Rotations
                     // come in arc-seconds and are converted to radians through the casts.
                     if (d.RotationXSpecified && d.RotationYSpecified && d.RotationZSpecified && d.TranslationXSpecified && d.TranslationYSpecified && d.TranslationZSpecified)
                     {
                        datum = new Datum(d.Name, el, GetDatumDirection(d),
                           d.TranslationX, d.TranslationY, d.TranslationZ, (Radian)(ArcSecond)d.RotationX, (Radian)(ArcSecond)d.RotationY, (Radian)(ArcSecond)d.RotationZ, d.Scaleppm);
                     }
                     break;

                  case DatumType.GridDatum:
                     // Grid datums are always built. Blank longitude and height names are passed
                     // through to the datum, but only non-blank names enter the geofile set.
                     datum = new Datum(d.Name, el, d.LatitudeShiftGridFileName, d.LongitudeShiftGridFileName, d.HeightShiftGridFileName);

                     AddGeofile(set_geofile, d.LatitudeShiftGridFileName);

                     if (!string.IsNullOrWhiteSpace(d.LongitudeShiftGridFileName))
                     {
                        AddGeofile(set_geofile, d.LongitudeShiftGridFileName);
                     }

                     if (!string.IsNullOrWhiteSpace(d.HeightShiftGridFileName))
                     {
                        AddGeofile(set_geofile, d.HeightShiftGridFileName);
                     }
                     break;

                  // RTCM and multiple regression datums from the CSD are not built, so they never
                  // appear in DatumList.
                  case DatumType.RtcmDatum:
                     break;

                  case DatumType.MultipleRegression:
                     break;
               }

               if (datum != null)
               {
                  // Each blank EPSG text becomes Cross.Defaults.Int. Any non-numeric text throws
                  // from int.Parse and aborts type initialisation.
                  datum.SetEPSGs(
                     string.IsNullOrWhiteSpace(d.LocalGeogCSEPSG) ? Cross.Defaults.Int : int.Parse(d.LocalGeogCSEPSG),
                     string.IsNullOrWhiteSpace(d.LocalGeocCSEPSG) ? Cross.Defaults.Int : int.Parse(d.LocalGeocCSEPSG),
                     string.IsNullOrWhiteSpace(d.LocalDatumEPSG) ? Cross.Defaults.Int : int.Parse(d.LocalDatumEPSG),
                     string.IsNullOrWhiteSpace(d.DatumTransfoEPSG) ? Cross.Defaults.Int : int.Parse(d.DatumTransfoEPSG),
                     string.IsNullOrWhiteSpace(d.GlobalGeogCSEPSG) ? Cross.Defaults.Int : int.Parse(d.GlobalGeogCSEPSG),
                     string.IsNullOrWhiteSpace(d.GlobalGeocCSEPSG) ? Cross.Defaults.Int : int.Parse(d.GlobalGeocCSEPSG),
                     string.IsNullOrWhiteSpace(d.GlobalDatumEPSG) ? Cross.Defaults.Int : int.Parse(d.GlobalDatumEPSG));

                  list_datum.Add(datum);
               }
            }

            // Customized is put ahead of the CSD zone groups, so it is always the first system
            // name.
            var zgNames = new List<string>() { CustomizedSystemName, };
            zgNames.AddRange(doc.ZoneGroups.Select(z => z.Name));

            St_SystemNames = zgNames;
            St_Datums = list_datum;
            // The display name is the file name without its extension, so grid.dgf becomes grid.
            // These entries are flagged predefined, so FindPreDatumGrid keeps the same file out of
            // directory scans.
            St_DatumGrids = set_geofile.Select(dg => new DatumGrid(Path.GetFileNameWithoutExtension(dg), dg, isPredefined: true)).ToList();

            Dt_WGS1984 = new Datum("WGS 1984", El_WGS1984);

            // Geoid models follow the same blank-to-default rule for their vertical EPSG codes.
            St_GeoidModels = doc.Geoids.Select(g => new GeoidModel(g.Name, g.GridFileName, true,
               string.IsNullOrWhiteSpace(g.VertCSEPSG) ? Cross.Defaults.Int : int.Parse(g.VertCSEPSG),
               string.IsNullOrWhiteSpace(g.VertDatumEPSG) ? Cross.Defaults.Int : int.Parse(g.VertDatumEPSG))).ToList();

            St_ShiftGrids = doc.ZoneGrids.Select(g => new ShiftGrid(g.Name, g.ShiftGridFileName, true)).ToList();

            St_ProjectionGrids = doc.ProjectionGrids.Select(p => new ProjectionGrid(p.Name, p.ProjectionGridFile, true)).ToList();

            // Hard-coded list, independent of Csd.xml.
            St_ItrfGlobalDatumEpsgs = new List<int>
            {
               6326, 1043, 1061, 1062, 1073, 1113, 1116, 1117, 1118, 1133, 1165, 1168, 1186, 4938, 6140,
               6167, 6170, 6171, 6180, 6258, 6283, 6269, 6612, 6624, 6627, 6647, 6648, 6649, 6650, 6651,
               6652, 6653, 6654, 6655, 6656, 6674, 6686, 6749, 6896
            };

            St_CsdGlobalDatumEpsgs = St_Datums.Select(x => x.GlobalDatumEPSG).Distinct().SkipWhile(x => x == Cross.Defaults.Int).OrderBy(x => x).ToList();
         }
      }

      /// <summary>
      /// Arguments come from MEF imports, two of them by contract name. All inputs are validated
      /// before use, the SQLite provider is taken from the factory, and CoreXManager.Load runs on
      /// every construction.
      /// </summary>
      [ImportingConstructor]
      public CrsManager(ICrudProviderFactory crudProviderFactory,
                        [Import("GeodataDirectoryPath")]string geodataDirPath,
                        [Import("TempDirectoryPath")]string tempDirPath,
                        ICommonIOFile fileSystem)
      {
         Requires.NotNull(crudProviderFactory, nameof(crudProviderFactory));
         Requires.NotNullOrWhiteSpace(geodataDirPath, nameof(geodataDirPath));
         Requires.NotNull(fileSystem, nameof(fileSystem));
         this.fileSystem = fileSystem;
         this.geodataDirPath = geodataDirPath;
         crud = crudProviderFactory.GetOrCreate((CrudProviderType.SQLite));
         geoServiceHelperNew = new GeoDataWebServiceHelperV2(this.geodataDirPath);

         Requires.NotNull(crud, "crudProvider");
         // Called before any CoreXManager lookup in this instance can run.
         CoreXManager.Load();
      }

      public Ellipsoid Wgs84Ellipsoid => El_WGS1984;

      public Datum Wgs84Datum => Dt_WGS1984;

      public IReadOnlyList<Ellipsoid> EllipsoidList => St_Ellipsoids;

      public IReadOnlyList<Datum> DatumList => St_Datums;

      /// <summary>
      /// Built fresh on each read, in this order: GeoidModel.None, then .ggf files in the geodata
      /// directory whose file name does not belong to a predefined model, then the predefined
      /// models. Models found only on disk get default EPSG codes.
      /// </summary>
      public IReadOnlyList<GeoidModel> GeoidModelList
      {
         get
         {
            var result = new List<GeoidModel>() { GeoidModel.None, };
            // The extension is lower-cased before it is compared, so a file named local.GGF is
            // picked up. The predefined check, however, compares full file names case-sensitively.
            GetGeodataFilesWithExt(".ggf").
               Select(path =>
               {
                  string fileName = Path.GetFileName(path);
                  return FindPreGeoidModel(fileName) == null ?
                            new GeoidModel(Path.GetFileNameWithoutExtension(fileName),
                                    fileName, isPredefined: false,
                                    Cross.Defaults.Int, Cross.Defaults.Int) : null;
               }).
               Where(cs => cs != null).
               ForEach(result.Add);

            result.AddRange(St_GeoidModels);
            return result;
         }
      }


      /// <summary>
      /// Same pattern as GeoidModelList, applied to .sgf shift grid files.
      /// </summary>
      public IReadOnlyList<ShiftGrid> ShiftGridList
      {
         get
         {
            var result = new List<ShiftGrid>() { ShiftGrid.None, };
            GetGeodataFilesWithExt(".sgf").
               Select(path =>
               {
                  string fileName = Path.GetFileName(path);
                  return FindPreShiftGrid(fileName) == null ?
                              new ShiftGrid(Path.GetFileNameWithoutExtension(fileName), fileName, false) : null;
               }).
               Where(cs => cs != null).
               ForEach(result.Add);

            result.AddRange(St_ShiftGrids);
            return result;
         }
      }

      /// <summary>
      /// Same pattern for .dgf files. The predefined entries here come from grid datum file names
      /// rather than from a CSD list of their own.
      /// </summary>
      public IReadOnlyList<DatumGrid> DatumGridList
      {
         get
         {
            var result = new List<DatumGrid>() { DatumGrid.None, };
            GetGeodataFilesWithExt(".dgf").
               Select(path =>
               {
                  string fileName = Path.GetFileName(path);
                  return FindPreDatumGrid(fileName) == null ?
                              new DatumGrid(Path.GetFileNameWithoutExtension(fileName), fileName, false) : null;
               }).
               Where(cs => cs != null).
               ForEach(result.Add);

            result.AddRange(St_DatumGrids);
            return result;
         }
      }

      /// <summary>
      /// Same pattern for .pjg projection grid files.
      /// </summary>
      public IReadOnlyList<ProjectionGrid> ProjectionGridList
      {
         get
         {
            var result = new List<ProjectionGrid>() { ProjectionGrid.None, };
            GetGeodataFilesWithExt(".pjg").
               Select(path =>
               {
                  string fileName = Path.GetFileName(path);
                  return FindPreProjectionGrid(fileName) == null ?
                              new ProjectionGrid(Path.GetFileNameWithoutExtension(fileName), fileName, false) : null;
               }).
               Where(cs => cs != null).
               ForEach(result.Add);

            result.AddRange(St_ProjectionGrids);
            return result;
         }
      }

      public IReadOnlyList<int> ItrfGlobalDatumEpsgList => St_ItrfGlobalDatumEpsgs;

      public IReadOnlyList<int> CsdGlobalDatumEpsgList => St_CsdGlobalDatumEpsgs;

      public string GeodataDirPath => this.geodataDirPath;

      public string CustomizedSystem => CustomizedSystemName;

      public IReadOnlyList<ProjParamDesc> GetParamDescsByType(ProjectionTypes type) => GetParamDescsByTypeInternal(type);

      /// <summary>
      /// Maps each projection type to its parameter list. ProjectionTypes.None and any unlisted
      /// value get a new empty list, so callers see no parameters rather than null.
      /// </summary>
      internal static IReadOnlyList<ProjParamDesc> GetParamDescsByTypeInternal(ProjectionTypes type)
      {
         switch (type)
         {
            case ProjectionTypes.Mercator:
               return Ps_Mercator;

            case ProjectionTypes.TransverseMercator:
               return Ps_Transverse_Mercator;

            case ProjectionTypes.Lambert1Parallel:
               return Ps_Lambert_1P;

            case ProjectionTypes.Lambert2Parallel:
               return Ps_Lambert_2P;

            case ProjectionTypes.ObliqueMercatorAngleRSO:
               return Ps_Oblique_Mercator_Angle_RSO;

            case ProjectionTypes.ObliqueMercatorTwoPoints:
               return Ps_Oblique_Mercator_Two_Points;

            case ProjectionTypes.ObliqueConformalCylindrical:
               return Ps_Oblique_Conformal_Cylindrical;

            case ProjectionTypes.ObliqueStereographic:
               return Ps_Oblique_Stereographic;

            case ProjectionTypes.PolarStereographic:
               return Ps_Polar_Stereographic;

            case ProjectionTypes.RDStereographic:
               return Ps_RD_Stereographic;

            case ProjectionTypes.AlbersEqualAreaConic:
               return Ps_Albers_Equal_Area_Conic;

            case ProjectionTypes.CassiniSoldner:
               return Ps_Cassini_Soldner;

            case ProjectionTypes.Krovak:
               return Ps_Krovak;

            case ProjectionTypes.NewZealandMapGrid:
               return Ps_New_Zealand_Map_Grid;

            case ProjectionTypes.Denmark:
               return Ps_Denmark;

            case ProjectionTypes.HungarianEOV:
               return Ps_Hungarian_EOV;

            case ProjectionTypes.StereographicDouble:
               return Ps_Stereographic_Double;

            case ProjectionTypes.GridProjection:
               return Ps_Grid_Projection;

            default:
               return new List<ProjParamDesc>();
         }
      }

      public IReadOnlyList<string> GetSystemNames() => St_SystemNames;

      /// <summary>
      /// For Customized, the zone names are the Name of every stored site, read from SQLite on each
      /// call. Any other system is answered by CoreXManager.
      /// </summary>
      public IReadOnlyList<string> GetZoneNamesOfSystem(string system)
      {
         if (system == CustomizedSystemName)
         {
            return crud.ReadMany<SiteEntity>().Select(s => s.Name).ToList();
         }
         else
         {
            return CoreXManager.GetZoneNamesOfSystem(system);
         }
      }

      /// <summary>
      /// Reads every stored site and turns each into a Crs. Each starts from the instance that
      /// CoreXManager.GetCrsByName(null, null) returns, the site's fields are copied onto it, and
      /// the site's UpdatedUtc becomes the timestamp.
      /// </summary>
      public IReadOnlyList<ICrs> GetAllCustomizedSystem()
      {
         var list = new List<ICrs>();
         foreach (var s in crud.ReadMany<SiteEntity>().ToList())
         {
            var crs = CoreXManager.GetCrsByName(null, null);
            CopySiteToCrs(s, ref crs);

            list.Add(new Crs(crs, (s == null ? Defaults.DateTime : s.UpdatedUtc)));
         }
         return list;
      }

      /// <summary>
      /// A blank system or zone gives null. Customized zones are found by site Name; predefined
      /// ones come from CoreXManager and get Defaults.DateTime as their timestamp.
      /// </summary>
      public ICrs GetCrsByName(string system, string zone)
      {
         ICoordinateSystem crs = null;
         if (string.IsNullOrWhiteSpace(system) || string.IsNullOrWhiteSpace(zone))
         {
            return null;
         }

         SiteEntity siteEntity;
         if (system == CustomizedSystemName)
         {
            // If several sites share the name, the first row returned is used.
            siteEntity = crud.ReadMany<SiteEntity>(s => s.Name == zone).FirstOrDefault();
            if (siteEntity == null)
            {
               return null;
            }

            crs = CoreXManager.GetCrsByName(null, null);
            // A null blank system, or any setter rejecting a site value, gives null rather than a
            // partly filled Crs.
            if ((crs == null) || (!CopySiteToCrs(siteEntity, ref crs)))
            {
               return null;
            }
         }
         else
         {
            siteEntity = null;
            crs = CoreXManager.GetCrsByName(system, zone);
         }

         return (crs != null) ? new Crs(crs, (siteEntity == null ? Defaults.DateTime : siteEntity.UpdatedUtc)) : null;
      }

      /// <summary>
      /// Throws on blank input. A JXL that CoreXManager cannot turn into a system gives null.
      /// </summary>
      public ICrs GetCrsFromJxl(string jxlXml)
      {
         Requires.NotNullOrWhiteSpace(jxlXml, nameof(jxlXml));

         var crs = CoreXManager.GetCrsFromJxl(jxlXml);
         return crs != null ? new Crs(crs, Defaults.DateTime) : null;
      }

      /// <summary>
      /// For NoGrid and Grid, the passed crs is ignored; a placeholder customized system with no
      /// datum, geoid, grid, projection or adjustment is written instead. Other types write the
      /// given crs. Nothing is written when the value is not a Crs or when building the placeholder
      /// fails.
      /// </summary>
      public void GetJxlFromCrs(XElement environmentElement, Definition.CoordinateSystemType coordinateSystemType, ICrs crs, bool isSouthAzimuthGridOnly)
      {
         if ((coordinateSystemType == Definition.CoordinateSystemType.NoGrid) || (coordinateSystemType == Definition.CoordinateSystemType.Grid))
         {
            ICrs grid_scale1;
            if (coordinateSystemType == Definition.CoordinateSystemType.NoGrid)
            {
               grid_scale1 = CreateCustomizedCrs(NoGridEmpty, Datum.None, GeoidModel.None, ShiftGrid.None, Projection.None, HorizontalAdjustment.None, VerticalAdjustment.None);
            }
            else
            {
               grid_scale1 = CreateCustomizedCrs(GridScale1_0, Datum.None, GeoidModel.None, ShiftGrid.None, Projection.None, HorizontalAdjustment.None, VerticalAdjustment.None);
            }

            var x = grid_scale1 as Crs;
            if (x == null)
            {
               return;
            }

            x.ToJxl(environmentElement, isSouthAzimuthGridOnly);
         }
         else
         {
            var c = crs as Crs;
            if (c == null)
            {
               return;
            }

            c.ToJxl(environmentElement, isSouthAzimuthGridOnly);
         }
      }

      /// <summary>
      /// Starts from a blank coordinate system and applies the choices in a fixed order: names,
      /// datum type, ellipsoid, datum parameters, EPSG codes, geoid, shift grid, zone type,
      /// projection parameters, adjustments, then the optional projected and compound EPSGs. Any
      /// setter that returns false aborts with null. The result is not stored; SaveCustomizedCrs
      /// does that.
      /// </summary>
      public ICrs CreateCustomizedCrs(string name, Datum datum, GeoidModel geoid, ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horizAdjust, VerticalAdjustment vertAdjust, int projectedCrsEpsg = Defaults.Int, int compoundCrsEpsg = Defaults.Int)
      {
         Requires.NotNullOrWhiteSpace(name, nameof(name));
         Requires.NotNull(datum, nameof(datum));
         Requires.NotNull(geoid, nameof(geoid));
         Requires.NotNull(shiftGrid, nameof(shiftGrid));
         Requires.NotNull(projection, nameof(projection));
         Requires.NotNull(horizAdjust, nameof(horizAdjust));
         Requires.NotNull(vertAdjust, nameof(vertAdjust));

         var crs = CoreXManager.GetCrsByName(null, null);

         // The given name becomes both the record name and the zone name under the Customized
         // system.
         if (crs == null ||
             !crs.SetSystemName(CustomizedSystemName) ||
             !crs.SetRecordName(name) ||
             !crs.SetZoneName(name))
         {
            return null;
         }

         // Datum settings
         if (!crs.SetDatumName(datum.Name))
         {
            return null;
         }

         // A direct enum cast, so DatumTransformationTypes values must line up numerically with
         // csmDatumTypes.
         var dt = (csmDatumTypes)datum.Type;
         if (!crs.SetDatumType(dt))
         {
            return null;
         }

         // WGS84 and None datums send no ellipsoid. Every other type needs datum.Ellipsoid to be
         // non-null here.
         if (datum.Type != DatumTransformationTypes.WGS84 && datum.Type != DatumTransformationTypes.None)
         {
            if (!crs.SetEllipseName(datum.Ellipsoid.Name) ||
                !crs.SetEllipseA(datum.Ellipsoid.SemiMajorA) ||
                !crs.SetEllipseInverseFlat(datum.Ellipsoid.InverseFlat) ||
                !crs.SetEllipsoidEPSG((uint)datum.Ellipsoid.EllipsoidEPSG))
            {
               return null;
            }
         }

         switch (datum.Type)
         {
            case DatumTransformationTypes.Molodensky:
            {
               var p = new Param3(datum.TranslationX, datum.TranslationY, datum.TranslationZ);
               // The crs only ever receives from-WGS84 shifts: a to-WGS84 datum first has its
               // three translations reversed by CalculationManager.Reverse3Paras.
               if (datum.Direction == DatumTransformationDirections.ToWgs84)
               {
                  CalculationManager.Reverse3Paras(p, out p);
               }

               if (!crs.SetDatumTranslationX(p.DX) ||
                   !crs.SetDatumTranslationY(p.DY) ||
                   !crs.SetDatumTranslationZ(p.DZ))
               {
                  return null;
               }
            }
            break;

            case DatumTransformationTypes.SevenParameter:
            {
               // Rotations in arc-seconds are converted to radians, and the scale stays in ppm
               // until it is set. To-WGS84 parameters are reversed just as in the Molodensky case.
               var p = new Param7(datum.TranslationX, datum.TranslationY, datum.TranslationZ, datum.Scale, (Radian)(ArcSecond)datum.RotationX, (Radian)(ArcSecond)datum.RotationY, (Radian)(ArcSecond)datum.RotationZ);
               if (datum.Direction == DatumTransformationDirections.ToWgs84)
               {
                  CalculationManager.Reverse7Paras(p, out p);
               }

               // The scale is sent as a factor, so a DK of 2.5 ppm becomes 1 + 2.5 / 1000000 =
               // 1.0000025.
               if (!crs.SetDatumTranslationX(p.DX) ||
                   !crs.SetDatumTranslationY(p.DY) ||
                   !crs.SetDatumTranslationZ(p.DZ) ||
                   !crs.SetDatumRotationX(p.EX.Value) ||
                   !crs.SetDatumRotationY(p.EY.Value) ||
                   !crs.SetDatumRotationZ(p.EZ.Value) ||
                   !crs.SetDatumScale(1d + (p.DK / 1000000d))) // ppm
               {
                  return null;
               }
            }
            break;

            case DatumTransformationTypes.GridDatum:
            {
               // The latitude and longitude grid names are always set; the height grid is set only
               // when a name is given.
               if (!crs.SetDatumLatitudeShiftGridFileName(datum.LatFilename) ||
                   !crs.SetDatumLongitudeShiftGridFileName(datum.LonFilename))
               {
                  return null;
               }

               if (!string.IsNullOrWhiteSpace(datum.HeightFileName) &&
                   !crs.SetDatumHeightShiftGridFileName(datum.HeightFileName))
               {
                  return null;
               }
            }
            break;

            case DatumTransformationTypes.WGS84:
               break;

            case DatumTransformationTypes.RtcmDatum:
            {
               // The RTD file name is the only setting RTCM datums carry.
               if (!crs.SetDatumRtdFileName(datum.RtdFileName))
               {
                  return null;
               }
            }
            break;
         }

         // These return values are not checked, so the datum EPSG codes never abort the build.
         crs.SetDatumTransfoEPSG((uint)datum.DatumTransforEPSG);
         crs.SetGlobalDatumEPSG((uint)datum.GlobalDatumEPSG);
         crs.SetGlobalGeocCSEPSG((uint)datum.GlobalGeocCSEPSG);
         crs.SetGlobalGeogCSEPSG((uint)datum.GlobalGeogCSEPSG);
         crs.SetLocalDatumEPSG((uint)datum.LocalDatumEPSG);
         crs.SetLocalGeocCSEPSG((uint)datum.LocalGeocCSEPSG);
         crs.SetLocalGeogCSEPSG((uint)datum.LocalGeogCSEPSG);

         // Geoid model
         if (geoid.Name != GeoidModel.None.Name)
         {
            // This block is skipped when the geoid has the same name as GeoidModel.None. Otherwise
            // the file, name and both vertical EPSGs must all be accepted.
            if (!crs.SetGeoidFileName(geoid.Filename) ||
                !crs.SetGeoidName(geoid.Name) ||
                !crs.SetVertCSEPSG((uint)geoid.VertCSEPSG) ||
                !crs.SetVertDatumEPSG((uint)geoid.VertDatumEPSG))
            {
               return null;
            }
         }

         // Shift grid
         if (shiftGrid.Filename != ShiftGrid.None.Filename)
         {
            // Applied only when the file name differs from the file name of ShiftGrid.None.
            if (!crs.SetZoneShiftGridFileName(shiftGrid.Filename))
            {
               return null;
            }
         }

         // Stays 0 for ProjectionTypes.None and for any type not listed, and SetZoneType then
         // receives that 0.
         csmZoneTypes z = 0;
         switch (projection.Type)
         {
            case ProjectionTypes.Mercator:
               z = csmZoneTypes.MercatorMeters;
               break;

            case ProjectionTypes.TransverseMercator:
               z = csmZoneTypes.TransverseMercator;
               break;

            // Both Lambert variants share one zone type. The one-parallel list simply sets no
            // standard parallels.
            case ProjectionTypes.Lambert1Parallel:
            case ProjectionTypes.Lambert2Parallel:
               z = csmZoneTypes.LambertConformalConic;
               break;

            case ProjectionTypes.ObliqueMercatorAngleRSO:
               z = csmZoneTypes.MercatorAngle;
               break;

            case ProjectionTypes.ObliqueMercatorTwoPoints:
               z = csmZoneTypes.MercatorAngle;
               break;

            case ProjectionTypes.ObliqueConformalCylindrical:
               z = csmZoneTypes.KrovakModifiedProjectionType;
               break;

            case ProjectionTypes.ObliqueStereographic:
               z = csmZoneTypes.ObliqueStereographic;
               break;

            case ProjectionTypes.PolarStereographic:
               z = csmZoneTypes.PolarStereographic;
               break;

            case ProjectionTypes.RDStereographic:
               z = csmZoneTypes.CDOT88;
               break;

            case ProjectionTypes.AlbersEqualAreaConic:
               z = csmZoneTypes.AlbersEqualAreaConic;
               break;

            case ProjectionTypes.CassiniSoldner:
               z = csmZoneTypes.Cassini;
               break;

            case ProjectionTypes.Krovak:
               z = csmZoneTypes.KrovakProjectionType;
               break;

            case ProjectionTypes.NewZealandMapGrid:
               z = csmZoneTypes.NewZealandMapGrid;
               break;

            case ProjectionTypes.Denmark:
               z = csmZoneTypes.DenmarkSystem;
               break;

            case ProjectionTypes.HungarianEOV:
               z = csmZoneTypes.HungarianEOV;
               break;

            case ProjectionTypes.StereographicDouble:
               z = csmZoneTypes.StereographicDouble;
               break;

            case ProjectionTypes.GridProjection:
               z = csmZoneTypes.ProjectionGrid;
               break;

            case ProjectionTypes.None:
               break;
         }

         if (!crs.SetZoneType(z))
         {
            return null;
         }

         if (projection.Type != ProjectionTypes.None)
         {
            if (projection.Type == ProjectionTypes.GridProjection)
            {
               // Grid projections have no false northing or easting descriptors, so both origins
               // are zeroed here instead.
               crs.SetZoneOriginNorth(0);
               crs.SetZoneOriginEast(0);
            }

            // ParamValues needs at least as many items as ParamDescs, in the same order. Each
            // value must already have the type its descriptor declares: unboxing a boxed int with
            // (double) throws InvalidCastException.
            for (int i = 0; i < projection.ParamDescs.Count; i++)
            {
               var o = projection.ParamValues[i];
               ProjParamDesc pd = projection.ParamDescs[i];

               // Stays false when a descriptor matches none of the known fields, and that makes
               // the whole build return null.
               var crsSetResult = false;
               if (pd == Ppd_Is_South_Azimuth)
               {
                  crsSetResult = crs.SetZoneIsSouthAzimuth((bool)o);
               }
               else if (pd == Ppd_Is_North_Positive)
               {
                  // North positive true becomes south grid false.
                  crsSetResult = crs.SetZoneIsSouthGrid(!(bool)o);
               }
               else if (pd == Ppd_Is_East_Positive)
               {
                  crsSetResult = crs.SetZoneIsWestGrid(!(bool)o);
               }
               else if (pd == Ppd_Ori_Lat)
               {
                  // Every angle descriptor below is entered in degrees and converted to radians
                  // before it is set.
                  crsSetResult = crs.SetZoneOriginLatitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Ori_Lon)
               {
                  crsSetResult = crs.SetZoneOriginLongitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Scale)
               {
                  crsSetResult = crs.SetZoneOriginScale((double)o);
               }
               else if (pd == Ppd_False_Northing)
               {
                  crsSetResult = crs.SetZoneOriginNorth((double)o);
               }
               else if (pd == Ppd_False_Easting)
               {
                  crsSetResult = crs.SetZoneOriginEast((double)o);
               }
               else if (pd == Ppd_Lat_Parallel_1)
               {
                  crsSetResult = crs.SetZoneNorthParallel(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Lat_Parallel_2)
               {
                  crsSetResult = crs.SetZoneSouthParallel(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Is_Rectified_Coordinates)
               {
                  crsSetResult = crs.SetZoneRectify((bool)o);
               }
               else if (pd == Ppd_Origin_Type)
               {
                  // Exact string comparison, so any other text selects the alternate origin.
                  crsSetResult = crs.SetZoneOriginType((string)o == "Origin at equator" ? csmMercAngleOriginType.EquatorOrigin : csmMercAngleOriginType.AltMapProjOrigin);
               }
               else if (pd == Ppd_Azimuth)
               {
                  crsSetResult = crs.SetZoneAzimuth(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Azimuth_Type)
               {
                  crsSetResult = crs.SetZoneAzimuthType((string)o == "Origin at equator" ? csmMercAngleAzimuthType.EquatorAzimuth : csmMercAngleAzimuthType.AltMapProjAzimuth);
               }
               else if (pd == Ppd_Pt1_Lat)
               {
                  crsSetResult = crs.SetZonePointOneLatitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Pt1_Lon)
               {
                  crsSetResult = crs.SetZonePointOneLongitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Pt2_Lat)
               {
                  crsSetResult = crs.SetZonePointTwoLatitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Pt2_Lon)
               {
                  crsSetResult = crs.SetZonePointTwoLongitude(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Pole)
               {
                  // The pole is set as the origin latitude: North gives 90 degrees (about 1.5708
                  // radians), and anything else gives -90.
                  crsSetResult = crs.SetZoneOriginLatitude(Degree.ToRadian((string)o == "North" ? 90d : -90d));
               }
               else if (pd == Ppd_Ferro_Constant)
               {
                  crsSetResult = crs.SetZoneFerroConstant(Degree.ToRadian((double)o));
               }
               else if (pd == Ppd_Denmark_Area)
               {
                  // Starts at the enum default, so an unknown area string still reaches the setter
                  // with that default.
                  var area = default(csmDenmarkSystem);
                  switch ((string)o)
                  {
                     case "Jutland":
                        area = csmDenmarkSystem.Jutland;
                        break;

                     case "Zeeland":
                        area = csmDenmarkSystem.Zeeland;
                        break;

                     case "Bornholm":
                        area = csmDenmarkSystem.Bornholm;
                        break;
                  }

                  crsSetResult = crs.SetZoneDenmarkCoordinateSystem(area);
               }
               else if (pd == Ppd_Proj_Gridfile)
               {
                  crsSetResult = crs.SetZoneGridFileName((string)o);
               }

               if (!crsSetResult)
               {
                  return null;
               }
            }
         }

         // Only Plane adjustments set anything. Other types leave the blank system's horizontal
         // adjustment as it was.
         switch (horizAdjust.Type)
         {
            case HorizontalAdjustmentTypes.Plane:
               if (!crs.SetHorizAdjustmentOriginEast(horizAdjust.OriginEast) ||
                   !crs.SetHorizAdjustmentOriginNorth(horizAdjust.OriginNorth) ||
                   !crs.SetHorizAdjustmentTranslationEast(horizAdjust.TranslationEast) ||
                   !crs.SetHorizAdjustmentTranslationNorth(horizAdjust.TranslationNorth) ||
                   !crs.SetHorizAdjustmentRotation(horizAdjust.Rotation.Value) ||
                   !crs.SetHorizAdjustmentScale(horizAdjust.ScaleFactor))
               {
                  return null;
               }
               break;
         }

         switch (vertAdjust.Type)
         {
            case VerticalAdjustmentTypes.Constant:
               // A constant adjustment zeroes the origins and slopes, so only the constant takes
               // effect.
               if (!crs.SetVertAdjustmentConstantAdjustment(vertAdjust.Constant) ||
                   !crs.SetVertAdjustmentOriginEast(0) ||
                   !crs.SetVertAdjustmentOriginNorth(0) ||
                   !crs.SetVertAdjustmentSlopeEast(0) ||
                   !crs.SetVertAdjustmentSlopeNorth(0))
               {
                  return null;
               }
               break;

            case VerticalAdjustmentTypes.InclinedPlane:
               if (!crs.SetVertAdjustmentConstantAdjustment(vertAdjust.Constant) ||
                   !crs.SetVertAdjustmentOriginEast(vertAdjust.OriginEast) ||
                   !crs.SetVertAdjustmentOriginNorth(vertAdjust.OriginNorth) ||
                   !crs.SetVertAdjustmentSlopeEast(vertAdjust.SlopeEast) ||
                   !crs.SetVertAdjustmentSlopeNorth(vertAdjust.SlopeNorth))
               {
                  return null;
               }
               break;
         }

         // Default EPSG values skip the setter, so omitting the optional arguments never fails.
         if (!Defaults.IsDefaultEpsg(projectedCrsEpsg) && !crs.SetProjCSEPSG((uint)projectedCrsEpsg))
         {
            return null;
         }

         if (!Defaults.IsDefaultEpsg(compoundCrsEpsg) && !crs.SetCompdCSEPSG((uint)compoundCrsEpsg))
         {
            return null;
         }

         // Timestamped with the current UTC time, even though nothing is saved yet.
         return new Crs(crs, DateTime.UtcNow);
      }

      /// <summary>
      /// Only Crs instances can be saved. The system name is forced to Customized on both the
      /// wrapper and the underlying system, and the site is then created through LogicCreate. On
      /// success the Crs takes siteEntity.ZoneID as its Id, and the provider's code is returned
      /// either way.
      /// </summary>
      public ReturnCode SaveCustomizedCrs(ICrs crs)
      {
         var c = crs as Crs;
         if (c == null)
         {
            return ReturnCode.TYPE_ISSUE;
         }

         c.SystemName = CustomizedSystemName;
         if (!c.SetSystemName(CustomizedSystem))
         {
            return ReturnCode.INTERNAL_ERROR;
         }

         var siteEntity = c.ToSiteEntity();
         var result = crud.LogicCreate(siteEntity);
         if (result.IsSuccess())
         {
            c.Id = siteEntity.ZoneID;
         }

         return result;
      }

      /// <summary>
      /// Encodes the site form of the Crs as UTF-8 JSON and reverses the byte order.
      /// GetCrsFromBytes undoes the reversal before decoding, so the two methods must stay paired.
      /// A value that is not a Crs gives null.
      /// </summary>
      public byte[] GetBytesFromCrs(ICrs crs)
      {
         Requires.NotNull(crs, nameof(crs));

         var c = crs as Crs;
         if (c == null)
         {
            return null;
         }
         var siteEntity = c.ToSiteEntity();

         // BinaryFormatter is gone from .NET; the site is written as JSON text.
         return System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(siteEntity)).Reverse().ToArray();
      }

      /// <summary>
      /// Reverses the bytes back, decodes them as UTF-8 and parses the JSON. A JSON null gives
      /// null, malformed JSON throws from Json.NET, and a site that any setter rejects gives null.
      /// The site's UpdatedUtc becomes the timestamp.
      /// </summary>
      public ICrs GetCrsFromBytes(byte[] bytes)
      {
         Requires.NotNull(bytes, nameof(bytes));

         SiteEntity siteEntity = Newtonsoft.Json.JsonConvert.DeserializeObject<SiteEntity>(System.Text.Encoding.UTF8.GetString(bytes.Reverse().ToArray()));
         if (siteEntity == null)
         {
            return null;
         }

         ICoordinateSystem crs = CoreXManager.GetCrsByName(null, null);
         if (!CopySiteToCrs(siteEntity, ref crs))
         {
            return null;
         }

         return (crs != null) ? new Crs(crs, siteEntity.UpdatedUtc) : null;
      }

      /// <summary>
      /// Customized ids are read from the Entity_Crs_Site table by Name and GroupName. Predefined
      /// ids come from the zone's ZoneSystemId, and the temporary system is disposed afterwards. An
      /// unknown predefined name gives Defaults.Int.
      /// </summary>
      public int GetCrsIdByName(string system, string name)
      {
         if (system == CustomizedSystemName)
         {
             return crud.ExecuteScalar<int>("Select Id from Entity_Crs_Site where Name=? and GroupName=?", name, system);
         }
         else
         {
            var coord = CoreXManager.GetCrsByName(system, name);
            if (coord != null)
            {
               var id = coord.ZoneSystemId();
               coord.Dispose();
               return id;
            }
         }

         return Defaults.Int;
      }

      /// <summary>
      /// Routes by MinCustomizedId: 20005 is read from the site table, while 150 is passed to
      /// CoreXManager. A missing site or a rejected copy gives null, and predefined systems carry
      /// Defaults.DateTime as their timestamp.
      /// </summary>
      public ICrs GetCrsById(int id)
      {
         ICoordinateSystem crs = null;
         SiteEntity site;
         if (id >= MinCustomizedId)
         {
            site = crud.Read<SiteEntity>(id);
            if (site == null)
            {
               return null;
            }

            crs = CoreXManager.GetCrsByName(null, null);
            if (!CopySiteToCrs(site, ref crs))
            {
               return null;
            }
         }
         else
         {
            site = null;
            crs = CoreXManager.GetCrsById(id);
         }
         return (crs != null) ? new Crs(crs, (site == null ? Defaults.DateTime : site.UpdatedUtc)) : null;
      }

      /// <summary>
      /// Logical delete through the provider; its return code is passed back unchanged.
      /// </summary>
      public ReturnCode DeleteCustomizedCrs(int id) => crud.LogicDelete<SiteEntity>(id);

      #region Geodata

      /// <summary>
      /// Checks for the file directly inside the geodata directory.
      /// </summary>
      public bool GeofileExists(string fileName) => fileSystem.FileExists(Path.Combine(geodataDirPath, fileName));

      /// <summary>
      /// Validates synchronously, so a blank name throws at the call rather than inside the
      /// returned task.
      /// </summary>
      public Task<ReturnCode> DownloadGeodataAsync(string fileName, IProgress<DownloadProgress> progessReporter, System.Threading.CancellationToken ct)
      {
         Requires.NotNullOrWhiteSpace(fileName, nameof(fileName));

         return DownloadGeodata(fileName, progessReporter, ct);
      }

      /// <summary>
      /// Maps every outcome to a ReturnCode instead of throwing: a true result from the helper
      /// gives OK and a false result gives CRSDOWNLOAD_FAIL.
      /// </summary>
      private async Task<ReturnCode> DownloadGeodata(string fileName, IProgress<DownloadProgress> progessReporter, System.Threading.CancellationToken ct)
      {
         var dest_path = Path.Combine(geodataDirPath, fileName);
         // The continuation converts the task status: Canceled becomes CRSDOWNLOAD_USER_CANCELED,
         // Faulted (any exception from the helper) becomes CRSDOWNLOAD_FAIL, completion returns
         // the task's own code, and anything else becomes INTERNAL_ERROR.
         var downloadResult =  await Task.Run<ReturnCode>(() =>
         {
            // A token that is already cancelled stops the work before the size request, and
            // Task.Run, holding the same token, then reports Canceled.
            ct.ThrowIfCancellationRequested();
            if (geoServiceHelperNew.DowloadGeodeticData(fileName, geoServiceHelperNew.GetGeoDataFileSize(fileName), ct, progessReporter))
                return ReturnCode.OK;
            else
            {
               // After a failed download, a cancellation requested in the meantime turns the
               // failure into a cancellation, reported as CRSDOWNLOAD_USER_CANCELED instead of
               // CRSDOWNLOAD_FAIL.
               ct.ThrowIfCancellationRequested();
               return ReturnCode.CRSDOWNLOAD_FAIL;
            }
         }, ct).ContinueWith(x => x.Status == TaskStatus.Canceled ? ReturnCode.CRSDOWNLOAD_USER_CANCELED : x.Status == TaskStatus.Faulted ? ReturnCode.CRSDOWNLOAD_FAIL : x.Status == TaskStatus.RanToCompletion ? x.Result : ReturnCode.INTERNAL_ERROR);
         return downloadResult;
      }

      #endregion Geodata

      /// <summary>
      /// Copies every stored site field onto crs in a fixed sequence. The &amp;&amp; chain stops at
      /// the first setter that returns false, so a false result leaves crs partly updated. Both
      /// arguments must be non-null.
      /// </summary>
      public static bool CopySiteToCrs(SiteEntity site, ref ICoordinateSystem crs)
      {
         return
             crs.SetSystemName(site.GroupName) &&
             crs.SetSystemId(site.GroupID) &&
             crs.SetZoneName(site.ZoneName) &&
             crs.SetZoneSystemId(site.ZoneID) &&
             crs.SetRecordName(site.Name) &&
             crs.SetDatumName(site.DatumName) &&
             crs.SetDatumSystemId(site.DatumId) &&
             crs.SetEllipseName(site.EllipsoidName) &&
             crs.SetEllipseSystemId(site.EllipsoidID) &&
             crs.SetEllipseA(site.EllipsoidA) &&
             crs.SetEllipseInverseFlat(site.EllipsoidInverseFlat) &&
             crs.SetEllipsoidEPSG(site.EllipsoidEPSG) &&
             crs.SetDatumType(site.DatumType) &&
             crs.SetDatumTranslationX(site.DatumTranslationX) &&
             crs.SetDatumTranslationY(site.DatumTranslationY) &&
             crs.SetDatumTranslationZ(site.DatumTranslationZ) &&
             crs.SetDatumRotationX(site.DatumRotationX) &&
             crs.SetDatumRotationY(site.DatumRotationY) &&
             crs.SetDatumRotationZ(site.DatumRotationZ) &&
             crs.SetDatumScale(site.DatumScale) &&
             crs.SetDatumLatitudeShiftGridFileName(site.DatumLatitudeShiftGridFileName) &&
             crs.SetDatumLongitudeShiftGridFileName(site.DatumLongitudeShiftGridFileName) &&
             crs.SetDatumHeightShiftGridFileName(site.DatumHeightShiftGridFileName) &&
             crs.SetDatumRtdFileName(site.DatumRtdFileName) &&
             crs.SetDatumTransfoEPSG(site.DatumTransfoEPSG) &&
             crs.SetGlobalDatumEPSG(site.GlobalDatumEPSG) &&
             crs.SetGlobalGeocCSEPSG(site.GlobalGeocCSEPSG) &&
             crs.SetGlobalGeogCSEPSG(site.GlobalGeogCSEPSG) &&
             crs.SetLocalGeocCSEPSG(site.LocalGeocCSEPSG) &&
             crs.SetLocalGeogCSEPSG(site.LocalGeogCSEPSG) &&
             crs.SetLocalDatumEPSG(site.LocalDatumEPSG) &&
             crs.SetZoneType(site.ZoneType) &&
             crs.SetCompdCSEPSG(site.CompdCSEPSG) &&
             crs.SetZoneOriginLatitude(site.ZoneOriginLatitude) &&
             crs.SetZoneOriginLongitude(site.ZoneOriginLongitude) &&
             crs.SetZoneOriginNorth(site.ZoneOriginNorth) &&
             crs.SetZoneOriginEast(site.ZoneOriginEast) &&
             crs.SetZoneOriginScale(site.ZoneOriginScale) &&
             crs.SetZoneNorthParallel(site.ZoneNorthParallel) &&
             crs.SetZoneSouthParallel(site.ZoneSouthParallel) &&
             crs.SetZoneFerroConstant(site.ZoneFerroConstant) &&
             crs.SetZonePointOneLatitude(site.ZonePointOneLatitude) &&
             crs.SetZonePointOneLongitude(site.ZonePointOneLongitude) &&
             crs.SetZonePointTwoLatitude(site.ZonePointTwoLatitude) &&
             crs.SetZonePointTwoLongitude(site.ZonePointTwoLongitude) &&
             crs.SetZoneAzimuthType(site.ZoneAzimuthType) &&
             crs.SetZoneRectify(site.ZoneRectify) &&
             crs.SetZoneOriginType(site.ZoneOriginType) &&
             crs.SetZoneAzimuth(site.ZoneAzimuth) &&
             crs.SetZoneDenmarkCoordinateSystem(site.ZoneDenmarkCoordinateSystem) &&
             crs.SetZoneNorthGridFileName(site.ZoneNorthGridFileName) &&
             crs.SetZoneEastGridFileName(site.ZoneEastGridFileName) &&
             crs.SetZoneGridFileName(site.ZoneGridFileName) &&
             crs.SetZoneShiftGridFileName(site.ZoneShiftGridFileName) &&
             crs.SetZoneIsSouthGrid(site.ZoneIsSouthGrid) &&
             crs.SetZoneIsWestGrid(site.ZoneIsWestGrid) &&
             crs.SetZoneIsSouthAzimuth(site.ZoneIsSouthAzimuth) &&
             crs.SetProjCSEPSG(site.ProjCSEPSG) &&
             crs.SetLocalSiteNorthingOffset(site.LocalSiteNorthingOffset) &&
             crs.SetLocalSiteEastingOffset(site.LocalSiteEastingOffset) &&
             crs.SetLocalSiteGroundScaleFactor(site.LocalSiteGroundScaleFactor) &&
             crs.SetLocalSiteLocationLatitude(site.LocalSiteLocationLatitude) &&
             crs.SetLocalSiteLocationLongitude(site.LocalSiteLocationLongitude) &&
             crs.SetLocalSiteLocationHeight(site.LocalSiteLocationHeight) &&
             crs.SetLocalSiteIsGroundScaleFactorComputed(site.LocalSiteIsGroundScaleFactorComputed) &&
             crs.SetGeoidName(site.GeoidName) &&
             crs.SetGeoidFileName(site.GeoidFileName) &&
             crs.SetGeoidSystemId(site.GeoidID) &&
             crs.SetVertCSEPSG(site.VertCSEPSG) &&
             crs.SetVertDatumEPSG(site.VertDatumEPSG) &&
             crs.SetHorizAdjustmentOriginNorth(site.HorizAdjustmentOriginNorth) &&
             crs.SetHorizAdjustmentOriginEast(site.HorizAdjustmentOriginEast) &&
             crs.SetHorizAdjustmentTranslationNorth(site.HorizAdjustmentTranslationNorth) &&
             crs.SetHorizAdjustmentTranslationEast(site.HorizAdjustmentTranslationEast) &&
             crs.SetHorizAdjustmentRotation(site.HorizAdjustmentRotation) &&
             crs.SetHorizAdjustmentScale(site.HorizAdjustmentScale) &&
             crs.SetVertAdjustmentOriginNorth(site.VertAdjustmentOriginNorth) &&
             crs.SetVertAdjustmentOriginEast(site.VertAdjustmentOriginEast) &&
             crs.SetVertAdjustmentConstantAdjustment(site.VertAdjustmentConstantAdjustment) &&
             crs.SetVertAdjustmentSlopeNorth(site.VertAdjustmentSlopeNorth) &&
             crs.SetVertAdjustmentSlopeEast(site.VertAdjustmentSlopeEast);
      }

      /// <summary>
      /// ext must be passed in lower case with its dot, since only the file's extension is
      /// lower-cased.
      /// </summary>
      private IEnumerable<string> GetGeodataFilesWithExt(string ext) => fileSystem.DirSubFiles(geodataDirPath).
                                                        Where(f => Path.GetExtension(f).ToLowerInvariant() == ext);

      /// <summary>
      /// A missing direction, or any value other than LocalToWGS84, counts as from-WGS84.
      /// </summary>
      private static DatumTransformationDirections GetDatumDirection(TglDatum d)
      {
         if (!d.DirectionSpecified || d.Direction != DatumDirectionType.LocalToWGS84)
         {
            return DatumTransformationDirections.FromWgs84;
         }
         else
         {
            return DatumTransformationDirections.ToWgs84;
         }
      }

      /// <summary>
      /// Blank names are ignored. The set's default comparer is case-sensitive, so names that
      /// differ only in case are both kept.
      /// </summary>
      private static void AddGeofile(HashSet<string> set, string name)
      {
         if (!string.IsNullOrWhiteSpace(name) && !set.Contains(name))
         {
            set.Add(name);
         }
      }

      /// <summary>
      /// Get ellipsoid in localization database firstly.
      /// Then, try to find same a and flat ellipsoid.
      /// Last, build a temporary ellipsoid.
      /// </summary>
      internal static Ellipsoid GetProperEllipsoid(string name, double a, double flat)
      {
         // The first pass needs the name, semi-major axis and inverse flattening to agree. A
         // difference below double.Epsilon passes only when the values are equal, so the inverse
         // flattening is first rounded to 12 decimals on both sides.
         var el = St_Ellipsoids.FirstOrDefault(e => e.Name == name &&
                                                  Math.Abs(e.SemiMajorA - a) < double.Epsilon &&
                                                  Math.Abs(Math.Round(e.InverseFlat, 12) - Math.Round(flat, 12)) < double.Epsilon);
         if (el == null)
         {
            // The second pass drops the name check, so an ellipsoid with the same shape under
            // another name is reused.
            el = St_Ellipsoids.FirstOrDefault(e => Math.Abs(e.SemiMajorA - a) < double.Epsilon &&
                                                  Math.Abs(Math.Round(e.InverseFlat, 12) - Math.Round(flat, 12)) < double.Epsilon);

            if (el == null)
            {
               // When nothing matches, a new ellipsoid is built with an empty name and the default
               // EPSG. It is not added to St_Ellipsoids.
               el = new Ellipsoid("", a, flat, Cross.Defaults.Int);
            }
         }

         return el;
      }

      /// <summary>
      /// Exact, case-sensitive file name match against the predefined list. A null result marks the
      /// file as user-supplied, which the list properties use so that no predefined file is listed
      /// twice.
      /// </summary>
      internal static GeoidModel FindPreGeoidModel(string filename) => St_GeoidModels.FirstOrDefault(g => g.Filename == filename);

      internal static ShiftGrid FindPreShiftGrid(string filename) => St_ShiftGrids.FirstOrDefault(s => s.Filename == filename);

      internal static DatumGrid FindPreDatumGrid(string filename) => St_DatumGrids.FirstOrDefault(d => d.Filename == filename);

      internal static ProjectionGrid FindPreProjectionGrid(string filename) => St_ProjectionGrids.FirstOrDefault(s => s.Filename == filename);
   }
}
