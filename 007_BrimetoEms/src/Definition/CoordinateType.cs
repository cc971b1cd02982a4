namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Explicit values 0 to 2 must be kept when stored.
    /// </summary>
    public enum CoordinateType : byte
    {
        LLH = 0,      ///< Latitude, longitude, ellipsoidal height
        NEE = 1,      ///< North, east, elevation/height
        XYZ = 2,      ///< ECEF XYZ
        Local = 3,
        LocalGridStandard = 4,
        Unknown = 5,
        // Other names the callers use for the same kinds.
        Geographic = LLH,
        Geo = LLH,
        LatLong = LLH,
        Latlong = LLH,
        LatLon = LLH,
        LLA = LLH,
        Grid = NEE,
        NEZ = NEE,
        NorthEasting = NEE,
        EastNorth = NEE,
        GridENUpZ = NEE,
        Cartesian = XYZ,
        ECEF = XYZ,
        Ecef = XYZ,
        LatLongECEF = XYZ,
        NE = NEE,
        WGS84 = LLH
    }
}
