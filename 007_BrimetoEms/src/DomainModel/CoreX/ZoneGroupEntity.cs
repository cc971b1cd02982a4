/*
 * Maps a zone group to a row of Entity_Crs_ZoneGroup, identified by its name, with an indexed
 * SystemID and ReadOnly flag.
 */
using SQLite.Net.Attributes;
using System;
using Brimeto.Ems.Cross;


namespace Brimeto.Ems.DomainModel.CoreX
{
    [Code(Developers.Peter)]
    [Table("Entity_Crs_ZoneGroup")]
    class ZoneGroupEntity
        : IReadOnlyEntity
    {
        /// <summary>
        /// Primary key, so each group name can appear only once in the table.
        /// </summary>
        [Column("Name")]
        [PrimaryKey]
        [NotNull]
        public String Name
        {
            get;
            set;
        }

        [Column("SystemID")]
        [Indexed]
        [DefaultID]
        public Int32 SystemID
        {
            get;
            set;
        }

        [Column("ReadOnly")]
        [DefaultBool]
        [Indexed]
        public Boolean ReadOnly
        {
            get;
            set;
        }
    }
}
