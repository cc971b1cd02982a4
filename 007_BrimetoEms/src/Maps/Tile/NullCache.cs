/*
 * Fulfils the tile cache contract without storing anything: Add discards its input, Find always
 * returns null, and Remove throws NotSupportedException.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    [Code(Developers.Peter)]
    internal class NullCache : ITileCache<byte[]>
    {
        public void Add(TileIndex index, byte[] image)
        {
        }

        public void Remove(TileIndex index)
        {
            throw new System.NotSupportedException();
        }

        public byte[] Find(TileIndex index)
        {
            return null;
        }
    }
}
