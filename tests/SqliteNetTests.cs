using System;
using System.IO;
using System.Linq;
using System.Text;
using SQLite.Net;
using SQLite.Net.Attributes;
using SQLite.Net.Interop;
using SQLite.Net.Platform.XamarinAndroid;
using Xunit;

namespace Tests
{
    public class SqliteNetTests : IDisposable
    {
        public enum Kind { None, Base, Rover }

        [Table("Entity_Probe")]
        public class Probe
        {
            [PrimaryKey, AutoIncrement, Column("Probe_ID")]
            public int Id { get; set; }

            [Column("Probe_Name"), Indexed]
            public string Name { get; set; }

            [Column("Probe_Offsets")]
            public double[] Offsets { get; set; }

            [Column("CreateTime")]
            public DateTime Created { get; set; }

            public Kind Kind { get; set; }
        }

        public class DefaultKindAttribute : DefaultAttribute
        {
            public DefaultKindAttribute() : base(false, Kind.Base) { }
        }

        public class DefaultDoubleAttribute : DefaultAttribute
        {
            public DefaultDoubleAttribute() : base(false, double.NaN) { }
        }

        public class DefaultStringAttribute : DefaultAttribute
        {
            public DefaultStringAttribute() : base(false, "") { }
        }

        [Table("Entity_Site")]
        public class SiteV1
        {
            [PrimaryKey, Column("Name")]
            public string Name { get; set; }
        }

        [Table("Entity_Site")]
        public class SiteV2
        {
            [PrimaryKey, Column("Name")]
            public string Name { get; set; }

            [Column("Kind"), NotNull, DefaultKind]
            public Kind Kind { get; set; }

            [Column("Scale"), DefaultDouble]
            public double Scale { get; set; }

            [Column("Note"), NotNull, DefaultString]
            public string Note { get; set; }
        }

        [Table("tiles")]
        public class Tile
        {
            [Column("zoom_level"), Indexed(Name = "tile_index", Order = 1, Unique = true)]
            public int Zoom { get; set; }

            [Column("tile_column"), Indexed(Name = "tile_index", Order = 2, Unique = true)]
            public int Column { get; set; }

            [Column("tile_row"), Indexed(Name = "tile_index", Order = 3, Unique = true)]
            public int Row { get; set; }

            [Column("tile_data")]
            public byte[] Data { get; set; }
        }

        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly SQLiteConnection db;

        public SqliteNetTests()
        {
            var blobs = new BlobSerializerDelegate(
                obj => Encoding.UTF8.GetBytes(System.Text.Json.JsonSerializer.Serialize(obj)),
                (data, type) => System.Text.Json.JsonSerializer.Deserialize(Encoding.UTF8.GetString(data), type),
                t => true);
            db = new SQLiteConnection(new SQLitePlatformAndroidN(), path,
                SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true, blobs);
        }

        public void Dispose()
        {
            db.Dispose();
            File.Delete(path);
        }

        [Fact]
        public void RowsAreStoredUnderTheAttributeNames()
        {
            Assert.Equal(1, db.CreateTable<Probe>());
            var probe = new Probe { Name = "P1", Offsets = new[] { 0.5, 1.25 }, Created = new DateTime(2020, 5, 6, 7, 8, 9), Kind = Kind.Rover };
            Assert.Equal(1, db.Insert(probe, typeof(Probe)));
            Assert.Equal(1, probe.Id);

            Assert.Equal("Probe_ID,Probe_Name,Probe_Offsets,CreateTime,Kind",
                db.ExecuteScalar<string>("select group_concat(name) from pragma_table_info('Entity_Probe')"));
            Assert.Equal("P1", db.ExecuteScalar<string>("select Probe_Name from ENTITY_PROBE where Probe_ID = ?", 1));
            Assert.Equal(1, db.ExecuteScalar<int>("select count(*) from sqlite_master where type = 'index' and name = 'Entity_Probe_Probe_Name'"));

            var read = db.Find<Probe>(1);
            Assert.Equal(new[] { 0.5, 1.25 }, read.Offsets);
            Assert.Equal(probe.Created, read.Created);
            Assert.Equal(Kind.Rover, read.Kind);

            read.Name = "P2";
            Assert.Equal(1, db.Update(read));
            Assert.Equal("P2", db.Query<Probe>("select * from Entity_Probe where Probe_Name = ?", "P2").Single().Name);
            Assert.Equal(1, db.Delete<Probe>(1));
            Assert.Null(db.Find<Probe>(1));
        }

        [Fact]
        public void DefaultAttributesFillColumnsARowLeavesOut()
        {
            db.CreateTable<SiteV1>();
            db.Insert(new SiteV1 { Name = "old" }, typeof(SiteV1));
            // The added NotNull columns can only be added with their defaults.
            Assert.Equal(2, db.CreateTable<SiteV2>());
            db.ExecuteScalar<int>("insert into Entity_Site (Name) values (?)", "raw");

            foreach (var site in db.Table<SiteV2>())
            {
                Assert.Equal(Kind.Base, site.Kind);
                Assert.True(double.IsNaN(site.Scale));
                Assert.Equal("", site.Note);
            }
            Assert.Equal(2, db.Table<SiteV2>().Count());
        }

        [Fact]
        public void TilesAreReplacedFoundAndRemovedByTheirIndex()
        {
            db.CreateTable<Tile>();
            db.InsertOrReplaceAll(new[]
            {
                new Tile { Zoom = 3, Column = 1, Row = 2, Data = new byte[] { 1 } },
                new Tile { Zoom = 3, Column = 2, Row = 1, Data = new byte[] { 2 } },
                new Tile { Zoom = 3, Column = 1, Row = 2, Data = new byte[] { 3 } },
            }, typeof(Tile));
            Assert.Equal(2, db.Table<Tile>().Count());

            int x = 1, y = 2;
            var tile = db.Find<Tile>(t => t.Column == x && t.Row == y && t.Zoom == 3);
            Assert.Equal(new byte[] { 3 }, tile.Data);
            Assert.Null(db.Find<Tile>(t => t.Column == y && t.Row == y && t.Zoom == 3));

            Assert.Equal(1, db.Delete(tile));
            Assert.Equal(new byte[] { 2 }, db.Table<Tile>().Single().Data);
        }
    }
}
