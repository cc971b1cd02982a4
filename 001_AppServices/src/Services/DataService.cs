/*
 * Exposes create, read, update, delete and count operations over data sets and geographic
 * features, turning point, line, arc, transition, polygon and circle pocos into features and
 * handing them to the injected data manager. Saving follows one path: an optional name check, then
 * a private builder that transforms coordinates in place with the given or default CRS. The
 * builder assembles the geometry, through the static ServiceMethod.GeoFactory under a fixed string
 * label for points, lines and polygons, and creates the feature with dataManager.CreateFeature.
 * Finally AddFeature stores it and the new Id is copied back onto the poco. The data set methods,
 * the feature getter and setters and the save methods catch exceptions, log them and return null,
 * false or ServerError instead of throwing. The Async variants run the synchronous methods through
 * Task.Factory.StartNew, and because transforms write back into the caller's pocos, saved pocos
 * come back with derived coordinate fields filled in.
 */
using System.Threading.Tasks;
using App.Services.Interface;
using App.Services.Poco;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cogo;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using App.Services.Utils;

namespace App.Services.Services
{
    [Export(typeof (IDataService))]
    [Shared]
    public partial class DataService : ServiceBase, IDataService
    {
        #region Fields

        /// <summary>
        /// Injected store behind every data set and feature call here; its add, remove, update and
        /// try-get calls return ReturnCode values that the methods test with IsSuccess.
        /// </summary>
        private IDataManager dataManager;
        private ICrsManager crsManager;

        #endregion

        #region Constructor

        /// <summary>
        /// System.Composition injects both managers through this constructor; with [Shared] the
        /// container reuses one DataService instance, so these fields serve every caller, including
        /// the tasks started by the Async methods.
        /// </summary>
        [ImportingConstructor]
        public DataService(IDataManager dataManager, ICrsManager crsManager)
        {
            this.dataManager = dataManager;
            this.crsManager = crsManager;
        }

        #endregion

        #region Data Set

