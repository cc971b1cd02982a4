using System;

using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Maps the antenna type table; the key is the antenna type number.
    /// </summary>
    [Table("Entity_Antenna")]
    [Code(Developers.Peter | Developers.Jianlin,
         "2015-05-12, update to entity")]
    class AntennaEntity : IReadOnlyEntity
    {
        /// <summary>
        /// The property is named Type but is stored in the Id column, so queries must use "Id".
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        public int Type { get; set; }

        /// <summary>Name of the antenna type.</summary>
		[Column("Name")]        
        public string Name { get; set; }

        /// <summary>Optional set of measure method names.</summary>
		[Column("MeasureMethods")]        
        public string[] MeasureMethods { get; set; }

        /// <summary>Optional set of offset distances.</summary>
		[Column("Offsets")]        
        public double[] Offsets { get; set; }

		/// <summary>
        /// Value indicating whether or not 
        /// modifications through the api are allowed.
		/// </summary>
		[Column("ReadOnly")]        
        public Boolean ReadOnly { get; set; }
    }
}
