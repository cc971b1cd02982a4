namespace Brimeto.Ems.Definition
{
    /// <summary>
    /// Explicit values 0 to 2 must be kept when stored.
    /// </summary>
    public enum CoordinateType : byte
    {
        LLH = 0,      ///< Latitude, longitude, ellipsoidal height
        NEE = 1,      ///< North, east, elevation/height
        XYZ = 2       ///< ECEF XYZ
    }
}
