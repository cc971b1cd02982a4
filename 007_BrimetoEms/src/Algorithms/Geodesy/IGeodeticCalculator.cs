using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Algorithms.Geodesy
{
    /// <summary>
    /// Lengths, areas and lines on the earth for geographic coordinates; headings in degrees,
    /// distances in metres.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IGeodeticCalculator
    {
        Meter CalculateLength(Geometries.Arc arc);
        Meter CalculateLength(EnvelopeLL boundingBox);
        Meter CalculateLength(CoordinateSequence coordinates);
        SquareMeter CalculateArea(Geometries.Arc arc);
        SquareMeter CalculateArea(CoordinateSequence coordinates);
        SquareMeter CalculateArea(EnvelopeLL boundingBox);
        GeodeticLine CalculateOrthodromicLine(IPosition point, double heading, double distance);
    }
}
