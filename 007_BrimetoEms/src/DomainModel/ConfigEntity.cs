using System;

using SQLite.Net.Attributes;

using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Entity representation of the Configration database table.
    /// The Config entity properties are 1:1 with the corresponding columns in
    /// the config SQLite table.
    /// </summary>
    [Table("Entity_Config")]
    [Code(Developers.Peter)]
    class ConfigEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>Name of the configuration (PK).</summary>
        [Column("Name")]
        [PrimaryKey]
        public string Name { get; set; }

        /// <summary>String that was read or written by application.</summary>
        [Column("Value")]
        public string Value { get; set; }

        /// <summary>
        /// Value indicating whether or not modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        public Boolean ReadOnly { get; set; }
    }
}
