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
    // The survey core's entities (DBVersionEntity, CoreX) carry DefaultAttribute subclasses, which
    // give the columns that a newer entity adds to an existing table their values.
    public class SqliteNetTests : IDisposable
    {
        public enum Kind { None, Base, Rover }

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
    }
}
