/*
 * Internal extension of IDataManager. It adds a bounding-box feature query with an id filter,
 * per-dataset bounds, and events for invalidated features and datasets.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Definition;
using System;
using System.Collections.Generic;

namespace Brimeto.Ems.Lsi
{
    [Code(Developers.Peter)]
    interface IDataManagerWithMonitor : IDataManager
    {
        bool EnabledInvalidated { get; set; }
        /// <summary>
        /// The box is given as min and max corners inside one dataset, and the filter receives an
        /// int for each candidate.
        /// </summary>
        IEnumerable<IGeoFeature> GetFeatures(double minx, double miny, double maxx,
            double maxy, int datasetId, Func<int, bool> filter);
        double[] GetBoundingBox(int datasetId);
        event ProtectedEventHandler<int, int> FeatureInvalidated;
        event ProtectedEventHandler<int, List<int>> FeaturesInvalidated;
        event ProtectedEventHandler<int> DataSetInvalidated;
    }
}
