// Stand-in for the coordinate-system record of the maker's native CsdManagement engine
// (ICoordinateSystem): every value a coordinate system definition holds, read and written one by
// one. Angles are radians, lengths metres; a double that is not set holds -9.99e27, the engine's
// "missing" marker, and the Has... flags are worked out from the values that are set.
using System;
using System.Collections.Generic;
using System.IO;
using Brimeto.Ems.CoreX;

namespace Brimeto.CsdManagementWrapper
{
    public interface ICoordinateSystem : IDisposable
    {
        string SystemName();
        bool SetSystemName(string value);
        string ZoneName();
        bool SetZoneName(string value);
        string RecordName();
        bool SetRecordName(string value);
        string DatumName();
        bool SetDatumName(string value);
        string EllipseName();
        bool SetEllipseName(string value);
        string DatumLatitudeShiftGridFileName();
        bool SetDatumLatitudeShiftGridFileName(string value);
        string DatumLongitudeShiftGridFileName();
        bool SetDatumLongitudeShiftGridFileName(string value);
        string DatumHeightShiftGridFileName();
        bool SetDatumHeightShiftGridFileName(string value);
        string DatumRtdFileName();
        bool SetDatumRtdFileName(string value);
        string ZoneNorthGridFileName();
        bool SetZoneNorthGridFileName(string value);
        string ZoneEastGridFileName();
        bool SetZoneEastGridFileName(string value);
        string ZoneGridFileName();
        bool SetZoneGridFileName(string value);
        string ZoneShiftGridFileName();
        bool SetZoneShiftGridFileName(string value);
        string GeoidName();
        bool SetGeoidName(string value);
        string GeoidFileName();
        bool SetGeoidFileName(string value);
        int SystemId();
        bool SetSystemId(int value);
        int ZoneSystemId();
        bool SetZoneSystemId(int value);
        int DatumSystemId();
        bool SetDatumSystemId(int value);
        int EllipseSystemId();
        bool SetEllipseSystemId(int value);
        int GeoidSystemId();
        bool SetGeoidSystemId(int value);
        uint EllipsoidEPSG();
        bool SetEllipsoidEPSG(uint value);
        uint DatumTransfoEPSG();
        bool SetDatumTransfoEPSG(uint value);
        uint GlobalDatumEPSG();
        bool SetGlobalDatumEPSG(uint value);
        uint GlobalGeocCSEPSG();
        bool SetGlobalGeocCSEPSG(uint value);
        uint GlobalGeogCSEPSG();
        bool SetGlobalGeogCSEPSG(uint value);
        uint LocalGeocCSEPSG();
        bool SetLocalGeocCSEPSG(uint value);
        uint LocalGeogCSEPSG();
        bool SetLocalGeogCSEPSG(uint value);
        uint LocalDatumEPSG();
        bool SetLocalDatumEPSG(uint value);
        uint CompdCSEPSG();
        bool SetCompdCSEPSG(uint value);
        uint ProjCSEPSG();
        bool SetProjCSEPSG(uint value);
        uint VertCSEPSG();
        bool SetVertCSEPSG(uint value);
        uint VertDatumEPSG();
        bool SetVertDatumEPSG(uint value);
        double EllipseA();
        bool SetEllipseA(double value);
        double EllipseInverseFlat();
        bool SetEllipseInverseFlat(double value);
        double DatumTranslationX();
        bool SetDatumTranslationX(double value);
        double DatumTranslationY();
        bool SetDatumTranslationY(double value);
        double DatumTranslationZ();
        bool SetDatumTranslationZ(double value);
        double DatumRotationX();
        bool SetDatumRotationX(double value);
        double DatumRotationY();
        bool SetDatumRotationY(double value);
        double DatumRotationZ();
        bool SetDatumRotationZ(double value);
        double DatumScale();
        bool SetDatumScale(double value);
        double ZoneOriginLatitude();
        bool SetZoneOriginLatitude(double value);
        double ZoneOriginLongitude();
        bool SetZoneOriginLongitude(double value);
        double ZoneOriginNorth();
        bool SetZoneOriginNorth(double value);
        double ZoneOriginEast();
        bool SetZoneOriginEast(double value);
        double ZoneOriginScale();
        bool SetZoneOriginScale(double value);
        double ZoneNorthParallel();
        bool SetZoneNorthParallel(double value);
        double ZoneSouthParallel();
        bool SetZoneSouthParallel(double value);
        double ZoneFerroConstant();
        bool SetZoneFerroConstant(double value);
        double ZonePointOneLatitude();
        bool SetZonePointOneLatitude(double value);
        double ZonePointOneLongitude();
        bool SetZonePointOneLongitude(double value);
        double ZonePointTwoLatitude();
        bool SetZonePointTwoLatitude(double value);
        double ZonePointTwoLongitude();
        bool SetZonePointTwoLongitude(double value);
        double ZoneAzimuth();
        bool SetZoneAzimuth(double value);
        double LocalSiteNorthingOffset();
        bool SetLocalSiteNorthingOffset(double value);
        double LocalSiteEastingOffset();
        bool SetLocalSiteEastingOffset(double value);
        double LocalSiteGroundScaleFactor();
        bool SetLocalSiteGroundScaleFactor(double value);
        double LocalSiteLocationLatitude();
        bool SetLocalSiteLocationLatitude(double value);
        double LocalSiteLocationLongitude();
        bool SetLocalSiteLocationLongitude(double value);
        double LocalSiteLocationHeight();
        bool SetLocalSiteLocationHeight(double value);
        double HorizAdjustmentOriginNorth();
        bool SetHorizAdjustmentOriginNorth(double value);
        double HorizAdjustmentOriginEast();
        bool SetHorizAdjustmentOriginEast(double value);
        double HorizAdjustmentTranslationNorth();
        bool SetHorizAdjustmentTranslationNorth(double value);
        double HorizAdjustmentTranslationEast();
        bool SetHorizAdjustmentTranslationEast(double value);
        double HorizAdjustmentRotation();
        bool SetHorizAdjustmentRotation(double value);
        double HorizAdjustmentScale();
        bool SetHorizAdjustmentScale(double value);
        double VertAdjustmentOriginNorth();
        bool SetVertAdjustmentOriginNorth(double value);
        double VertAdjustmentOriginEast();
        bool SetVertAdjustmentOriginEast(double value);
        double VertAdjustmentConstantAdjustment();
        bool SetVertAdjustmentConstantAdjustment(double value);
        double VertAdjustmentSlopeNorth();
        bool SetVertAdjustmentSlopeNorth(double value);
        double VertAdjustmentSlopeEast();
        bool SetVertAdjustmentSlopeEast(double value);
        bool ZoneRectify();
        bool SetZoneRectify(bool value);
        bool ZoneIsSouthGrid();
        bool SetZoneIsSouthGrid(bool value);
        bool ZoneIsWestGrid();
        bool SetZoneIsWestGrid(bool value);
        bool ZoneIsSouthAzimuth();
        bool SetZoneIsSouthAzimuth(bool value);
        bool LocalSiteIsGroundScaleFactorComputed();
        bool SetLocalSiteIsGroundScaleFactorComputed(bool value);
        DatumType DatumType();
        bool SetDatumType(DatumType value);
        bool SetDatumType(csmDatumTypes value);
        csmZoneTypes ZoneType();
        bool SetZoneType(csmZoneTypes value);
        bool SetZoneType(ProjectionType value);
        csmMercAngleAzimuthType ZoneAzimuthType();
        bool SetZoneAzimuthType(csmMercAngleAzimuthType value);
        bool SetZoneAzimuthType(AzimuthType value);
        csmMercAngleOriginType ZoneOriginType();
        bool SetZoneOriginType(csmMercAngleOriginType value);
        bool SetZoneOriginType(OriginType value);
        csmDenmarkSystem ZoneDenmarkCoordinateSystem();
        bool SetZoneDenmarkCoordinateSystem(csmDenmarkSystem value);
        bool SetZoneDenmarkCoordinateSystem(DenmarkZoneType value);
        bool HasGeoid();
        bool DatumHasHeightShiftGridFile();
        bool ZoneHasShiftGridFile();
        bool ZoneHasNorthParallel();
        bool ZoneHasSouthParallel();
        bool ZoneHasOriginScale();
        bool HasHorizAdjustment();
        bool HasVertAdjustment();
        bool HasLocalSiteParameters();
        bool DatumIsReadOnly();
        bool EllipseIsReadOnly();
        bool GeoidIsReadOnly();
        bool VertAdjustmentIsReadOnly();
        bool ZoneIsReadOnly();
        double ValidRegionMaxLat();
        double ValidRegionMinLat();
        double ValidRegionMaxLng();
        double ValidRegionMinLng();
    }

