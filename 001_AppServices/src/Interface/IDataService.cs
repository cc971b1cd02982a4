using System.Collections.Generic;
using System.Threading.Tasks;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    /// <summary>
    /// Contract for data sets and their geometry; implementations are expected to be composed as an
    /// IService alongside the other services.
    /// </summary>
    public interface IDataService : IService
    {
        //*****************************************|
        //                                         |
        //               Data Set                  |
        //                                         |
        //*****************************************|

        #region DataSet

        IDataSetMetadata CreateDataSet(string name, int srid, DataSetType type = DataSetType.Vector);

        /// <summary>
        /// Returns false when the data set could not be deleted; compare DeleteDataSetWithFeatures,
        /// which names its features explicitly.
        /// </summary>
        bool DeleteDataSet(int id);

        /// <summary>
        /// Removes the data set together with the features stored in it, unlike DeleteDataSet.
        /// </summary>
        bool DeleteDataSetWithFeatures(int id);

        /// <summary>
        /// Clears the features while keeping the data set itself.
        /// </summary>
        bool DeleteFeaturesOfDataSet(int id);

        IDataSetMetadata GetDataSet(int id);

        bool UpdateDataSet(IDataSetMetadata dataset);

        IGeoFeature GetGeoFeature(int id);

        bool SetGeoFeature(IGeoFeature geoFeature, PointPoco position);

        /// <summary>
        /// Reports the outcome as a ReturnCode rather than a bool, so callers can tell failure
        /// kinds apart.
        /// </summary>
        ReturnCode UpdateGeoFeature(IGeoFeature feature);

        List<IDataSetMetadata> ListMapSets();

        /// <summary>
        /// Map, vector and DXF sets are listed separately, each returning its own subset of data
        /// set metadata.
        /// </summary>
        List<IDataSetMetadata> ListVectorSets();
        List<IDataSetMetadata> ListDxfSets();

        /// <summary>
        /// Paging defaults to the first 20 items; when reverse is true startIndex counts from the
        /// end of the list.
        /// </summary>
        Task<List<IGeometry>> ListGeometriesOfDataSetAsync(int datasetId, bool reverse,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20);

        /// <summary>
        /// Synchronous twin of ListGeometriesOfDataSetAsync with the same paging defaults.
        /// </summary>
        List<IGeometry> ListGeometriesOfDataSet(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.None,
            int startIndex = 0, int count = 20);

        /// <summary>
        /// Same paging rules as the geometry listing: 20 items from startIndex, reversed order when
        /// requested.
        /// </summary>
        Task<List<IGeoFeature>> ListGeoFeaturesOfDataSetAsync(int datasetId, bool reverse,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20);

        /// <summary>
        /// Synchronous twin of ListGeoFeaturesOfDataSetAsync.
        /// </summary>
        List<IGeoFeature> ListGeoFeaturesOfDataSet(int datasetId, bool reverse, FeatureFlag flag = FeatureFlag.None,
            int startIndex = 0, int count = 20);
        /// <summary>
        /// List the number of geometries of these datasets  (异步)
        /// </summary>
        /// <param name="datasetIds">The source ids of datasets</param>
        /// <param name="reverse">If true then reverse the order of the list and the startIndex is from the end of the list.
        ///    Otherwise it is ordered by the date and time the survey was taken.</param>
        /// <param name="flag">Indicates whether the geometry is deleted. default geometry is all.</param>
        /// <param name="startIndex">The start point of the lsit, default is zero.</param>
        /// <param name="count">The number of point need to list, default is 100000000.</param>
        Task<List<int>> GetGeometryNumberOfDataSetsAsync(List<int> datasetIds, bool reverse,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = ServiceConst.MaxGeoObj);
        /// <summary>
        /// Get the number of geometries of the dataset  (异步)
        /// </summary>
        /// <param name="datasetId">The source id of dataset</param>
        /// <param name="reverse">If true then reverse the order of the list and the startIndex is from the end of the list.
        ///    Otherwise it is ordered by the date and time the survey was taken.</param>
        /// <param name="flag">Indicates whether the geometry is deleted. default geometry is all.</param>
        /// <param name="startIndex">The start point of the lsit, default is zero.</param>
        /// <param name="count">The number of point need to list, default is 100000000.</param>
        Task<int> GetGeometryNumberOfDataSetAsync(int datasetId, bool reverse,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = ServiceConst.MaxGeoObj);

        /// <summary>
        /// Get the number of geometries of the dataset
        /// </summary>
        /// <param name="datasetId">The source id of dataset</param>
        /// <param name="reverse">If true then reverse the order of the list and the startIndex is from the end of the list.
        ///    Otherwise it is ordered by the date and time the survey was taken.</param>
        /// <param name="flag">Indicates whether the geometry is deleted. default geometry is all.</param>
        /// <param name="startIndex">The start point of the lsit, default is zero.</param>
        /// <param name="count">The number of point need to list, default is 100000000.</param>
        int GetGeometryNumberOfDataSet(int datasetId, bool reverse,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0,
            int count = ServiceConst.MaxGeoObj);

        #endregion

        //*****************************************|
        //                                         |
        //                   Job                   |
        //                                         |
        //*****************************************|

        #region Job

        #region Geometry

        List<IGeometry> ListGeometriesOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.None,
            FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0, int count = 20);

        /// <summary>
        /// crsDefault is optional; count defaults to 20 and solutionType to All, so a call with
        /// only job and order returns the first page of every solution.
        /// </summary>
        List<PointPoco> ListPointsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Asynchronous twin of ListPointsOfJob with identical defaults.
        /// </summary>
        Task<List<PointPoco>> ListPointsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Lists points of a single layer by id instead of a whole job; there is no source type
        /// filter here.
        /// </summary>
        List<PointPoco> ListPointsOfDataLayer(int layerId, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20,
            SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Asynchronous twin of ListPointsOfDataLayer.
        /// </summary>
        Task<List<PointPoco>> ListPointsOfDataLayerAsync(int layerId, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20,
            SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Unlike the line, arc and transition counters, count defaults to 20 here, so a count
        /// taken with defaults is bounded by one page.
        /// </summary>
        int GetPointsNumberOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, 
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Asynchronous twin of GetPointsNumberOfJob, also defaulting count to 20.
        /// </summary>
        Task<int> GetPointsNumberOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, 
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Count defaults to 20, matching the point listing rather than the larger geometry count
        /// default.
        /// </summary>
        int GetPointsNumberOfDataLayer(int layerId, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20,
            SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// Asynchronous twin of GetPointsNumberOfDataLayer.
        /// </summary>
        Task<int> GetPointsNumberOfDataLayerAsync(int layerId, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, int startIndex = 0, int count = 20,
            SolutionType solutionType = SolutionType.All);

        /// <summary>
        /// crs selects the output system and crsDefault the fallback; both may be null.
        /// </summary>
        PointPoco GetPoint(int id, ICrs crs = null, ICrs crsDefault = null);

        /// <summary>
        /// count defaults to 100000000 so the default call counts effectively all lines rather than
        /// one page.
        /// </summary>
        Task<int> GetLinesNumberOfJobAsync(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.None,
            FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0,
            int count = ServiceConst.MaxGeoObj);

        /// <summary>
        /// Synchronous twin of GetLinesNumberOfJobAsync with the same large default count.
        /// </summary>
        int GetLinesNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.None,
            FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0,
            int count = ServiceConst.MaxGeoObj);

        /// <summary>
        /// Returns one line; GetLines below returns a list for the same id.
        /// </summary>
        LinePoco GetLine(int id, ICrs crs = null, ICrs crsDefault = null);

        /// <summary>
        /// isDxf selects DXF handling, so one id may yield several lines.
        /// </summary>
        List<LinePoco> GetLines(int id, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false);

        Task<List<LinePoco>> ListLinesOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        List<LinePoco> ListLinesOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        /// <summary>
        /// Large default count so the default call counts all arcs.
        /// </summary>
        int GetArcsNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.None,
            FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0,
            int count = ServiceConst.MaxGeoObj);

        /// <summary>
        /// isDxf has the same role as in GetLines.
        /// </summary>
        ArcPoco GetArc(int id, ICrs crs = null, ICrs crsDefault = null, bool isDxf = false);

        Task<List<ArcPoco>> ListArcsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        List<ArcPoco> ListArcsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        /// <summary>
        /// Large default count so the default call counts all transitions.
        /// </summary>
        int GetTransitionsNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.None,
            FeatureSourceType sourceType = FeatureSourceType.All, int startIndex = 0,
            int count = ServiceConst.MaxGeoObj);

        TransitionPoco GetTransition(int id, ICrs crs = null, ICrs crsDefault = null);

        Task<List<TransitionPoco>> ListTransitionsOfJobAsync(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        List<TransitionPoco> ListTransitionsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null,
            FeatureFlag flag = FeatureFlag.None, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20);

        /// <summary>
        /// Three overloads delete by poco, by feature, or by id plus data set id; each returns a
        /// NamePoco.
        /// </summary>
        NamePoco DeleteGeometry(GeometryPoco geometry);

        NamePoco DeleteGeometry(IGeoFeature geoFeature);

        /// <summary>
        /// Both the geometry id and its data set id are required.
        /// </summary>
        NamePoco DeleteGeometry(int id, int dataSetId);

        Task<NamePoco> DeleteGeometryAsync(GeometryPoco geometry);
        /// <summary>
        /// 获取源类型对应的点包含的数据集编号
        /// </summary>
        /// <param name="sourceType">源类型</param>
        /// <param name="datasets">总数据集编号列表</param>
        /// <returns>点包含的数据集编号</returns>
        int GetDatasetIdBySourceType(FeatureSourceType sourceType, List<int> datasets);
        /// <summary>
        /// 获取源类型对应的点包含的数据集编号列表
        /// </summary>
        /// <param name="sourceType">源类型</param>
        /// <param name="datasets">总数据集编号列表</param>
        /// <returns>点包含的数据集编号列表</returns>
        int[] GetDatasetsIdByFeatureSourceType(FeatureSourceType sourceType, List<int> datasets);
        #endregion

        #region Save

        /// <summary>
        /// antennaRealHeight defaults to 0 and uniqueName to true; isGridCoor states whether input
        /// coordinates are grid rather than geographic.
        /// </summary>
        NamePoco SavePoint(PointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor, double antennaRealHeight = 0, bool uniqueName = true);

        /// <summary>
        /// Batch form of SavePoint taking the same conversion arguments for every point.
        /// </summary>
        NamePoco SavePoints(List<PointPoco> points, ICrs crs, ICrs crsDefault, bool isGridCoor, double antennaRealHeight = 0, bool uniqueName = true);

        /// <summary>
        /// Returns false when the coordinate could not be transformed.
        /// </summary>
        bool TransformPointCoordinate(GeometryPointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor);

        /// <summary>
        /// Lines take no CRS arguments, unlike points, arcs and transitions.
        /// </summary>
        NamePoco SaveLine(LinePoco line, bool uniqueName = true);

        NamePoco SaveMultiLine(LinePoco line, bool uniqueName = true);

        NamePoco SaveArc(ArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor, bool uniqueName = true);

        /// <summary>
        /// Despite the parameter name arc, this saves a transition.
        /// </summary>
        NamePoco SaveTransition(TransitionPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor, bool uniqueName = true);

        NamePoco SaveGeometryPoint(GeometryPointPoco point, ICrs crs, ICrs crsDefault, bool isGridCoor);

        NamePoco SaveGeometryLine(GeometryLinePoco line, ICrs crs, ICrs crsDefault, bool isGridCoor);

        NamePoco SaveGeometryPolygon(GeometryPolygonPoco polygon, ICrs crs, ICrs crsDefault, bool isGridCoor);

        NamePoco SaveGeometryCircle(GeometryCirclePoco circle, ICrs crs, ICrs crsDefault, bool isGridCoor);

        NamePoco SaveGeometryArc(GeometryArcPoco arc, ICrs crs, ICrs crsDefault, bool isGridCoor);

        /// <summary>
        /// Saves a mixed list of geometry pocos under one CRS pair.
        /// </summary>
        NamePoco SaveGeometryPocos(List<GeometryPoco> pocos, ICrs crs, ICrs crsDefault, bool isGridCoor);
        /// <summary>
        /// Counterpart of SaveGeometryPocos for geometries that already exist.
        /// </summary>
        NamePoco UpdateGeometryPocos(List<GeometryPoco> pocos, ICrs crs, ICrs crsDefault, bool isGridCoor);

        #endregion

        #endregion
    }
}