        /// <summary>
        /// Builds the metadata object first and returns it only once AddDataSet reports success; a
        /// failed add or any exception yields null, so the specific failure is visible only in the
        /// log.
        /// </summary>
        public IDataSetMetadata CreateDataSet(string name, int srid, DataSetType type)
        {
            try
            {
                var dataSet = dataManager.CreateDataSet(name, srid, type);
                if (dataManager.AddDataSet(dataSet).IsSuccess())
                {
                    return dataSet;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Reduces the data manager's ReturnCode to a bool, dropping the specific failure code;
        /// exceptions are logged and turned into false.
        /// </summary>
        public bool DeleteDataSet(int id)
        {
            try
            {
                if (dataManager.RemoveDataSet(id).IsSuccess())
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Differs from DeleteDataSet and DeleteFeaturesOfDataSet only in which data manager
        /// removal it calls; all three give true on a success code and false otherwise.
        /// </summary>
        public bool DeleteDataSetWithFeatures(int id)
        {
            try
            {
                if (dataManager.RemoveDataSetWithFeatures(id).IsSuccess())
                    return true;
                return false;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same bool mapping around RemoveFeaturesOfDataSet; the data set id is passed through
        /// unchanged.
        /// </summary>
        public bool DeleteFeaturesOfDataSet(int id)
        {
            try
            {
                if (dataManager.RemoveFeaturesOfDataSet(id).IsSuccess())
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the metadata filled in by TryGetDataSet only when the lookup succeeds; an
        /// unknown id or an exception gives null, which GetSourceTypeByDatasetId turns into a null
        /// name.
        /// </summary>
        public IDataSetMetadata GetDataSet(int id)
        {
            try
            {
                IDataSetMetadata dataSet;
                if (dataManager.TryGetDataSet(id, out dataSet).IsSuccess())
                {
                    return dataSet;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Passes the caller's metadata object straight to the data manager; true only on a success
        /// code, false on a failure code or an exception.
        /// </summary>
        public bool UpdateDataSet(IDataSetMetadata dataset)
        {
            try
            {
                if(dataManager.UpdateDataSet(dataset).IsSuccess())
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        #endregion

        #region GeoFeature

        /// <summary>
        /// Returns the feature filled in by TryGetFeature only on success; an unknown id or a
        /// thrown error gives null.
        /// </summary>
        public IGeoFeature GetGeoFeature(int id)
        {
            try
            {
                IGeoFeature feature;
                if (dataManager.TryGetFeature(id, out feature).IsSuccess())
                {
                    return feature;
                }
                return null;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Changes the given feature in memory only; nothing here stores it, so the caller must
        /// follow with UpdateGeoFeature to persist the change. Flags are copied before the geometry
        /// is built, so a false return can still leave the new flags on the feature.
        /// </summary>
        public bool SetGeoFeature(IGeoFeature geoFeature, PointPoco point)
        {
            try
            {
                geoFeature.Flags = point.Flags;
                double x, y, z;
                // GetXYZFromPosition picks the x, y, z the factory needs from the poco;
                // SetGeometry registers them, together with the latitude, longitude and height,
                // under the label read back on the next line.
                ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                ServiceMethod.GeoFactory.SetGeometry("Set_GeoFeature", x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, true);
                // GeoFactory is reached through the static ServiceMethod, and this label is what
                // pairs the read with the SetGeometry call above; a null result ends the call with
                // false.
                var pointGeometry = ServiceMethod.GeoFactory.GetGeometry<Point>("Set_GeoFeature");
                if (pointGeometry == null)
                    return false;
                geoFeature.Geometry = pointGeometry;
                // Copies the poco's attributes onto the feature after its geometry is in place.
                ServiceMethod.GetPointAttributes(geoFeature, point);

                return true;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Unlike the bool-returning methods, hands back the data manager's own ReturnCode so the
        /// caller sees the exact failure; only an exception is reported as ServerError.
        /// </summary>
        public ReturnCode UpdateGeoFeature(IGeoFeature feature)
        {
            try
            {
                return dataManager.UpdateFeature(feature);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return ReturnCode.ServerError;
            }
        }

        /// <summary>
        /// Tile data sets with the id and pattern arguments passed as null; there is no try/catch
        /// here, so data manager exceptions reach the caller.
        /// </summary>
        public List<IDataSetMetadata> ListMapSets()
        {
            return dataManager.GetDataSets(null, DataSetType.Tile, null).ToList();
        }

        /// <summary>
        /// Vector data sets with the id and pattern arguments passed as null.
        /// </summary>
        public List<IDataSetMetadata> ListVectorSets()
        {
            return dataManager.GetDataSets(null, DataSetType.Vector, null).ToList();
        }

        public List<IDataSetMetadata> ListDxfSets()
        {
            // Narrows vector sets by a pattern built from ConfigPattern, ConfigSeparator, the DXF
            // source name, an underscore and ConfigPattern again; GetDataSets applies it.
            return dataManager.GetDataSets(null, DataSetType.Vector, ConfigTags.ConfigPattern + ConfigTags.ConfigSeparator +FeatureSourceType.DXF.Name()+"_"+ ConfigTags.ConfigPattern).ToList();
        }

        public Task<List<IGeometry>> ListGeometriesOfDataSetAsync(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = 20)
        {
            // Runs ListGeometriesOfDataSet on a task from Task.Factory.StartNew, which uses
            // TaskScheduler.Current; exceptions surface when the task is awaited.
            return Task.Factory.StartNew(() => this.ListGeometriesOfDataSet(datasetId, reverse, flag, startIndex, count));
        }

        public List<IGeometry> ListGeometriesOfDataSet(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = 20)
        {
            // Queries one data set and keeps only each feature's Geometry. A count of exactly 20,
            // the default, is passed on as -1, and a startIndex of 0 as -1: count 20 with
            // startIndex 0 sends -1 for both, while count 50 with startIndex 40 is sent unchanged.
            return dataManager.GetFeatures(new[] { datasetId }, null, flag, FlagRelation.Within, null, reverse, count == 20 ? -1 : count, startIndex == 0 ? -1 : startIndex).Select(x => x.Geometry).ToList();
        }

        public Task<List<IGeoFeature>> ListGeoFeaturesOfDataSetAsync(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = 20)
        {
            // Task wrapper around ListGeoFeaturesOfDataSet with the arguments passed through
            // unchanged.
            return Task.Factory.StartNew(() => this.ListGeoFeaturesOfDataSet(datasetId, reverse, flag, startIndex, count));
        }

        public List<IGeoFeature> ListGeoFeaturesOfDataSet(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = 20)
        {
            // Same query as ListGeometriesOfDataSet but returns whole features, attributes
            // included; the same 20 and 0 values become -1.
            return dataManager.GetFeatures(new[] { datasetId }, null, flag, FlagRelation.Within, null, reverse, count == 20 ? -1 : count, startIndex == 0 ? -1 : startIndex).ToList();
        }

        /// <summary>
        /// Counts each listed data set one after another inside a single task; the result lines up
        /// index for index with datasetIds, so ids [4, 9] give [count for 4, count for 9]. A null
        /// list faults the task.
        /// </summary>
        public Task<List<int>> GetGeometryNumberOfDataSetsAsync(List<int> datasetIds, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            return
                Task.Factory.StartNew(
                    () =>
                    {
                        var nums = new List<int>();
                        foreach (var id in datasetIds)
                        {
                            nums.Add(this.GetGeometryNumberOfDataSet(id, reverse, flag, startIndex, count));
                        }
                        return nums;
                    });
        }

        /// <summary>
        /// Task wrapper around GetGeometryNumberOfDataSet.
        /// </summary>
        public Task<int> GetGeometryNumberOfDataSetAsync(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            return Task.Factory.StartNew(() => this.GetGeometryNumberOfDataSet(datasetId, reverse, flag, startIndex, count));
        }

        public int GetGeometryNumberOfDataSet(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.Any, int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            // CountFeatures takes the same filter arguments as GetFeatures. Here too only a count
            // of exactly 20 becomes -1, so the default ServiceConst.MaxGeoObj is sent as it is
            // unless it equals 20.
            return dataManager.CountFeatures(new[] { datasetId }, null, flag, FlagRelation.Within, null, reverse, count == 20 ? -1 : count, startIndex == 0 ? -1 : startIndex);

        }

        public List<IGeometry> ListGeometriesOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0, int count = 20)
        {
            // Restricts the job's data sets to vector sets whose name-derived source type matches
            // sourceType, so a job with no matching set passes an empty id array to GetFeatures.
            var datasetIds = GetDatasetsIdByFeatureSourceType(sourceType, jobPoco.DataSetList);

            // Same -1 mapping as the per-data-set listings: count 20 and startIndex 0 are sent as
            // -1.
            return dataManager.GetFeatures(datasetIds, null, flag, FlagRelation.Within, null, reverse, count == 20 ? -1 : count, startIndex == 0 ? -1 : startIndex).Select(x => x.Geometry).ToList();
        }

        public int[] GetDatasetsIdByFeatureSourceType(FeatureSourceType sourceType, List<int> datasetIds)
        {
            // Projects the filtered metadata to ids, keeping the order in which GetDataSets
            // returned them.
            return GetDatasetsByFeatureSourceType(sourceType, datasetIds).Select(ds => ds.Id).ToArray();
        }

        public int GetDatasetIdBySourceType(FeatureSourceType sourceType, List<int> datasetIds)
        {
            // Unlike GetDatasetsByFeatureSourceType, matching is left to the data manager through
            // a pattern that wraps the source type name in ConfigPattern, with no separator.
            var datasets = dataManager.GetDataSets(datasetIds, DataSetType.Vector, ConfigTags.ConfigPattern + sourceType.Name() + ConfigTags.ConfigPattern);
            var dataset = datasets.FirstOrDefault();
            // 0 stands for no match, and only the first match is used when several sets qualify.
            return dataset == null ? 0 : dataset.Id;
        }

        private IDataSetMetadata[] GetDatasetsByFeatureSourceType(FeatureSourceType sourceType, List<int> datasetIds)
        {
            // Loads the vector sets among datasetIds and keeps those whose source type, parsed
            // from the data set name, is accepted by sourceType.Contains; the default
            // FeatureSourceType.All is what callers pass to keep every set.
            return
                dataManager.GetDataSets(datasetIds, DataSetType.Vector, null)
                    .Where(ds => sourceType.Contains(ServiceMethod.GetFeatureSourceTypeByString(ds.Name))).ToArray();
        }

        private FeatureSourceType GetSourceTypeByDatasetId(int datasetId)
        {
            // Costs one extra data set lookup per call; an unknown id makes GetDataSet return
            // null, and the null-conditional then passes a null name to the parser.
            var dataset = GetDataSet(datasetId);
            return ServiceMethod.GetFeatureSourceTypeByString(dataset?.Name);
        }

        #endregion

        #region Point

        public Task<int> GetPointsNumberOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj, SolutionType solutionType = SolutionType.All)
        {
            // Runs GetPointsNumberOfJob on a task with every argument passed through unchanged.
            return Task.Factory.StartNew(() => this.GetPointsNumberOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count, solutionType));
        }

        public Task<int> GetPointsNumberOfDataLayerAsync(int layerId, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj, SolutionType solutionType = SolutionType.All)
        {
            // Runs GetPointsNumberOfDataLayer on a task with every argument passed through
            // unchanged.
            return Task.Factory.StartNew(() => this.GetPointsNumberOfDataLayer(layerId, reverse, crsDefault, flag, startIndex, count, solutionType));
        }

        public PointPoco GetPoint(int id, ICrs crs = null, ICrs crsDefault = null)
        {
            // Negative ids are rejected before any lookup is made.
            if (id < 0)
                return null;
            IGeoFeature feature;
            if (dataManager.TryGetFeature(id, out feature).IsSuccess())
            {
                // Converts the stored feature to a point poco, with crs and crsDefault passed
                // along; a null conversion result ends the call with null.
                var poco = ServiceMethod.PointToPointPoco(feature, crs, crsDefault);
                if (poco == null)
                    return null;
                // SourceType is recovered from the owning data set's name, which costs a second
                // lookup on top of the feature lookup.
                poco.SourceType = GetSourceTypeByDatasetId(poco.DataSetId);
                return poco;
            }
            return null;
        }

        public Task<List<PointPoco>> ListPointsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            // Task wrapper around ListPointsOfJob; arguments, solutionType included, are passed
            // through unchanged.
            return
                Task.Factory.StartNew(
                    () =>
                        this.ListPointsOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count,
                            solutionType));
        }

        public Task<List<PointPoco>> ListPointsOfDataLayerAsync(int layerId, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            // Task wrapper around ListPointsOfDataLayer with unchanged arguments.
            return
                Task.Factory.StartNew(
                    () =>
                        this.ListPointsOfDataLayer(layerId, reverse, crsDefault, flag, startIndex, count,
                            solutionType));
        }

        #endregion

        #region Line

        public Task<int> GetLinesNumberOfJobAsync(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            // Task wrapper around GetLinesNumberOfJob.
            return Task.Factory.StartNew(() => this.GetLinesNumberOfJob(jobPoco, reverse, flag, sourceType, startIndex, count));
        }

        /// <summary>
        /// Returns null for an unknown id; a found feature is converted by LineToLinePoco with both
        /// CRS arguments.
        /// </summary>
        public LinePoco GetLine(int id, ICrs crs = null, ICrs crsDefault = null)
        {
            IGeoFeature feature;
            if (dataManager.TryGetFeature(id, out feature).IsSuccess())
            {
                return ServiceMethod.LineToLinePoco(feature, crs, crsDefault);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetLine, returns an empty list rather than null when the feature lookup fails,
        /// and passes isDxf to LineToLinePocos, which may yield several line pocos for one feature.
        /// </summary>
        public List<LinePoco> GetLines(int id, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false)
        {
            IGeoFeature feature;
            if (dataManager.TryGetFeature(id, out feature).IsSuccess())
            {
                return ServiceMethod.LineToLinePocos(feature, crs, crsDefault, isDxf);
            }
            return new List<LinePoco>();
        }

        public Task<List<LinePoco>> ListLinesOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            // Task wrapper around ListLinesOfJob with unchanged arguments.
            return
                Task.Factory.StartNew(
                    () => this.ListLinesOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count));
        }

        #endregion

        #region Arc

        public Task<int> GetArcsNumberOfJobAsync(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            // Task wrapper around GetArcsNumberOfJob.
            return Task.Factory.StartNew(() => this.GetArcsNumberOfJob(jobPoco, reverse, flag, sourceType, startIndex, count));
        }

        /// <summary>
        /// Returns null for an unknown id; isDxf is passed on to ArcToArcPoco along with both CRS
        /// arguments.
        /// </summary>
        public ArcPoco GetArc(int id, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false)
        {
            IGeoFeature feature;
            if (dataManager.TryGetFeature(id, out feature).IsSuccess())
            {
                return ServiceMethod.ArcToArcPoco(feature, crs, crsDefault, isDxf);
            }
            return null;
        }

        public Task<List<ArcPoco>> ListArcsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            // Task wrapper around ListArcsOfJob with unchanged arguments.
            return
                Task.Factory.StartNew(
                    () => this.ListArcsOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count));
        }

        #endregion

        #region Transition

        public Task<int> GetTransitionsNumberOfJobAsync(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            // Task wrapper around GetTransitionsNumberOfJob.
            return Task.Factory.StartNew(() => this.GetTransitionsNumberOfJob(jobPoco, reverse, flag, sourceType, startIndex, count));
        }

        /// <summary>
        /// Returns null for an unknown id; a found feature is converted by
        /// TransitionToTransitionPoco.
        /// </summary>
        public TransitionPoco GetTransition(int id, ICrs crs = null, ICrs crsDefault = null)
        {
            IGeoFeature feature;
            if (dataManager.TryGetFeature(id, out feature).IsSuccess())
            {
                return ServiceMethod.TransitionToTransitionPoco(feature, crs, crsDefault);
            }
            return null;
        }

        public Task<List<TransitionPoco>> ListTransitionsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            // Task wrapper around ListTransitionsOfJob with unchanged arguments.
            return
                Task.Factory.StartNew(
                    () => this.ListTransitionsOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count));
        }

        #endregion

        #region Geometry

        /// <summary>
        /// Removes by the id and data set id carried on the poco. These overloads have no
        /// try/catch, so data manager exceptions reach the caller, and every non-success code is
        /// reported as ServerError.
        /// </summary>
        public NamePoco DeleteGeometry(GeometryPoco geometry)
        {
            if (dataManager.RemoveFeature(geometry.Id, geometry.DataSetId).IsSuccess())
                return new NamePoco(ReturnCode.NoError);
            return new NamePoco(ReturnCode.ServerError);
        }

        /// <summary>
        /// Same removal keyed by the feature's own Id and DataSetId.
        /// </summary>
        public NamePoco DeleteGeometry(IGeoFeature geoFeature)
        {
            if (dataManager.RemoveFeature(geoFeature.Id, geoFeature.DataSetId).IsSuccess())
                return new NamePoco(ReturnCode.NoError);
            return new NamePoco(ReturnCode.ServerError);
        }
        /// <summary>
        /// Same removal for callers holding only the two ids.
        /// </summary>
        public NamePoco DeleteGeometry(int id, int dataSetId)
        {
            if (dataManager.RemoveFeature(id, dataSetId).IsSuccess())
                return new NamePoco(ReturnCode.NoError);
            return new NamePoco(ReturnCode.ServerError);
        }

        public Task<NamePoco> DeleteGeometryAsync(GeometryPoco geometry)
        {
            // Same outcome as DeleteGeometry(GeometryPoco) with the condition inverted, run on a
            // task; an exception faults the task instead of becoming ServerError.
            return
                Task.Factory.StartNew(
                    () =>
                        !dataManager.RemoveFeature(geometry.Id, geometry.DataSetId).IsSuccess()
                            ? new NamePoco(ReturnCode.ServerError)
                            : new NamePoco(ReturnCode.NoError));
        }

        #endregion

        #region Save Point

        public NamePoco SavePoint(PointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor, double antennaRealHeight = 0.0, bool uniqueName = true)
        {
            try
            {
                // The name check runs before any coordinate work, so a duplicate leaves the poco
                // untouched and returns NameAlreadyExists carrying its name; uniqueName false
                // skips NameExist entirely.
                if (uniqueName && NameExist(GeometryType.Point, point))
                {
                    return new NamePoco(ReturnCode.NameAlreadyExists) { Name = point.Name };
                }
                // Builds the feature and, as a side effect, fills the poco's derived coordinate
                // and ECEF fields.
                var geometry = this.GetPointGeoFeature(point, crs, crsDefault, isGridCoor, antennaRealHeight);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    // Id is written back only after AddFeature succeeds, so on failure the poco
                    // keeps its previous Id while the returned code still tells the caller what
                    // happened.
                    point.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Checks every name before building any point; the first duplicate returns
        /// NameAlreadyExists with that point's name and nothing is built or stored.
        /// </summary>
        public NamePoco SavePoints(List<PointPoco> points, ICrs crs, ICrs crsDefault, bool isGridCoor, double antennaRealHeight = 0.0, bool uniqueName = true)
        {
            try
            {
                if (uniqueName)
                {
                    foreach (var point in points)
                    {
                        if (NameExist(GeometryType.Point, point))
                        {
                            return new NamePoco(ReturnCode.NameAlreadyExists) { Name = point.Name };
                        }
                    }
                }
                var geometries = new List<IGeoFeature>();
                // One point that fails to build aborts the batch with ServerError before
                // AddFeature, though the points built earlier in this loop have already had their
                // coordinates rewritten.
                foreach (var point in points)
                {
                    var geometry = GetPointGeoFeature(point, crs, crsDefault, isGridCoor, antennaRealHeight);
                    if (geometry == null)
                    {
                        return new NamePoco(ReturnCode.ServerError);
                    }
                    geometries.Add(geometry);
                }
                // The whole batch goes to the data manager in one AddFeature call.
                var returnCode = dataManager.AddFeature(geometries);
                if (returnCode.IsSuccess())
                {
                    // geometries is filled in the same order as points, so index i pairs each new
                    // feature with its poco; with three points, points[2] receives
                    // geometries[2].Id.
                    for (var i = 0; i < geometries.Count; i++)
                    {
                        points[i].Id = geometries[i].Id;
                    }
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Order matters: TransformPointCoordinate fills the latitude, longitude, height and grid
        /// or XYZ values that AddECEFxyz and GetXYZFromPosition then read, so moving either call
        /// ahead of the transform would read stale values.
        /// </summary>
        private IGeoFeature GetPointGeoFeature(PointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor, double antennaRealHeight)
        {
            try
            {
                // Fixed label used by every point save; the GetGeometry call below reads back what
                // SetGeometry stored under it.
                var label = "Save_Point_Label";
                this.TransformPointCoordinate(point, crs, crsDefault, isGridCoor);
                // Adds the antenna height only to the ECEF fields; the Height used for the
                // geometry below is left unchanged.
                this.AddECEFxyz(point, crs, crsDefault, antennaRealHeight);
                double x, y, z;
                ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, true);
                var pointGeometry = ServiceMethod.GeoFactory.GetGeometry<Point>(label);
                if (pointGeometry == null)
                {
                    return null;
                }
                // CreateFeature allocates a feature for the poco's data set and flags; it is
                // stored only by the caller's later AddFeature.
                var geoFeature = dataManager.CreateFeature(point.DataSetId, point.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                geoFeature.Geometry = pointGeometry;
                // Copies the point poco's attributes onto the feature once its geometry is set.
                ServiceMethod.GetPointAttributes(geoFeature, point);

                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Fills the missing coordinate forms of a point in place, chosen by its CoordinateType and
        /// by whether crs is given. Every path returns true; a Transform that reports failure just
        /// leaves its target fields as they were. With crs, Grid input yields LLA and XYZ, and
        /// Cartesian or LLA input yields the other global form plus, when isGridCoor, grid
        /// North/East/Elevation. Without crs, crsDefault derives only LLA or XYZ, never grid
        /// values, and an unlisted CoordinateType changes nothing.
        /// </summary>
        public bool TransformPointCoordinate(GeometryPointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            if (crs != null)
            {
                if (point.CoordinateType == CoordinateType.Grid)
                {
                    // Grid to LLA comes first because the XYZ step below starts from the lla array
                    // rather than from the poco.
                    var lla = new double[3];
                    if (crs.Transform(CoordinateTypes.OrientatedNEE, point.North, point.East, point.Elevation, CoordinateTypes.ReferenceGlobalLLH, out lla[0], out lla[1], out lla[2]))
                    {
                        point.Latitude = lla[0];
                        point.Longitude = lla[1];
                        point.Height = lla[2];
                    }
                    var xyz = new double[3];
                    // Starts from lla, the result of the first step; a new double array starts at
                    // zero, which is what this step reads when the first one reports failure.
                    if (crs.Transform(CoordinateTypes.ReferenceGlobalLLH, lla[0], lla[1], lla[2], CoordinateTypes.ReferenceGlobalXYZ, out xyz[0], out xyz[1], out xyz[2]))
                    {
                        point.X = xyz[0];
                        point.Y = xyz[1];
                        point.Z = xyz[2];
                    }
                }
                else if (point.CoordinateType == CoordinateType.Cartesian)
                {
                    var lla = new double[3];
                    if (crs.Transform(CoordinateTypes.ReferenceGlobalXYZ, point.X, point.Y, point.Z, CoordinateTypes.ReferenceGlobalLLH, out lla[0], out lla[1], out lla[2]))
                    {
                        point.Latitude = lla[0];
                        point.Longitude = lla[1];
                        point.Height = lla[2];
                    }
                    // Grid output is derived only on request, from the LLA just computed from
                    // X/Y/Z.
                    if (isGridCoor)
                    {
                        var grid = new double[3];
                        if (crs.Transform(CoordinateTypes.ReferenceGlobalLLH, lla[0], lla[1], lla[2], CoordinateTypes.OrientatedNEE, out grid[0], out grid[1], out grid[2]))
                        {
                            point.North = grid[0];
                            point.East = grid[1];
                            point.Elevation = grid[2];
                        }
                    }
                }
                else if (point.CoordinateType == CoordinateType.LLA)
                {
                    var xyz = new double[3];
                    if (crs.Transform(CoordinateTypes.ReferenceGlobalLLH, point.Latitude, point.Longitude, point.Height, CoordinateTypes.ReferenceGlobalXYZ, out xyz[0], out xyz[1], out xyz[2]))
                    {
                        point.X = xyz[0];
                        point.Y = xyz[1];
                        point.Z = xyz[2];
                    }
                    // Grid output is derived only on request, from the poco's own latitude,
                    // longitude and height.
                    if (isGridCoor)
                    {
                        var grid = new double[3];
                        if (crs.Transform(CoordinateTypes.ReferenceGlobalLLH, point.Latitude, point.Longitude, point.Height, CoordinateTypes.OrientatedNEE, out grid[0], out grid[1], out grid[2]))
                        {
                            point.North = grid[0];
                            point.East = grid[1];
                            point.Elevation = grid[2];
                        }
                    }
                }
            }
            else
            {
                // Without crs, crsDefault is dereferenced on every listed type, so both being null
                // throws NullReferenceException, which the builders in this class catch and log.
                if (point.CoordinateType == CoordinateType.Cartesian)
                {
                    var lla = new double[3];
                    if (crsDefault.Transform(CoordinateTypes.ReferenceGlobalXYZ, point.X, point.Y, point.Z, CoordinateTypes.ReferenceGlobalLLH, out lla[0], out lla[1], out lla[2]))
                    {
                        point.Latitude = lla[0];
                        point.Longitude = lla[1];
                        point.Height = lla[2];
                    }
                }
                else if (point.CoordinateType == CoordinateType.LLA)
                {
                    var xyz = new double[3];
                    if (crsDefault.Transform(CoordinateTypes.ReferenceGlobalLLH, point.Latitude, point.Longitude, point.Height, CoordinateTypes.ReferenceGlobalXYZ, out xyz[0], out xyz[1], out xyz[2]))
                    {
                        point.X = xyz[0];
                        point.Y = xyz[1];
                        point.Z = xyz[2];
                    }
                }
                else if (point.CoordinateType == CoordinateType.Grid)
                {
                    var lla = new double[3];
                    // Grid input without crs gets LLA only; no XYZ is derived on this path.
                    if (crsDefault.Transform(CoordinateTypes.OrientatedNEE, point.North, point.East, point.Elevation, CoordinateTypes.ReferenceGlobalLLH, out lla[0], out lla[1], out lla[2]))
                    {
                        point.Latitude = lla[0];
                        point.Longitude = lla[1];
                        point.Height = lla[2];
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Stores an ECEF position separate from point.X/Y/Z, converted at the height raised by
        /// antennaRealHeight: Height 100.0 with antennaRealHeight 1.8 converts at 101.8, while
        /// X/Y/Z from TransformPointCoordinate stay based on 100.0. Uses crs when given, otherwise
        /// crsDefault; on a failed transform the ECEF fields keep their old values.
        /// </summary>
        private void AddECEFxyz(GeometryPointPoco point, ICrs crs, ICrs crsDefault, double antennaRealHeight)
        {
            var crsInfo = crs ?? crsDefault;
            var xyz = new double[3];
            if (crsInfo.Transform(CoordinateTypes.ReferenceGlobalLLH, point.Latitude, point.Longitude, point.Height + antennaRealHeight, CoordinateTypes.ReferenceGlobalXYZ, out xyz[0], out xyz[1], out xyz[2]))
            {
                point.ECEFX = xyz[0];
                point.ECEFY = xyz[1];
                point.ECEFZ = xyz[2];
            }
        }
        #endregion

        #region Save Line

        public NamePoco SaveLine(LinePoco line, bool uniqueName = true)
        {
            try
            {
                // SaveLine and SaveMultiLine both check names as GeometryType.LineString; a
                // duplicate returns NameAlreadyExists before line.Points is touched.
                if (uniqueName && NameExist(GeometryType.LineString, line))
                {
                    return new NamePoco(ReturnCode.NameAlreadyExists) { Name = line.Name };
                }
                // A null result here, and so ServerError, comes from a missing start or end
                // position, an interval longer than the line, a null factory geometry or a caught
                // exception.
                var geometry = GetLineGeoFeature(line);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    // Id is copied back only after the store accepts the feature.
                    line.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Rebuilds line.Points from the start and end positions, then feeds every vertex to the
        /// factory under one label, so the LineString read back has exactly those two vertices in
        /// that order.
        /// </summary>
        private IGeoFeature GetLineGeoFeature(LinePoco line)
        {
            try
            {
                var label = "Save_Line_Label";
                if (!this.CreateLinePoints(line))
                {
                    return null;
                }
                foreach (var point in line.Points)
                {
                    double x, y, z;
                    ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                    // Called once per vertex with the same label before a single LineString is
                    // read back.
                    ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, false);
                }
                var lineString = ServiceMethod.GeoFactory.GetGeometry<LineString>(label);
                if (lineString == null)
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(line.DataSetId, line.Flags);
                geoFeature.Geometry = lineString;
                // GetLineAttributes returns the feature that SaveLine hands to AddFeature, with
                // the poco's attributes copied on.
                return ServiceMethod.GetLineAttributes(geoFeature, line);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Resets line.Points to exactly [StartPosition, EndPosition] and fills Length and Azimuth
        /// from CogoManager, using only the East and North of each end, so elevations do not enter
        /// the calculation. It returns false without touching Points when either end is null, and
        /// when Interval exceeds the distance it returns false after Points has already been
        /// cleared.
        /// </summary>
        private bool CreateLinePoints(LinePoco line)
        {
            try
            {
                if (line.StartPosition == null || line.EndPosition == null)
                {
                    return false;
                }
                if (line.Points == null)
                {
                    line.Points = new List<PointPoco>();
                }
                // The list is cleared before the start and end are added back.
                line.Points.Clear();
                var start = CogoManager.CreateXYZ(line.StartPosition.East, line.StartPosition.North);
                var end = CogoManager.CreateXYZ(line.EndPosition.East, line.EndPosition.North);
                Meter distance;
                Meter deploy;
                Degree azimuth;
                Meter slopeDistance;
                double slopeAngle;
                CogoManager.CalcDistanceAndAzimuth(start, end, out distance, out deploy, out azimuth, out slopeDistance, out slopeAngle);
                // Interval 10 with a computed distance of 5 fails here; Interval 5 with distance 5
                // passes, because the test is strictly greater.
                if (line.Interval > distance.Value)
                {
                    return false;
                }
                line.Points.Add(line.StartPosition);
                line.Points.Add(line.EndPosition);
                // Length takes the distance value and Azimuth the Degree result; the other outputs
                // of the calculation are not copied onto the poco.
                line.Length = distance.Value;
                line.Azimuth = azimuth;
                return true;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        #endregion

        #region Save Multiple Line

        /// <summary>
        /// Same flow as SaveLine, but the caller's Points are kept as given: no start/end rebuild
        /// and no interval check, so any number of vertices reaches the factory.
        /// </summary>
        public NamePoco SaveMultiLine(LinePoco line, bool uniqueName = true)
        {
            try
            {
                if (uniqueName && NameExist(GeometryType.LineString, line))
                {
                    return new NamePoco(ReturnCode.NameAlreadyExists) { Name = line.Name };
                }
                var geometry = GetMultipleLineGeoFeature(line);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    line.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Takes line.Points as they are; no coordinate transform is applied here, unlike the
        /// Geometry* builders, so each point must already carry the fields GetXYZFromPosition
        /// reads.
        /// </summary>
        private IGeoFeature GetMultipleLineGeoFeature(LinePoco line)
        {
            try
            {
                var label = "Save_Multi_Line_Label";
                foreach (var point in line.Points)
                {
                    double x, y, z;
                    ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                    ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, false);
                }
                var lineString = ServiceMethod.GeoFactory.GetGeometry<LineString>(label);
                if (lineString == null)
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(line.DataSetId, line.Flags);
                geoFeature.Geometry = lineString;
                return ServiceMethod.GetLineAttributes(geoFeature, line);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        #endregion

        #region Save Arc
        /// <summary>
        /// Names are checked as GeometryType.Arc; the arc centre is transformed in place during the
        /// build.
        /// </summary>
        public NamePoco SaveArc(ArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor, bool uniqueName = true)
        {
            try
            {
                if (uniqueName && NameExist(GeometryType.Arc, arc))
                {
                    return new NamePoco(ReturnCode.NameAlreadyExists) { Name = arc.Name };
                }
                var geometry = GetArcGeoFeature(arc, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    arc.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Transforms the centre, then builds the Arc from its grid North/East/Elevation with
        /// CoordinateType.Grid whatever the centre's own type, plus sample coordinates from
        /// GetArcCoordinates, which receives crs and not crsDefault, and the centre's latitude,
        /// longitude and height. For a Cartesian or LLA centre, North and East hold derived values
        /// only when crs is given and isGridCoor is true.
        /// </summary>
        private IGeoFeature GetArcGeoFeature(ArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                this.TransformPointCoordinate(arc.Center, crs, crsDefault, isGridCoor);
                var geoFeature = dataManager.CreateFeature(arc.DataSetId, arc.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                geoFeature.Geometry = new Arc(arc.Center.North, arc.Center.East, arc.Center.Elevation, CoordinateType.Grid, arc.Radius, arc.StartAngle, arc.EndAngle, ServiceMethod.GetArcCoordinates(arc.Center.North, arc.Center.East, arc.Center.Elevation, arc.Radius, arc.StartAngle, arc.EndAngle, crs), arc.Center.Latitude, arc.Center.Longitude, arc.Center.Height);
                // GetArcAttributes returns the feature that SaveArc stores, with the arc poco's
                // attributes copied on.
                geoFeature = ServiceMethod.GetArcAttributes(geoFeature, arc);
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        #endregion

        #region Save Transition

        /// <summary>
        /// Names are checked as GeometryType.Transition; a duplicate returns before any coordinate
        /// is transformed.
        /// </summary>
        public NamePoco SaveTransition(TransitionPoco transition, ICrs crs, ICrs crsDefault, bool isGridCoor, bool uniqueName = true)
        {
            try
            {
                if (uniqueName && NameExist(GeometryType.Transition, transition))
                {
                    return new NamePoco(ReturnCode.NameAlreadyExists) { Name = transition.Name };
                }
                var geometry = GetTransitionGeoFeature(transition, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    transition.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Both end points are transformed before sampling, because TransformTransitionCoordinates
        /// builds its first coordinate from the start point's latitude and longitude.
        /// </summary>
        private IGeoFeature GetTransitionGeoFeature(TransitionPoco transition, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                this.TransformPointCoordinate(transition.StartPointGeometry, crs, crsDefault, isGridCoor);
                this.TransformPointCoordinate(transition.EndPointGeometry, crs, crsDefault, isGridCoor);
                var circle = TransformTransitionCoordinates(transition, crs, crsDefault, isGridCoor);
                var geoFeature = dataManager.CreateFeature(transition.DataSetId, transition.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                // This call passes false and the sampled coordinates, where the sampling step
                // passed true and null.
                geoFeature.Geometry = ServiceMethod.TransitionPocoToTransition(transition, false, circle);
                geoFeature = ServiceMethod.GetTransitionAttributes(geoFeature, transition);
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Samples the transition into 100 coordinates: the start point, then 99 points at i/100 of
        /// the curve length for i = 1 to 99, each carrying grid X/Y plus latitude and longitude.
        /// For length 200 the samples fall at 2, 4, up to 198; the loop adds no sample at the full
        /// length.
        /// </summary>
        private List<Coordinate> TransformTransitionCoordinates(GeometryTransitionPoco transition, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            // A temporary transition that supplies Length and the curve parameters for the
            // CogoManager calculations.
            var trans = ServiceMethod.TransitionPocoToTransition(transition, true, null);
            var circle = new List<Coordinate>();
            circle.Add(new Coordinate(transition.StartPointGeometry.North, transition.StartPointGeometry.East, CoordinateType.Grid, transition.StartPointGeometry.Latitude, transition.StartPointGeometry.Longitude));
            var length = 0.0;
            for (var i = 1; i < 100; i++)
            {
                // Integer i times one hundredth of the length, so the sample spacing is even along
                // the curve.
                length = trans.Length / 100 * i;
                var coor = new Coordinate();
                // Clothoid and Cubic_Parabola are the only types computed; any other type leaves
                // coor as a default Coordinate.
                if (transition.TransitionType == TransitionType.Clothoid)
                {
                    coor = CogoManager.CalcClothoidCoordinate(trans, length);
                }
                else if (transition.TransitionType == TransitionType.Cubic_Parabola)
                {
                    coor = CogoManager.CalcCubicParabolaCoordinate(trans, length);
                }
                var point = new GeometryPointPoco();
                point.CoordinateType = coor.CoordinateType;
                // Coordinate X maps to North and Y to East, the same order used for the start
                // coordinate.
                point.North = coor.X;
                point.East = coor.Y;
                // Each sample is converted to latitude and longitude on its own, so one transition
                // costs 99 extra TransformPointCoordinate calls.
                this.TransformPointCoordinate(point, crs, crsDefault, isGridCoor);
                circle.Add(new Coordinate(coor.X, coor.Y, coor.CoordinateType, point.Latitude, point.Longitude));
            }
            return circle;
        }

        #endregion

        #region Save Geometry

        /// <summary>
        /// No name check and no antenna height or ECEF step, unlike SavePoint; the Id is copied
        /// back only on success.
        /// </summary>
        public NamePoco SaveGeometryPoint(GeometryPointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryPointGeoFeature(point, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    point.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Builds the point like GetPointGeoFeature without AddECEFxyz, then replaces Attributes
        /// with a fresh dictionary holding only the name instead of copying all point attributes.
        /// </summary>
        private IGeoFeature GetGeometryPointGeoFeature(GeometryPointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var label = "Save_Geometry_Point_Label";
                this.TransformPointCoordinate(point, crs, crsDefault, isGridCoor);
                double x, y, z;
                ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, true);
                var pointGeometry = ServiceMethod.GeoFactory.GetGeometry<Point>(label);
                if (pointGeometry == null)
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(point.DataSetId, point.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                geoFeature.Geometry = pointGeometry;
                geoFeature.Attributes = new Dictionary<string, string>();
                geoFeature.Attributes.Add(PointAttribute.Name, point.Name);
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No name check; the Id is copied back only when AddFeature succeeds.
        /// </summary>
        public NamePoco SaveGeometryLine(GeometryLinePoco line, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryLineGeoFeature(line, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    line.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Two passes: every vertex is transformed in place, then every vertex is handed to the
        /// factory under one label. Unlike GetLineGeoFeature, no attributes are copied onto the
        /// feature.
        /// </summary>
        private IGeoFeature GetGeometryLineGeoFeature(GeometryLinePoco line, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var label = "Save_Geometry_Line_Label";
                foreach (var point in line.Points)
                {
                    this.TransformPointCoordinate(point, crs, crsDefault, isGridCoor);
                }
                foreach (var point in line.Points)
                {
                    double x, y, z;
                    ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                    ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, false);
                }
                var lineString = ServiceMethod.GeoFactory.GetGeometry<LineString>(label);
                if (lineString == null)
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(line.DataSetId, line.Flags);
                geoFeature.Geometry = lineString;
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No name check; the Id is copied back only when AddFeature succeeds.
        /// </summary>
        public NamePoco SaveGeometryPolygon(GeometryPolygonPoco polygon, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryPolygonGeoFeature(polygon, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    polygon.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Same two-pass build as GetGeometryLineGeoFeature, read back as a Polygon and stored
        /// without attributes.
        /// </summary>
        private IGeoFeature GetGeometryPolygonGeoFeature(GeometryPolygonPoco polygon, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var label = "Save_Geometry_Plygon_Label";
                foreach (var point in polygon.Points)
                {
                    this.TransformPointCoordinate(point, crs, crsDefault, isGridCoor);
                }
                foreach (var point in polygon.Points)
                {
                    double x, y, z;
                    ServiceMethod.GetXYZFromPosition(point, out x, out y, out z);
                    ServiceMethod.GeoFactory.SetGeometry(label, x, y, z, point.CoordinateType, point.Latitude, point.Longitude, point.Height, false);
                }
                var polygonString = ServiceMethod.GeoFactory.GetGeometry<Brimeto.Ems.Geometries.Polygon>(label);
                if (polygonString == null)
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(polygon.DataSetId, polygon.Flags);
                geoFeature.Geometry = polygonString;
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No name check; the Id is copied back only when AddFeature succeeds.
        /// </summary>
        public NamePoco SaveGeometryCircle(GeometryCirclePoco circle, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryCircleGeoFeature(circle, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    circle.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Unlike the arc builders, the Circle uses the centre's own CoordinateType and the x, y, z
        /// chosen by GetXYZFromPosition, and its sample coordinates come from GetCircleCoordinates
        /// with crs; no attributes are copied.
        /// </summary>
        private IGeoFeature GetGeometryCircleGeoFeature(GeometryCirclePoco circle, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                if (!this.TransformPointCoordinate(circle.Center, crs, crsDefault, isGridCoor))
                {
                    return null;
                }
                var geoFeature = dataManager.CreateFeature(circle.DataSetId, circle.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                double x, y, z;
                ServiceMethod.GetXYZFromPosition(circle.Center, out x, out y, out z);
                geoFeature.Geometry = new Circle(x, y, z, circle.Radius, circle.Center.CoordinateType, ServiceMethod.GetCircleCoordinates(x, y, z, circle.Radius, crs), circle.Center.Latitude, circle.Center.Longitude, circle.Center.Height);
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No name check; the Id is copied back only when AddFeature succeeds.
        /// </summary>
        public NamePoco SaveGeometryArc(GeometryArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryArcGeoFeature(arc, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    arc.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Same Arc construction as GetArcGeoFeature but without GetArcAttributes, so no poco
        /// attributes reach the feature.
        /// </summary>
        private IGeoFeature GetGeometryArcGeoFeature(GeometryArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                this.TransformPointCoordinate(arc.Center, crs, crsDefault, isGridCoor);
                var geoFeature = dataManager.CreateFeature(arc.DataSetId, arc.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                geoFeature.Geometry = new Arc(arc.Center.North, arc.Center.East, arc.Center.Elevation, CoordinateType.Grid, arc.Radius, arc.StartAngle, arc.EndAngle, ServiceMethod.GetArcCoordinates(arc.Center.North, arc.Center.East, arc.Center.Elevation, arc.Radius, arc.StartAngle, arc.EndAngle, crs), arc.Center.Latitude, arc.Center.Longitude, arc.Center.Height);
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// No name check; the Id is copied back only when AddFeature succeeds.
        /// </summary>
        public NamePoco SaveGeometryTransition(GeometryTransitionPoco transition, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geometry = GetGeometryTransitionGeoFeature(transition, crs, crsDefault, isGridCoor);
                if (geometry == null)
                {
                    return new NamePoco(ReturnCode.ServerError);
                }
                var returnCode = dataManager.AddFeature(geometry);
                if (returnCode.IsSuccess())
                {
                    transition.Id = geometry.Id;
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Same transform and sampling as GetTransitionGeoFeature, but returns null when
        /// TransitionPocoToTransition yields no geometry, and copies no attributes.
        /// </summary>
        private IGeoFeature GetGeometryTransitionGeoFeature(GeometryTransitionPoco transition, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                this.TransformPointCoordinate(transition.StartPointGeometry, crs, crsDefault, isGridCoor);
                this.TransformPointCoordinate(transition.EndPointGeometry, crs, crsDefault, isGridCoor);
                var circle = TransformTransitionCoordinates(transition, crs, crsDefault, isGridCoor);
                var geoFeature = dataManager.CreateFeature(transition.DataSetId, transition.Flags);
                if (geoFeature == null)
                {
                    return null;
                }
                geoFeature.Geometry = ServiceMethod.TransitionPocoToTransition(transition, false, circle);
                if (geoFeature.Geometry == null)
                {
                    return null;
                }
                return geoFeature;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Dispatches each poco by runtime type to its builder; a poco whose build fails or whose
        /// type has no branch is skipped instead of failing the batch, and the rest go to
        /// AddFeature in one call.
        /// </summary>
        public NamePoco SaveGeometryPocos(List<GeometryPoco> pocos, ICrs crs, ICrs crsDefault, bool isGridCoor)
        {
            try
            {
                var geoFeatures = new List<IGeoFeature>();
                var savedPocos = new List<GeometryPoco>();
                foreach (var poco in pocos)
                {
                    IGeoFeature geoFeature = null;
                    if (poco is GeometryPointPoco)
                    {
                        geoFeature = this.GetGeometryPointGeoFeature((GeometryPointPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryLinePoco)
                    {
                        geoFeature = this.GetGeometryLineGeoFeature((GeometryLinePoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryPolygonPoco)
                    {
                        geoFeature = this.GetGeometryPolygonGeoFeature((GeometryPolygonPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryCirclePoco)
                    {
                        geoFeature = this.GetGeometryCircleGeoFeature((GeometryCirclePoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryArcPoco)
                    {
                        geoFeature = this.GetGeometryArcGeoFeature((GeometryArcPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryTransitionPoco)
                    {
                        geoFeature = this.GetGeometryTransitionGeoFeature((GeometryTransitionPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    // geoFeature can be null here only for a poco of an unlisted type, since every
                    // branch continues on null.
                    if (geoFeature != null)
                    {
                        geoFeatures.Add(geoFeature);
                        // savedPocos grows only together with geoFeatures, keeping the two lists
                        // index-aligned.
                        savedPocos.Add(poco);
                    }
                }
                // If every poco was skipped, an empty list is still passed to AddFeature and its
                // code is returned.
                var returnCode = dataManager.AddFeature(geoFeatures);
                if (returnCode.IsSuccess())
                {
                    // For pocos [A point, B line that fails, C circle], geoFeatures is [fA, fC]
                    // and savedPocos [A, C], so A gets fA.Id, C gets fC.Id and B keeps its old Id.
                    for (var i = 0; i < geoFeatures.Count; i++)
                    {
                        savedPocos[i].Id = geoFeatures[i].Id;
                    }
                }
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        /// <summary>
        /// Rebuilds features from the pocos, with isGridCoor defaulting to true, and sends them to
        /// UpdateFeature in one call. Only point, line, polygon, circle and arc pocos have
        /// branches; transitions and any other type are skipped, as are pocos whose build fails,
        /// and no Ids are written back.
        /// </summary>
        public NamePoco UpdateGeometryPocos(List<GeometryPoco> pocos, ICrs crs, ICrs crsDefault, bool isGridCoor = true)
        {
            try
            {
                var geoFeatures = new List<IGeoFeature>();
                foreach (var poco in pocos)
                {
                    IGeoFeature geoFeature = null;
                    if (poco is GeometryPointPoco)
                    {
                        geoFeature = this.GetGeometryPointGeoFeature((GeometryPointPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryLinePoco)
                    {
                        geoFeature = this.GetGeometryLineGeoFeature((GeometryLinePoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryPolygonPoco)
                    {
                        geoFeature = this.GetGeometryPolygonGeoFeature((GeometryPolygonPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryCirclePoco)
                    {
                        geoFeature = this.GetGeometryCircleGeoFeature((GeometryCirclePoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    else if (poco is GeometryArcPoco)
                    {
                        geoFeature = this.GetGeometryArcGeoFeature((GeometryArcPoco)poco, crs, crsDefault, isGridCoor);
                        if (geoFeature == null)
                            continue;
                    }
                    if (geoFeature != null)
                    {
                        geoFeatures.Add(geoFeature);
                    }
                }
                // The list holds only the features that were built, in poco order; the returned
                // code is the data manager's.
                var returnCode = dataManager.UpdateFeature(geoFeatures);
                return new NamePoco(returnCode);
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.ServerError);
            }
        }

        #endregion
    }
}