    /// <summary>
    /// The values live in one name/value table, which is also what a CSIB blob carries.
    /// </summary>
    internal sealed class CoordinateSystem : ICoordinateSystem
    {
        internal const double Missing = -9.99e27;

        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        /// <summary>An empty system: no datum (WGS 1984 ellipsoid), no projection, no adjustments.</summary>
        internal CoordinateSystem()
        {
            Set("DatumType", (int)Ems.CoreX.DatumType.NoDatum);
            Set("EllipseName", "World Geodetic System 1984");
            Set("EllipseA", 6378137d);
            Set("EllipseInverseFlat", 298.257223563);
            Set("EllipsoidEPSG", 7030);
            Set("LocalSiteNorthingOffset", 0d);
            Set("LocalSiteEastingOffset", 0d);
            Set("LocalSiteGroundScaleFactor", 1d);
        }

        internal static bool IsSet(double value) => value > -9.99e26;

        internal bool Set(string name, object value)
        {
            Values[name] = value;
            return true;
        }

        object Get(string name) => Values.TryGetValue(name, out var value) ? value : null;
        string S(string name) => (string)Get(name) ?? "";
        int I(string name) => (int)(Get(name) ?? 0);
        uint U(string name) => (uint)I(name);
        double D(string name) => (double)(Get(name) ?? Missing);
        bool B(string name) => (bool)(Get(name) ?? false);

