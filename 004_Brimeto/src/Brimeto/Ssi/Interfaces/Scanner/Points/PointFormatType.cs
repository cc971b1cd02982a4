/*
 * Lists the point layouts; Undefined sits fourth, at value 3, not first.
 */
namespace Brimeto.Ssi.Interfaces.Scanner.Points
{
    public enum PointFormatType
    {
        CartesianCoordinates,
        CartesianCoordinatesAndLuminance,
        CartesianCoordinatesLuminanceRGB,
        Undefined,
        Xyz009,
        StandardPoint,
        TotalStation,
        TerrestrialLaserScanner,
    }
}
