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
        // Other names the callers use for the same kinds. App.Services reads Unknown as
        // latitude/longitude and LocalGridStandard (and the DXF importer's Local) as north/east.
        Unknown = LLH,
        Local = NEE,
        LocalGridStandard = NEE,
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
        WGS84 = LLH,
        Geodetic = LLH,
        Global = LLH,
        GLOBAL = LLH,
        LatLongEllipsoid = LLH,
        Plane = NEE,
        GRID = NEE,
        LOCAL = NEE,
        NorthEast = NEE,
        NorthEastElevation = NEE,
        // The names of the map (its plane points keep X and Y) and the rounds screen.
        LocalGridCoordinateSystem = NEE,
        LocalPlanerCoordinateSystem = XYZ,
        FirstCoordinateType = LLH,
        Measured = NEE
    }
}
