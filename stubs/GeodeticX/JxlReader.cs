// Part of the stand-in for the maker's native CsdManagement library: reads the CoordinateSystem
// element of a JobXML file into a coordinate system (the reverse of Crs.ToJxl in 008).
using System;
using System.Xml.Linq;
using Brimeto.GeodeticXWrapper;
using static Brimeto.CsdManagementWrapper.CsdManagement;

namespace Brimeto.CsdManagementWrapper
{
    /// <summary>
    /// Read builds a CoordinateSystem from a JobXML CoordinateSystem element: it copies the names,
    /// sets the ellipsoid only when both values pass CoordinateSystem.IsSet (a flattening of 0
    /// stays 0 rather than being inverted), then fills projection and datum through ReadProjection
    /// and ReadDatum. The local site, plane and inclined-plane adjustments are read only when their
    /// Type text matches. The geoid file name comes from the findGeoidFile callback, called only
    /// for a non-empty GeoidName. ReadProjection maps each known Type to a zone type, leaving
    /// csmNoProjection for any other, and fixes the origin latitude at plus or minus 90 degrees for
    /// UPS. ReadDatum negates the three-parameter translations and passes the seven-parameter set
    /// through Reverse before storing.
    /// </summary>
    internal static class JxlReader
    {
        const double Degree = Math.PI / 180d;

        /// <param name="findGeoidFile">Grid file of a geoid model, by name ("" when unknown).</param>
        internal static CoordinateSystem Read(XElement element, Func<string, string> findGeoidFile)
        {
            var cs = new CoordinateSystem();
            cs.SetSystemName(Text(element, "SystemName"));
            cs.SetZoneName(Text(element, "ZoneName"));
            cs.SetRecordName(Text(element, "ZoneName"));
            cs.SetDatumName(Text(element, "DatumName"));

            var ellipsoid = element.Element("Ellipsoid");
            double a = Number(Text(ellipsoid, "EarthRadius")), flattening = Number(Text(ellipsoid, "Flattening"));
            if (CoordinateSystem.IsSet(a) && CoordinateSystem.IsSet(flattening))
            {
                cs.SetEllipseA(a);
                cs.SetEllipseInverseFlat(flattening == 0 ? 0 : 1d / flattening);
            }

            ReadProjection(cs, element.Element("Projection"));
            ReadDatum(cs, element.Element("Datum"));

            var site = element.Element("LocalSite");
            if (Text(site, "Type").Contains("GroundScaleFactor"))
            {
                cs.SetLocalSiteIsGroundScaleFactorComputed(Text(site, "Type") == "CalculatedGroundScaleFactor");
                cs.SetLocalSiteLocationLatitude(Angle(Text(site, "ProjectLocationLatitude")));
                cs.SetLocalSiteLocationLongitude(Angle(Text(site, "ProjectLocationLongitude")));
                cs.SetLocalSiteLocationHeight(Number(Text(site, "ProjectLocationHeight")));
                cs.SetLocalSiteGroundScaleFactor(Number(Text(site, "GroundScaleFactor")));
                cs.SetLocalSiteNorthingOffset(Number(Text(site, "NorthingOffset")));
                cs.SetLocalSiteEastingOffset(Number(Text(site, "EastingOffset")));
            }

            var horizontal = element.Element("HorizontalAdjustment");
            if (Text(horizontal, "Type") == "PlaneAdjustment")
            {
                cs.SetHorizAdjustmentOriginNorth(Number(Text(horizontal, "OriginNorth")));
                cs.SetHorizAdjustmentOriginEast(Number(Text(horizontal, "OriginEast")));
                cs.SetHorizAdjustmentTranslationNorth(Number(Text(horizontal, "TranslationNorth")));
                cs.SetHorizAdjustmentTranslationEast(Number(Text(horizontal, "TranslationEast")));
                cs.SetHorizAdjustmentRotation(Angle(Text(horizontal, "Rotation")));
                cs.SetHorizAdjustmentScale(Number(Text(horizontal, "ScaleFactor")));
            }

            var vertical = element.Element("VerticalAdjustment");
            if (Text(vertical, "Type").Contains("InclinedPlane"))
            {
                cs.SetVertAdjustmentOriginNorth(Number(Text(vertical, "OriginNorth")));
                cs.SetVertAdjustmentOriginEast(Number(Text(vertical, "OriginEast")));
                cs.SetVertAdjustmentSlopeNorth(Number(Text(vertical, "SlopeNorthPerUnit")));
                cs.SetVertAdjustmentSlopeEast(Number(Text(vertical, "SlopeEastPerUnit")));
                cs.SetVertAdjustmentConstantAdjustment(Number(Text(vertical, "ConstantAdjustment")));
            }
            string geoid = Text(vertical, "GeoidName");
            if (geoid.Length > 0)
            {
                cs.SetGeoidName(geoid);
                cs.SetGeoidFileName(findGeoidFile(geoid));
            }
            return cs;
        }