        public string SystemName() => S("SystemName");
        public bool SetSystemName(string value) => Set("SystemName", value);
        public string ZoneName() => S("ZoneName");
        public bool SetZoneName(string value) => Set("ZoneName", value);
        public string RecordName() => S("RecordName");
        public bool SetRecordName(string value) => Set("RecordName", value);
        public string DatumName() => S("DatumName");
        public bool SetDatumName(string value) => Set("DatumName", value);
        public string EllipseName() => S("EllipseName");
        public bool SetEllipseName(string value) => Set("EllipseName", value);
        public string DatumLatitudeShiftGridFileName() => S("DatumLatitudeShiftGridFileName");
        public bool SetDatumLatitudeShiftGridFileName(string value) => Set("DatumLatitudeShiftGridFileName", value);
        public string DatumLongitudeShiftGridFileName() => S("DatumLongitudeShiftGridFileName");
        public bool SetDatumLongitudeShiftGridFileName(string value) => Set("DatumLongitudeShiftGridFileName", value);
        public string DatumHeightShiftGridFileName() => S("DatumHeightShiftGridFileName");
        public bool SetDatumHeightShiftGridFileName(string value) => Set("DatumHeightShiftGridFileName", value);
        public string DatumRtdFileName() => S("DatumRtdFileName");
        public bool SetDatumRtdFileName(string value) => Set("DatumRtdFileName", value);
        public string ZoneNorthGridFileName() => S("ZoneNorthGridFileName");
        public bool SetZoneNorthGridFileName(string value) => Set("ZoneNorthGridFileName", value);
        public string ZoneEastGridFileName() => S("ZoneEastGridFileName");
        public bool SetZoneEastGridFileName(string value) => Set("ZoneEastGridFileName", value);
        public string ZoneGridFileName() => S("ZoneGridFileName");
        public bool SetZoneGridFileName(string value) => Set("ZoneGridFileName", value);
        public string ZoneShiftGridFileName() => S("ZoneShiftGridFileName");
        public bool SetZoneShiftGridFileName(string value) => Set("ZoneShiftGridFileName", value);
        public string GeoidName() => S("GeoidName");
        public bool SetGeoidName(string value) => Set("GeoidName", value);
        public string GeoidFileName() => S("GeoidFileName");
        public bool SetGeoidFileName(string value) => Set("GeoidFileName", value);
        public int SystemId() => I("SystemId");
        public bool SetSystemId(int value) => Set("SystemId", value);
        public int ZoneSystemId() => I("ZoneSystemId");
        public bool SetZoneSystemId(int value) => Set("ZoneSystemId", value);
        public int DatumSystemId() => I("DatumSystemId");
        public bool SetDatumSystemId(int value) => Set("DatumSystemId", value);
        public int EllipseSystemId() => I("EllipseSystemId");
        public bool SetEllipseSystemId(int value) => Set("EllipseSystemId", value);
        public int GeoidSystemId() => I("GeoidSystemId");
        public bool SetGeoidSystemId(int value) => Set("GeoidSystemId", value);
        public uint EllipsoidEPSG() => U("EllipsoidEPSG");
        public bool SetEllipsoidEPSG(uint value) => Set("EllipsoidEPSG", (int)value);
        public uint DatumTransfoEPSG() => U("DatumTransfoEPSG");
        public bool SetDatumTransfoEPSG(uint value) => Set("DatumTransfoEPSG", (int)value);
        public uint GlobalDatumEPSG() => U("GlobalDatumEPSG");
        public bool SetGlobalDatumEPSG(uint value) => Set("GlobalDatumEPSG", (int)value);
        public uint GlobalGeocCSEPSG() => U("GlobalGeocCSEPSG");
        public bool SetGlobalGeocCSEPSG(uint value) => Set("GlobalGeocCSEPSG", (int)value);
        public uint GlobalGeogCSEPSG() => U("GlobalGeogCSEPSG");
        public bool SetGlobalGeogCSEPSG(uint value) => Set("GlobalGeogCSEPSG", (int)value);
        public uint LocalGeocCSEPSG() => U("LocalGeocCSEPSG");
        public bool SetLocalGeocCSEPSG(uint value) => Set("LocalGeocCSEPSG", (int)value);
        public uint LocalGeogCSEPSG() => U("LocalGeogCSEPSG");
        public bool SetLocalGeogCSEPSG(uint value) => Set("LocalGeogCSEPSG", (int)value);
        public uint LocalDatumEPSG() => U("LocalDatumEPSG");
        public bool SetLocalDatumEPSG(uint value) => Set("LocalDatumEPSG", (int)value);
        public uint CompdCSEPSG() => U("CompdCSEPSG");
        public bool SetCompdCSEPSG(uint value) => Set("CompdCSEPSG", (int)value);
        public uint ProjCSEPSG() => U("ProjCSEPSG");
        public bool SetProjCSEPSG(uint value) => Set("ProjCSEPSG", (int)value);
        public uint VertCSEPSG() => U("VertCSEPSG");
        public bool SetVertCSEPSG(uint value) => Set("VertCSEPSG", (int)value);
        public uint VertDatumEPSG() => U("VertDatumEPSG");
        public bool SetVertDatumEPSG(uint value) => Set("VertDatumEPSG", (int)value);
        public double EllipseA() => D("EllipseA");
        public bool SetEllipseA(double value) => Set("EllipseA", value);
        public double EllipseInverseFlat() => D("EllipseInverseFlat");
        public bool SetEllipseInverseFlat(double value) => Set("EllipseInverseFlat", value);
        public double DatumTranslationX() => D("DatumTranslationX");
        public bool SetDatumTranslationX(double value) => Set("DatumTranslationX", value);
        public double DatumTranslationY() => D("DatumTranslationY");
        public bool SetDatumTranslationY(double value) => Set("DatumTranslationY", value);
        public double DatumTranslationZ() => D("DatumTranslationZ");
        public bool SetDatumTranslationZ(double value) => Set("DatumTranslationZ", value);
        public double DatumRotationX() => D("DatumRotationX");
        public bool SetDatumRotationX(double value) => Set("DatumRotationX", value);
        public double DatumRotationY() => D("DatumRotationY");
        public bool SetDatumRotationY(double value) => Set("DatumRotationY", value);
        public double DatumRotationZ() => D("DatumRotationZ");
        public bool SetDatumRotationZ(double value) => Set("DatumRotationZ", value);
        public double DatumScale() => D("DatumScale");
        public bool SetDatumScale(double value) => Set("DatumScale", value);
        public double ZoneOriginLatitude() => D("ZoneOriginLatitude");
        public bool SetZoneOriginLatitude(double value) => Set("ZoneOriginLatitude", value);
        public double ZoneOriginLongitude() => D("ZoneOriginLongitude");
        public bool SetZoneOriginLongitude(double value) => Set("ZoneOriginLongitude", value);
        public double ZoneOriginNorth() => D("ZoneOriginNorth");
        public bool SetZoneOriginNorth(double value) => Set("ZoneOriginNorth", value);
        public double ZoneOriginEast() => D("ZoneOriginEast");
        public bool SetZoneOriginEast(double value) => Set("ZoneOriginEast", value);
        public double ZoneOriginScale() => D("ZoneOriginScale");
        public bool SetZoneOriginScale(double value) => Set("ZoneOriginScale", value);
        public double ZoneNorthParallel() => D("ZoneNorthParallel");
        public bool SetZoneNorthParallel(double value) => Set("ZoneNorthParallel", value);
        public double ZoneSouthParallel() => D("ZoneSouthParallel");
        public bool SetZoneSouthParallel(double value) => Set("ZoneSouthParallel", value);
        public double ZoneFerroConstant() => D("ZoneFerroConstant");
        public bool SetZoneFerroConstant(double value) => Set("ZoneFerroConstant", value);
        public double ZonePointOneLatitude() => D("ZonePointOneLatitude");
        public bool SetZonePointOneLatitude(double value) => Set("ZonePointOneLatitude", value);
        public double ZonePointOneLongitude() => D("ZonePointOneLongitude");
        public bool SetZonePointOneLongitude(double value) => Set("ZonePointOneLongitude", value);
        public double ZonePointTwoLatitude() => D("ZonePointTwoLatitude");
        public bool SetZonePointTwoLatitude(double value) => Set("ZonePointTwoLatitude", value);
        public double ZonePointTwoLongitude() => D("ZonePointTwoLongitude");
        public bool SetZonePointTwoLongitude(double value) => Set("ZonePointTwoLongitude", value);
        public double ZoneAzimuth() => D("ZoneAzimuth");
        public bool SetZoneAzimuth(double value) => Set("ZoneAzimuth", value);
        public double LocalSiteNorthingOffset() => D("LocalSiteNorthingOffset");
        public bool SetLocalSiteNorthingOffset(double value) => Set("LocalSiteNorthingOffset", value);
        public double LocalSiteEastingOffset() => D("LocalSiteEastingOffset");
        public bool SetLocalSiteEastingOffset(double value) => Set("LocalSiteEastingOffset", value);
        public double LocalSiteGroundScaleFactor() => D("LocalSiteGroundScaleFactor");
        public bool SetLocalSiteGroundScaleFactor(double value) => Set("LocalSiteGroundScaleFactor", value);
        public double LocalSiteLocationLatitude() => D("LocalSiteLocationLatitude");
        public bool SetLocalSiteLocationLatitude(double value) => Set("LocalSiteLocationLatitude", value);
        public double LocalSiteLocationLongitude() => D("LocalSiteLocationLongitude");
        public bool SetLocalSiteLocationLongitude(double value) => Set("LocalSiteLocationLongitude", value);
        public double LocalSiteLocationHeight() => D("LocalSiteLocationHeight");
        public bool SetLocalSiteLocationHeight(double value) => Set("LocalSiteLocationHeight", value);
        public double HorizAdjustmentOriginNorth() => D("HorizAdjustmentOriginNorth");
        public bool SetHorizAdjustmentOriginNorth(double value) => Set("HorizAdjustmentOriginNorth", value);
        public double HorizAdjustmentOriginEast() => D("HorizAdjustmentOriginEast");
        public bool SetHorizAdjustmentOriginEast(double value) => Set("HorizAdjustmentOriginEast", value);
        public double HorizAdjustmentTranslationNorth() => D("HorizAdjustmentTranslationNorth");
        public bool SetHorizAdjustmentTranslationNorth(double value) => Set("HorizAdjustmentTranslationNorth", value);
        public double HorizAdjustmentTranslationEast() => D("HorizAdjustmentTranslationEast");
        public bool SetHorizAdjustmentTranslationEast(double value) => Set("HorizAdjustmentTranslationEast", value);
        public double HorizAdjustmentRotation() => D("HorizAdjustmentRotation");
        public bool SetHorizAdjustmentRotation(double value) => Set("HorizAdjustmentRotation", value);
        public double HorizAdjustmentScale() => D("HorizAdjustmentScale");
        public bool SetHorizAdjustmentScale(double value) => Set("HorizAdjustmentScale", value);
        public double VertAdjustmentOriginNorth() => D("VertAdjustmentOriginNorth");
        public bool SetVertAdjustmentOriginNorth(double value) => Set("VertAdjustmentOriginNorth", value);
        public double VertAdjustmentOriginEast() => D("VertAdjustmentOriginEast");
        public bool SetVertAdjustmentOriginEast(double value) => Set("VertAdjustmentOriginEast", value);
        public double VertAdjustmentConstantAdjustment() => D("VertAdjustmentConstantAdjustment");
        public bool SetVertAdjustmentConstantAdjustment(double value) => Set("VertAdjustmentConstantAdjustment", value);
        public double VertAdjustmentSlopeNorth() => D("VertAdjustmentSlopeNorth");
        public bool SetVertAdjustmentSlopeNorth(double value) => Set("VertAdjustmentSlopeNorth", value);
        public double VertAdjustmentSlopeEast() => D("VertAdjustmentSlopeEast");
        public bool SetVertAdjustmentSlopeEast(double value) => Set("VertAdjustmentSlopeEast", value);
        public bool ZoneRectify() => B("ZoneRectify");
        public bool SetZoneRectify(bool value) => Set("ZoneRectify", value);
        public bool ZoneIsSouthGrid() => B("ZoneIsSouthGrid");
        public bool SetZoneIsSouthGrid(bool value) => Set("ZoneIsSouthGrid", value);
        public bool ZoneIsWestGrid() => B("ZoneIsWestGrid");
        public bool SetZoneIsWestGrid(bool value) => Set("ZoneIsWestGrid", value);
        public bool ZoneIsSouthAzimuth() => B("ZoneIsSouthAzimuth");
        public bool SetZoneIsSouthAzimuth(bool value) => Set("ZoneIsSouthAzimuth", value);
        public bool LocalSiteIsGroundScaleFactorComputed() => B("LocalSiteIsGroundScaleFactorComputed");
        public bool SetLocalSiteIsGroundScaleFactorComputed(bool value) => Set("LocalSiteIsGroundScaleFactorComputed", value);
        public DatumType DatumType() => (DatumType)I("DatumType");
        public bool SetDatumType(DatumType value) => Set("DatumType", (int)value);
        public csmZoneTypes ZoneType() => (csmZoneTypes)I("ZoneType");
        public bool SetZoneType(csmZoneTypes value) => Set("ZoneType", (int)value);
        public csmMercAngleAzimuthType ZoneAzimuthType() => (csmMercAngleAzimuthType)I("ZoneAzimuthType");
        public bool SetZoneAzimuthType(csmMercAngleAzimuthType value) => Set("ZoneAzimuthType", (int)value);
        public csmMercAngleOriginType ZoneOriginType() => (csmMercAngleOriginType)I("ZoneOriginType");
        public bool SetZoneOriginType(csmMercAngleOriginType value) => Set("ZoneOriginType", (int)value);
        public csmDenmarkSystem ZoneDenmarkCoordinateSystem() => (csmDenmarkSystem)I("ZoneDenmarkCoordinateSystem");
        public bool SetZoneDenmarkCoordinateSystem(csmDenmarkSystem value) => Set("ZoneDenmarkCoordinateSystem", (int)value);
        public bool SetDatumType(csmDatumTypes value) => Set("DatumType", (int)value);
        public bool SetZoneType(ProjectionType value) => Set("ZoneType", value == ProjectionType.None ? 0 : (int)value);
        public bool SetZoneAzimuthType(AzimuthType value) => Set("ZoneAzimuthType", (int)value);
        public bool SetZoneOriginType(OriginType value) => Set("ZoneOriginType", (int)value);
        public bool SetZoneDenmarkCoordinateSystem(DenmarkZoneType value) => Set("ZoneDenmarkCoordinateSystem", (int)value);

