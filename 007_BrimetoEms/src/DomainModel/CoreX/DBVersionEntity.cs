using System;
using Brimeto.Ems.Cross;
using SQLite.Net.Attributes;

namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>
    /// Holds version numbers of the database. LastSystemID records the highest SystemID handed out,
    /// which datum, ellipsoid and geoid rows use for their SystemID values.
    /// </summary>
    [Table("Entity_Crs_DBVersion")]
    [Code(Developers.Peter)]
    class DBVersionEntity : TimestampedEntity
    {
        /// <summary>Gets or sets the version.</summary>
        [Column("Version")]
        [DefaultDouble]
        public double Version { get; set; }

        /// <summary>Gets or sets the database version.</summary>
        [Column("DatabaseVersion")]
        [DefaultID]
        public int DatabaseVersion { get; set; }

        /// <summary>Gets or sets the last database system id.</summary>
        [Column("LastSystemID")]
        [DefaultID]
        public int LastSystemID { get; set; }
    }
}