        static void ReadProjection(CoordinateSystem cs, XElement projection)
        {
            string type = Text(projection, "Type");
            var zone = csmZoneTypes.csmNoProjection;
            switch (type)
            {
                case "Mercator": zone = csmZoneTypes.csmMercator; break;
                case "TransverseMercator": zone = csmZoneTypes.csmTransverseMercator; break;
                case "Lambert1Parallel":
                case "Lambert2Parallel": zone = csmZoneTypes.csmLambert; break;
                case "ObliqueMercatorAngle":
                case "ObliqueMercatorTwoPoints": zone = csmZoneTypes.csmObliqueMercator; break;
                case "ObliqueConformalCylindrical": zone = csmZoneTypes.csmObliqueConformalCylindrical; break;
                case "ObliqueStereographic": zone = csmZoneTypes.csmObliqueStereographic; break;
                case "UPSNorth":
                case "UPSSouth": zone = csmZoneTypes.csmUPS; break;
                case "RDStereographic": zone = csmZoneTypes.csmRD; break;
                case "AlbersEqualAreaConic": zone = csmZoneTypes.csmAlbersEqualAreaConic; break;
                case "CassiniSoldner": zone = csmZoneTypes.csmCassiniSoldner; break;
                case "Krovak": zone = csmZoneTypes.csmKROVAK; break;
                case "NewZealandMapGrid": zone = csmZoneTypes.csmNewZealandMapGrid; break;
                case "Denmark": zone = csmZoneTypes.csmDenmark; break;
                case "HungarianEOV": zone = csmZoneTypes.csmEOV; break;
                case "StereographicDouble": zone = csmZoneTypes.csmPoland1965; break;
                case "ProjectionGrid": zone = csmZoneTypes.csmProjGrid; break;
            }
            cs.SetZoneType(zone);
            cs.SetZoneOriginScale(Number(Text(projection, "Scale")));
            cs.SetZoneOriginLatitude(type == "UPSNorth" ? 90 * Degree : type == "UPSSouth" ? -90 * Degree : Angle(Text(projection, "CentralLatitude")));
            cs.SetZoneOriginLongitude(Angle(Text(projection, "CentralLongitude")));
            cs.SetZoneOriginNorth(Number(Text(projection, "FalseNorthing")));
            cs.SetZoneOriginEast(Number(Text(projection, "FalseEasting")));
            cs.SetZoneNorthParallel(Angle(Text(projection, "Parallel1")));
            cs.SetZoneSouthParallel(Angle(Text(projection, "Parallel2")));
            cs.SetZoneAzimuth(Angle(Text(projection, "Azimuth")));
            cs.SetZoneAzimuthType(type == "ObliqueMercatorTwoPoints" ? csmMercAngleAzimuthType.csmAzimTwoPoints
                : Text(projection, "AzimuthAt") == "Equator" ? csmMercAngleAzimuthType.csmAzimOriginAtEquator : csmMercAngleAzimuthType.csmAzimOriginAtProjectionCentre);
            cs.SetZoneOriginType(Text(projection, "OriginAt") == "ProjectionCentre" ? csmMercAngleOriginType.csmOriginAtProjectionCentre : csmMercAngleOriginType.csmOriginAtEquator);
            cs.SetZoneRectify(Text(projection, "Rectify") == "true");
            cs.SetZoneFerroConstant(Angle(Text(projection, "FerroConstant")));
            Enum.TryParse("csm" + Text(projection, "Area"), out csmDenmarkSystem area);
            cs.SetZoneDenmarkCoordinateSystem(area);
            cs.SetZoneGridFileName(Text(projection, "ProjectionGridFile"));
            cs.SetZoneShiftGridFileName(Text(projection, "ShiftGridFileName"));
            cs.SetZoneIsSouthAzimuth(Text(projection, "SouthAzimuth") == "true");
            string orientation = Text(projection, "GridOrientation");
            cs.SetZoneIsSouthGrid(orientation.Contains("South"));
            cs.SetZoneIsWestGrid(orientation.Contains("West"));
        }

        /// <summary>The file holds the shift from the local datum to WGS 84; the system keeps the other way.</summary>
        static void ReadDatum(CoordinateSystem cs, XElement datum)
        {
            switch (Text(datum, "Type"))
            {
                case "ThreeParameter":
                    cs.SetDatumType(csmDatumTypes.csmThreeParameter);
                    new Helmert(-Number(Text(datum, "TranslationX")), -Number(Text(datum, "TranslationY")), -Number(Text(datum, "TranslationZ")), 0, 0, 0, 1)
                        .Store(cs, false);
                    break;

                case "SevenParameter":
                    cs.SetDatumType(csmDatumTypes.csmSevenParameter);
                    new Helmert(Number(Text(datum, "TranslationX")), Number(Text(datum, "TranslationY")), Number(Text(datum, "TranslationZ")),
                        Angle(Text(datum, "RotationX")), Angle(Text(datum, "RotationY")), Angle(Text(datum, "RotationZ")), Number(Text(datum, "Scale")))
                        .Reverse().Store(cs, true);
                    break;

                case "GridDatum":
                    cs.SetDatumType(csmDatumTypes.csmGridDatum);
                    cs.SetDatumName(Text(datum, "GridName"));
                    break;

                case "RTCMGrid":
                    cs.SetDatumType(csmDatumTypes.csmRtcmGrid);
                    cs.SetDatumRtdFileName(Text(datum, "GridName") + ".rtd");
                    break;

                default:
                    cs.SetDatumType(csmDatumTypes.csmNoDatum);
                    break;
            }
        }
    }
}
