/*
 * Maps one row of the Entity_Feature SQLite table, with create and update times inherited from
 * TimestampedEntity; each feature belongs to a dataset through the indexed DataSetId.
 */
using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    [Table("Entity_Feature")]
    [Code(Developers.Peter)]
    class FeatureEntity : TimestampedEntity
    {
        /// <summary>
        /// SQLite assigns Id on insert because of AutoIncrement.
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public Int32 Id { get; set; }
        
        /// <summary>
        /// MinX, MaxX, MinY and MaxY are stored beside Geometry and are not indexed.
        /// </summary>
        [Column("MinX")]
        public Double MinX { get; set; }

        [Column("MaxX")]
        public Double MaxX { get; set; }

        [Column("MinY")]
        public Double MinY { get; set; }

        [Column("MaxY")]
        public Double MaxY { get; set; }

        [Column("DataSetId")]
        [Indexed]
        public Int32 DataSetId { get; set; }

        [Column("Geometry")]
        public String Geometry { get; set; }

        [Column("Type")]
        [Indexed]
        public Int32 Type { get; set; }

        [Column("Properties")]
        public String Properties { get; set; }

        [Column("Flags")]
        [Indexed]
        public Int32 Flags { get; set; }
    }
}
