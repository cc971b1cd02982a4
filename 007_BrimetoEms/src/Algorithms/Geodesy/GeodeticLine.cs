using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Algorithms.Geodesy
{
    /// <summary>
    /// A line on the earth from Coordinate1 to Coordinate2.
    /// </summary>
    [Code(Developers.Peter)]
    public class GeodeticLine
    {
        public GeodeticLine(Coordinate coordinate1, Coordinate coordinate2)
        {
            Coordinate1 = coordinate1;
            Coordinate2 = coordinate2;
        }

        public Coordinate Coordinate1 { get; private set; }
        public Coordinate Coordinate2 { get; private set; }
    }
}
