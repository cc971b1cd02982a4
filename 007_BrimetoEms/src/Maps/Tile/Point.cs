using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// A whole-pixel position on the tile pyramid.
    /// </summary>
    [Code(Developers.Peter)]
    public struct Point
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
