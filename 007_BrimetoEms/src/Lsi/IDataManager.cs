using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using System.Collections.Generic;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// Storage for features and datasets. Write methods report their result as a ReturnCode rather
    /// than throwing.
    /// </summary>
    [Code(Developers.Peter)]
    public interface IDataManager : IManager
    {
        ReturnCode AddFeature(IGeoFeature feature);
        ReturnCode AddFeature(IEnumerable<IGeoFeature> features);
        ReturnCode UpdateFeature(IGeoFeature feature);
        ReturnCode UpdateFeature(IEnumerable<IGeoFeature> features);
        ReturnCode TryGetFeature(int id, out IGeoFeature feature);
        /// <summary>
        /// Takes the dataset id as well as the feature id, so the removal can be tied to the right
        /// dataset.
        /// </summary>
        ReturnCode RemoveFeature(int id, int dataSetId);
        /// <summary>
        /// Creates a feature object for datasetId and flags. It is stored only after a call to
        /// AddFeature.
        /// </summary>
        IGeoFeature CreateFeature(int datasetId, FeatureFlag flags);

        /// <summary>
        /// Return all features that are in any of the specified DataSets and are of any of the
        /// specified GeometryTypes and whose Flags match the relation specified by <paramref name="flagRelation"/>.
        /// If any of the ids in <paramref name="datasetIds"/> refer to DataSets that are of type
        /// Folder, <paramref name="descend"/> indicates whether to return features that
        /// are part of said Folder.
        /// </summary>
        IEnumerable<IGeoFeature> GetFeatures(
            IEnumerable<int> datasetIds = null, 
            IEnumerable<GeometryType> types = null,
            FeatureFlag flags = FeatureFlag.All,
            FlagRelation flagRelation = FlagRelation.Contains,
            string propPattern = null,
            bool descend = false,
            int take = -1, int skip = -1);

        /// <summary>
        /// Count the number of matching features that are in any of the specified DataSets
        /// and are of any of the specified GeometryTypes and whose Flags match the
        /// relation specified by <paramref name="flagRelation"/>.
        /// If any of the ids in <paramref name="datasetIds"/> refer to DataSets that are of type
        /// Folder, <paramref name="descend"/> indicates whether to return features that
        /// are part of said Folder.
        /// </summary>
        int CountFeatures(
            IEnumerable<int> datasetIds = null,
            IEnumerable<GeometryType> types = null,
            FeatureFlag flags = FeatureFlag.All,
            FlagRelation flagRelation = FlagRelation.Contains,
            string propPattern = null,
            bool descend = false,
            int take = -1, int skip = -1);

        ReturnCode AddDataSet(IDataSetMetadata dataset);
        ReturnCode UpdateDataSet(IDataSetMetadata dataset);
        ReturnCode TryGetDataSet(int id, out IDataSetMetadata dataset);
        /// <summary>
        /// RemoveDataSetWithFeatures and RemoveFeaturesOfDataSet also act on the dataset's
        /// features.
        /// </summary>
        ReturnCode RemoveDataSet(int id);
        ReturnCode RemoveDataSetWithFeatures(int id);
        ReturnCode RemoveFeaturesOfDataSet(int id);
        /// <summary>
        /// Creates the metadata object only. AddDataSet stores it.
        /// </summary>
        IDataSetMetadata CreateDataSet(string name, int srid = Defaults.Id, DataSetType type = DataSetType.Vector);

        /// <summary>
        /// Return all datasets that are of any of the specified DataSetTypes and
        /// whose name matches the <paramref name="namePattern"/> as close as
        /// possible.
        /// </summary>
        IEnumerable<IDataSetMetadata> GetDataSets(
            IEnumerable<int> datasetIds = null,
            DataSetType type = DataSetType.All,
            string namePattern = null);        
    }
}
