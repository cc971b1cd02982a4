using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Entity representation of a style stored in the database.
    /// </summary>
    [Table("Entity_Config")]
    [Code(Developers.Peter)]
    class StyleEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>
        /// Auto-incremented key referenced by DataSetEntity.StyleId.
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public Int32 Id { get; set; }

        /// <summary>String that was read or written by application.</summary>
        [Column("Value")]
        public string Value { get; set; }

        /// <summary>
        /// Stored as text here, unlike the integer Type columns of datasets and features.
        /// </summary>
        [Column("Type")]
        public string Type { get; set; }

        /// <summary>
        /// Value indicating whether or not modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        public Boolean ReadOnly { get; set; }
    }
}
