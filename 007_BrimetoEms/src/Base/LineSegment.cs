using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base
{
    /// <summary>
    /// The straight piece between two consecutive coordinates of a sequence.
    /// </summary>
    [Code(Developers.Peter)]
    public class LineSegment
    {
        public LineSegment(Coordinate start, Coordinate end)
        {
            Start = start;
            End = end;
        }

        public Coordinate Start { get; private set; }
        public Coordinate End { get; private set; }
    }
}
