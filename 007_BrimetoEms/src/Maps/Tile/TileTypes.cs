using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// Row numbering of a tile scheme: TMS counts rows from the south, OSM (and Google) from the
    /// north; Wgs84 is the geographic scheme of MBTiles files that name it.
    /// </summary>
    [Code(Developers.Peter)]
    public enum TileSystem
    {
        TMS,
        OSM,
        Google,
        Wgs84
    }

    /// <summary>
    /// Image format of the tiles (MBTiles "format").
    /// </summary>
    [Code(Developers.Peter)]
    public enum TileFormat
    {
        Png,
        Jpg
    }

    /// <summary>
    /// Role of a tile set (MBTiles "type").
    /// </summary>
    [Code(Developers.Peter)]
    public enum TileType
    {
        BaseLayer,
        Overlay
    }

    /// <summary>
    /// Builds the address of one tile.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IRequest
    {
        System.Uri GetUri(TileIndex index);
    }

    /// <summary>
    /// Keeps tiles by index.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ITileCache<T>
    {
        void Add(TileIndex index, T image);
        void Remove(TileIndex index);
        T Find(TileIndex index);
    }

    /// <summary>
    /// A source of tile images, opened with a parameter such as a file path.
    /// </summary>
    [Code(Developers.Peter)]
    public interface ITileProvider : System.IDisposable
    {
        Base.EnvelopeLL BoundingBox { get; }
        int MinLevel { get; }
        int MaxLevel { get; }
        bool IsOpened { get; }
        bool Open(string param);
        byte[] GetTile(TileIndex index);
    }
}