        public bool HasGeoid() => GeoidFileName().Length > 0;
        public bool DatumHasHeightShiftGridFile() => DatumHeightShiftGridFileName().Length > 0;
        public bool ZoneHasShiftGridFile() => ZoneShiftGridFileName().Length > 0;
        public bool ZoneHasNorthParallel() => IsSet(ZoneNorthParallel());
        public bool ZoneHasSouthParallel() => IsSet(ZoneSouthParallel());
        public bool ZoneHasOriginScale() => IsSet(ZoneOriginScale());
        public bool HasHorizAdjustment() => IsSet(HorizAdjustmentOriginNorth()) && IsSet(HorizAdjustmentOriginEast()) &&
            IsSet(HorizAdjustmentTranslationNorth()) && IsSet(HorizAdjustmentTranslationEast()) &&
            IsSet(HorizAdjustmentRotation()) && IsSet(HorizAdjustmentScale());
        public bool HasVertAdjustment() => IsSet(VertAdjustmentConstantAdjustment());
        public bool HasLocalSiteParameters() => IsSet(LocalSiteLocationLatitude()) && IsSet(LocalSiteLocationLongitude());

        // A system taken from the database is marked read-only; it can still be changed in memory.
        public bool DatumIsReadOnly() => B("ReadOnly");
        public bool EllipseIsReadOnly() => B("ReadOnly");
        public bool GeoidIsReadOnly() => B("ReadOnly");
        public bool VertAdjustmentIsReadOnly() => B("ReadOnly");
        public bool ZoneIsReadOnly() => B("ReadOnly");

