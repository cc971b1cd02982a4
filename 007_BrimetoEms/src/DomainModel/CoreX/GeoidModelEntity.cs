using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
	using SQLite.Net.Attributes;
    /// <summary>Entity representation of the Geoid Model table. </summary>	
    [Table("Entity_Crs_GeoidModel")]	
    [Code(Developers.Peter)]
    class GeoidModelEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>Gets or sets the name of the set.</summary>	
        [Column("Name")]
        [PrimaryKey]
        [NotNull]
        public String Name { get; set; }
        
        /// <summary>Gets or sets the database system id of the set.</summary>
        [Indexed]
        [Column("SystemID")]        
        [DefaultID]
        public Int32 SystemID { get; set; }

        /// <summary>Gets or sets the vertical coordinate system EPSG code.</summary>
        [Column("VertCSEPSG")]
        [DefaultID]
        public int VertCSEPSG { get; set; }

        /// <summary>Gets or sets the vertical datum EPSG code.</summary>
        [Column("VertDatumEPSG")]
        [DefaultID]
        public int VertDatumEPSG { get; set; }

        /// <summary>Gets or sets the grid file name.</summary>
        [Column("GridFileName")]
        [NotNull]
        public string GridFileName { get; set; }

        /// <summary>
        /// Value indicating whether or not ="TRUE"/ modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        [Indexed]        
        [DefaultBool]
        public bool ReadOnly { get; set; }
    }
}
