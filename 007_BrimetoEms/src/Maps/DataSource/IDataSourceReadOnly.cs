using System;
using System.Collections.Generic;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Maps.DataSource
{
	/// <summary>
	/// Read-only feature source for the map. Features are keyed by int id, and invalidation events
	/// say what must be fetched again.
	/// </summary>
	[Code(Developers.Peter)]
    public interface IDataSourceReadOnly
    {
        #region Properties
        /// <summary>
        /// Get data source bounding box.
        /// </summary>
        EnvelopeLL BoundingBox { get; }
        #endregion
        #region Methods
        /// <summary>
        /// Get geo feature from data source.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns></returns>
        IGeoFeature GetFeature(int id);

        /// <summary>
        /// Get geo features from data source.
        /// </summary>
        /// <param name="box">Screen bounding box.</param>
        /// <param name="filter">Pre-filter.</param>
        IEnumerable<IGeoFeature> GetFeatures(EnvelopeLL box, Func<int, bool> filter);


        /// <summary>
        /// Data invalidate.
        /// </summary>
        event ProtectedEventHandler<IEnumerable<int>> DataInvalidated;

        /// <summary>
        /// All data invalidate.
        /// </summary>
        event ProtectedEventHandler TotalInvalidated;

        /// <summary>
        /// Close data source.
        /// </summary>
        void Close();
        #endregion
    }
}
