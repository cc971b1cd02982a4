/*
 * Wraps one coordinate reference system from the geodetic library. The constructor reads an
 * ICoordinateSystem once and builds the datum, geoid, shift grid, projection and adjustment
 * components from it, sorting each geo-file it names into a predefined or a customized list. The
 * system itself is kept as a SiteEntity snapshot. The ics property rebuilds a fresh object from
 * that snapshot on every read, and its setter replaces the snapshot. Transforms go through a
 * transformer built from ics, with latitude and longitude in degrees. The ToJxl methods write the
 * system as XML elements, and matching methods return the same values as string dictionaries.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.IO;

using Brimeto.GeodeticXWrapper;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Cross;
using Brimeto.Ems.CoreX;
using Brimeto.Ems.DomainModel.CoreX;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;


namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// Crs（Coordinate Reference System）contains everything about a Coordinate Reference System.
    /// A Crs includes below compoments:
    /// Datum              // can be null
    /// Geoid              // can be null
    /// ShiftGrid          // can be null
    /// Projection         // can be null
    /// HorizAdjustment    // can be null
    /// VertAdjustment     // can be null
    /// </summary>
    [Code(Developers.William)]
    internal class Crs : DisposableObject, ICrs
    {
        #region Constant
        /// <summary>
        /// WGS 84 ellipsoid figures in metres. B is the semi-minor axis, so the flattening below
        /// equals (A − B) / A = 21384.6858 / 6378137 ≈ 0.00335281, and the inverse flattening is
        /// its reciprocal.
        /// </summary>
        const double WGS84_A = 6378137;
        const double WGS84_B = 6356752.3142;
        /// <summary>
        /// DatumParameters and ToJxlWriteDatum print this with the "F14" format, giving
        /// "0.00335281067183" for every Molodensky or seven-parameter datum, whatever the local
        /// ellipsoid is.
        /// </summary>
        const double WGS84_FLAT = 0.0033528106718309896;
        const double WGS84_IFLAT = 298.2572229328697;
        #endregion

        #region Field
        /// <summary>
        /// Built from ics as the last step of a full construction and replaced by
        /// RecreateTransformer. While it is null, CanTransform is false, both Transform overloads
        /// return false with NaN outputs, and CombinedFactor returns false with a factor of 1.
        /// </summary>
        IGeodeticXTransformer transformer = null;
        /// <summary>
        /// The only stored copy of the system's values. The ics getter rebuilds an
        /// ICoordinateSystem from it on every read, and CopyToSite replaces it with a fresh entity
        /// on every write.
        /// </summary>
        SiteEntity site = null;
        #endregion

        #region API
        /// <summary>
        /// Cleared when the datum type is not one of the five the constructor handles, and
        /// otherwise set from whether the zone type maps to a known projection type.
        /// </summary>
        public bool CanShowOrEdit { get; private set; }
        public bool CanTransform { get { return transformer != null; } }
        /// <summary>
        /// RTX transforms need a transformer, a datum, and a positive global datum EPSG code. A
        /// datum without EPSG codes, or a code of 0, turns this off even when ordinary transforms
        /// work.
        /// </summary>
        public bool CanTransformRtx { get { return transformer != null && Datum != null && Datum.GlobalDatumEPSG > 0; } }

        #region Geo-files
        /// <summary>
        /// Geo-files of this Crs that are found among the predefined ones.
        /// </summary>
        public IReadOnlyList<string> PreDefinedGeofiles { get; private set; }
        /// <summary>
        /// Geo-files of this Crs that are not predefined.
        /// </summary>
        public IReadOnlyList<string> CustomizedGeofiles { get; private set; }
        #endregion

        #region Id
        /// <summary>
        /// Set by the constructor from the zone system id, so two systems sharing a zone id share
        /// this value.
        /// </summary>
        public int Id { get; internal set; }
        public string SystemName { get; internal set; }
        /// <summary>
        /// The getter reads the record name from a freshly rebuilt ics. The setter writes the same
        /// text as both record name and zone name, so after a rename the zone name no longer names
        /// a predefined zone.
        /// </summary>
        public string Name
        {
            get { return ics.RecordName(); }
            // ics is rebuilt from the site on each read, so the renamed copy is stored back.
            set { var c = ics; c.SetRecordName(value); c.SetZoneName(value); ics = c; }
        }
        #endregion

        #region Components
        public Datum Datum { get; private set; }
        public GeoidModel Geoid { get; private set; }
        public ShiftGrid ShiftGrid { get; private set; }
        public Projection Projection { get; private set; }
        public HorizontalAdjustment HorizAdjustment { get; private set; }
        public VerticalAdjustment VertAdjustment { get; private set; }

        /// <summary>
        /// Both EPSG codes are read through the ics getter on each access and cast to int.
        /// </summary>
        public int ProjectedCrsEPSG { get { return (int)ics.ProjCSEPSG(); } }
        public int CompoundCrsEPSG { get { return (int)ics.CompdCSEPSG(); } }
        #endregion

        public DateTime UpdatedUtc { get; internal set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Each read gives a new object. The base comes from CoreXManager, either the blank system
        /// (null, null) for the "Customized" group or the named group and zone, and CopySiteToCrs
        /// then writes the snapshot over it. A change made to the returned object counts only once
        /// that object is assigned back through the setter, as Name and SetSystemName do.
        /// </summary>
        public ICoordinateSystem ics
        {
            get
            {
                ICoordinateSystem ret;
                // The group name "Customized" is compared exactly, so a different case or spelling
                // takes the lookup-by-name path below.
                if (site.GroupName == "Customized")
                {
                    ret = CoreXManager.GetCrsByName(null, null);
                }
                else
                {
                    // A renamed zone is no predefined one: like a customized site, its record holds it all.
                    ret = CoreXManager.GetCrsByName(site.GroupName, site.ZoneName) ?? CoreXManager.GetCrsByName(null, null);
                }

                // This must run after the base is chosen. It overwrites the base with the
                // snapshot's values, so the result reflects site even when the base is the blank
                // system.
                CrsManager.CopySiteToCrs(site, ref ret);
                return ret;
            }
            set
            {
                // Assigning replaces the whole snapshot. The assigned object is read field by
                // field and not kept, so later changes to it are not seen unless it is assigned
                // again.
                CopyToSite(value);
            }
        }

        /// <summary>
        /// Fills a brand-new SiteEntity, so no value from the previous snapshot survives. Fields
        /// this method does not copy, such as the Has… flags and the valid-region bounds that
        /// ToSiteEntity copies, are left at the entity's defaults.
        /// </summary>
        private void CopyToSite(ICoordinateSystem crs)
        {
            site = new SiteEntity();
            site.GroupName = crs.SystemName();
            site.GroupID = (int)crs.SystemId();
            site.ZoneName = crs.ZoneName();
            site.ZoneID = (int)crs.ZoneSystemId();
            site.Name = crs.RecordName();
            site.DatumName = crs.DatumName();
            site.DatumId = (int)crs.DatumSystemId();
            site.EllipsoidName = crs.EllipseName();
            site.EllipsoidID = (int)crs.EllipseSystemId();
            site.EllipsoidA = crs.EllipseA();
            site.EllipsoidInverseFlat = crs.EllipseInverseFlat();
            site.EllipsoidEPSG = crs.EllipsoidEPSG();
            site.DatumType = crs.DatumType();
            site.DatumTranslationX = crs.DatumTranslationX();
            site.DatumTranslationY = crs.DatumTranslationY();
            site.DatumTranslationZ = crs.DatumTranslationZ();
            site.DatumRotationX = crs.DatumRotationX();
            site.DatumRotationY = crs.DatumRotationY();
            site.DatumRotationZ = crs.DatumRotationZ();
            site.DatumScale = crs.DatumScale();
            site.DatumLatitudeShiftGridFileName = crs.DatumLatitudeShiftGridFileName();
            site.DatumLongitudeShiftGridFileName = crs.DatumLongitudeShiftGridFileName();
            site.DatumHeightShiftGridFileName = crs.DatumHeightShiftGridFileName();
            site.DatumRtdFileName = crs.DatumRtdFileName();
            site.DatumTransfoEPSG = crs.DatumTransfoEPSG();
            site.GlobalDatumEPSG = crs.GlobalDatumEPSG();
            site.GlobalGeocCSEPSG = crs.GlobalGeocCSEPSG();
            site.GlobalGeogCSEPSG = crs.GlobalGeogCSEPSG();
            site.LocalGeocCSEPSG = crs.LocalGeocCSEPSG();
            site.LocalGeogCSEPSG = crs.LocalGeogCSEPSG();
            site.LocalDatumEPSG = crs.LocalDatumEPSG();
            // Library enums are cast to the domain enums by numeric value, so the two enum types
            // must keep matching numbers.
            site.ZoneType = (ProjectionType)crs.ZoneType();
            site.CompdCSEPSG = crs.CompdCSEPSG();
            site.ZoneOriginLatitude = crs.ZoneOriginLatitude();
            site.ZoneOriginLongitude = crs.ZoneOriginLongitude();
            site.ZoneOriginNorth = crs.ZoneOriginNorth();
            site.ZoneOriginEast = crs.ZoneOriginEast();
            site.ZoneOriginScale = crs.ZoneOriginScale();
            site.ZoneNorthParallel = crs.ZoneNorthParallel();
            site.ZoneSouthParallel = crs.ZoneSouthParallel();
            site.ZoneFerroConstant = crs.ZoneFerroConstant();
            site.ZonePointOneLatitude = crs.ZonePointOneLatitude();
            site.ZonePointOneLongitude = crs.ZonePointOneLongitude();
            site.ZonePointTwoLatitude = crs.ZonePointTwoLatitude();
            site.ZonePointTwoLongitude = crs.ZonePointTwoLongitude();
            site.ZoneAzimuthType = (AzimuthType)crs.ZoneAzimuthType();
            site.ZoneRectify = crs.ZoneRectify();
            site.ZoneOriginType = (OriginType)crs.ZoneOriginType();
            site.ZoneAzimuth = crs.ZoneAzimuth();
            site.ZoneDenmarkCoordinateSystem = (DenmarkZoneType)crs.ZoneDenmarkCoordinateSystem();
            site.ZoneNorthGridFileName = crs.ZoneNorthGridFileName();
            site.ZoneEastGridFileName = crs.ZoneEastGridFileName();
            site.ZoneGridFileName = crs.ZoneGridFileName();
            site.ZoneShiftGridFileName = crs.ZoneShiftGridFileName();
            site.ZoneIsSouthGrid = crs.ZoneIsSouthGrid();
            site.ZoneIsWestGrid = crs.ZoneIsWestGrid();
            site.ZoneIsSouthAzimuth = crs.ZoneIsSouthAzimuth();
            site.ProjCSEPSG = crs.ProjCSEPSG();
            site.LocalSiteNorthingOffset = crs.LocalSiteNorthingOffset();
            site.LocalSiteEastingOffset = crs.LocalSiteEastingOffset();
            site.LocalSiteGroundScaleFactor = crs.LocalSiteGroundScaleFactor();
            site.LocalSiteLocationLatitude = crs.LocalSiteLocationLatitude();
            site.LocalSiteLocationLongitude = crs.LocalSiteLocationLongitude();
            site.LocalSiteLocationHeight = crs.LocalSiteLocationHeight();
            site.LocalSiteIsGroundScaleFactorComputed = crs.LocalSiteIsGroundScaleFactorComputed();
            site.GeoidName = crs.GeoidName();
            site.GeoidFileName = crs.GeoidFileName();
            site.GeoidID = (int)crs.GeoidSystemId();
            site.VertCSEPSG = crs.VertCSEPSG();
            site.VertDatumEPSG = crs.VertDatumEPSG();

            site.HorizAdjustmentOriginNorth = crs.HorizAdjustmentOriginNorth();
            site.HorizAdjustmentOriginEast = crs.HorizAdjustmentOriginEast();
            site.HorizAdjustmentTranslationNorth = crs.HorizAdjustmentTranslationNorth();
            site.HorizAdjustmentTranslationEast = crs.HorizAdjustmentTranslationEast();
            site.HorizAdjustmentRotation = crs.HorizAdjustmentRotation();
            site.HorizAdjustmentScale = crs.HorizAdjustmentScale();
            site.VertAdjustmentOriginNorth = crs.VertAdjustmentOriginNorth();
            site.VertAdjustmentOriginEast = crs.VertAdjustmentOriginEast();
            site.VertAdjustmentConstantAdjustment = crs.VertAdjustmentConstantAdjustment();
            site.VertAdjustmentSlopeNorth = crs.VertAdjustmentSlopeNorth();
            site.VertAdjustmentSlopeEast = crs.VertAdjustmentSlopeEast();
        }

        /// <summary>
        /// Builds the components in a fixed order: snapshot, ids, datum, geoid, shift grid,
        /// projection, horizontal and vertical adjustment, geo-file lists, and finally the
        /// transformer. Inside this constructor, ics names the parameter, so every read goes to the
        /// passed object and not to the rebuilt property.
        /// </summary>
        public Crs(ICoordinateSystem ics, DateTime updateTime)
        {
            // A null argument is rejected before anything is stored.
            Requires.NotNull(ics, "crs");
            // Goes through the property setter, so CopyToSite fills site here. This must come
            // before anything reads the ics property, because the getter dereferences site.
            this.ics = ics;

            UpdatedUtc = updateTime;

            // The zone system id is cast to int. SystemName is taken from the passed object, not
            // from the rebuilt one.
            Id = (int)ics.ZoneSystemId();
            SystemName = ics.SystemName();
            Datum = null;
            Geoid = null;
            ShiftGrid = null;
            Projection = null;
            HorizAdjustment = null;
            VertAdjustment = null;

            // Starts as true and may be cleared either by an unknown datum type below or by an
            // unsupported projection type.
            CanShowOrEdit = true;

            // Sets, so a file named by more than one component is listed only once.
            HashSet<string> preGrids = new HashSet<string>();      // Predefined geo-files
            HashSet<string> custGrids = new HashSet<string>();     // Customized geo-files

            // The value −1 marks "not yet chosen". Every handled datum type overwrites it, and an
            // unhandled one returns before it is used.
            DatumTransformationTypes dtt = (DatumTransformationTypes)(-1);

            DatumType datT = ics.DatumType();
            switch (datT)
            {
                case DatumType.Molodensky:
                    {
                        dtt = DatumTransformationTypes.Molodensky;
                        break;
                    }
                case DatumType.SevenParameter:
                    {
                        dtt = DatumTransformationTypes.SevenParameter;
                        break;
                    }
                case DatumType.GridDatum:
                    {
                        dtt = DatumTransformationTypes.GridDatum;
                        break;
                    }
                case DatumType.NoDatum:
                    {
                        dtt = DatumTransformationTypes.None;
                        break;
                    }
                case DatumType.RtcmDatum:
                    {
                        dtt = DatumTransformationTypes.RtcmDatum;
                        break;
                    }

                // On an unknown datum type, construction stops here. All components stay null,
                // both geo-file lists stay null, and no transformer is created, so CanTransform is
                // false.
                default:
                    CanShowOrEdit = false;
                    return;
            }

            // Unsupported zone types come back as ProjectionTypes.None with the flag false. The
            // projection section is then skipped, and the system cannot be shown or edited.
            bool isProjectionSupported;
            ProjectionTypes prjTyp = GetProjectionTypeCoordinateSystem(ics, out isProjectionSupported);
            CanShowOrEdit = isProjectionSupported;

            #region Datum
            // The dtt switch covers every value the datum switch above can leave in it. The
            // ellipsoid for each real datum comes from CrsManager.GetProperEllipsoid, given the
            // name, semi-major axis and inverse flattening.
            Datum dtm;
            switch (dtt)
            {
                case DatumTransformationTypes.None:
                    {
                        // With no datum, a WGS 1984 datum of this system's own is used rather than
                        // null, so Datum is never null on this path.
                        dtm = new Datum(CrsManager.Dt_WGS1984.Name, CrsManager.Dt_WGS1984.Ellipsoid);
                        break;
                    }

                case DatumTransformationTypes.Molodensky:
                    {
                        // The three translations are handed over unchanged, with the direction
                        // fixed as from WGS 84.
                        dtm = new Datum(ics.DatumName(),
                            CrsManager.GetProperEllipsoid(ics.EllipseName(), ics.EllipseA(), ics.EllipseInverseFlat()),
                            DatumTransformationDirections.FromWgs84,
                            ics.DatumTranslationX(),
                            ics.DatumTranslationY(),
                            ics.DatumTranslationZ());
                        break;
                    }

                case DatumTransformationTypes.SevenParameter:
                    {
                        // Rotations are passed as Radian. The scale becomes parts per million: a
                        // DatumScale of 1.0000025 gives (1.0000025 − 1) × 1000000 = 2.5.
                        dtm = new Datum(ics.DatumName(),
                           CrsManager.GetProperEllipsoid(ics.EllipseName(), ics.EllipseA(), ics.EllipseInverseFlat()),
                           DatumTransformationDirections.FromWgs84,
                           ics.DatumTranslationX(),
                           ics.DatumTranslationY(),
                           ics.DatumTranslationZ(),
                           (Radian)ics.DatumRotationX(),
                           (Radian)ics.DatumRotationY(),
                           (Radian)ics.DatumRotationZ(),
                           (ics.DatumScale() - 1) * 1000000);
                        break;
                    }

                case DatumTransformationTypes.GridDatum:
                    {
                        // Three file names, any of which may be empty or null. AddGeofile skips
                        // blank names, so a datum with no height grid adds only two entries.
                        string latFile = ics.DatumLatitudeShiftGridFileName();
                        string lonFile = ics.DatumLongitudeShiftGridFileName();
                        string heightFile = ics.DatumHeightShiftGridFileName();

                        dtm = new Datum(ics.DatumName(),
                           CrsManager.GetProperEllipsoid(ics.EllipseName(), ics.EllipseA(), ics.EllipseInverseFlat()),
                            latFile, lonFile, heightFile);

                        // A file found by CrsManager.FindPreDatumGrid counts as predefined, and
                        // any other as customized. Each of the three files is classified on its
                        // own.
                        AddGeofile(CrsManager.FindPreDatumGrid(latFile) != null ? preGrids : custGrids, latFile);
                        AddGeofile(CrsManager.FindPreDatumGrid(lonFile) != null ? preGrids : custGrids, lonFile);
                        AddGeofile(CrsManager.FindPreDatumGrid(heightFile) != null ? preGrids : custGrids, heightFile);
                        break;
                    }

                case DatumTransformationTypes.RtcmDatum:
                    {
                        // The RTD file is passed to the datum but is not added to either geo-file
                        // list.
                        string aRtdFile = ics.DatumRtdFileName();
                        dtm = new Datum(ics.DatumName(),
                           CrsManager.GetProperEllipsoid(ics.EllipseName(), ics.EllipseA(), ics.EllipseInverseFlat()), aRtdFile);
                        break;
                    }

                default:
                    {
                        dtm = null;
                        break;
                    }
            }

            // Datum is set only here. The EPSG codes are then set on it in the order local
            // geographic, local geocentric, local datum, transformation, global geographic, global
            // geocentric, global datum, each cast to int.
            if (dtm != null)
            {
                Datum = dtm;
                // The EPSG codes are read from ics, not from dtm.
                Datum.SetEPSGs((int)ics.LocalGeogCSEPSG(),
                    (int)ics.LocalGeocCSEPSG(), (int)ics.LocalDatumEPSG(),
                    (int)ics.DatumTransfoEPSG(), (int)ics.GlobalGeogCSEPSG(),
                    (int)ics.GlobalGeocCSEPSG(), (int)ics.GlobalDatumEPSG());
            }
            #endregion

            #region Geoid
            // With a geoid, a model found by file name among the predefined ones is reused as is.
            // Otherwise a new model is made from the name and file, and the file is listed as
            // customized.
            if (ics.HasGeoid())
            {
                string geoidName = ics.GeoidName();
                string geoidFileName = ics.GeoidFileName();

                // The lookup goes by file name only, so a customized geoid whose file name matches
                // a predefined one is treated as that predefined model.
                GeoidModel geoidModel = CrsManager.FindPreGeoidModel(geoidFileName);
                if (geoidModel != null)
                {
                    AddGeofile(preGrids, geoidFileName);
                }
                else
                {
                    // The extra arguments false, 0 and 0 are passed to GeoidModel as they stand.
                    geoidModel = new GeoidModel(geoidName, geoidFileName, false, 0, 0);
                    AddGeofile(custGrids, geoidFileName);
                }

                Geoid = geoidModel;
            }
            else
            {
                // GeoidModel.None takes the place of null, so Geoid is never null once
                // construction gets past the datum type check.
                Geoid = GeoidModel.None;
            }
            #endregion

            #region ShiftGrid
            // Works like the geoid section. A predefined shift grid is found by file name.
            // Otherwise a new one is named after the file without its folder and extension, so
            // "zone1.dat" gives "zone1".
            if (ics.ZoneHasShiftGridFile())
            {
                string shiftGridFileName = ics.ZoneShiftGridFileName();
                ShiftGrid shiftGrid;

                shiftGrid = CrsManager.FindPreShiftGrid(shiftGridFileName);
                if (shiftGrid != null)
                {
                    AddGeofile(preGrids, shiftGridFileName);
                }
                else
                {
                    shiftGrid = new ShiftGrid(Path.GetFileNameWithoutExtension(shiftGridFileName), shiftGridFileName, false);
                    AddGeofile(custGrids, shiftGridFileName);
                }

                ShiftGrid = shiftGrid;
            }
            else
            {
                // ShiftGrid.None takes the place of null when the zone has no shift grid file.
                ShiftGrid = ShiftGrid.None;
            }
            #endregion

            #region Projection
            // Skipped for "no projection" zones and for unsupported zone types, so Projection
            // stays null in both cases.
            if (prjTyp != ProjectionTypes.None)
            {
                // The descriptor list is fixed by projection type. The loop adds exactly one value
                // per descriptor, in the same order, so values and descriptors line up by index in
                // the new Projection.
                var paraDescs = CrsManager.GetParamDescsByTypeInternal(prjTyp).ToList();
                var paraVals = new List<object>();
                for (int i = 0; i < paraDescs.Count; ++i)
                {
                    var desc = paraDescs[i];
                    object val = null;
                    // Each descriptor is compared with == against CrsManager's descriptor fields.
                    // A descriptor that matches none of them still gets a null entry, which keeps
                    // the two lists the same length.
                    if (desc == CrsManager.Ppd_Is_South_Azimuth)
                    {
                        val = ics.ZoneIsSouthAzimuth();
                    }
                    else if (desc == CrsManager.Ppd_Is_North_Positive)
                    {
                        // The grid flags are inverted here. A south-increasing grid gives
                        // Is_North_Positive = false, and a west-increasing grid gives
                        // Is_East_Positive = false.
                        val = !ics.ZoneIsSouthGrid();
                    }
                    else if (desc == CrsManager.Ppd_Is_East_Positive)
                    {
                        val = !ics.ZoneIsWestGrid();
                    }
                    else if (desc == CrsManager.Ppd_Ori_Lat)
                    {
                        // Angles are stored in degrees: a latitude of 0.7854 rad becomes about
                        // 45.0. Scale, false easting and false northing are passed through
                        // unconverted.
                        val = Radian.ToDegree(ics.ZoneOriginLatitude());
                    }
                    else if (desc == CrsManager.Ppd_Ori_Lon)
                    {
                        val = Radian.ToDegree(ics.ZoneOriginLongitude());
                    }
                    else if (desc == CrsManager.Ppd_Scale)
                    {
                        val = ics.ZoneOriginScale();
                    }
                    else if (desc == CrsManager.Ppd_False_Easting)
                    {
                        val = ics.ZoneOriginEast();
                    }
                    else if (desc == CrsManager.Ppd_False_Northing)
                    {
                        val = ics.ZoneOriginNorth();
                    }
                    else if (desc == CrsManager.Ppd_Lat_Parallel_1)
                    {
                        val = Radian.ToDegree(ics.ZoneNorthParallel());
                    }
                    else if (desc == CrsManager.Ppd_Lat_Parallel_2)
                    {
                        val = Radian.ToDegree(ics.ZoneSouthParallel());
                    }
                    else if (desc == CrsManager.Ppd_Is_Rectified_Coordinates)
                    {
                        val = ics.ZoneRectify();
                    }
                    else if (desc == CrsManager.Ppd_Origin_Type)
                    {
                        // Both the origin type and the azimuth type are kept as display text. Any
                        // value other than the at-equator one becomes "Origin at center of
                        // projection".
                        val = (ics.ZoneOriginType() == csmMercAngleOriginType.csmOriginAtEquator)
                            ? "Origin at equator" : "Origin at center of projection";
                    }
                    else if (desc == CrsManager.Ppd_Azimuth)
                    {
                        val = Radian.ToDegree(ics.ZoneAzimuth());
                    }
                    else if (desc == CrsManager.Ppd_Azimuth_Type)
                    {
                        val = (ics.ZoneAzimuthType() == csmMercAngleAzimuthType.csmAzimOriginAtEquator)
                            ? "Origin at equator" : "Origin at center of projection";
                    }
                    else if (desc == CrsManager.Ppd_Pt1_Lat)
                    {
                        val = Radian.ToDegree(ics.ZonePointOneLatitude());
                    }
                    else if (desc == CrsManager.Ppd_Pt1_Lon)
                    {
                        val = Radian.ToDegree(ics.ZonePointOneLongitude());
                    }
                    else if (desc == CrsManager.Ppd_Pt2_Lat)
                    {
                        val = Radian.ToDegree(ics.ZonePointTwoLatitude());
                    }
                    else if (desc == CrsManager.Ppd_Pt2_Lon)
                    {
                        val = Radian.ToDegree(ics.ZonePointTwoLongitude());
                    }
                    else if (desc == CrsManager.Ppd_Pole)
                    {
                        // The hemisphere is inferred from the sign of the origin latitude. A
                        // latitude of exactly 0 gives "South".
                        val = (ics.ZoneOriginLatitude() > 0) ? "North" : "South";
                    }
                    else if (desc == CrsManager.Ppd_Ferro_Constant)
                    {
                        val = Radian.ToDegree(ics.ZoneFerroConstant());
                    }
                    else if (desc == CrsManager.Ppd_Denmark_Area)
                    {
                        // An unknown or missing Denmark area is logged as an error and then
                        // treated as "Jutland", so the projection is still built.
                        switch (ics.ZoneDenmarkCoordinateSystem())
                        {
                            case csmDenmarkSystem.csmJutland:
                                val = "Jutland";
                                break;
                            case csmDenmarkSystem.csmZeeland:
                                val = "Zeeland";
                                break;
                            case csmDenmarkSystem.csmBornholm:
                                val = "Bornholm";
                                break;
                            case csmDenmarkSystem.csmNoDenmarkSystem:
                            default:
                                Log.Logger(this).Error("Wrong parameter for Denmark system");
                                val = "Jutland";    // Let it be Jutland
                                break;
                        }
                    }
                    else if (desc == CrsManager.Ppd_Proj_Gridfile)
                    {
                        // The grid file name is also the parameter value. It is classified as
                        // predefined or customized by CrsManager.FindPreProjectionGrid.
                        val = ics.ZoneGridFileName();
                        var geoFile = val as string;
                        AddGeofile(CrsManager.FindPreProjectionGrid(geoFile) != null ? preGrids : custGrids, geoFile);
                    }
                    paraVals.Add(val);
                }

                // The descriptor list and the values list are the same length here, built in one
                // loop.
                Projection = new Projection(prjTyp, paraDescs, paraVals);
            }
            #endregion

            #region HorizAdjustment
            // HorizontalAdjustment.None takes the place of null. An existing adjustment takes the
            // six values with the rotation cast to Radian.
            if (!ics.HasHorizAdjustment())
            {
                HorizAdjustment = HorizontalAdjustment.None;
            }
            else
            {
                HorizAdjustment = new HorizontalAdjustment(ics.HorizAdjustmentOriginNorth(),
                    ics.HorizAdjustmentOriginEast(),
                    ics.HorizAdjustmentTranslationNorth(),
                    ics.HorizAdjustmentTranslationEast(),
                    (Radian)ics.HorizAdjustmentRotation(),
                    ics.HorizAdjustmentScale());
            }
            #endregion

            #region VertAdjustment
            // Like the horizontal case, VerticalAdjustment.None takes the place of null when there
            // is no vertical adjustment.
            if (!ics.HasVertAdjustment())
            {
                VertAdjustment = VerticalAdjustment.None;
            }
            else
            {
                double origE = ics.VertAdjustmentOriginEast();
                double origN = ics.VertAdjustmentOriginNorth();
                double slopE = ics.VertAdjustmentSlopeEast();
                double slopN = ics.VertAdjustmentSlopeNorth();
                double ca = ics.VertAdjustmentConstantAdjustment();

                // Falls back to a constant-only adjustment when any origin or slope value fails
                // Defaults.IsValidCoreXValue, or when all four are zero. Since double.Epsilon is
                // the smallest positive double, "< double.Epsilon" holds only for 0 and −0. The
                // constant itself is not checked.
                if (!Defaults.IsValidCoreXValue(origE) || !Defaults.IsValidCoreXValue(origN)
                    || !Defaults.IsValidCoreXValue(slopE) || !Defaults.IsValidCoreXValue(slopN)
                    || (Math.Abs(origE) < double.Epsilon && Math.Abs(origN) < double.Epsilon
                        && Math.Abs(slopE) < double.Epsilon && Math.Abs(slopN) < double.Epsilon))
                {
                    // For example, origin (0, 0) and slopes (0, 0) with a constant of 1.2 give
                    // VerticalAdjustment(1.2). A single non-zero slope such as 0.001 instead uses
                    // the five-value form below.
                    VertAdjustment = new VerticalAdjustment(ca);
                }
                else
                {
                    VertAdjustment = new VerticalAdjustment(origN, origE, slopN, slopE, ca);
                }
            }
            #endregion

            // The lists are copied from the sets only on a full construction. Their order is
            // whatever order the HashSet enumerates in.
            PreDefinedGeofiles = preGrids.ToList();
            CustomizedGeofiles = custGrids.ToList();
            // Last step, so the transformer sees the system as passed in. A null result leaves
            // CanTransform false.
            transformer = CoreXManager.GetTransformer(ics);
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Disposes what ics returns and the transformer, each after a null check, and then lets
        /// the base class release its own resources.
        /// </summary>
        protected override void ReleaseUnmanagedResources()
        {
            if (ics != null)
            {
                ics.Dispose();
            }

            if (transformer != null)
            {
                transformer.Dispose();
            }

            base.ReleaseUnmanagedResources();
        }

        /// <summary>
        /// Disposes any existing transformer before building a new one from the current ics.
        /// Changes made through Name or SetSystemName reach transforms only after this call.
        /// Returns false when CoreXManager gives no transformer.
        /// </summary>
        public bool RecreateTransformer()
        {
            if (transformer != null)
            {
                transformer.Dispose();
            }

            transformer = CoreXManager.GetTransformer(ics);
            return transformer != null;
        }

        /// <summary>
        /// Takes and returns latitude and longitude in degrees, and converts them to radians and
        /// back around the transformer call. Any coordinate type whose enum name contains "LL"
        /// counts as latitude/longitude. X and Y are converted and Z is left alone.
        /// </summary>
        public bool Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ, CoordinateTypes toType, out double toX, out double toY, out double toZ)
        {
            if (transformer == null)
            {
                toX = double.NaN;
                toY = double.NaN;
                toZ = double.NaN;

                return false;
            }

            // LSL interface uses Degree while WSL internally uses Radian
            if (fromType.ToString().Contains("LL"))
            {
                // Applies only to the input. For example, 45 degrees becomes π/4 ≈ 0.7854 before
                // the call.
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            // Only a geoNoError result counts as success. The output conversion to degrees is done
            // only then, so on failure the outputs are whatever the transformer wrote, in its own
            // units.
            if (transformer.Transform(fromType, fromX, fromY, fromZ, toType, out toX, out toY, out toZ) == geoErrorCode.geoNoError)
            {
                if (toType.ToString().Contains("LL"))
                {
                    toX = Radian.ToDegree(toX);
                    toY = Radian.ToDegree(toY);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same degree handling as the other overload, plus an epoch on each side. Both times are
        /// passed by reference, so the transformer may change fromTime and toTime.
        /// </summary>
        public bool Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ, CoordinateTypes toType, ref double toTime, out double toX, out double toY, out double toZ)
        {
            if (transformer == null)
            {
                toX = double.NaN;
                toY = double.NaN;
                toZ = double.NaN;

                return false;
            }

            // LSL interface uses Degree while WSL internally uses Radian
            if (fromType.ToString().Contains("LL"))
            {
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            // The transformer takes the outputs by ref, so they are set to NaN first. Any output
            // it does not write stays NaN, which also shows on a failed call.
            toX = double.NaN;
            toY = double.NaN;
            toZ = double.NaN;

            if (transformer.Transform(fromType, ref fromTime, fromX, fromY, fromZ, toType, ref toTime, ref toX, ref toY, ref toZ) == geoErrorCode.geoNoError)
            {
                if (toType.ToString().Contains("LL"))
                {
                    toX = Radian.ToDegree(toX);
                    toY = Radian.ToDegree(toY);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The factor is unitless, so only the input position is converted to radians. There is no
        /// conversion on the output.
        /// </summary>
        public bool CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor)
        {
            if (transformer == null)
            {
                // With no transformer, the factor is reported as 1, the neutral scale, and the
                // call returns false.
                combinedScaleFactor = 1d;
                return false;
            }

            // LSL interface uses Degree while WSL internally uses Radian
            if (fromType.ToString().Contains("LL"))
            {
                fromX = Degree.ToRadian(fromX);
                fromY = Degree.ToRadian(fromY);
            }

            // On a failed call, combinedScaleFactor holds whatever the transformer wrote.
            if (transformer.CombinedFactor(fromType, fromX, fromY, fromZ, out combinedScaleFactor) == geoErrorCode.geoNoError)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one CoordinateSystem element under the given element. Calling this twice on the
        /// same parent adds two such elements.
        /// </summary>
        public void ToJxl(XElement environmentElement, bool isSouthAzimuthGridOnly)
        {
            ToJxlWriteEnvironment(environmentElement, isSouthAzimuthGridOnly);
        }
        private void ToJxlWriteEnvironment(XElement environmentElement, bool isSouthAzimuthGridOnly)
        {
            // Adds the container element first, with no value, and then fills it with children.
            XElement crs = AddSingleXElement(environmentElement, "CoordinateSystem");
            ToJxlWriteCoordinateSystem(crs, isSouthAzimuthGridOnly);
        }
        private void ToJxlWriteCoordinateSystem(XElement crs, bool isSouthAzimuthGridOnly)
        {
            String name = ics.SystemName();
            String zonename = ics.ZoneName();

            // These three zone names stand for systems with no real datum or projection. For them,
            // the system, zone and datum names are written as empty strings.
            if (zonename == "No datum no projection" || zonename == "Grid scale 1.0" || zonename == "No_Grid_Empty")
            {
                AddSingleXElement(crs, "SystemName", String.Empty);
                AddSingleXElement(crs, "ZoneName", String.Empty);
                AddSingleXElement(crs, "DatumName", String.Empty);
            }
            else
            {
                AddSingleXElement(crs, "SystemName", name);
                AddSingleXElement(crs, "ZoneName", zonename);
                AddSingleXElement(crs, "DatumName", ics.DatumName());

            }
            // Child order in the XML follows the order of these calls: names, Ellipsoid,
            // Projection, LocalSite, Datum, HorizontalAdjustment, VerticalAdjustment. Each section
            // gets the zone name so it can apply the same special cases.
            XElement ellipsoid = AddSingleXElement(crs, "Ellipsoid");
            ToJxlWriteEllipsoid(ellipsoid, zonename);
            
            XElement projection = AddSingleXElement(crs, "Projection");
            ToJxlWriteProjection(projection, zonename, isSouthAzimuthGridOnly);

            XElement local_site = AddSingleXElement(crs, "LocalSite");
            ToJxlWriteLocalSite(local_site);

            XElement datum = AddSingleXElement(crs, "Datum");
            ToJxlWriteDatum(datum, zonename);

            XElement horizontalAdjustment = AddSingleXElement(crs, "HorizontalAdjustment");
            ToJxlWriteHorizontalAdjustment(horizontalAdjustment, zonename);

            XElement verticalAdjustment = AddSingleXElement(crs, "VerticalAdjustment");
            ToJxlWriteVerticalAdjustment(verticalAdjustment, zonename);           

        }

        /// <summary>
        /// Returns exactly two entries, "EarthRadius" and "Flattening", as invariant-culture
        /// strings. The flattening is computed as 1 / inverse flattening, so 298.257223563 gives
        /// about 0.0033528.
        /// </summary>
        public  Dictionary<string, string> EllipsoidParameters(string zoneName)
        {
            string earthRadius; string flattening;
            // Systems with no datum and no projection report the WGS 84 ellipsoid held by
            // CrsManager, not whatever ellipsoid ics carries.
            if ((zoneName == "No datum no projection") || (zoneName == "No_Grid_Empty"))
            {
                earthRadius = CrsManager.Dt_WGS1984.Ellipsoid.SemiMajorA.ToString(CultureInfo.InvariantCulture);
                flattening = (1.0 / CrsManager.Dt_WGS1984.Ellipsoid.InverseFlat).ToString(CultureInfo.InvariantCulture);
            }
            else if (zoneName == "Grid scale 1.0")
            {
                // "Grid scale 1.0" has no ellipsoid, so both values are empty strings, not missing
                // entries.
                earthRadius = String.Empty;
                flattening = String.Empty;
            }
            else if (ics.DatumType() == DatumType.RtcmDatum)
            {
                // RTCM datums also report empty ellipsoid values, even though ics holds an
                // ellipse.
                earthRadius = String.Empty;
                flattening = String.Empty;
            }
            else
            {
                // An inverse flattening of 0 would make the division give infinity, which would be
                // written out as that string.
                earthRadius = ics.EllipseA().ToString(CultureInfo.InvariantCulture);
                flattening = (1.0 / ics.EllipseInverseFlat()).ToString(CultureInfo.InvariantCulture);
            }

            Dictionary<string, string> values = new Dictionary<string, string>(2);
            values.Add("EarthRadius", earthRadius);
            values.Add("Flattening", flattening);
            return values;
        }

        /// <summary>
        /// Writes the two values from EllipsoidParameters in a fixed order: EarthRadius, then
        /// Flattening.
        /// </summary>
        public void ToJxlWriteEllipsoid(XElement ellipsoid, string zoneName)
        {
            Dictionary<string, string> ellipsoidParameters = EllipsoidParameters(zoneName);
            AddSingleXElement(ellipsoid, "EarthRadius", ellipsoidParameters["EarthRadius"]);
            AddSingleXElement(ellipsoid, "Flattening", ellipsoidParameters["Flattening"]);
        }

        /// <summary>
        /// Returns the values ToJxlWriteProjection writes, keyed by the same element names. Which
        /// keys appear depends on the zone name and the projection type. Booleans are written as
        /// lowercase "true" or "false", and angles in degrees.
        /// </summary>
        public Dictionary<string, string> ProjectionParameters(string zoneName,bool isSouthAzimuthGridOnly)
        {
            Dictionary<string, string> rdic = new Dictionary<string, string>();

            // Both no-projection names report "NoProjection". Only "No datum no projection" reads
            // the azimuth and grid flags from ics. "No_Grid_Empty" always gives false and
            // IncreasingNorthEast.
            if ((zoneName == "No datum no projection") || (zoneName == "No_Grid_Empty"))
            {
                rdic["Type"] = "NoProjection";
                if (zoneName == "No datum no projection")
                {
                    rdic["SouthAzimuth"] = ics.ZoneIsSouthAzimuth().ToString(CultureInfo.InvariantCulture).ToLower();
                    // The orientation text joins the north/south and east/west choices. A south
                    // grid that is not west gives "IncreasingSouthEast".
                    rdic["GridOrientation"] = String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East");
                }
                else
                {
                    rdic["SouthAzimuth"] = false.ToString(CultureInfo.InvariantCulture).ToLower();
                    rdic["GridOrientation"] = "IncreasingNorthEast";
                }
                return rdic;
            }

            if (zoneName == "Grid scale 1.0")
            {
                // For a scale-only grid, both orientation and south azimuth come from the
                // isSouthAzimuthGridOnly argument alone. true gives "true" and
                // "IncreasingSouthWest", and false gives "false" and "IncreasingNorthEast".
                rdic["Type"] = "ScaleOnly";
                rdic["Scale"] = "1.0";
                rdic["SouthAzimuth"] = isSouthAzimuthGridOnly.ToString(CultureInfo.InvariantCulture).ToLower();
                rdic["GridOrientation"] = String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", isSouthAzimuthGridOnly ? "South" : "North", isSouthAzimuthGridOnly ? "West" : "East");
                return rdic;
            }


            bool isProjectionSupported = false;
            // The supported flag is not used here. An unsupported zone type gives
            // ProjectionTypes.None, whose type string is "NoProjection", and falls through to the
            // generic keys below.
            ProjectionTypes prjTyp = GetProjectionTypeCoordinateSystem(ics, out isProjectionSupported);
            rdic["Type"] = GetProjectionTypeStr(prjTyp, ics);
            // Only these types report a scale. The two-parallel types, Lambert2Parallel and
            // AlbersEqualAreaConic, get their parallels instead.
            switch (prjTyp)
            {
                case ProjectionTypes.Mercator:
                case ProjectionTypes.TransverseMercator:
                case ProjectionTypes.Lambert1Parallel:
                case ProjectionTypes.ObliqueMercatorAngleRSO:
                case ProjectionTypes.ObliqueConformalCylindrical:
                case ProjectionTypes.ObliqueStereographic:
                case ProjectionTypes.PolarStereographic:
                case ProjectionTypes.CassiniSoldner:
                case ProjectionTypes.Krovak:
                case ProjectionTypes.StereographicDouble:
                    rdic["Scale"] = ics.ZoneOriginScale().ToString(CultureInfo.InvariantCulture);
                    break;
                default:
                    break;
            }
         
            // The shift grid file name is reported for every projection type, whether or not the
            // zone has a shift grid.
            rdic["ShiftGridFileName"] = ics.ZoneShiftGridFileName();
            // The central point and false origin are written for these twelve types. The other
            // types, such as Denmark, the grid projection and New Zealand Map Grid, skip them.
            switch (prjTyp)
            {
                case ProjectionTypes.Mercator:
                case ProjectionTypes.TransverseMercator:
                case ProjectionTypes.Lambert1Parallel:
                case ProjectionTypes.Lambert2Parallel:
                case ProjectionTypes.ObliqueMercatorAngleRSO:
                case ProjectionTypes.ObliqueConformalCylindrical:
                case ProjectionTypes.ObliqueStereographic:
                case ProjectionTypes.PolarStereographic:
                case ProjectionTypes.AlbersEqualAreaConic:
                case ProjectionTypes.CassiniSoldner:
                case ProjectionTypes.Krovak:
                case ProjectionTypes.StereographicDouble:
                    rdic["CentralLatitude"] = Radian.ToDegree(ics.ZoneOriginLatitude()).ToString(CultureInfo.InvariantCulture);
                    rdic["CentralLongitude"] = Radian.ToDegree(ics.ZoneOriginLongitude()).ToString(CultureInfo.InvariantCulture);
                    rdic["FalseNorthing"] = ics.ZoneOriginNorth().ToString(CultureInfo.InvariantCulture);
                    rdic["FalseEasting"] = ics.ZoneOriginEast().ToString(CultureInfo.InvariantCulture);            
                    break;
                default:
                    break;
            }
            
            // Parallel 1 is the north parallel and Parallel 2 the south one, both in degrees.
            if (prjTyp == ProjectionTypes.Lambert2Parallel || prjTyp == ProjectionTypes.AlbersEqualAreaConic)
            {
                rdic["Parallel1"] = Radian.ToDegree(ics.ZoneNorthParallel()).ToString(CultureInfo.InvariantCulture);
                rdic["Parallel2"] = Radian.ToDegree(ics.ZoneSouthParallel()).ToString(CultureInfo.InvariantCulture);
            }
            if (prjTyp == ProjectionTypes.ObliqueMercatorAngleRSO)
            {
                rdic["Azimuth"] = Radian.ToDegree(ics.ZoneAzimuth()).ToString(CultureInfo.InvariantCulture);
               
                // Azimuth and origin types outside the two known values are written as "Unknown",
                // not rejected.
                switch (ics.ZoneAzimuthType())
                {
                    case csmMercAngleAzimuthType.csmAzimOriginAtProjectionCentre:
                        rdic["AzimuthAt"] = "ProjectionCentre";
                        break;
                    case csmMercAngleAzimuthType.csmAzimOriginAtEquator:
                        rdic["AzimuthAt"] = "Equator";
                        break;
                    default:
                        rdic["AzimuthAt"] = "Unknown";
                        break;
                }

                switch (ics.ZoneOriginType())
                {
                    case csmMercAngleOriginType.csmOriginAtProjectionCentre:
                        rdic["OriginAt"] = "ProjectionCentre";
                        break;
                    case csmMercAngleOriginType.csmOriginAtEquator:
                        rdic["OriginAt"] = "Equator";
                        break;
                    default:
                        rdic["OriginAt"] = "Unknown";
                        break;
                }
            
                // The rectify flag is written only for the angle form of the oblique Mercator. The
                // two-point form does not reach this block.
                rdic["Rectify"] = ics.ZoneRectify().ToString(CultureInfo.InvariantCulture).ToLower();
            }

            if (prjTyp == ProjectionTypes.Krovak)
            {
                rdic["FerroConstant"] = Radian.ToDegree(ics.ZoneFerroConstant()).ToString(CultureInfo.InvariantCulture);
            }
            
            // Unlike the constructor, an unknown Denmark area is written here as "None".
            if (prjTyp == ProjectionTypes.Denmark)
            {
                switch (ics.ZoneDenmarkCoordinateSystem())
                {
                    case csmDenmarkSystem.csmZeeland:
                        rdic["Area"] = "Zeeland";
                        break;
                    case csmDenmarkSystem.csmJutland:
                        rdic["Area"] = "Jutland";
                        break;
                    case csmDenmarkSystem.csmBornholm:
                        rdic["Area"] = "Bornholm";
                        break;
                    default:
                        rdic["Area"] = "None";
                        break;
                }

            }
            
            // The projection grid file is written only for grid projections, in addition to the
            // shift grid file above.
            if (prjTyp == ProjectionTypes.GridProjection)
            {
                rdic["ProjectionGridFile"] = ics.ZoneGridFileName().ToString(CultureInfo.InvariantCulture);
            }

            // Written for every projection type that gets this far, as the last two entries.
            rdic["SouthAzimuth"] = ics.ZoneIsSouthAzimuth().ToString(CultureInfo.InvariantCulture).ToLower();
            rdic["GridOrientation"] = String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East");
            return rdic;
        }
        /// <summary>
        /// Writes the same names and values as ProjectionParameters, in the same order, as child
        /// elements of the given element. AddSingleXElement appends each one, so the call order
        /// here is the element order in the output.
        /// </summary>
        public void ToJxlWriteProjection(XElement projection, string zoneName, bool isSouthAzimuthGridOnly)
        {
            if ((zoneName == "No datum no projection") || (zoneName == "No_Grid_Empty"))
            {
                AddSingleXElement(projection, "Type", "NoProjection");
                if (zoneName == "No datum no projection")
                {
                    AddSingleXElement(projection, "SouthAzimuth", ics.ZoneIsSouthAzimuth().ToString(CultureInfo.InvariantCulture).ToLower());
                    AddSingleXElement(projection, "GridOrientation", 
                        String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East"));
                }
                else
                {
                    AddSingleXElement(projection, "SouthAzimuth", false.ToString(CultureInfo.InvariantCulture).ToLower());
                    AddSingleXElement(projection, "GridOrientation", "IncreasingNorthEast");
                }
                return;
            }

            // Same scale-only rule as in ProjectionParameters: both flags come from
            // isSouthAzimuthGridOnly, and ics is not read.
            if (zoneName == "Grid scale 1.0")
            {
                AddSingleXElement(projection, "Type", "ScaleOnly");
                AddSingleXElement(projection, "Scale", "1.0");
               
                AddSingleXElement(projection, "SouthAzimuth", isSouthAzimuthGridOnly.ToString(CultureInfo.InvariantCulture).ToLower());
                AddSingleXElement(projection, "GridOrientation", 
                    String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", isSouthAzimuthGridOnly ? "South" : "North", isSouthAzimuthGridOnly ? "West" : "East"));
                return;
            }


            bool isProjectionSupported = false;
            ProjectionTypes prjTyp = GetProjectionTypeCoordinateSystem(ics, out isProjectionSupported);
            AddSingleXElement(projection, "Type", GetProjectionTypeStr(prjTyp, ics));
            // Same type lists as ProjectionParameters. A type added to one list there needs the
            // same change here for the dictionary and the XML to match.
            switch (prjTyp)
            {
                case ProjectionTypes.Mercator:
                case ProjectionTypes.TransverseMercator:
                case ProjectionTypes.Lambert1Parallel:
                case ProjectionTypes.ObliqueMercatorAngleRSO:
                case ProjectionTypes.ObliqueConformalCylindrical:
                case ProjectionTypes.ObliqueStereographic:
                case ProjectionTypes.PolarStereographic:
                case ProjectionTypes.CassiniSoldner:
                case ProjectionTypes.Krovak:
                case ProjectionTypes.StereographicDouble:
                    AddSingleXElement(projection, "Scale", ics.ZoneOriginScale().ToString(CultureInfo.InvariantCulture));
                    break;
                default:
                    break;
            }
            AddSingleXElement(projection, "ShiftGridFileName", ics.ZoneShiftGridFileName());
            switch (prjTyp)
            {
                case ProjectionTypes.Mercator:
                case ProjectionTypes.TransverseMercator:
                case ProjectionTypes.Lambert1Parallel:
                case ProjectionTypes.Lambert2Parallel:
                case ProjectionTypes.ObliqueMercatorAngleRSO:
                case ProjectionTypes.ObliqueConformalCylindrical:
                case ProjectionTypes.ObliqueStereographic:
                case ProjectionTypes.PolarStereographic:
                case ProjectionTypes.AlbersEqualAreaConic:
                case ProjectionTypes.CassiniSoldner:
                case ProjectionTypes.Krovak:
                case ProjectionTypes.StereographicDouble:
                    AddSingleXElement(projection, "CentralLatitude", Radian.ToDegree(ics.ZoneOriginLatitude()).ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "CentralLongitude", Radian.ToDegree(ics.ZoneOriginLongitude()).ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "FalseNorthing", ics.ZoneOriginNorth().ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(projection, "FalseEasting", ics.ZoneOriginEast().ToString(CultureInfo.InvariantCulture));       
                    break;
                default:
                    break;
            }
            
            if (prjTyp == ProjectionTypes.Lambert2Parallel || prjTyp == ProjectionTypes.AlbersEqualAreaConic)
            {
                AddSingleXElement(projection, "Parallel1", Radian.ToDegree(ics.ZoneNorthParallel()).ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(projection, "Parallel2", Radian.ToDegree(ics.ZoneSouthParallel()).ToString(CultureInfo.InvariantCulture));
            }
            if (prjTyp == ProjectionTypes.ObliqueMercatorAngleRSO)
            {
                AddSingleXElement(projection, "Azimuth", Radian.ToDegree(ics.ZoneAzimuth()).ToString(CultureInfo.InvariantCulture));
                switch (ics.ZoneAzimuthType())
                {
                    case csmMercAngleAzimuthType.csmAzimOriginAtProjectionCentre:
                        AddSingleXElement(projection, "AzimuthAt", "ProjectionCentre");
                        break;
                    case csmMercAngleAzimuthType.csmAzimOriginAtEquator:
                        AddSingleXElement(projection, "AzimuthAt", "Equator");
                        break;
                    default:
                        AddSingleXElement(projection, "AzimuthAt", "Unknown");
                        break;
                }

                switch (ics.ZoneOriginType())
                {
                    case csmMercAngleOriginType.csmOriginAtProjectionCentre:
                        AddSingleXElement(projection, "OriginAt", "ProjectionCentre");
                        break;
                    case csmMercAngleOriginType.csmOriginAtEquator:
                        AddSingleXElement(projection, "OriginAt", "Equator");
                        break;
                    default:
                        AddSingleXElement(projection, "OriginAt", "Unknown");
                        break;
                }
            
                AddSingleXElement(projection, "Rectify", ics.ZoneRectify().ToString(CultureInfo.InvariantCulture).ToLower());
            }

            if (prjTyp == ProjectionTypes.Krovak)
            {
                AddSingleXElement(projection, "FerroConstant", Radian.ToDegree(ics.ZoneFerroConstant()).ToString(CultureInfo.InvariantCulture));
            }
            
            if (prjTyp == ProjectionTypes.Denmark)
            {
                switch (ics.ZoneDenmarkCoordinateSystem())
                {
                    case csmDenmarkSystem.csmZeeland:
                        AddSingleXElement(projection, "Area", "Zeeland");
                        break;
                    case csmDenmarkSystem.csmJutland:
                        AddSingleXElement(projection, "Area", "Jutland");
                        break;
                    case csmDenmarkSystem.csmBornholm:
                        AddSingleXElement(projection, "Area", "Bornholm");
                        break;
                    default:
                        AddSingleXElement(projection, "Area", "None");
                        break;
                }

            }
            
            if (prjTyp == ProjectionTypes.GridProjection)
            {
                AddSingleXElement(projection, "ProjectionGridFile", ics.ZoneGridFileName().ToString(CultureInfo.InvariantCulture));
            }

            AddSingleXElement(projection, "SouthAzimuth", ics.ZoneIsSouthAzimuth().ToString(CultureInfo.InvariantCulture).ToLower());
            AddSingleXElement(projection, "GridOrientation", 
                String.Format(CultureInfo.InvariantCulture, "Increasing{0}{1}", ics.ZoneIsSouthGrid() ? "South" : "North", ics.ZoneIsWestGrid() ? "West" : "East"));
        }

        /// <summary>
        /// With local site parameters, returns seven entries, with latitude and longitude converted
        /// from radians to degrees. Without them, returns four entries: Type "Grid" and three empty
        /// location values, with no scale factor or offset keys.
        /// </summary>
        public Dictionary<string,string> LocaleSiteParameters()
        {
            if (ics.HasLocalSiteParameters())
            {
                Dictionary<string, string> rdic = new Dictionary<string, string>();
                // The flag that SetLocalSiteIsGroundScaleFactorComputed sets picks between the
                // calculated and the keyed-in type name.
                rdic.Add("Type", ics.LocalSiteIsGroundScaleFactorComputed() ? "CalculatedGroundScaleFactor" : "KeyedInGroundScaleFactor");
                rdic.Add("ProjectLocationLatitude", Radian.ToDegree(ics.LocalSiteLocationLatitude()).ToString(CultureInfo.InvariantCulture));
                rdic.Add("ProjectLocationLongitude", Radian.ToDegree(ics.LocalSiteLocationLongitude()).ToString(CultureInfo.InvariantCulture));
                rdic.Add("ProjectLocationHeight", ics.LocalSiteLocationHeight().ToString(CultureInfo.InvariantCulture));
                rdic.Add("GroundScaleFactor", ics.LocalSiteGroundScaleFactor().ToString(CultureInfo.InvariantCulture));
                rdic.Add("NorthingOffset", ics.LocalSiteNorthingOffset().ToString(CultureInfo.InvariantCulture));
                rdic.Add("EastingOffset", ics.LocalSiteEastingOffset().ToString(CultureInfo.InvariantCulture));
                return rdic;
            }
            else
            {
                Dictionary<string, string> rdic = new Dictionary<string, string>();
                rdic.Add("Type", "Grid");
                rdic.Add("ProjectLocationLatitude", "");
                rdic.Add("ProjectLocationLongitude", "");
                rdic.Add("ProjectLocationHeight", "");
                return rdic;
            }
        }
        /// <summary>
        /// Writes the same entries as LocaleSiteParameters, in the same order, as child elements.
        /// </summary>
        public void ToJxlWriteLocalSite(XElement local_site)
        {
            if (ics.HasLocalSiteParameters())
            {
                AddSingleXElement(local_site, "Type", ics.LocalSiteIsGroundScaleFactorComputed() ? "CalculatedGroundScaleFactor" : "KeyedInGroundScaleFactor");
                AddSingleXElement(local_site, "ProjectLocationLatitude", Radian.ToDegree(ics.LocalSiteLocationLatitude()).ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "ProjectLocationLongitude", Radian.ToDegree(ics.LocalSiteLocationLongitude()).ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "ProjectLocationHeight", ics.LocalSiteLocationHeight().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "GroundScaleFactor", ics.LocalSiteGroundScaleFactor().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "NorthingOffset", ics.LocalSiteNorthingOffset().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(local_site, "EastingOffset", ics.LocalSiteEastingOffset().ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                AddSingleXElement(local_site, "Type", "Grid");
                AddSingleXElement(local_site, "ProjectLocationLatitude", "");
                AddSingleXElement(local_site, "ProjectLocationLongitude", "");
                AddSingleXElement(local_site, "ProjectLocationHeight", "");
            }
         }

        /// <summary>
        /// Returns the datum section's values as strings. Type is always present. Direction,
        /// GridName, the WGS 84 ellipsoid figures and the translation and rotation entries appear
        /// only for the datum types that use them.
        /// </summary>
        public Dictionary<string,string> DatumParameters(string zoneName)
        {
            Dictionary<string, string> rdic = new Dictionary<string, string>();
            // All three special zone names, including "Grid scale 1.0", report only "NoDatum".
            if ((zoneName == "No datum no projection") || (zoneName == "Grid scale 1.0") || (zoneName == "No_Grid_Empty"))
            {
                rdic["Type"] = "NoDatum";
                return rdic;
            }

            DatumType dType = ics.DatumType();
            rdic["Type"] = GetDatumTypeStr(dType);
            // The direction is written as "WGS84ToLocal" for every real datum type. NoDatum gets
            // no Direction entry.
            switch (dType)
            {
                case DatumType.Molodensky:
                case DatumType.SevenParameter:
                case DatumType.GridDatum:
                case DatumType.RtcmDatum:
                    rdic["Direction"] = "WGS84ToLocal";
                    break;
            }

            switch (dType)
            {
                case DatumType.GridDatum:
                    rdic["GridName"] = ics.DatumName();
                    break;
                case DatumType.RtcmDatum:
                    // For RTCM datums the grid name is the RTD file name without its extension.
                    // For grid datums it is the datum name, not a file name.
                    rdic["GridName"] = GetDatumRtdFileName(ics.DatumRtdFileName());
                    break;
            }

            // These are the class's WGS 84 constants, not the local ellipsoid: "6378137" and
            // "0.00335281067183".
            if (dType == DatumType.Molodensky || dType == DatumType.SevenParameter)
            {
                rdic["EarthRadius"] = WGS84_A.ToString(NumberFormatInfo.InvariantInfo);
                rdic["Flattening"] = WGS84_FLAT.ToString("F14",NumberFormatInfo.InvariantInfo);
            }

            if (dType == DatumType.SevenParameter)
            {
                // Built in the same form as the constructor's seven-parameter datum, with scale in
                // parts per million and rotations as Radian.
                Param7 Par7After = new Param7(ics.DatumTranslationX(), ics.DatumTranslationY(), ics.DatumTranslationZ(), (ics.DatumScale() - 1) * 1000000, (Radian)ics.DatumRotationX(), (Radian)ics.DatumRotationY(), (Radian)ics.DatumRotationZ());
                Param7 Par7Before;

                // The values written are those of the set Reverse7Paras returns, not the stored
                // ones. Rotations are cast to Degree, and the scale is turned back into a factor:
                // a DK of 2.5 gives 1 + 2.5 / 1000000 = 1.0000025.
                if (CalculationManager.Reverse7Paras(Par7After, out Par7Before))
                {
                    rdic["RotationX"] = ((Degree)Par7Before.EX).Value.ToString(CultureInfo.InvariantCulture);
                    rdic["RotationY"] = ((Degree)Par7Before.EY).Value.ToString(CultureInfo.InvariantCulture);
                    rdic["RotationZ"] = ((Degree)Par7Before.EZ).Value.ToString(CultureInfo.InvariantCulture);
                    rdic["TranslationX"] = Par7Before.DX.ToString(CultureInfo.InvariantCulture);
                    rdic["TranslationY"] = Par7Before.DY.ToString(CultureInfo.InvariantCulture);
                    rdic["TranslationZ"] = Par7Before.DZ.ToString(CultureInfo.InvariantCulture);
                    rdic["Scale"] = (1 + Par7Before.DK / 1000000).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    // If Reverse7Paras fails, all seven keys are still present but hold empty
                    // strings.
                    rdic["RotationX"] = "";
                    rdic["RotationY"] = "";
                    rdic["RotationZ"] = "";
                    rdic["TranslationX"] = "";
                    rdic["TranslationY"] = "";
                    rdic["TranslationZ"] = "";
                    rdic["Scale"] = "";
                }
            }

            // Three-parameter datums go through Reverse3Paras in the same way, with empty strings
            // when it fails.
            if (dType == DatumType.Molodensky)
            {
                Param3 Par3After = new Param3(ics.DatumTranslationX(), ics.DatumTranslationY(), ics.DatumTranslationZ());
                Param3 Par3Before;
                if (CalculationManager.Reverse3Paras(Par3After, out Par3Before))
                {
                    rdic["TranslationX"] = Par3Before.DX.ToString(CultureInfo.InvariantCulture);
                    rdic["TranslationY"] = Par3Before.DY.ToString(CultureInfo.InvariantCulture);
                    rdic["TranslationZ"] = Par3Before.DZ.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    rdic["TranslationX"] = "";
                    rdic["TranslationY"] = "";
                    rdic["TranslationZ"] = "";
                }
            }

            return rdic;
        }

        /// <summary>
        /// Writes the same entries as DatumParameters, in the same order, as child elements of the
        /// given element.
        /// </summary>
        public void ToJxlWriteDatum(XElement datum, string zoneName)
        {
            if ((zoneName == "No datum no projection") || (zoneName == "Grid scale 1.0") || (zoneName == "No_Grid_Empty"))
            {
                AddSingleXElement(datum, "Type", "NoDatum");
                return;
            }

            DatumType dType = ics.DatumType();
            AddSingleXElement(datum, "Type", GetDatumTypeStr(dType));
            switch (dType)
            {
                case DatumType.Molodensky:
                case DatumType.SevenParameter:
                case DatumType.GridDatum:
                case DatumType.RtcmDatum:
                    AddSingleXElement(datum, "Direction", "WGS84ToLocal");
                    break;
            }

            switch (dType)
            {
                case DatumType.GridDatum:
                    AddSingleXElement(datum, "GridName", ics.DatumName());
                    break;
                case DatumType.RtcmDatum:
                    AddSingleXElement(datum, "GridName", GetDatumRtdFileName(ics.DatumRtdFileName()));
                    break;
            }

            if (dType == DatumType.Molodensky || dType == DatumType.SevenParameter)
            {
                AddSingleXElement(datum, "EarthRadius", WGS84_A.ToString(NumberFormatInfo.InvariantInfo));
                AddSingleXElement(datum, "Flattening", WGS84_FLAT.ToString("F14",NumberFormatInfo.InvariantInfo));
            }

            if (dType == DatumType.SevenParameter)
            {
                Param7 Par7After = new Param7(ics.DatumTranslationX(), ics.DatumTranslationY(), ics.DatumTranslationZ(), (ics.DatumScale() - 1) * 1000000, (Radian)ics.DatumRotationX(), (Radian)ics.DatumRotationY(), (Radian)ics.DatumRotationZ());
                Param7 Par7Before;
                // On failure, the seven elements are still written, each with empty text, so the
                // element set does not depend on whether Reverse7Paras succeeds.
                if (CalculationManager.Reverse7Paras(Par7After, out Par7Before))
                {
                    AddSingleXElement(datum, "RotationX", ((Degree)Par7Before.EX).Value.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "RotationY", ((Degree)Par7Before.EY).Value.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "RotationZ", ((Degree)Par7Before.EZ).Value.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "TranslationX", Par7Before.DX.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "TranslationY", Par7Before.DY.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "TranslationZ", Par7Before.DZ.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "Scale", (1 + Par7Before.DK / 1000000).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    AddSingleXElement(datum, "RotationX", "");
                    AddSingleXElement(datum, "RotationY", "");
                    AddSingleXElement(datum, "RotationZ", "");
                    AddSingleXElement(datum, "TranslationX", "");
                    AddSingleXElement(datum, "TranslationY", "");
                    AddSingleXElement(datum, "TranslationZ", "");
                    AddSingleXElement(datum, "Scale", "");
                }
            }

            if (dType == DatumType.Molodensky)
            {
                Param3 Par3After = new Param3(ics.DatumTranslationX(), ics.DatumTranslationY(), ics.DatumTranslationZ());
                Param3 Par3Before;
                if (CalculationManager.Reverse3Paras(Par3After, out Par3Before))
                {
                    AddSingleXElement(datum, "TranslationX", Par3Before.DX.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "TranslationY", Par3Before.DY.ToString(CultureInfo.InvariantCulture));
                    AddSingleXElement(datum, "TranslationZ", Par3Before.DZ.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    AddSingleXElement(datum, "TranslationX", "");
                    AddSingleXElement(datum, "TranslationY", "");
                    AddSingleXElement(datum, "TranslationZ", "");
                }
            }

        }

        /// <summary>
        /// Removes everything from the last dot on: "grid.v2.rtd" gives "grid.v2". A name with no
        /// dot is returned unchanged.
        /// </summary>
        private string GetDatumRtdFileName(string rtdFileName)
        {
            if (rtdFileName.Contains('.'))
            {
                return rtdFileName.Substring(0, rtdFileName.LastIndexOf('.'));
            }
            else
            {
                return rtdFileName;
            }
        }
        /// <summary>
        /// Special zone names and systems with no horizontal adjustment both write Type
        /// "NoAdjustment" and nothing else. Otherwise the six plane values are written, with the
        /// rotation in degrees.
        /// </summary>
        public void ToJxlWriteHorizontalAdjustment(XElement ha, string zoneName)
        {
            if ((zoneName == "No datum no projection") || (zoneName == "Grid scale 1.0") || (zoneName == "No_Grid_Empty"))
            {
                AddSingleXElement(ha, "Type", "NoAdjustment");
                return;
            }

            if (ics.HasHorizAdjustment())
            {
                AddSingleXElement(ha, "Type", "PlaneAdjustment");
                AddSingleXElement(ha, "OriginNorth", ics.HorizAdjustmentOriginNorth().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "OriginEast", ics.HorizAdjustmentOriginEast().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "TranslationNorth", ics.HorizAdjustmentTranslationNorth().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "TranslationEast", ics.HorizAdjustmentTranslationEast().ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "Rotation", Radian.ToDegree(ics.HorizAdjustmentRotation()).ToString(CultureInfo.InvariantCulture));
                AddSingleXElement(ha, "ScaleFactor", ics.HorizAdjustmentScale().ToString(CultureInfo.InvariantCulture));
                
            }
            else			
            {
                AddSingleXElement(ha, "Type", "NoAdjustment");
            }
        }

        /// <summary>
        /// The type depends on both the vertical adjustment flag and whether the geoid name is
        /// empty. HasGeoid is not consulted. The plane values are reported only when a vertical
        /// adjustment exists.
        /// </summary>
        public Dictionary<string,string> VerticalAdjustmentParameters(string zoneName)
        {
            Dictionary<string, string> rdic = new Dictionary<string, string>();

            if ((zoneName == "No datum no projection") || (zoneName == "Grid scale 1.0") || (zoneName == "No_Grid_Empty"))
            {
                rdic["Type"] = "NoAdjustment";
                return rdic;
            }

            if (ics.HasVertAdjustment())
            {
                // With an adjustment, a non-empty geoid name makes the type
                // "GeoidModelAndInclinedPlane". Without an adjustment, the same name gives
                // "GeoidModel".
                if (!String.IsNullOrEmpty(ics.GeoidName()))
                {
                    rdic["Type"] = "GeoidModelAndInclinedPlane";
                }
                else
                {
                    rdic["Type"] = "InclinedPlane";
                }
                rdic["OriginNorth"] = ics.VertAdjustmentOriginNorth().ToString(CultureInfo.InvariantCulture);
                rdic["OriginEast"] = ics.VertAdjustmentOriginEast().ToString(CultureInfo.InvariantCulture);
                rdic["SlopeNorthPerUnit"] = ics.VertAdjustmentSlopeNorth().ToString(CultureInfo.InvariantCulture);
                rdic["SlopeEastPerUnit"] = ics.VertAdjustmentSlopeEast().ToString(CultureInfo.InvariantCulture);
                rdic["ConstantAdjustment"] = ics.VertAdjustmentConstantAdjustment().ToString(CultureInfo.InvariantCulture);
            }
            else if ( !String.IsNullOrEmpty(ics.GeoidName()))
            {
                rdic["Type"] = "GeoidModel";
            }
            else
            {
                rdic["Type"] = "NoAdjustment";
            }

            // GeoidName is added whenever the name is non-empty, including when the type is
            // "GeoidModel" or combined. It comes last.
            if (!String.IsNullOrEmpty(ics.GeoidName()))
            {
                rdic["GeoidName"] = ics.GeoidName();
            }
            return rdic;
        }
        /// <summary>
        /// Unlike the other sections, this writes whatever VerticalAdjustmentParameters returns, so
        /// the two cannot drift apart. The elements come out in the dictionary's enumeration order.
        /// </summary>
        public void ToJxlWriteVerticalAdjustment(XElement va, string zoneName)
        {
            foreach (var kvp in VerticalAdjustmentParameters(zoneName))
            {
                AddSingleXElement(va, kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Appends a new child with the given local name and no namespace, and returns it so
        /// sections can nest further children under it.
        /// </summary>
        private XElement AddSingleXElement(XElement parent, string child_name, string child_value=null)
        {
            XElement ele = new XElement(XName.Get(child_name));
            // A null value leaves an element with no content, as used for the container elements.
            // An empty string sets the value to empty text instead.
            if (child_value != null)
            {
                ele.Value = child_value;
            }
            parent.Add(ele);
            return ele;
		}

        /// <summary>
        /// Changes the name on a rebuilt copy and assigns that copy back through the setter, so
        /// site takes the new name. The copy is stored back even when SetSystemName returns false.
        /// </summary>
        internal bool SetSystemName(String customizedSystem)
        {
            var c = ics;
            bool set = c.SetSystemName(customizedSystem);
            ics = c;
            return set;
        }

        /// <summary>
        /// Builds the entity from the current ics. Unlike CopyToSite, it also copies the read-only
        /// flags, the Has… flags and the valid-region bounds. Every member read goes through the
        /// ics getter.
        /// </summary>
        internal SiteEntity ToSiteEntity()
        {
            SiteEntity ret = new SiteEntity()
            {
                GroupName = this.ics.SystemName(),
                GroupID = (int)this.ics.SystemId(),
                ZoneName = this.ics.ZoneName(),
                ZoneID = (int)this.ics.ZoneSystemId(),
                Name = this.ics.RecordName(),
                DatumName = this.ics.DatumName(),
                DatumId = (int)this.ics.DatumSystemId(),
                EllipsoidName = this.ics.EllipseName(),
                EllipsoidID = (int)this.ics.EllipseSystemId(),
                EllipsoidA = this.ics.EllipseA(),
                EllipsoidInverseFlat = this.ics.EllipseInverseFlat(),
                EllipsoidEPSG = this.ics.EllipsoidEPSG(),
                DatumType = ics.DatumType(),
                DatumTranslationX = ics.DatumTranslationX(),
                DatumTranslationY = ics.DatumTranslationY(),
                DatumTranslationZ = ics.DatumTranslationZ(),
                DatumRotationX = ics.DatumRotationX(),
                DatumRotationY = ics.DatumRotationY(),
                DatumRotationZ = ics.DatumRotationZ(),
                DatumScale = ics.DatumScale(),
                DatumLatitudeShiftGridFileName = ics.DatumLatitudeShiftGridFileName(),
                DatumLongitudeShiftGridFileName = ics.DatumLongitudeShiftGridFileName(),
                DatumHeightShiftGridFileName = ics.DatumHeightShiftGridFileName(),
                DatumRtdFileName = ics.DatumRtdFileName(),
                DatumTransfoEPSG = ics.DatumTransfoEPSG(),
                GlobalDatumEPSG = ics.GlobalDatumEPSG(),
                GlobalGeogCSEPSG = ics.GlobalGeogCSEPSG(),
                GlobalGeocCSEPSG = ics.GlobalGeocCSEPSG(),
                LocalGeogCSEPSG = ics.LocalGeogCSEPSG(),
                LocalGeocCSEPSG = ics.LocalGeocCSEPSG(),
                LocalDatumEPSG = ics.LocalDatumEPSG(),
                ZoneType = (ProjectionType)ics.ZoneType(),
                CompdCSEPSG = ics.CompdCSEPSG(),
                ZoneOriginLatitude = ics.ZoneOriginLatitude(),
                ZoneOriginLongitude = ics.ZoneOriginLongitude(),
                ZoneOriginNorth = ics.ZoneOriginNorth(),
                ZoneOriginEast = ics.ZoneOriginEast(),
                ZoneOriginScale = ics.ZoneOriginScale(),
                ZoneNorthParallel = ics.ZoneNorthParallel(),
                ZoneSouthParallel = ics.ZoneSouthParallel(),
                ZoneFerroConstant = ics.ZoneFerroConstant(),
                ZonePointOneLatitude = ics.ZonePointOneLatitude(),
                ZonePointOneLongitude = ics.ZonePointOneLongitude(),
                ZonePointTwoLatitude = ics.ZonePointTwoLatitude(),
                ZonePointTwoLongitude = ics.ZonePointTwoLongitude(),
                ZoneAzimuthType = (AzimuthType)ics.ZoneAzimuthType(),
                ZoneRectify = ics.ZoneRectify(),
                ZoneOriginType = (OriginType)ics.ZoneOriginType(),
                ZoneAzimuth = ics.ZoneAzimuth(),
                ZoneDenmarkCoordinateSystem = (DenmarkZoneType)ics.ZoneDenmarkCoordinateSystem(),
                ZoneNorthGridFileName = ics.ZoneNorthGridFileName(),
                ZoneEastGridFileName = ics.ZoneEastGridFileName(),
                ZoneGridFileName = ics.ZoneGridFileName(),
                ZoneShiftGridFileName = ics.ZoneShiftGridFileName(),
                ZoneIsSouthGrid = ics.ZoneIsSouthGrid(),
                ZoneIsWestGrid = ics.ZoneIsWestGrid(),
                ZoneIsSouthAzimuth = ics.ZoneIsSouthAzimuth(),
                ProjCSEPSG = ics.ProjCSEPSG(),
                LocalSiteNorthingOffset = ics.LocalSiteNorthingOffset(),
                LocalSiteEastingOffset = ics.LocalSiteEastingOffset(),
                LocalSiteGroundScaleFactor = ics.LocalSiteGroundScaleFactor(),
                LocalSiteLocationLatitude = ics.LocalSiteLocationLatitude(),
                LocalSiteLocationLongitude = ics.LocalSiteLocationLongitude(),
                LocalSiteLocationHeight = ics.LocalSiteLocationHeight(),
                LocalSiteIsGroundScaleFactorComputed = ics.LocalSiteIsGroundScaleFactorComputed(),
                DatumHasHeightShiftGridFile = ics.DatumHasHeightShiftGridFile(),
                DatumIsReadOnly = ics.DatumIsReadOnly(),
                EllipseIsReadOnly = ics.EllipseIsReadOnly(),
                GeoidIsReadOnly = ics.GeoidIsReadOnly(),
                HasHorizAdjustment = ics.HasHorizAdjustment(),
                HasVertAdjustment = ics.HasVertAdjustment(),
                HasLocalSiteParameters = ics.HasLocalSiteParameters(),
                VertAdjustmentIsReadOnly = ics.VertAdjustmentIsReadOnly(),
                ZoneHasNorthParallel = ics.ZoneHasNorthParallel(),
                ZoneHasOriginScale = ics.ZoneHasOriginScale(),
                ZoneHasShiftGridFile = ics.ZoneHasShiftGridFile(),
                ZoneHasSouthParallel = ics.ZoneHasSouthParallel(),
                ZoneIsReadOnly = ics.ZoneIsReadOnly(),
                HasGeoid = ics.HasGeoid(),
                GeoidName = ics.GeoidName(),
                GeoidFileName = ics.GeoidFileName(),
                VertCSEPSG = ics.VertCSEPSG(),
                VertDatumEPSG = ics.VertDatumEPSG(),
                GeoidID = (int)ics.GeoidSystemId(),
                HorizAdjustmentOriginNorth = ics.HorizAdjustmentOriginNorth(),
                HorizAdjustmentOriginEast = ics.HorizAdjustmentOriginEast(),
                HorizAdjustmentTranslationNorth = ics.HorizAdjustmentTranslationNorth(),
                HorizAdjustmentTranslationEast = ics.HorizAdjustmentTranslationEast(),
                HorizAdjustmentRotation = ics.HorizAdjustmentRotation(),
                HorizAdjustmentScale = ics.HorizAdjustmentScale(),
                VertAdjustmentOriginNorth = ics.VertAdjustmentOriginNorth(),
                VertAdjustmentOriginEast = ics.VertAdjustmentOriginEast(),
                VertAdjustmentConstantAdjustment = ics.VertAdjustmentConstantAdjustment(),
                VertAdjustmentSlopeNorth = ics.VertAdjustmentSlopeNorth(),
                VertAdjustmentSlopeEast = ics.VertAdjustmentSlopeEast(),
                ValidRegionMaxLat = ics.ValidRegionMaxLat(),
                ValidRegionMinLat = ics.ValidRegionMinLat(),
                ValidRegionMaxLng = ics.ValidRegionMaxLng(),
                ValidRegionMinLng = ics.ValidRegionMinLng()
            };

            return ret;
        }

        /// <summary>
        /// Returns one "Name: value" line per field for logging. Numbers are joined by plain string
        /// concatenation, so they use the current culture, unlike the JXL output, which is
        /// invariant.
        /// </summary>
        internal String Dump()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("SystemName: " + this.ics.SystemName());
            sb.AppendLine("SystemId: " + this.ics.SystemId());
            sb.AppendLine("ZoneName: " + this.ics.ZoneName());
            sb.AppendLine("ZoneSystemId: " + this.ics.ZoneSystemId());
            sb.AppendLine("RecordName: " + this.ics.RecordName());
            sb.AppendLine("DatumName: " + this.ics.DatumName());
            sb.AppendLine("DatumSystemId: " + this.ics.DatumSystemId());
            sb.AppendLine("EllipseName: " + this.ics.EllipseName());
            sb.AppendLine("EllipseSystemId: " + this.ics.EllipseSystemId());
            sb.AppendLine("EllipseA: " + this.ics.EllipseA());
            sb.AppendLine("EllipseInverseFlat: " + this.ics.EllipseInverseFlat());
            sb.AppendLine("EllipsoidEPSG: " + this.ics.EllipsoidEPSG());
            sb.AppendLine("DatumType: " + this.ics.DatumType());
            sb.AppendLine("DatumTranslationX: " + this.ics.DatumTranslationX());
            sb.AppendLine("DatumTranslationY: " + this.ics.DatumTranslationY());
            sb.AppendLine("DatumTranslationZ: " + this.ics.DatumTranslationZ());
            sb.AppendLine("DatumRotationX: " + this.ics.DatumRotationX());
            sb.AppendLine("DatumRotationY: " + this.ics.DatumRotationY());
            sb.AppendLine("DatumRotationZ: " + this.ics.DatumRotationZ());
            sb.AppendLine("DatumScale: " + this.ics.DatumScale());
            sb.AppendLine("DatumLatitudeShiftGridFileName: " + this.ics.DatumLatitudeShiftGridFileName());
            sb.AppendLine("DatumLongitudeShiftGridFileName: " + this.ics.DatumLongitudeShiftGridFileName());
            sb.AppendLine("DatumHeightShiftGridFileName: " + this.ics.DatumHeightShiftGridFileName());
            sb.AppendLine("DatumRtdFileName: " + this.ics.DatumRtdFileName());
            sb.AppendLine("DatumTransfoEPSG: " + this.ics.DatumTransfoEPSG());
            sb.AppendLine("GlobalDatumEPSG: " + this.ics.GlobalDatumEPSG());
            sb.AppendLine("GlobalGeogCSEPSG: " + this.ics.GlobalGeogCSEPSG());
            sb.AppendLine("GlobalGeocCSEPSG: " + this.ics.GlobalGeocCSEPSG());
            sb.AppendLine("LocalGeogCSEPSG: " + this.ics.LocalGeogCSEPSG());
            sb.AppendLine("LocalGeocCSEPSG: " + this.ics.LocalGeocCSEPSG());
            sb.AppendLine("LocalDatumEPSG: " + this.ics.LocalDatumEPSG());
            sb.AppendLine("ZoneType: " + this.ics.ZoneType());
            sb.AppendLine("CompdCSEPSG: " + this.ics.CompdCSEPSG());
            sb.AppendLine("ZoneOriginLatitude: " + this.ics.ZoneOriginLatitude());
            sb.AppendLine("ZoneOriginLongitude: " + this.ics.ZoneOriginLongitude());
            sb.AppendLine("ZoneOriginNorth: " + this.ics.ZoneOriginNorth());
            sb.AppendLine("ZoneOriginEast: " + this.ics.ZoneOriginEast());
            sb.AppendLine("ZoneOriginScale: " + this.ics.ZoneOriginScale());
            sb.AppendLine("ZoneNorthParallel: " + this.ics.ZoneNorthParallel());
            sb.AppendLine("ZoneSouthParallel: " + this.ics.ZoneSouthParallel());
            sb.AppendLine("ZoneFerroConstant: " + this.ics.ZoneFerroConstant());
            sb.AppendLine("ZonePointOneLatitude: " + this.ics.ZonePointOneLatitude());
            sb.AppendLine("ZonePointOneLongitude: " + this.ics.ZonePointOneLongitude());
            sb.AppendLine("ZonePointTwoLatitude: " + this.ics.ZonePointTwoLatitude());
            sb.AppendLine("ZonePointTwoLongitude: " + this.ics.ZonePointTwoLongitude());
            sb.AppendLine("ZoneAzimuthType: " + this.ics.ZoneAzimuthType());
            sb.AppendLine("ZoneRectify: " + this.ics.ZoneRectify().ToString());
            sb.AppendLine("ZoneOriginType: " + this.ics.ZoneOriginType());
            sb.AppendLine("ZoneAzimuth: " + this.ics.ZoneAzimuth());
            sb.AppendLine("ZoneDenmarkCoordinateSystem: " + this.ics.ZoneDenmarkCoordinateSystem());
            sb.AppendLine("ZoneNorthGridFileName: " + this.ics.ZoneNorthGridFileName());
            sb.AppendLine("ZoneEastGridFileName: " + this.ics.ZoneEastGridFileName());
            sb.AppendLine("ZoneGridFileName: " + this.ics.ZoneGridFileName());
            sb.AppendLine("ZoneShiftGridFileName: " + this.ics.ZoneShiftGridFileName());
            sb.AppendLine("ZoneIsSouthGrid: " + this.ics.ZoneIsSouthGrid().ToString());
            sb.AppendLine("ZoneIsWestGrid: " + this.ics.ZoneIsWestGrid().ToString());
            sb.AppendLine("ZoneIsSouthAzimuth: " + this.ics.ZoneIsSouthAzimuth().ToString());
            sb.AppendLine("ProjCSEPSG: " + this.ics.ProjCSEPSG());
            sb.AppendLine("HasLocalSiteParameters(): " + this.ics.HasLocalSiteParameters().ToString());
            sb.AppendLine("LocalSiteNorthingOffset: " + this.ics.LocalSiteNorthingOffset());
            sb.AppendLine("LocalSiteEastingOffset: " + this.ics.LocalSiteEastingOffset());
            sb.AppendLine("LocalSiteGroundScaleFactor: " + this.ics.LocalSiteGroundScaleFactor());
            sb.AppendLine("LocalSiteLocationLatitude: " + this.ics.LocalSiteLocationLatitude());
            sb.AppendLine("LocalSiteLocationLongitude: " + this.ics.LocalSiteLocationLongitude());
            sb.AppendLine("LocalSiteLocationHeight: " + this.ics.LocalSiteLocationHeight());
            sb.AppendLine("LocalSiteIsGroundScaleFactorComputed: " + this.ics.LocalSiteIsGroundScaleFactorComputed().ToString());
            sb.AppendLine("GeoidName: " + this.ics.GeoidName());
            sb.AppendLine("GeoidFileName: " + this.ics.GeoidFileName());
            sb.AppendLine("VertCSEPSG: " + this.ics.VertCSEPSG());
            sb.AppendLine("VertDatumEPSG: " + this.ics.VertDatumEPSG());
            sb.AppendLine("GeoidSystemId: " + this.ics.GeoidSystemId());
            sb.AppendLine("HorizAdjustmentOriginNorth: " + this.ics.HorizAdjustmentOriginNorth());
            sb.AppendLine("HorizAdjustmentOriginEast: " + this.ics.HorizAdjustmentOriginEast());
            sb.AppendLine("HorizAdjustmentTranslationNorth: " + this.ics.HorizAdjustmentTranslationNorth());
            sb.AppendLine("HorizAdjustmentTranslationEast: " + this.ics.HorizAdjustmentTranslationEast());
            sb.AppendLine("HorizAdjustmentRotation: " + this.ics.HorizAdjustmentRotation());
            sb.AppendLine("HorizAdjustmentScale: " + this.ics.HorizAdjustmentScale());
            sb.AppendLine("VertAdjustmentOriginNorth: " + this.ics.VertAdjustmentOriginNorth());
            sb.AppendLine("VertAdjustmentOriginEast: " + this.ics.VertAdjustmentOriginEast());
            sb.AppendLine("VertAdjustmentConstantAdjustment: " + this.ics.VertAdjustmentConstantAdjustment());
            sb.AppendLine("VertAdjustmentSlopeNorth: " + this.ics.VertAdjustmentSlopeNorth());
            sb.AppendLine("VertAdjustmentSlopeEast: " + this.ics.VertAdjustmentSlopeEast());

            return sb.ToString();
        }

        /// <summary>
        /// Skips null, empty and whitespace-only names, so components without a file add nothing. A
        /// name already in the set is not added again.
        /// </summary>
        private void AddGeofile(HashSet<string> set, string name)
        {
            if (!String.IsNullOrWhiteSpace(name) && !set.Contains(name))
            {
                set.Add(name);
            }
        }

        /// <summary>
        /// Maps the library zone type onto ProjectionTypes. "No projection" gives None with
        /// supported left true, while any unmapped zone type gives None with supported false.
        /// </summary>
        private ProjectionTypes GetProjectionTypeCoordinateSystem(ICoordinateSystem crs, out bool supported)
        {
            ProjectionTypes pt = ProjectionTypes.None;
            supported = true;

            csmZoneTypes ztType = crs.ZoneType();
            switch (ztType)
            {
                case csmZoneTypes.csmNoProjection:
                    break;
                case csmZoneTypes.csmAlbersEqualAreaConic:
                    pt = ProjectionTypes.AlbersEqualAreaConic; break;
                case csmZoneTypes.csmCassiniSoldner:
                    pt = ProjectionTypes.CassiniSoldner; break;
                case csmZoneTypes.csmKROVAK:
                    pt = ProjectionTypes.Krovak; break;
                case csmZoneTypes.csmLambert:
                    // A Lambert zone counts as two-parallel only when both parallels are present.
                    // Having either one alone makes it one-parallel.
                    if (crs.ZoneHasNorthParallel() && crs.ZoneHasSouthParallel())
                    {
                        pt = ProjectionTypes.Lambert2Parallel;
                    }
                    else
                    {
                        pt = ProjectionTypes.Lambert1Parallel;
                    }
                    break;
                case csmZoneTypes.csmMercator:
                    pt = ProjectionTypes.Mercator; break;
                case csmZoneTypes.csmNewZealandMapGrid:
                    pt = ProjectionTypes.NewZealandMapGrid; break;
                case csmZoneTypes.csmObliqueConformalCylindrical:
                    pt = ProjectionTypes.ObliqueConformalCylindrical; break;
                case csmZoneTypes.csmObliqueMercator:
                    // An oblique Mercator defined by two points is its own type. Every other
                    // azimuth type counts as the angle (RSO) form.
                    if (crs.ZoneAzimuthType() == csmMercAngleAzimuthType.csmAzimTwoPoints)
                    {
                        pt = ProjectionTypes.ObliqueMercatorTwoPoints;
                    }
                    else
                    {
                        pt = ProjectionTypes.ObliqueMercatorAngleRSO;
                    }
                    break;
                case csmZoneTypes.csmObliqueStereographic:
                    pt = ProjectionTypes.ObliqueStereographic; break;
                case csmZoneTypes.csmUPS:
                    pt = ProjectionTypes.PolarStereographic; break;
                case csmZoneTypes.csmRD:
                    pt = ProjectionTypes.RDStereographic; break;
                case csmZoneTypes.csmTransverseMercator:
                    pt = ProjectionTypes.TransverseMercator; break;
                case csmZoneTypes.csmDenmark:
                    pt = ProjectionTypes.Denmark; break;
                case csmZoneTypes.csmEOV:
                    pt = ProjectionTypes.HungarianEOV; break;
                case csmZoneTypes.csmPoland1965:
                    pt = ProjectionTypes.StereographicDouble; break;
                case csmZoneTypes.csmProjGrid:
                    pt = ProjectionTypes.GridProjection; break;

                // The out flag is the only thing that tells an unmapped zone from a real "no
                // projection" zone, since both return None.
                default:
                    supported = false;
                    break;
            }

            return pt;
        }

        /// <summary>
        /// Gives the JXL name of a projection type. The ics argument is read only for polar
        /// stereographic, where the hemisphere changes the name.
        /// </summary>
        private string GetProjectionTypeStr(ProjectionTypes pt, ICoordinateSystem ics)
        {
            switch (pt)
            {
                case ProjectionTypes.Mercator:
                    return "Mercator";

                case ProjectionTypes.TransverseMercator:
                    return "TransverseMercator";

                case ProjectionTypes.Lambert1Parallel:
                    return "Lambert1Parallel";

                case ProjectionTypes.Lambert2Parallel:
                    return "Lambert2Parallel";

                case ProjectionTypes.ObliqueMercatorAngleRSO:
                    return "ObliqueMercatorAngle";

                case ProjectionTypes.ObliqueMercatorTwoPoints:
                    return "ObliqueMercatorTwoPoints";

                case ProjectionTypes.ObliqueConformalCylindrical:
                    return "ObliqueConformalCylindrical";

                case ProjectionTypes.ObliqueStereographic:
                    return "ObliqueStereographic";

                case ProjectionTypes.PolarStereographic:
                    // Only a negative origin latitude gives "UPSSouth". A latitude of 0 gives
                    // "UPSNorth".
                    if (ics.ZoneOriginLatitude() < 0)
                    {
                        return "UPSSouth";
                    }
                    else
                    {
                        return "UPSNorth";
                    }

                case ProjectionTypes.RDStereographic:
                    return "RDStereographic";

                case ProjectionTypes.AlbersEqualAreaConic:
                    return "AlbersEqualAreaConic";

                case ProjectionTypes.CassiniSoldner:
                    return "CassiniSoldner";

                case ProjectionTypes.Krovak:
                    return "Krovak";

                case ProjectionTypes.NewZealandMapGrid:
                    return "NewZealandMapGrid";

                case ProjectionTypes.Denmark:
                    return "Denmark";

                case ProjectionTypes.HungarianEOV:
                    return "HungarianEOV";

                case ProjectionTypes.StereographicDouble:
                    return "StereographicDouble";

                case ProjectionTypes.GridProjection:
                    return "ProjectionGrid";

                // Any type not listed, including ProjectionTypes.None itself, is written
                // as "NoProjection".
                default:
                    return "NoProjection";
            }
        }
        /// <summary>
        /// Maps the datum type onto its JXL name. Molodensky is written as "ThreeParameter", and
        /// NoDatum or any unlisted type is written as "NoDatum".
        /// </summary>
        private string GetDatumTypeStr(DatumType datum_type)
        {
            switch (datum_type)
            {
                case DatumType.GridDatum:
                    return "GridDatum";
                case DatumType.RtcmDatum:
                    return "RTCMGrid";
                case DatumType.SevenParameter:
                    return "SevenParameter";
                case DatumType.Molodensky:
                    return "ThreeParameter";
                default:
                    return "NoDatum";
            }
        }
        #endregion
        #region Local site API
        /// <summary>
        /// Calls the five setters in order and stops at the first one that returns false, so later
        /// values are not set after a failure. Nothing is converted here, while the JXL writers
        /// read the stored latitude and longitude as radians.
        /// </summary>
        public bool SetLocalSite(double lat, double lon, double height, double northOffset, double eastOffset)
        {
            return ics.SetLocalSiteLocationLatitude(lat)
                && ics.SetLocalSiteLocationLongitude(lon)
                && ics.SetLocalSiteLocationHeight(height)
                && ics.SetLocalSiteNorthingOffset(northOffset)
                && ics.SetLocalSiteEastingOffset(eastOffset);
        }

        /// <summary>
        /// Reads the factor through a freshly rebuilt ics.
        /// </summary>
        public double GetLocalSiteGroundScaleFactor()
        {
            return ics.LocalSiteGroundScaleFactor();
        }

        public bool SetLocalSiteGroundScaleFactor(double groundScaleFactor)
        {
            return ics.SetLocalSiteGroundScaleFactor(groundScaleFactor);
        }

        /// <summary>
        /// The flag set here decides whether the local site is written as
        /// "CalculatedGroundScaleFactor" or as "KeyedInGroundScaleFactor".
        /// </summary>
        public bool SetLocalSiteIsGroundScaleFactorComputed(bool computed)
        {
            return ics.SetLocalSiteIsGroundScaleFactorComputed(computed);
        }
        #endregion
    }
}
