/*
 * Contract for one coordinate reference system. It exposes the system's defining parts: datum,
 * geoid, shift grid, projection, adjustments and EPSG codes. It transforms coordinates between
 * CoordinateTypes and computes combined scale factors. It holds local site settings and exports
 * its parameters either into JXL XML elements or as name–value dictionaries. It is IDisposable, so
 * whoever obtains an instance is responsible for disposing it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    public interface ICrs : IDisposable
    {
        #region property management
        bool CanShowOrEdit { get; }
        bool CanTransform { get; }
        bool CanTransformRtx { get; }
        IReadOnlyList<string> PreDefinedGeofiles { get; }
        IReadOnlyList<string> CustomizedGeofiles { get; }

        int Id { get; }
        string SystemName { get; }
        /// <summary>
        /// Name is the only property with a setter; every other part of the system is read-only
        /// through this interface.
        /// </summary>
        string Name { get; set; }
        Datum Datum { get; }
        GeoidModel Geoid { get; }
        ShiftGrid ShiftGrid { get; }
        Projection Projection { get; }
        HorizontalAdjustment HorizAdjustment { get; }
        VerticalAdjustment VertAdjustment { get; }
        int ProjectedCrsEPSG { get; }
        int CompoundCrsEPSG { get; }
        DateTime UpdatedUtc { get; }
        #endregion

        #region functions
        bool RecreateTransformer();
        /// <summary>
        /// The bool is the outcome, and the three out values carry the transformed coordinates.
        /// </summary>
        bool Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ, CoordinateTypes toType, out double toX, out double toY, out double toZ);
        /// <summary>
        /// The epoch overload passes fromTime and toTime by ref, so the call can both read them and
        /// change them.
        /// </summary>
        bool Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ, CoordinateTypes toType, ref double toTime, out double toX, out double toY, out double toZ);
        bool CombinedFactor(CoordinateTypes fromType, double fromX, double fromY, double fromZ, out double combinedScaleFactor);
        /// <summary>
        /// All five arguments are doubles, so swapping lat and lon or the two offsets still
        /// compiles; keep the listed order.
        /// </summary>
        bool SetLocalSite(double lat, double lon, double height, double northOffset, double eastOffset);
        double GetLocalSiteGroundScaleFactor();
        bool SetLocalSiteGroundScaleFactor(double groundScaleFactor);
        bool SetLocalSiteIsGroundScaleFactorComputed(bool computed);
        // This function will modify 'ellipsoid' element
        void ToJxlWriteEllipsoid(XElement ellipsoid, string zoneName);
        // This function will modify "projection" element
        void ToJxlWriteProjection(XElement projection, string zoneName, bool isSouthAzimuthGridOnly);
        // This function will modify 'local_site' element
        void ToJxlWriteLocalSite(XElement local_site);
        // This function will modify 'datum' element
        void ToJxlWriteDatum(XElement datum, string zoneName);
        // This function will modify 'horizontal_adjustment' element
        void ToJxlWriteHorizontalAdjustment(XElement ha, string zoneName);
        // This function will modify 'vertical_adjustment' element
        void ToJxlWriteVerticalAdjustment(XElement va, string zoneName);
        /// <summary>
        /// These take the same zone name and south-azimuth flag as the matching ToJxlWrite methods,
        /// but they return name–value dictionaries instead of editing an XElement.
        /// </summary>
        Dictionary<string, string> EllipsoidParameters(string zoneName);
        Dictionary<string, string> ProjectionParameters(string zoneName, bool isSouthAzimuthGridOnly);
        Dictionary<string, string> LocaleSiteParameters();
        Dictionary<string, string> DatumParameters(string zoneName);
        Dictionary<string, string> VerticalAdjustmentParameters(string zoneName);
        #endregion
    }
}
