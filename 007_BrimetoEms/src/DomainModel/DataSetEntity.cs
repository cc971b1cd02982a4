using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Datasets group features; FeatureEntity.DataSetId refers to Id here.
    /// </summary>
    [Table("Entity_DataSet")]
    [Code(Developers.Peter)]
    class DataSetEntity : TimestampedEntity
    {
        /// <summary>The unique identifer of this dataset.</summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public Int32 Id { get; set; }

        /// <summary>The name of this dataset.</summary>
        [Column("Name")]
        [Unique]
        public String Name { get; set; }

        /// <summary>
        /// The type of this dataset.
        /// </summary>
        [Indexed]
        [Column("Type")]
        public Int32 Type { get; set; }

        /// <summary>
        /// Spatial reference identifier for the dataset's coordinates.
        /// </summary>
        [Column("Srid")]
        public Int32 Srid { get; set; }

        /// <summary>
        /// Refers to a StyleEntity Id.
        /// </summary>
        [Column("StyleId")]
        public Int32 StyleId { get; set; }

        /// <summary>Gets or sets the identifier to the resource which contains dataset data.</summary>
		// This is to be used for linked and refrence datasets.
        [Column("LinkedResource")]
        public String LinkedResource { get; set; }
    }
}
