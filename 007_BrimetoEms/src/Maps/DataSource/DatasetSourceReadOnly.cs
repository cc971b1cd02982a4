/*
 * Exposes one dataset held by the platform data manager as a read-only feature source, with a
 * padded bounding box and change events. The constructor resolves the manager, loads the dataset
 * metadata (rejecting an unknown id), computes the box and subscribes to the manager's three
 * invalidation events; Close removes those subscriptions. Invalidations of one feature or a list
 * of features in this dataset are republished as DataInvalidated with their ids. A dataset
 * invalidation reloads the metadata and box, or raises TotalInvalidated if the reload fails.
 */
namespace Brimeto.Ems.Maps.DataSource
{
    using Brimeto.Ems.Base;
    using Brimeto.Ems.Cross;
    using Brimeto.Ems.Cross.Handler;
    using Brimeto.Ems.Definition;
    using Brimeto.Ems.Lsi;

    using System;
    using System.Collections.Generic;

    [Code(Developers.Peter)]
    public class DatasetSourceReadOnly : IDataSourceReadOnly
    {
        #region Constants

        /// <summary>
        /// Margin taken off the first two box values and added to the last two.
        /// </summary>
        const double BoundingBoxDelta = 1e-9;

        #endregion

        #region Members
        private readonly IDataManagerWithMonitor dataManager;
        private IDataSetMetadata dataSet;
        #endregion

        #region Constructor
        public DatasetSourceReadOnly(int dataSetId)
        {
            this.dataManager = PlatBase.GetDenpendency<IDataManagerWithMonitor>();
            Requires.NotNull(this.dataManager, "dataManager");
            Requires.Argument(this.dataManager.TryGetDataSet(dataSetId, out dataSet).IsSuccess(), "dataSetId", "Invalid dataSetId");     
            Requires.NotNull(this.dataSet, "dataSet");
            this.updateBoundingBox();
            this.dataManager.FeatureInvalidated += this.dataManager_FeatureInvalidated;
            this.dataManager.FeaturesInvalidated += this.DataManager_FeaturesInvalidated;
            this.dataManager.DataSetInvalidated += this.dataManager_DataSetInvalidated;
            // Switches on invalidation events in the manager; Close does not switch them off
            // again.
            this.dataManager.EnabledInvalidated = true;
        }

        public void Close()
        {
            this.dataManager.FeatureInvalidated -= this.dataManager_FeatureInvalidated;
            this.dataManager.FeaturesInvalidated -= this.DataManager_FeaturesInvalidated;
            this.dataManager.DataSetInvalidated -= this.dataManager_DataSetInvalidated;
        }
        #endregion

        #region Event handling
        private void dataManager_DataSetInvalidated(int param)
        {
            // Events for other datasets are ignored.
            if (this.dataSet != null && param == this.dataSet.Id)
            {
                IDataSetMetadata reloaded;
                // If the dataset can no longer be loaded, the old metadata and box stay in place
                // and listeners are told to drop everything.
                if (!this.dataManager.TryGetDataSet(this.dataSet.Id, out reloaded).IsSuccess())
                {
                    this.TotalInvalidated.Publish();
                    return;
                }
                this.dataSet = reloaded;
                this.updateBoundingBox();
            }
        }

        void dataManager_FeatureInvalidated(int datasetId, int id)
        {
            if (this.dataSet != null && datasetId == this.dataSet.Id)
            {
                this.DataInvalidated.Publish(new[] { id });
            }
        }
        private void DataManager_FeaturesInvalidated(int datasetId, List<int> ids) {
            if (this.dataSet != null && datasetId == this.dataSet.Id)
            {
                this.DataInvalidated.Publish(ids.ToArray());
            }
        }

        private void updateBoundingBox()
        {
            var arr = this.dataManager.GetBoundingBox(this.dataSet.Id);
            // No box from the manager gives a default EnvelopeLL.
            if (arr == null)
            {
                this.BoundingBox = new EnvelopeLL();
                return;
            }
            // Example: [10, 20, 30, 40] becomes (10 - 1e-9, 20 - 1e-9, 30 + 1e-9, 40 + 1e-9), so
            // the first two values act as minima and the last two as maxima.
            this.BoundingBox = new EnvelopeLL(arr[0] - BoundingBoxDelta,
                            arr[1] - BoundingBoxDelta,
                            arr[2] + BoundingBoxDelta,
                            arr[3] + BoundingBoxDelta);

        }

        #endregion

        #region IDataSource Members
        public EnvelopeLL BoundingBox { get; private set; }

        public IGeoFeature GetFeature(int id)
        {
            IGeoFeature result = null;
            // The manager's success result is ignored; the caller gets whatever the out parameter
            // was set to.
            this.dataManager.TryGetFeature(id, out result);
            return result;
        }
        public IEnumerable<IGeoFeature> GetFeatures(EnvelopeLL box, Func<int, bool> filter)
        {
            // The query is limited to this dataset, and the filter is passed through unchanged.
            return this.dataManager.GetFeatures(box.Left, box.Bottom, box.Right, box.Top, this.dataSet.Id, filter);
        }

        public event ProtectedEventHandler<IEnumerable<int>> DataInvalidated;

        public event ProtectedEventHandler TotalInvalidated;
        #endregion
    }
}
