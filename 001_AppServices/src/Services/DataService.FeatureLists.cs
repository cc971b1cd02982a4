/*
 * Lists the points, lines, arcs and transitions of a job's data sets, or of one data layer, as
 * pocos a page at a time. Every path goes through ListFeatures, which asks the data manager for
 * one geometry type. Each feature is then converted, those that did not convert are dropped, and
 * the rest go to Page. The count methods build the same page and return its size, so they count at
 * most count items from startIndex, not every feature. NameExist reuses ListFeatures on a single
 * data set.
 */
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.Services.Services
{
    /// <summary>
    /// The job and layer listings and counts of points, lines, arcs and transitions, and the name
    /// check of the save methods.
    /// </summary>
    public partial class DataService
    {
        #region Point

        /// <summary>
        /// Returns the number of points on the page ListPointsOfJob builds, so with the default
        /// count of 20 the result is never more than 20.
        /// </summary>
        public int GetPointsNumberOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            return ListPointsOfJob(jobPoco, reverse, crsDefault, flag, sourceType, startIndex, count, solutionType).Count;
        }

        public int GetPointsNumberOfDataLayer(int layerId, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            return ListPointsOfDataLayer(layerId, reverse, crsDefault, flag, startIndex, count, solutionType).Count;
        }

        public List<PointPoco> ListPointsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            // The points come with the job's grid coordinates, which the stakeout and data screens show from this list.
            var crs = string.IsNullOrEmpty(jobPoco.CoordSys?.SystemName) ? null : crsManager.GetCrsByName(jobPoco.CoordSys.SystemName, jobPoco.CoordSys.ZoneName);
            // The data sets are those of the job chosen by sourceType. crs stays null when the job
            // names no coordinate system, and only crsDefault then reaches the conversion.
            return ListPoints(GetDatasetsIdByFeatureSourceType(sourceType, jobPoco.DataSetList), reverse, crs, crsDefault, flag, startIndex, count, solutionType);
        }

        public List<PointPoco> ListPointsOfDataLayer(int layerId, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any,
            int startIndex = 0, int count = 20, SolutionType solutionType = SolutionType.All)
        {
            // A layer listing takes that one data set and no job coordinate system, only
            // crsDefault.
            return ListPoints(new[] { layerId }, reverse, null, crsDefault, flag, startIndex, count, solutionType);
        }

        /// <summary>
        /// Points of the data sets whose solution is one of solutionType, paged after that filter.
        /// </summary>
        private List<PointPoco> ListPoints(int[] datasetIds, bool reverse, ICrs crs, ICrs crsDefault, FeatureFlag flag, int startIndex, int count, SolutionType solutionType)
        {
            // Conversion, source type and the solution filter are lazy and run before paging, so
            // startIndex and count apply to the matching points. With startIndex 20 and count 20
            // the result is the 21st to 40th point whose solution is in solutionType.
            var points = ListFeatures(datasetIds, GeometryType.Point, reverse, flag)
                .Select(feature =>
                {
                    var poco = ServiceMethod.PointToPointPoco(feature, crs, crsDefault);
                    if (poco != null)
                        poco.SourceType = GetSourceTypeByDatasetId(poco.DataSetId);
                    return poco;
                })
                .Where(poco => poco != null && solutionType.Contains(ServiceMethod.GetSolutionType(poco.SolutionType)));
            return Page(points, startIndex, count);
        }

        #endregion

        #region Line, arc, transition

        /// <summary>
        /// Unlike the listings, the count methods default count to ServiceConst.MaxGeoObj, so a
        /// call without count counts up to that limit rather than 20. No crs is passed, as only the
        /// number is used.
        /// </summary>
        public int GetLinesNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            return ListLinesOfJob(jobPoco, reverse, null, flag, sourceType, startIndex, count).Count;
        }

        public List<LinePoco> ListLinesOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            // Lines, like arcs and transitions below, are converted with crsDefault alone and no
            // job coordinate system.
            return ListOfJob(jobPoco, GeometryType.LineString, reverse, flag, sourceType, startIndex, count, f => ServiceMethod.LineToLinePoco(f, null, crsDefault));
        }

        public int GetArcsNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            return ListArcsOfJob(jobPoco, reverse, null, flag, sourceType, startIndex, count).Count;
        }

        public List<ArcPoco> ListArcsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            return ListOfJob(jobPoco, GeometryType.Arc, reverse, flag, sourceType, startIndex, count, f => ServiceMethod.ArcToArcPoco(f, null, crsDefault));
        }

        public int GetTransitionsNumberOfJob(JobPoco jobPoco, bool reverse, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = ServiceConst.MaxGeoObj)
        {
            return ListTransitionsOfJob(jobPoco, reverse, null, flag, sourceType, startIndex, count).Count;
        }

        public List<TransitionPoco> ListTransitionsOfJob(JobPoco jobPoco, bool reverse, ICrs crsDefault = null, FeatureFlag flag = FeatureFlag.Any, FeatureSourceType sourceType = FeatureSourceType.All,
            int startIndex = 0, int count = 20)
        {
            return ListOfJob(jobPoco, GeometryType.Transition, reverse, flag, sourceType, startIndex, count, f => ServiceMethod.TransitionToTransitionPoco(f, null, crsDefault));
        }

        /// <summary>
        /// The shared path for lines, arcs and transitions has no solution filter. Features whose
        /// conversion returns null are dropped before paging, so they take no place on a page.
        /// </summary>
        private List<T> ListOfJob<T>(JobPoco jobPoco, GeometryType type, bool reverse, FeatureFlag flag, FeatureSourceType sourceType, int startIndex, int count, Func<IGeoFeature, T> convert)
            where T : class
        {
            var ids = GetDatasetsIdByFeatureSourceType(sourceType, jobPoco.DataSetList);
            return Page(ListFeatures(ids, type, reverse, flag).Select(convert).Where(poco => poco != null), startIndex, count);
        }

        #endregion

        /// <summary>
        /// True when the data set of the geometry already holds a feature of the type with its name.
        /// </summary>
        private bool NameExist(GeometryType type, GeometryPoco geometry)
        {
            // Reads all features of that type in the geometry's data set whatever their flags, and
            // compares the Name attribute by exact, case-sensitive string equality.
            return ListFeatures(new[] { geometry.DataSetId }, type, false, FeatureFlag.All)
                .Any(feature => ServiceMethod.GetAttribute(feature, PointAttribute.Name) == geometry.Name);
        }

        /// <summary>
        /// Features of one type in the data sets; none when no data set is given, as the data
        /// manager reads an empty id list as every data set.
        /// </summary>
        private IEnumerable<IGeoFeature> ListFeatures(int[] datasetIds, GeometryType type, bool reverse, FeatureFlag flag)
        {
            if (datasetIds == null || datasetIds.Length == 0)
                return Enumerable.Empty<IGeoFeature>();
            return dataManager.GetFeatures(datasetIds, new[] { type }, flag, FlagRelation.Within, null, reverse);
        }

        private static List<T> Page<T>(IEnumerable<T> items, int startIndex, int count)
        {
            // A negative startIndex or count is taken as zero: startIndex -5 with count 10 gives
            // the first ten items, and count 0 gives an empty list. Take stops the lazy sequence
            // once count items are reached, so later features are never converted.
            return items.Skip(Math.Max(0, startIndex)).Take(Math.Max(0, count)).ToList();
        }
    }
}
