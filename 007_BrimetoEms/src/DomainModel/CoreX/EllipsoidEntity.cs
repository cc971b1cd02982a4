using System;
using Brimeto.Ems.Cross;
using SQLite.Net.Attributes;

namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>Entity representation of the Ellipsoid database table. </summary>	
    [Table("Entity_Crs_Ellipsoid")]	
    [Code(Developers.Peter)]
    class EllipsoidEntity : TimestampedEntity, IReadOnlyEntity
    {
        /// <summary>Gets or sets the name of the set.</summary>	
        [Column("Name")]
        [PrimaryKey]
        [NotNull]
        public String Name { get; set; }
        
        /// <summary>Gets or sets the database system id of the set.</summary>
        [Column("SystemID")]        
        [DefaultID]
        [Indexed]
        public Int32 SystemID { get; set; }

        /// <summary>Gets or sets the EPSG code for the ellipsoid.</summary>
        [Column("EllipsoidEPSG")]
        [DefaultID]
        public int EllipsoidEPSG { get; set; }

        /// <summary>Gets or sets the semi major axis for the ellipsoid.</summary>
        [Column("SemiMajorAxis")]
        [DefaultDouble]
        public double SemiMajorAxis { get; set; }

        /// <summary>Gets or sets the semi minor axis for the ellipsoid.</summary>
        [Column("SemiMinorAxis")]
        [DefaultDouble]
        public double SemiMinorAxis { get; set; }

        /// <summary>
        /// Value indicating whether or not ="TRUE"/ modifications through the api are allowed.
        /// </summary>
        [Column("ReadOnly")]
        [Indexed]
        [DefaultBool]
        public bool ReadOnly { get; set; }
    }
}