        public double ValidRegionMaxLat() => D("ValidRegionMaxLat");
        public double ValidRegionMinLat() => D("ValidRegionMinLat");
        public double ValidRegionMaxLng() => D("ValidRegionMaxLng");
        public double ValidRegionMinLng() => D("ValidRegionMinLng");

        /// <summary>Holds nothing native, so there is nothing to release.</summary>
        public void Dispose()
        {
        }

        #region CSIB

        /// <summary>
        /// The CSIB blob: each value as its name, a type letter and the value.
        /// </summary>
        internal byte[] ToCsib()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Values.Count);
                foreach (var pair in Values)
                {
                    writer.Write(pair.Key);
                    switch (pair.Value)
                    {
                        case string s: writer.Write('s'); writer.Write(s); break;
                        case int i: writer.Write('i'); writer.Write(i); break;
                        case double d: writer.Write('d'); writer.Write(d); break;
                        case bool b: writer.Write('b'); writer.Write(b); break;
                    }
                }
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>Returns null when the bytes are not a CSIB blob.</summary>
        internal static CoordinateSystem FromCsib(byte[] csib)
        {
            try
            {
                var result = new CoordinateSystem();
                using (var reader = new BinaryReader(new MemoryStream(csib)))
                {
                    for (int n = reader.ReadInt32(); n > 0; n--)
                    {
                        string name = reader.ReadString();
                        switch (reader.ReadChar())
                        {
                            case 's': result.Set(name, reader.ReadString()); break;
                            case 'i': result.Set(name, reader.ReadInt32()); break;
                            case 'd': result.Set(name, reader.ReadDouble()); break;
                            case 'b': result.Set(name, reader.ReadBoolean()); break;
                            default: return null;
                        }
                    }
                }
                return result;
            }
            catch (Exception e) when (e is EndOfStreamException || e is IOException || e is ArgumentException)
            {
                return null;
            }
        }

        #endregion CSIB
    }
}
