/*
 * Reads and writes an MBTiles tile file through SQLite. The metadata table maps to
 * MbMetadataEntity rows and the tiles table to MbTileEntity rows. Open attaches read-only to an
 * existing file and copies its metadata into the provider's properties, while Create makes a new
 * read-write file with both tables; every tile call then requires IsOpened. Each TileIndex is
 * converted with To(System) before it is matched on zoom, column and row. FlushMetaData writes the
 * properties back as metadata rows, and Dispose closes the connection so Open or Create can run
 * again.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Globalization;

using System.Runtime.CompilerServices;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Projections;

using SQLite.Net;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;


namespace Brimeto.Ems.Maps.Tiles
{
    /// <summary>
    /// One name/value row of the metadata table. Name is the primary key, so InsertOrReplaceAll in
    /// FlushMetaData overwrites an entry with the same name instead of adding a second one.
    /// </summary>
    [Code(Developers.LiuZheng)]
    [TableAttribute("metadata")]
    class MbMetadataEntity
    {
        [PrimaryKey]
        [ColumnAttribute("name")]
        public string Name { get; set; }

        [ColumnAttribute("value")]
        public string Value { get; set; }

        public MbMetadataEntity()
        {
        }

        public MbMetadataEntity(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// One tile row. Zoom, column and row share the unique index tile_index, so at most one row
    /// exists per position, and InsertOrReplace with the same three values replaces the stored
    /// bytes.
    /// </summary>
    [Code(Developers.LiuZheng)]
    [TableAttribute("tiles")]
    class MbTileEntity
    {
        [ColumnAttribute("zoom_level"), Indexed(Name = "tile_index", Order = 1, Unique = true)]
        public int Zoom { get; set; }

        [ColumnAttribute("tile_column"), Indexed(Name = "tile_index", Order = 2, Unique = true)]
        public int Column { get; set; }

        [ColumnAttribute("tile_row"), Indexed(Name = "tile_index", Order = 3, Unique = true)]
        public int Row { get; set; }

        [ColumnAttribute("tile_data")]
        public byte[] Data { get; set; }
    }

    #region wrapper of MBtiles-android library
    /// <summary>
    /// Serves both as a tile provider and as a byte[] tile cache. Add and Find forward to SetTile
    /// and GetTile, so both roles use the same tiles table.
    /// </summary>
    [Code(Developers.LiuZheng)]
    [Export("MBTilesProvider", typeof(ITileProvider))]
    class MBTilesProvider : IEnumerable<MbTileEntity>, ITileProvider, IDisposable, ITileCache<byte[]>
    {
        /// <summary>
        /// Keys of the metadata table. Open matches row names against these with a case-sensitive
        /// switch, and GetMetadatas writes the same keys back.
        /// </summary>
        private static class MetaElements
        {
            public const string Name = "name";
            public const string Type = "type";
            public const string Version = "version";
            public const string Description = "description";

            public const string Format = "format";
            public const string Bounds = "bounds";
            public const string Center = "center";
            public const string MaxZoom = "maxzoom";
            public const string MinZoom = "minzoom";
            public const string Attribution = "attribution";
            public const string System = "system";
        }

        /// <summary>
        /// Connection used by every member. Open or Create sets it and Dispose closes it; volatile
        /// so an assignment on one thread is seen by others.
        /// </summary>
        private volatile SQLiteConnection Db;

        public EnvelopeLL BoundingBox { get; set; } // minX, minY, maxX, maxY     
        public Coordinate Center { get; set; }
        public TileFormat Format { get; set; }
        public TileType Type { get; set; }
        public TileSystem System { get; set; }
        /// <summary>
        /// Both levels start at -1 as a marker for unknown; Open fills them from metadata or from
        /// the tile rows.
        /// </summary>
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Attribution { get; set; }
        public string Path { get; private set; }
        public bool IsOpened { get; private set; }
        public bool HasBackColor => Format == TileFormat.Png;
        public string BackColor => "Black";
        /// <summary>
        /// Counts the tile rows on each read, and returns 0 without touching the connection when
        /// nothing is open.
        /// </summary>
        public int Count
        {
            get
            {
                if (IsOpened)
                {
                    return Db.Table<MbTileEntity>().Count();
                }
                return 0;
            }
        }

        public int TileSize => 256;

        public MBTilesProvider()
        {
            MinLevel = -1;
            MaxLevel = -1;
            System = TileSystem.Wgs84;
            IsOpened = false;
        }

        #region get

        /// <summary>
        /// Any failure, such as an empty path, unparseable metadata or an unreadable file, is
        /// logged and returns false instead of throwing. A second call while open logs a warning
        /// and returns true without opening the new path, so call Dispose first to switch files.
        /// </summary>
        public bool Open(string path)
        {
            if (IsOpened)
            {
                this.Logger().Warn("Open again");
                return true;
            }

            try
            {
                Requires.NotNullOrEmpty(path, nameof(path));

                Path = path;
                // Read-only with full mutex and a private cache, so SetTile, SetTiles and Remove
                // need a file made through Create.
                Db = new SQLiteConnection(new SQLitePlatformAndroidN(), Path, (SQLiteOpenFlags.ReadOnly | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.PrivateCache));

                // Each row sets at most one property. Unknown names are ignored, and a later row
                // with the same known name overwrites the earlier value.
                foreach (MbMetadataEntity m in Db.Table<MbMetadataEntity>())
                {
                    switch (m.Name)
                    {
                        case MetaElements.Name:
                            Name = m.Value;
                            break;
                        case MetaElements.Type:
                            // Type and format parse case-insensitively, matching the lower-case
                            // text GetMetadatas writes; an unknown value throws and Open returns
                            // false.
                            Type = (TileType)Enum.Parse(typeof(TileType), m.Value, true);
                            break;
                        case MetaElements.Version:
                            Version = m.Value;
                            break;
                        case MetaElements.Description:
                            Description = m.Value;
                            break;
                        case MetaElements.Format:
                            Format = (TileFormat)Enum.Parse(typeof(TileFormat), m.Value, true);
                            break;
                        case MetaElements.Bounds:
                            // Four invariant-culture numbers passed in the order GetMetadatas
                            // writes Left, Bottom, Right, Top. For example, -180,-85,180,85 gives
                            // left -180 and top 85.
                            var b = m.Value.Split(',');
                            BoundingBox = new EnvelopeLL(
                                double.Parse(b[0], CultureInfo.InvariantCulture),
                                double.Parse(b[1], CultureInfo.InvariantCulture),
                                double.Parse(b[2], CultureInfo.InvariantCulture),
                                double.Parse(b[3], CultureInfo.InvariantCulture));
                            break;
                        case MetaElements.Attribution:
                            Attribution = m.Value;
                            break;
                        case MetaElements.Center:
                            // A blank center is skipped so the bounds center is used below.
                            if (string.IsNullOrWhiteSpace(m.Value))
                                break;
                            // Stored text is longitude first, so the parts are swapped for
                            // Coordinate, which takes latitude first: 116.4,39.9 becomes latitude
                            // 39.9, longitude 116.4.
                            var c = m.Value.Split(',');
                            Center = new Coordinate(double.Parse(c[1], CultureInfo.InvariantCulture),
                                double.Parse(c[0], CultureInfo.InvariantCulture));
                            break;
                        case MetaElements.MinZoom:
                            MinLevel = Convert.ToInt32(m.Value, CultureInfo.InvariantCulture);
                            break;
                        case MetaElements.MaxZoom:
                            MaxLevel = Convert.ToInt32(m.Value, CultureInfo.InvariantCulture);
                            break;
                        case MetaElements.System:
                            // Parses case-sensitively, matching the unchanged enum name
                            // GetMetadatas writes.
                            System = (TileSystem)Enum.Parse(typeof(TileSystem), m.Value);
                            break;
                    }
                }

                // Falls back to the middle of the bounds, so a bounds row is needed whenever the
                // center row is missing or blank.
                if (Center == null)
                {
                    Center = BoundingBox.Center;
                }

                // query min-max from db
                if (MinLevel == -1)
                {
                    // Runs only when the metadata gave no minzoom; the level then comes from the
                    // tile rows. maxzoom is handled the same way below.
                    MinLevel = Db.ExecuteScalar<int>("select min(zoom_level) from tiles");
                }

                if (MaxLevel == -1)
                {
                    MaxLevel = Db.ExecuteScalar<int>("select max(zoom_level) from tiles");
                }

                // Set only after every step succeeded, so the tile methods stay unusable after a
                // failed Open.
                IsOpened = true;
                return true;
            }
            catch (Exception e)
            {
                this.Logger().ErrorException("Failed to open mbtiles " + Path, e);
                return false;
            }
        }

        /// <summary>
        /// Builds all eleven metadata rows from the current properties, in the text forms Open
        /// parses. BoundingBox and Center must be set, since both are read here.
        /// </summary>
        private IEnumerable<MbMetadataEntity> GetMetadatas()
        {
            return new[]
            {
                new MbMetadataEntity(MetaElements.Name, Name),
                new MbMetadataEntity(MetaElements.Type, Type.ToString().ToLower()),
                new MbMetadataEntity(MetaElements.Description, Description),
                new MbMetadataEntity(MetaElements.Version, Version),
                new MbMetadataEntity(MetaElements.Format, Format.ToString().ToLower()),
                new MbMetadataEntity(MetaElements.Bounds, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Right, BoundingBox.Top)),
                new MbMetadataEntity(MetaElements.Attribution, Attribution),
                new MbMetadataEntity(MetaElements.Center, string.Format(CultureInfo.InvariantCulture, "{0},{1}", Center.Longitude, Center.Latitude)),
                new MbMetadataEntity(MetaElements.MinZoom, MinLevel.ToString(CultureInfo.InvariantCulture)),
                new MbMetadataEntity(MetaElements.MaxZoom, MaxLevel.ToString(CultureInfo.InvariantCulture)),
                new MbMetadataEntity(MetaElements.System, System.ToString())
            };
        }

        #endregion

        #region update
        /// <summary>
        /// The state and path checks run outside the try, so their failures reach the caller, while
        /// connection or table failures are logged and return false. No metadata rows exist until
        /// FlushMetaData runs.
        /// </summary>
        public bool Create(string path)
        {
            Requires.ValidState(!IsOpened, "The file is already opened, could not create new one");
            Requires.NotNullOrEmpty(path, nameof(path));

            Path = path;
            try
            {
                Db = new SQLiteConnection(new SQLitePlatformAndroidN(), Path, (SQLiteOpenFlags.Create | SQLiteOpenFlags.ReadWrite));
                Db.CreateTable<MbMetadataEntity>();
                Db.CreateTable<MbTileEntity>();

                IsOpened = true;
                return true;
            }
            catch (Exception e)
            {
                this.Logger().ErrorException("Failed to open mbtiles " + Path, e);
                return false;
            }
        }

        /// <summary>
        /// Inserts or replaces every metadata row by name, so repeated calls keep one row per key.
        /// Call it after setting the properties of a file from Create.
        /// </summary>
        public void FlushMetaData()
        {
            Requires.ValidState(IsOpened, "The file should be open firstly.");

            Db.InsertOrReplaceAll(GetMetadatas(), typeof(MbMetadataEntity));
        }
        #endregion

        #region Tile Get-Set

        /// <summary>
        /// Both coordinate forms become a TileIndex through WebMercator and then go through
        /// GetTile, so the same To(System) conversion applies.
        /// </summary>
        public byte[] GetTileLatLng(double latitude, double longitude, int zoom)
        {
            TileIndex index = WebMercator.LatLonToTile(new Coordinate(latitude, longitude), zoom);
            return GetTile(index);
        }

        public byte[] GetTileMeters(double x, double y, int zoom)
        {
            var index = WebMercator.MetersToTile(new PointD(x, y), zoom);
            return GetTile(index);
        }

        public byte[] GetTile(TileIndex index)
        {
            Requires.ValidState(IsOpened, "The file should be open firstly.");

            var idx = index.To(System);
            // Matches all three columns of the unique index, and returns null rather than throwing
            // when no tile is stored there.
            var tileEntity = Db.Find<MbTileEntity>(t => t.Column == idx.X && t.Row == idx.Y && t.Zoom == idx.Level);
            if (tileEntity != null)
            {
                return tileEntity.Data;
            }
            return null;
        }

        public void SetTile(TileIndex index, byte[] data)
        {
            Requires.ValidState(IsOpened, "The file should be open firstly.");
            Requires.NotNull(data, nameof(data));

            var idx = index.To(System);
            // Replaces any stored tile at the same zoom, column and row because of the unique
            // index.
            Db.InsertOrReplace(new MbTileEntity { Column = idx.X, Row = idx.Y, Zoom = idx.Level, Data = data });
        }

        /// <summary>
        /// Pairs indexes[i] with datas[i], so the lists must be the same length. All entries are
        /// converted first and then written in one InsertOrReplaceAll call.
        /// </summary>
        public void SetTiles(List<TileIndex> indexes, List<byte[]> datas)
        {
            Requires.ValidState(IsOpened, "The file should be open firstly.");
            Requires.NotNull(indexes, nameof(indexes));
            Requires.NotNull(datas, nameof(datas));
            Requires.Argument(indexes.Count == datas.Count, "indexes/datas", "indexes and datas should have the same length");

            List<MbTileEntity> entities = new List<MbTileEntity>();
            for (int i = 0; i < indexes.Count; i++)
            {
                var idx = indexes[i].To(System);
                entities.Add(new MbTileEntity { Column = idx.X, Row = idx.Y, Zoom = idx.Level, Data = datas[i] });
            }

            Db.InsertOrReplaceAll(entities);
        }
        #endregion

        #region disposable

        /// <summary>
        /// Closes the connection if one exists and clears IsOpened, after which Open or Create can
        /// attach another file.
        /// </summary>
        public void Dispose()
        {
            Db?.Dispose();
            IsOpened = false;
        }
        #endregion disposable

        #region implement IEnumerable<MbTileEntity>

        /// <summary>
        /// Returns null rather than an empty enumerator when nothing is open, so check IsOpened
        /// before iterating.
        /// </summary>
        public IEnumerator<MbTileEntity> GetEnumerator()
        {
            if (IsOpened)
            {
                return Db.Table<MbTileEntity>().GetEnumerator();
            }
            return null;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region ICache

        /// <summary>
        /// 3857 is the EPSG code for Web Mercator; it is reported independently of the System read
        /// from the file.
        /// </summary>
        public int Srid => 3857;

        public void Add(TileIndex index, byte[] tile)
        {
            SetTile(index, tile);
        }

        /// <summary>
        /// Looks the tile up first and deletes only when a row exists. The arguments bind as zoom,
        /// column, row to match the placeholder order.
        /// </summary>
        public void Remove(TileIndex index)
        {
            Requires.ValidState(IsOpened, "The file should be open firstly.");

            var idx = index.To(System);
            var tileEntity = Db.Find<MbTileEntity>(t => t.Column == idx.X && t.Row == idx.Y && t.Zoom == idx.Level);
            if (tileEntity != null)
            {
                Db.Execute("delete from tiles where zoom_level = ? and tile_column = ? and tile_row = ?", idx.Level, idx.X, idx.Y);
            }
        }

        /// <summary>
        /// Same as GetTile, including the null result for a missing tile.
        /// </summary>
        public byte[] Find(TileIndex index)
        {
            return GetTile(index);
        }
        #endregion ICache
    }

    #endregion
}
