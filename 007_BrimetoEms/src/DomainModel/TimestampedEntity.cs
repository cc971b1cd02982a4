using System;
using SQLite.Net.Attributes;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel
{
    /// <summary>
    /// Timestamped database entity base class.
    /// Do not use this class outside of the repository assembly.
    /// </summary>
    [Serializable]
    [Code(Developers.Peter)]
    public abstract class TimestampedEntity
    {
        /// <summary>Gets or sets the audit create time.</summary>
        [Column("CreateTime")]
        public DateTime CreatedUtc { get; set; }

        /// <summary>Gets or sets the audit update time..</summary>
        [Column("UpdateTime")]
        public DateTime UpdatedUtc { get; set; }
    }
}
