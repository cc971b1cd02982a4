using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Entity representation of the Area database table.
    /// The Area entity properties are 1:1 with the corresponding columns in
    /// the Area SQLite table.
    /// </summary>
    [Table("Entity_Area")]
    [Code(Developers.Peter)]
    class AreaEntity : IReadOnlyEntity
    {
        /// <summary>Unique identifier (PK).</summary>
        [Column("Code")]
        [PrimaryKey]
        public int Code { get; set; }

        /// <summary>An array of 15 chars with a description of the area.</summary>
        [Indexed]
        [Column("Name")]
        public String Name { get; set; }
        
        /// <summary>Description of area of use.</summary>
        [Column("AreaOfUse")]
        public String AreaOfUse { get; set; }

        /// <summary>Southbound latitude limit</summary>
        [Column("SouthLat")]
        public Double AreaSouthboundLat { get; set; }

        /// <summary>Northbound latitude limit. </summary>
        [Column("NorthLat")]
        public Double AreaNorthboundLat { get; set; }

        /// <summary>Westbound longitude limit similar to Bounds.X.</summary>
        [Column("WestLon")]
        public Double AreaWestboundLon { get; set; }

        /// <summary>Eastbound longitude limit similar to Bounds.X + Bounds.Width.</summary>
        [Column("EastLon")]
        public Double AreaEastboundLon { get; set; }

        /// <summary>Reference to file that contains a detailed polygon that describes the area of use.</summary>
        [Column("PolygonFileRef")]
        public String AreaPolygonFileRef { get; set; }

        /// <summary>ISO two letter country code.</summary>
        [Column("IsoA2Code")]
        public String IsoA2Code { get; set; }

        /// <summary>ISO three letter country code.</summary>
        [Column("IsoA3Code")]
        public String IsoA3Code { get; set; }

        /// <summary>Numeric ISO code.</summary>
        [Column("IsoNCode")]
        public Int32 IsoNCode { get; set; }

        /// <summary>
        /// Value indicating whether or not ="TRUE"/ modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        [Indexed]
        public Boolean ReadOnly { get; set; }
    }
}
