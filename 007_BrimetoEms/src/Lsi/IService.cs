using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// Minimal service contract: start time, id and a tag owned by the caller.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IService 
    {
		#region Properties

        /// <summary>
        /// Gets the start time.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        DateTime StartTime { get; }

	    //  Gets the uid.
	    string Uid { get; }

	    /// <summary>
	    /// Caller-owned slot, as in IManager.
	    /// </summary>
	    object Tag { get; set; }
	    #endregion
    }
}
