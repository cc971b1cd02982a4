/*
 * Connects callers to the import/export manager, the data manager and the configuration store, and
 * turns survey points into JobXML field-book nodes. File, CRS and text transfers pass straight
 * through, while feature exports hand the manager a filter that decides which features reach the
 * exporter. Customize templates are stored as serialized content under one of four configuration
 * keys, and defaults are created on first read. JobXML import parses a file and adds each point to
 * a newly added dataset. The field-book formatters share a ref node index and a
 * DataEnvironmentApplied object, so most setup records are written only when they change and later
 * records can cite their hex indices.
 */
using App.Services.ImportExport;
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Files;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Definition.Enums;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Io.JobXml;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Misc;
using Brimeto.Ems.Units;
using System.Collections.Generic;
using Brimeto.Ems.Io;
using System.Linq;
using System.Composition;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using System.Globalization;
using System.Threading;

namespace App.Services.Services
{
    [Export(typeof(Interface.IImportExportService)), Shared]
    public partial class ImportExportService : ServiceBase, Interface.IImportExportService
    {

        /// <summary>
        /// Handles directories, file listing, raw content and feature import/export; most public
        /// members here pass their arguments to it unchanged.
        /// </summary>
        IImportExportManager importExportManager;
        /// <summary>
        /// Creates and stores the dataset and the point features during JobXML import.
        /// </summary>
        IDataManager dataManager;
        ICrsManager crsManager;
        /// <summary>
        /// Shared by every JobXML read made through this service instance.
        /// </summary>
        JobXMLHoster jobxmHoster;
        /// <summary>
        /// Used here only to check that a JobXML file exists before it is parsed.
        /// </summary>
        ICommonIOFile fileSystem;
        /// <summary>
        /// Holds customize templates as serialized text under the keys chosen by
        /// GetCustomizeTemplateKey.
        /// </summary>
        IConfigureManager configManager;
        /// <summary>
        /// The composition container supplies the five managers through this constructor; the
        /// JobXML hoster is the one dependency created locally.
        /// </summary>
        [ImportingConstructor]
        public ImportExportService(IImportExportManager importExportManager, IDataManager dataManager,
            IConfigureManager configManager,
            ICrsManager crsManager,
            ICommonIOFile fileSystem)
        {
            this.importExportManager = importExportManager;
            this.dataManager = dataManager;
            this.configManager = configManager;
            this.crsManager = crsManager;
            this.fileSystem = fileSystem;
            jobxmHoster = new JobXMLHoster();
        }
        /// <summary>
        /// A null assignment is ignored, so the manager keeps its previous directory; any other
        /// string, including an empty one, is passed through.
        /// </summary>
        public string ImportDirectory
        { get { return importExportManager.ImportDirectory; } set { if (value != null) importExportManager.ImportDirectory = value; } }
        /// <summary>
        /// Same null guard as ImportDirectory: assigning null leaves the export directory
        /// unchanged.
        /// </summary>
        public string ExportDirectory
        { get { return importExportManager.ExportDirectory; } set { if (value != null) importExportManager.ExportDirectory = value; } }

        /// <summary>
        /// The default pattern "*.*" is forwarded as is; the matching rules are the manager's.
        /// </summary>
        public IEnumerable<string> ListFiles(string path, string searchPattern = "*.*")
        {
            return importExportManager.ListFiles(path, searchPattern);
        }

        /// <summary>
        /// Import always runs in ImportMode.SkipErrors, and callers cannot choose another mode
        /// here. The SRID, coordinate flags and unit types are forwarded unchanged.
        /// </summary>
        public Task<ImportExportResult> ImportFromAsync(string path, IDataSetMetadata toDataset, int sourceSrid, bool isWgs84,
            bool isFromLlh, IImporter importer, CancellationToken ct, DistanceType distanceType, AngleType angleType)
        {
            return importExportManager.ImportFromAsync(path, toDataset, sourceSrid, isWgs84, isFromLlh, importer, ImportMode.SkipErrors, ct, distanceType, angleType);
        }

        public Task<ImportExportResult> ExportToAsync(string path, int[] datasetids, int targetSrid, ICrs crsDefault, IExporter exporter, CancellationToken ct, DistanceType distanceType, Brimeto.Ems.Definition.FeatureFlag flag = Brimeto.Ems.Definition.FeatureFlag.All, SolutionType solutionType = SolutionType.All)
        {
            // Because && binds tighter than ||, line strings, multi-line strings and polygons pass
            // whenever their dataset id is listed, while points must also match the feature flag
            // and the requested solution types. Example: with datasetids {3}, a polygon in dataset
            // 3 is exported whatever its flags; a point in dataset 3 whose flags fall outside flag
            // is dropped; any feature with a null geometry or in dataset 5 is dropped. Other
            // geometry types never pass. Export runs in ExportMode.SkipErrors.
            return importExportManager.ExportToAsync(path, x => x.Geometry != null && ((x.Geometry.Type == GeometryType.LineString && datasetids.Contains(x.DataSetId)) ||
                        (x.Geometry.Type == GeometryType.MultiLineString && datasetids.Contains(x.DataSetId)) ||
                         (x.Geometry.Type == GeometryType.Polygon && datasetids.Contains(x.DataSetId)) ||
                        x.Geometry.Type == GeometryType.Point && datasetids.Contains(x.DataSetId) &&
                        ServiceMethod.PointTypeContains(x.Flags, flag) && solutionType.Contains(ServiceMethod.GetSolutionType(GetExportPointSolutionType(x))))
                        , targetSrid, crsDefault, exporter, ExportMode.SkipErrors, ct, distanceType);
        }

        /// <summary>
        /// Produces a point's solution type text for the export filters by converting the feature
        /// to a PointPoco. When the conversion yields null, it returns an empty string, which is
        /// then passed to ServiceMethod.GetSolutionType like any other value.
        /// </summary>
        private string GetExportPointSolutionType(IGeoFeature x)
        {
            PointPoco pointPoco = ServiceMethod.PointToPointPoco(x, null, null);
            if (pointPoco == null)
            {
                return string.Empty;
            }
            return pointPoco.SolutionType;
        }

        #region import-export-custom-template
        /// <summary>
        /// Reads the stored template for one import/export and optical/non-optical combination. A
        /// failed lookup creates, stores and returns the default template instead. A successful
        /// lookup deserializes Item1 and copies Item3 into UpdateTime, so the caller sees the
        /// store's time rather than the serialized one. Any exception, including a deserialization
        /// failure, is logged and yields null.
        /// </summary>
        public ImportExportCustomizePoco GetCustomizeTemplate(bool isImport, bool isOptical)
        {
            try
            {
                string key = GetCustomizeTemplateKey(isImport, isOptical);
                Tuple<string, DateTime, DateTime> tuple;
                // TryGetValueWithTime returns the content in Item1 and the update time in Item3;
                // Item2 is not read here.
                if (!ReturnCodeExt.IsSuccess(configManager.TryGetValueWithTime(key, out tuple)))
                {
                    return CreateImportExportCustomizeTemplate(isImport, isOptical);
                }
                else
                {
                    var rt = ServiceMethod.DeserialContent<ImportExportCustomizePoco>(tuple.Item1);
                    rt.UpdateTime = tuple.Item3;
                    return rt;
                }
            }
            catch (Exception exc)
            {
                this.Logger<ImportExportService>().Error(exc.ToString());
                return null;
            }
        }

        /// <summary>
        /// Serializes the template and writes it with Update under the same key used for reading;
        /// the result is true only when the store reports success. Serialization or store
        /// exceptions are logged and return false. The poco's UpdateTime is serialized along with
        /// it, but the next GetCustomizeTemplate overwrites it with the store's timestamp.
        /// </summary>
        public bool SetCustomizeTemplate(ImportExportCustomizePoco paramPoco, bool isImport, bool isOptical)
        {
            try
            {
                string paramPocoContent = ServiceMethod.SerialContent<ImportExportCustomizePoco>(paramPoco);
                return ReturnCodeExt.IsSuccess(configManager.Update(GetCustomizeTemplateKey(isImport, isOptical), paramPocoContent));
            }
            catch (Exception exc)
            {
                this.Logger<ImportExportService>().Error(exc.ToString());
                return false;
            }
        }

        /// <summary>
        /// Builds the default template, adds it to the configuration store and returns it, or
        /// returns null if storing fails. Both variants use a comma delimiter, start with the same
        /// eight name, code and coordinate columns and end with DateTime. The optical variant adds
        /// six total-station columns (15 in all), and the non-optical variant adds five precision,
        /// solution and photo columns (14 in all).
        /// </summary>
        private ImportExportCustomizePoco CreateImportExportCustomizeTemplate(bool isImport, bool isOptical)
        {
            string key = GetCustomizeTemplateKey(isImport, isOptical);
            ImportExportCustomizePoco paramPoco;
            if (isOptical)
            {
                paramPoco = new ImportExportCustomizePoco
                {
                    UpdateTime = DateTime.MinValue,
                    Delimiter = Utils.Delimiter.comma,
                    ImportExportColNameList = new List<string>
                    {
                        ImportExportColName.Name,
                        ImportExportColName.Code,
                        ImportExportColName.North,
                        ImportExportColName.East,
                        ImportExportColName.Elevation,
                        ImportExportColName.Latitude,
                        ImportExportColName.Longitude,
                        ImportExportColName.Height,
                        ImportExportColNameOptical.HA,
                        ImportExportColNameOptical.VA,
                        ImportExportColNameOptical.SD,
                        ImportExportColNameOptical.InstrumentHeight,
                        ImportExportColNameOptical.TargetHeight,
                        ImportExportColNameOptical.ScaleFactor,
                        ImportExportColName.DateTime,
                    },
                };
            }
            else
            {
                paramPoco = new ImportExportCustomizePoco
                {
                    UpdateTime = DateTime.MinValue,
                    Delimiter = Utils.Delimiter.comma,
                    ImportExportColNameList = new List<string>
                    {
                        ImportExportColName.Name,
                        ImportExportColName.Code,
                        ImportExportColName.North,
                        ImportExportColName.East,
                        ImportExportColName.Elevation,
                        ImportExportColName.Latitude,
                        ImportExportColName.Longitude,
                        ImportExportColName.Height,
                        ImportExportColNameGnss.H_Precision,
                        ImportExportColNameGnss.V_Precision,
                        ImportExportColNameGnss.PDOP,
                        ImportExportColNameGnss.Solution,
                        ImportExportColNameGnss.Photo,
                        ImportExportColName.DateTime,
                    },
                };
            }
            // UpdateTime stays DateTime.MinValue in the returned object; only templates read back
            // through GetCustomizeTemplate carry the stored time.
            var content = ServiceMethod.SerialContent<ImportExportCustomizePoco>(paramPoco);
            // A failed Add returns null without touching the store further, so that
            // GetCustomizeTemplate call also returns null.
            var code = configManager.Add(key, content, false);
            if (ReturnCodeExt.IsSuccess(code))
            {
                // The entry is read back to confirm it can be retrieved. If it cannot, it is
                // removed so that the next GetCustomizeTemplate tries creation again instead of
                // finding an unreadable entry, and null is returned.
                if (!ReturnCodeExt.IsSuccess(configManager.TryGetValueWithTime(key, out Tuple<string, DateTime, DateTime> _tuple)))
                {
                    configManager.Remove(key);
                    return null;
                }
                return paramPoco;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps the two flags onto four distinct keys: import optical, export optical, import
        /// non-optical and export non-optical. Get, Set and Create all go through this method, so a
        /// template saved for one combination is never read for another.
        /// </summary>
        private string GetCustomizeTemplateKey(bool isImport, bool isOptical)
        {
            string key;
            if (isOptical)
            {
                if (isImport)
                {
                    key = ConfigTags.ImportCustomizeTemplateOptical;
                }
                else
                {
                    key = ConfigTags.ExportCustomizeTemplateOptical;
                }
            }
            else
            {
                if (isImport)
                {
                    key = ConfigTags.ImportCustomizeTemplate;
                }
                else
                {
                    key = ConfigTags.ExportCustomizeTemplate;
                }
            }
            return key;
        }
        #endregion

        #region crs-file
        /// <summary>
        /// CRS content is transferred as raw bytes and is not parsed here; content is whatever the
        /// manager's ImportContent puts in the out parameter.
        /// </summary>
        public ReturnCode ImportCrs(string path, out byte[] content)
        {
            return this.importExportManager.ImportContent(path, out content);
        }

        public ReturnCode ExportCrs(string path, byte[] content)
        {
            return this.importExportManager.ExportContent(path, content);
        }
        #endregion

        #region txt-file
        /// <summary>
        /// The text helpers call the manager directly; the async versions await its tasks, so
        /// exceptions surface at the caller's await.
        /// </summary>
        public string ImportString(string path)
        {
            return this.importExportManager.ImportString(path);
        }

        public async Task<string> ImportStringAsync(string path)
        {
            return await this.importExportManager.ImportStringAsync(path);
        }

        public ReturnCode ExportString(string path, string content)
        {
            return this.importExportManager.ExportString(path, content);
        }

        public async Task<ReturnCode> ExportStringAsync(string path, string content)
        {
            return await this.importExportManager.ExportStringAsync(path, content);
        }
        #endregion

        #region import-export-jxl
        /// <summary>
        /// Runs the synchronous ImportJobXMLCrs as a separate task through Task.Factory.StartNew;
        /// the task result is null when the file is missing.
        /// </summary>
        public Task<ICrs> ImportJobXMLCrsAsync(string path)
        {
            return Task.Factory.StartNew(() =>
            {
                return ImportJobXMLCrs(path);
            });
        }

        /// <summary>
        /// Returns null for a missing file without calling the hoster; otherwise it returns the
        /// hoster's result as is, including null.
        /// </summary>
        public ICrs ImportJobXMLCrs(string path)
        {
            if (!fileSystem.FileExists(path))
            {
                return null;
            }
            return jobxmHoster.GetCrsFromJxl(path);
        }

        /// <summary>
        /// Wraps ImportJobXMLData in a task the same way ImportJobXMLCrsAsync wraps the CRS read.
        /// </summary>
        public Task<ImportJxlResult> ImportJobXMLDataAsync(string path, ICrs crs, ICrs crsDefault, string dataSetName)
        {
            return Task.Factory.StartNew(() =>
            {
                return ImportJobXMLData(path, crs, crsDefault, dataSetName);
            });
        }

        /// <summary>
        /// Creates and adds a dataset named dataSetName, parses the JobXML file and adds one point
        /// feature per parsed reduction. The dataset is added before the file is checked, so a
        /// missing file, or a parse that returns no data or no environment, still leaves the new
        /// dataset in place on rt.dataSet with isSuccess false. If adding the dataset fails, rt is
        /// returned at once without a dataset assigned.
        /// </summary>
        public ImportJxlResult ImportJobXMLData(string path, ICrs crs, ICrs crsDefault, string dataSetName)
        {
            ImportJxlResult rt = new ImportJxlResult();

            var dataSet = dataManager.CreateDataSet(dataSetName);
            if (ReturnCodeExt.IsSuccess(dataManager.AddDataSet(dataSet)))
            {
                rt.dataSet = dataSet;
            }
            else
            {
                return rt;
            }
            if (!fileSystem.FileExists(path))
            {
                return rt;
            }
            var data = jobxmHoster.GetDataFromJxl(path, crs, crsDefault);
            if (data == null || data.Environment == null)
            {
                return rt;
            }
            // The grid flag and coordinate system are copied before the points, so they are set
            // even when Reductions is null and no point is added.
            rt.CoordinateFromGrid = data.CoordinateFromGrid;
            rt.crs = data.Environment.CoordinateSystem;
           
            if (data.Reductions != null && data.Reductions.Items != null)
            {
                // Each failing reduction is counted, its list position is recorded, and the loop
                // moves on. Example: with five items, where item 1 has no geometry and item 3
                // fails AddFeature, the result is errorPointCount 2, errorPointIndex [1, 3] and
                // correctPointCount 3.
                for (var i = 0; i < data.Reductions.Items.Count; i++)
                {
                    JxlPoint item = data.Reductions.Items[i];
                    if (item == null || item.Geometry == null)
                    {
                        rt.errorPointCount++;
                        rt.errorPointIndex.Add(i);
                        continue;
                    }
                    // Features are created in the new dataset with the Point flag. The reduction's
                    // geometry is assigned as is, and its attributes are reduced to name and code
                    // by JxlAttrToGeoFeatureAttr.
                    var pt = dataManager.CreateFeature(rt.dataSet.Id, FeatureFlag.Point);
                    if (pt == null)
                    {
                        rt.errorPointCount++;
                        rt.errorPointIndex.Add(i);
                        continue;
                    }
                    pt.Geometry = item.Geometry;
                    pt.Attributes = JxlAttrToGeoFeatureAttr(item.Attributes);
                    if (!ReturnCodeExt.IsSuccess(dataManager.AddFeature(pt)))
                    {
                        rt.errorPointCount++;
                        rt.errorPointIndex.Add(i);
                        continue;
                    }
                    rt.correctPointCount++;
                }
            }
            // isSuccess becomes true once the file has been parsed, however many points failed, so
            // callers must check the counts to detect a partial import.
            rt.isSuccess = true;
            return rt;
        }
        /// <summary>
        /// Keeps only the JobXML Name and Code entries and stores them under the point attribute
        /// keys. A missing entry becomes an empty string, so both keys are always present and every
        /// other attribute is dropped.
        /// </summary>
        private Dictionary<string, string> JxlAttrToGeoFeatureAttr(Dictionary<string, string> jxl_attr)
        {
            Dictionary<string, string> return_attr = new Dictionary<string, string>();

            // Name
            return_attr.Add(PointAttribute.Name, GetValueFromDict(jxl_attr, "Name", ""));
            // Code
            return_attr.Add(PointAttribute.Code, GetValueFromDict(jxl_attr, "Code", ""));
            return return_attr;
        }
        #endregion


        /// <summary>
        /// Runs ExportJobXML as a separate task with the same arguments; the optional
        /// ActionCopyRtdFile delegate is passed along unchanged, null included.
        /// </summary>
        public Task<ReturnCode> ExportJobXMLAsync(string path, JxlExportInfo jxlExportInfo, DataEnvironment dataEnvironment, Func<string, bool> ActionCopyRtdFile = null)
        {
            return Task.Factory.StartNew(() =>
            {
                return ExportJobXML(path, jxlExportInfo, dataEnvironment, ActionCopyRtdFile);
            });
        }

        #region FormatFieldBook
        /// <summary>
        /// Produces the single UnitsRecord node, which declares fixed units: metres, decimal
        /// degrees, north-east-elevation order, Celsius, mmHg and so on. Its index is written as
        /// eight lowercase hex digits, so index 26 becomes "0000001a", and its timestamp is the
        /// current UTC time in the sortable "s" format. It advances index by one so the next node
        /// gets a fresh number.
        /// </summary>
        private List<Tuple<JxlNodeHeader, Dictionary<string, string>>> FormatFieldBookUnitsRecord(ref int index)
        {
            Dictionary<string, string> node_attrs = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> unitsRecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagUnitsRecord, Index = index.ToString("x8"), TimeStamp = DateTime.UtcNow.ToString("s") },
                    node_attrs
                );
            node_attrs.Add(JXLTag.kJXLTagDistanceUnits, "Metres");
            node_attrs.Add(JXLTag.kJXLTagHeightUnits, "Metres");
            node_attrs.Add(JXLTag.kJXLTagAngleUnits, "DecimalDegrees");
            node_attrs.Add(JXLTag.kJXLTagAzimuthFormat, "Azimuth");
            node_attrs.Add(JXLTag.kJXLTagLatitudeLongitudeUnits, "DecimalDegrees");
            node_attrs.Add(JXLTag.kJXLTagCoordinateOrder, "North-East-Elevation");
            node_attrs.Add(JXLTag.kJXLTagTemperatureUnits, "Celsius");
            node_attrs.Add(JXLTag.kJXLTagPressureUnits, "mmHg");
            node_attrs.Add(JXLTag.kJXLTagGradeUnits, "Percentage");
            node_attrs.Add(JXLTag.kJXLTagAreaUnits, "SquareMetres");
            node_attrs.Add(JXLTag.kJXLTagStationingFormat, "1+000.0");

            index++;

            List<Tuple<JxlNodeHeader, Dictionary<string, string>>> nodes = new List<Tuple<JxlNodeHeader, Dictionary<string, string>>>();
            nodes.Add(unitsRecord);
            return nodes;
        }

        /// <summary>
        /// True for the five GNSS creation types. For these, FormatFieldBook writes base and rover
        /// setup nodes and the GNSS quality fields of the point record.
        /// </summary>
        private bool isGpsPoint(PointCreationType creationType)
        {
            switch (creationType)
            {
                // GPS
                case PointCreationType.GpsStaticObservation:
                case PointCreationType.GpsStakeOutObservation:
                case PointCreationType.GpsRTKControlPoint:
                case PointCreationType.GpsContinuousTimePoint:
                case PointCreationType.GpsContinuousDistancePoint:
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// True for the six total-station observation types. Resection is not among them:
        /// FormatFieldBook checks it separately, so it gets setup nodes but no circle readings in
        /// its own point record.
        /// </summary>
        private bool isTotalStationPoint(PointCreationType creationType)
        {
            switch (creationType)
            {
                // TS
                case PointCreationType.DirectReading:
                case PointCreationType.AngleOnly:
                case PointCreationType.AngleOffset:
                case PointCreationType.HorizontalAngleOffset:
                case PointCreationType.VerticalAngleOffset:
                case PointCreationType.DistanceOffset:
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// Creation types whose point record carries coordinates taken from the geometry. Unknown
        /// is included, and FormatFieldBook maps unparsable creation types to Unknown, so such
        /// points still export their coordinates.
        /// </summary>
        private bool isGridOnly(PointCreationType creationType)
        {
            switch (creationType)
            {
                // GRID_ONLY
                case PointCreationType.Coordinates:
                case PointCreationType.CogoCalculated:
                case PointCreationType.FromABaseline:
                case PointCreationType.DistanceDistanceIntersection:
                case PointCreationType.BearingAndDistanceFromAPoint:
                case PointCreationType.BearingDistancePointIntersection:
                case PointCreationType.TurnedAngleAndDistance:
                case PointCreationType.Unknown:
                    return true;
                default: return false;
            }
        }
        /// <summary>
        /// Types whose point record also gets polar offset fields. Three of them are also
        /// grid-only, so their records hold both coordinates and polar fields. The two
        /// continuous-offset GNSS types are in neither isGpsPoint nor isGridOnly, so they get polar
        /// fields only.
        /// </summary>
        private bool hasPolar(PointCreationType creationType)
        {
            switch (creationType)
            {
                // AXIS_OFFSET
                case PointCreationType.BearingAndDistanceFromAPoint:
                case PointCreationType.BearingDistancePointIntersection:
                case PointCreationType.TurnedAngleAndDistance:
                case PointCreationType.GpsContinuousOffsetLeftPoint:
                case PointCreationType.GpsContinuousOffsetRightPoint:
                    return true;
                default: return false;
            }
        }

        /// <summary>
        /// Builds the nodes for one feature: setup nodes first when the creation type needs them,
        /// then its PointRecord, all numbered from index. The attr dictionary receives the name,
        /// code, survey method and classification as they are written; since Dictionary.Add throws
        /// on a duplicate key, callers must pass a dictionary without those keys. Example: a GNSS
        /// point with a new base and a new antenna, starting at index 10, yields base nodes 10 to
        /// 13, rover nodes 14 and 15 and the point record 16, leaving index at 17.
        /// </summary>
        private List<Tuple<JxlNodeHeader, Dictionary<string, string>>> FormatFieldBook(IGeoFeature geoFeature, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index, Dictionary<string, string> attr)
        {
            // unpack the parameters from geoFeature
            Dictionary<string, string> attrs = geoFeature.Attributes;
            IGeometry geometry = geoFeature.Geometry;
            List <Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs = new List<Tuple<JxlNodeHeader, Dictionary<string, string>>>();
            // specific node
            PointCreationType creationType;
            // A missing or unparsable creation type skips all setup nodes and becomes Unknown,
            // which isGridOnly treats as coordinates-only. Resection is routed to the
            // total-station setup even though isTotalStationPoint excludes it.
            if (Enum.TryParse<PointCreationType>(GetValueFromDict(attrs, PointAttribute.CreationType, ""), out creationType))
            {
                if (isGpsPoint(creationType))
                {
                    FormatFieldBookGps(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, ref index);
                }
                else if (isTotalStationPoint(creationType) || creationType == PointCreationType.Resection)
                {
                    FormatFieldBookTotalStation(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, creationType, ref index);
                }
            }
            else
            {
                creationType = PointCreationType.Unknown;
            }
            // pointrecord
            bool formatTime = DateTime.TryParseExact(GetValueFromDict(attrs, PointAttribute.DateTime, string.Empty), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time_stamp);
            // The DateTime attribute must match yyyyMMddHHmmss exactly under the invariant
            // culture; otherwise the timestamp is left empty instead of failing. The header is
            // built after the setup formatters have run, so the point record's index follows all
            // of its setup nodes.
            Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = formatTime?time_stamp.ToString("s"):string.Empty },
                    node_attrs0
                );
            string pointName = GetValueFromDict(attrs, PointAttribute.Name, "");
            node_attrs0.Add(JXLTag.kJXLTagName, pointName);
            attr.Add(JXLTag.kJXLTagName, pointName);
            string code = GetValueFromDict(attrs, PointAttribute.Code, "");
            node_attrs0.Add(JXLTag.kJXLTagCode, code);
            attr.Add(JXLTag.kJXLTagCode, code);
            // Both branches of the condition write the creation type's enum name, for example
            // "DirectReading".
            node_attrs0.Add(JXLTag.kJXLTagMethod, creationType == PointCreationType.Coordinates ? PointCreationType.Coordinates.ToString() : creationType.ToString());
            // The survey method combines the creation type with the point's solution type text;
            // GetSurveyMethod sets the priority order.
            var solution_type = ServiceMethod.GetSolutionType(GetValueFromDict(attrs, PointAttribute.SolutionType, ""));
            var survey_method = GetSurveyMethod(creationType, solution_type);
            node_attrs0.Add(JXLTag.kJXLTagSurveyMethod, survey_method);
            attr.Add(JXLTag.kJXLTagSurveyMethod, survey_method);
            // Classification comes from the feature flags, except for resection points, which are
            // always written as Construction.
            var classification = FeatureFlagToClassification(geoFeature.Flags);
            if (creationType == PointCreationType.Resection)
                classification = "Construction";
            node_attrs0.Add(JXLTag.kJXLTagClassification, classification);
            attr.Add(JXLTag.kJXLTagClassification, classification);
            node_attrs0.Add(JXLTag.kJXLTagDeleted, "false");
            // GNSS and total-station points get their observation fields here. Resection takes
            // neither branch and is neither grid-only nor polar, so its point record carries no
            // coordinates or observations of its own.
            if (isGpsPoint(creationType))
            {
                FormatFieldBookPointRecordGps(attrs, node_attrs0, dataEnvironment, dataEnvironmentApplied, solution_type);
            }
            else if (isTotalStationPoint(creationType))
            {
                FormatFieldBookPointRecordTotalStation(attrs, node_attrs0, dataEnvironment, dataEnvironmentApplied, creationType);
            }

            // Coordinates are written only when the geometry exists; a grid-only type with a null
            // geometry still gets a point record, just without coordinates.
            if (isGridOnly(creationType) && geometry != null)
            {
                FormatFieldBookPointRecordGrid(geometry, node_attrs0);
            }
            if (hasPolar(creationType))
            {
                // axis offset
                FormatPointRecordPolar(attrs, node_attrs0);
            }
            jxl_attrs.Add(pointrecord);

            // Only the point record's own slot is used up here; the setup formatters have already
            // advanced index for their nodes.
            index++;

            return jxl_attrs;
        }

        // Format FieldBook GPS node
        private void FormatFieldBookGps(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index)
        {
            // Base
            string referenceStationRecordName = GetValueFromDict(attrs, PointAttribute.ReferenceStationRecordName, "");
            // Writes the base setup and the rover equipment for a GNSS point, each only when it
            // differs from what dataEnvironmentApplied says was written last. Records are matched
            // by name and the first match is taken: the base by reference station record name, the
            // rover receiver by serial number and the rover antenna by antenna record name. Base
            // nodes come first, so the point record that follows can cite both the base name and
            // the rover antenna index.
            var resuReferenceStations = dataEnvironment.ReferenceStations.Where(x => ServiceMethod.GetReferenceStationRecordName(x) == referenceStationRecordName);
            if (resuReferenceStations != null && resuReferenceStations.Count() > 0)
            {
                var newReferenceStationRecord = resuReferenceStations.ElementAt(0);

                // Consecutive points on the same base write nothing more. The base block is
                // written again only when the station name changes, or for the first GNSS point
                // when no base has been applied yet.
                if (dataEnvironmentApplied.ReferenceStationRecord == null || ServiceMethod.GetReferenceStationRecordName(dataEnvironmentApplied.ReferenceStationRecord) != referenceStationRecordName)
                {
                    // Base pointrecord
                    Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = newReferenceStationRecord.TimeStamp.ToString("s") },
                            node_attrs0
                        );
                    // The reference station object held in dataEnvironment is renamed "$Base" plus
                    // this record's decimal index, for example "$Base10". The ReferenceRecord and
                    // later RTK_Base fields cite the new name, and the rename stays on the shared
                    // object.
                    newReferenceStationRecord.Name = "$Base" + index;
                    node_attrs0.Add("Name", newReferenceStationRecord.Name);
                    node_attrs0.Add("Code", newReferenceStationRecord.Code);
                    node_attrs0.Add("Description1", "BaseSetup");
                    node_attrs0.Add("Method", "FromBase");
                    node_attrs0.Add("SurveyMethod", "KeyedIn");
                    node_attrs0.Add("Classification", "Normal");
                    node_attrs0.Add(JXLTag.kJXLTagDeleted, "false");
                    // WGS84 values use the invariant culture, so a locale with comma decimals
                    // cannot change the number format.
                    node_attrs0.Add("WGS84.Latitude", newReferenceStationRecord.Latitude.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("WGS84.Longitude", newReferenceStationRecord.Longtitude.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("WGS84.Height", newReferenceStationRecord.Height.ToString(CultureInfo.InvariantCulture));
                    jxl_attrs.Add(pointrecord);

                    ++index;

                    // GPS equipment record for base
                    Dictionary<string, string> node_attrs1 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> gpsequipmentrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagGPSEquipmentRecord, Index = index.ToString("x8"), TimeStamp = newReferenceStationRecord.TimeStamp.ToString("s") },
                            node_attrs1
                        );
                    // The receiver fields of the base equipment record are always written empty.
                    node_attrs1.Add("ReceiverType", string.Empty);
                    node_attrs1.Add("ReceiverSerialNumber", string.Empty);
                    node_attrs1.Add("ReceiverFirmwareVersion", string.Empty);

                    string baseAntennaRecordName = GetValueFromDict(attrs, PointAttribute.BaseAntennaRecordName, "");
                    var resuBaseAntennaRecord = dataEnvironment.BaseAntennaRecords.Where(x => ServiceMethod.GetAntennaRecordName(x) == baseAntennaRecordName);
                    // Antenna details come from the base antenna record named on the point. Blank
                    // values fall back to "Unknown Broadcast" or "0", an AntennaNumber of "-1"
                    // becomes "0", and zero offsets are written as "0.0000". With no match, the
                    // same defaults fill every field.
                    if (resuBaseAntennaRecord != null && resuBaseAntennaRecord.Count() > 0)
                    {
                        var newAntennaRecord = resuBaseAntennaRecord.ElementAt(0);
                        node_attrs1.Add("AntennaType", string.IsNullOrWhiteSpace(newAntennaRecord.AntennaType) ? "Unknown Broadcast" : newAntennaRecord.AntennaType);
                        node_attrs1.Add("AntennaSerialNumber", string.IsNullOrWhiteSpace(newAntennaRecord.AntennaSerialNumber) ? string.Empty : newAntennaRecord.AntennaSerialNumber);
                        node_attrs1.Add("AntennaNumber", string.IsNullOrWhiteSpace(newAntennaRecord.AntennaNumber) || newAntennaRecord.AntennaNumber == "-1" ? "0" : newAntennaRecord.AntennaNumber);
                        node_attrs1.Add("AntennaMeasurementMethod", string.Empty);
                        node_attrs1.Add("AntennaMethod", string.IsNullOrWhiteSpace(newAntennaRecord.AntennaMethod) ? "0" : newAntennaRecord.AntennaMethod);
                        node_attrs1.Add("AntennaTapeAdjustment", newAntennaRecord.AntennaTapeAdjustment.Equals(0) ? "0.0000" : newAntennaRecord.AntennaTapeAdjustment.ToString(CultureInfo.InvariantCulture));
                        node_attrs1.Add("AntennaHorizontalOffset", newAntennaRecord.AntennaHorizontalOffset.Equals(0) ? "0.0000" : newAntennaRecord.AntennaHorizontalOffset.ToString(CultureInfo.InvariantCulture));
                        node_attrs1.Add("AntennaVerticalOffset", newAntennaRecord.AntennaVerticalOffset.Equals(0) ? "0.0000" : newAntennaRecord.AntennaVerticalOffset.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        node_attrs1.Add("AntennaType", "Unknown Broadcast");
                        node_attrs1.Add("AntennaSerialNumber", string.Empty);
                        node_attrs1.Add("AntennaNumber", "0");
                        node_attrs1.Add("AntennaMeasurementMethod", string.Empty);
                        node_attrs1.Add("AntennaMethod", "0");
                        node_attrs1.Add("AntennaTapeAdjustment", "0.0000");
                        node_attrs1.Add("AntennaHorizontalOffset", "0.0000");
                        node_attrs1.Add("AntennaVerticalOffset", "0.0000");
                    }
                    jxl_attrs.Add(gpsequipmentrecord);

                    ++index;

                    // antenna record for base
                    Dictionary<string, string> node_attrs2 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> antennarecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagAntennaRecord, Index = index.ToString("x8"), TimeStamp = newReferenceStationRecord.TimeStamp.ToString("s") },
                            node_attrs2
                        );
                    // The base antenna uses the station's AntennaHeight for both the measured and
                    // the reduced height and is marked Corrected.
                    node_attrs2.Add("MeasuredHeight", newReferenceStationRecord.AntennaHeight.ToString(CultureInfo.InvariantCulture));
                    node_attrs2.Add("MeasurementType", "Corrected");
                    // index - 1 is the GPSEquipmentRecord just written. Example: with the
                    // equipment at 11 and the antenna at 12, GPSEquipmentID is "0000000b".
                    node_attrs2.Add("GPSEquipmentID", (index - 1).ToString("x8", CultureInfo.InvariantCulture));
                    node_attrs2.Add("ReducedHeight", newReferenceStationRecord.AntennaHeight.ToString(CultureInfo.InvariantCulture)); // antenna height
                    jxl_attrs.Add(antennarecord);

                    ++index;

                    // reference record
                    Dictionary<string, string> node_attrs3 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> referencerecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagReferenceRecord, Index = index.ToString("x8"), TimeStamp = newReferenceStationRecord.TimeStamp.ToString("s") },
                            node_attrs3
                        );
                    node_attrs3.Add("PointName", newReferenceStationRecord.Name);
                    // Likewise, index - 1 is the base AntennaRecord: with the antenna at 12, the
                    // reference record at 13 cites "0000000c".
                    node_attrs3.Add("AntennaID", (index - 1).ToString("x8", CultureInfo.InvariantCulture));
                    jxl_attrs.Add(referencerecord);

                    // The ReferenceRecord's index is stored on the station, and the station
                    // becomes the applied base, which is what the name comparison above checks for
                    // the next GNSS point.
                    newReferenceStationRecord.Index = index;
                    dataEnvironmentApplied.ReferenceStationRecord = newReferenceStationRecord;
                    ++index;
                }
            }

            // Rover
            string receiverRecordName = GetValueFromDict(attrs, PointAttribute.ReceiverRecordName, "");
            // The rover receiver is matched on serial number against the ReceiverRecordName
            // attribute, while antennas are matched through GetAntennaRecordName.
            var resuReceiverRecords = dataEnvironment.ReceiverRecords.Where(x => x.ReceiverSerialNumber == receiverRecordName);
            string antennaRecordName = GetValueFromDict(attrs, PointAttribute.AntennaRecordName, "");
            var resuAntennaRecords = dataEnvironment.AntennaRecords.Where(x => ServiceMethod.GetAntennaRecordName(x) == antennaRecordName);

            // Both a receiver and an antenna must match. Otherwise no rover nodes are written, and
            // the point record keeps whatever antenna was applied earlier, if any.
            if (resuReceiverRecords != null && resuReceiverRecords.Count() > 0 && resuAntennaRecords != null && resuAntennaRecords.Count() > 0)
            {
                var newReceiverRecord = resuReceiverRecords.ElementAt(0);
                var newAntennaRecord = resuAntennaRecords.ElementAt(0);

                // Only a change of antenna name triggers the rover nodes. A different receiver
                // with the same antenna name as last time writes nothing, and ReceiverRecord keeps
                // the previous receiver.
                if (dataEnvironmentApplied.AntennaRecord == null || ServiceMethod.GetAntennaRecordName(dataEnvironmentApplied.AntennaRecord) != antennaRecordName)
                {
                    // GPS equipment record
                    Dictionary<string, string> node_attrs1 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> gpsequipmentrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagGPSEquipmentRecord, Index = index.ToString("x8"), TimeStamp = newReceiverRecord.TimeStamp.ToString("s") },
                            node_attrs1
                        );
                    node_attrs1.Add("ReceiverType", newReceiverRecord.ReceiverType);
                    node_attrs1.Add("ReceiverSerialNumber", newReceiverRecord.ReceiverSerialNumber);
                    node_attrs1.Add("ReceiverFirmwareVersion", newReceiverRecord.ReceiverFirmwareVersion);
                    node_attrs1.Add("AntennaType", newAntennaRecord.AntennaType);
                    node_attrs1.Add("AntennaSerialNumber", newAntennaRecord.AntennaSerialNumber);
                    node_attrs1.Add("AntennaNumber", newAntennaRecord.AntennaNumber);
                    node_attrs1.Add("AntennaMeasurementMethod", newAntennaRecord.AntennaMeasurementMethod);
                    node_attrs1.Add("AntennaMethod", newAntennaRecord.AntennaMethod);
                    node_attrs1.Add("AntennaTapeAdjustment", newAntennaRecord.AntennaTapeAdjustment.ToString(CultureInfo.InvariantCulture));
                    node_attrs1.Add("AntennaHorizontalOffset", newAntennaRecord.AntennaHorizontalOffset.ToString(CultureInfo.InvariantCulture));
                    node_attrs1.Add("AntennaVerticalOffset", newAntennaRecord.AntennaVerticalOffset.ToString(CultureInfo.InvariantCulture));
                    jxl_attrs.Add(gpsequipmentrecord);

                    // The receiver takes the equipment record's index, and the antenna record
                    // below reads it back through dataEnvironmentApplied.ReceiverRecord, so these
                    // two steps must stay in this order.
                    newReceiverRecord.Index = index;
                    dataEnvironmentApplied.ReceiverRecord = newReceiverRecord;
                    ++index;

                    // antenna record
                    Dictionary<string, string> node_attrs2 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> antennarecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagAntennaRecord, Index = index.ToString("x8"), TimeStamp = newAntennaRecord.TimeStamp.ToString("s") },
                            node_attrs2
                        );
                    // Rover antenna heights are written from MeasureHeight and ReducedHeight and
                    // marked Raw, unlike the base antenna's single corrected height.
                    node_attrs2.Add("MeasuredHeight", newAntennaRecord.MeasureHeight.ToString(CultureInfo.InvariantCulture));
                    node_attrs2.Add("MeasurementType", "Raw");
                    node_attrs2.Add("GPSEquipmentID", dataEnvironmentApplied.ReceiverRecord.Index.ToString("x8", CultureInfo.InvariantCulture));
                    node_attrs2.Add("ReducedHeight", newAntennaRecord.ReducedHeight.ToString(CultureInfo.InvariantCulture)); // antenna height
                    jxl_attrs.Add(antennarecord);

                    // The rover antenna's index becomes the AntennaID that
                    // FormatFieldBookPointRecordGps writes into the point record.
                    newAntennaRecord.Index = index;
                    dataEnvironmentApplied.AntennaRecord = newAntennaRecord;
                    ++index;
                }
            }
        }

        // Format FieldBook Total Station
        private void FormatFieldBookTotalStation(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, PointCreationType creationType, ref int index)
        {
            // Resection writes an instrument record and then a resection station block with one
            // observation per resection point. Any other total-station type writes the instrument,
            // the station setup and the target, in that order, so later nodes can cite the indices
            // of earlier ones.
            if (creationType == PointCreationType.Resection)
            {
                FormatFieldBookTotalStation_TotalStationRecord(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, true, ref index);
                FormatFieldBookTotalStation_StationRecordResection(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, ref index);
            }
            else
            {
                FormatFieldBookTotalStation_TotalStationRecord(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, false, ref index);
                FormatFieldBookTotalStation_StationRecord(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, ref index);
                FormatFieldBookTotalStation_TargetRecord(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, ref index);
            }
        }
        // TS record
        private void FormatFieldBookTotalStation_TotalStationRecord(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, bool isResection, ref int index)
        {
            // Instruments are matched by serial number against the TotalStationRecordName
            // attribute. Without a match nothing is written, and the applied instrument stays as
            // it was.
            string totalStationRecordName = GetValueFromDict(attrs, PointAttribute.TotalStationRecordName, "");
            var res = dataEnvironment.TotalStationRecords.Where(x => x.SerialNumber == totalStationRecordName);
            if (res != null && res.Count() > 0)
            {
                var newTotalStationRecord = res.ElementAt(0);
                if (isResection) // do not compare with the previous item
                {
                    // In the resection path the instrument is written every time, and neither its
                    // Index nor the applied instrument is updated; the resection station record
                    // finds it at index - 2.
                    WriteTotalStationRecordContent(jxl_attrs, newTotalStationRecord, ref index);
                    ++index;
                }
                else if (dataEnvironmentApplied.TotalStationRecord == null || dataEnvironmentApplied.TotalStationRecord.SerialNumber != totalStationRecordName)
                {
                    // For normal setups the instrument is written only when it changes, and its
                    // index is stored so WriteStationRecordContent can cite it through
                    // dataEnvironmentApplied.TotalStationRecord.
                    WriteTotalStationRecordContent(jxl_attrs, newTotalStationRecord, ref index);
                    newTotalStationRecord.Index = index;
                    dataEnvironmentApplied.TotalStationRecord = newTotalStationRecord;

                    ++index;
                }
            }
        }
        /// <summary>
        /// Writes one InstrumentRecord at the current index without advancing it; callers increment
        /// afterwards. Only the type, model, refractive index and carrier wavelength come from the
        /// record; the EDM, servo and precision settings are fixed values or left empty.
        /// </summary>
        private void WriteTotalStationRecordContent(List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, TotalStationRecord totalStationRecord, ref int index)
        {
            Dictionary<string, string> node_attrs1 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> totalstationrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagInstrumentRecord, Index = index.ToString("x8"), TimeStamp = totalStationRecord.TimeStamp.ToString("s") },
                    node_attrs1
                );
            node_attrs1.Add("Type", totalStationRecord.Type);
            node_attrs1.Add("Model", totalStationRecord.Model);
            node_attrs1.Add("RefractiveIndex", totalStationRecord.RefractiveIndex.ToString(CultureInfo.InvariantCulture));
            node_attrs1.Add("CarrierWavelength", totalStationRecord.CarrierWavelength.ToString(CultureInfo.InvariantCulture));
            node_attrs1.Add("EDMMeasurementMode", "Default");
            node_attrs1.Add("SetHorizontalCircleMode", "DoNothing");
            node_attrs1.Add("Servo", "NoServo");
            node_attrs1.Add("AnglesOnlyRate", string.Empty);
            node_attrs1.Add("TurnToZero", bool.FalseString.ToLowerInvariant());
            node_attrs1.Add("AverageMeasurements", "1");
            node_attrs1.Add("HorizontalAnglePrecision", string.Empty);
            node_attrs1.Add("VerticalAnglePrecision", string.Empty);
            node_attrs1.Add("EDMPrecision", string.Empty);
            node_attrs1.Add("EDMppm", string.Empty);
            node_attrs1.Add("InstrumentPrecisionsSource", string.Empty);
            node_attrs1.Add("CenteringError", string.Empty);
            jxl_attrs.Add(totalstationrecord);
        }
        // StationRecord Resection
        private void FormatFieldBookTotalStation_StationRecordResection(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index)
        {
            // Writes atmosphere, station and back-bearing nodes at three consecutive indices, then
            // the observations. With the atmosphere at a, the station is a+1 and the back bearing
            // a+2; after three increments index is a+3, so index - 2 and index - 1 pass a+1 and
            // a+2 as the station and back-bearing ids. Unlike a normal setup, this runs every time
            // and stores no applied station.
            string stationRecordName = GetValueFromDict(attrs, PointAttribute.StationRecordName, "");
            var res = dataEnvironment.StationRecords.Where(x => ServiceMethod.GetStationRecordName(x) == stationRecordName);
            if (res != null && res.Count() > 0)
            {
                var newStationRecord = res.ElementAt(0);
                WriteAtmosphereRecordContent(jxl_attrs, newStationRecord, ref index); ++index;
                WriteStationRecordContent(jxl_attrs, newStationRecord, dataEnvironmentApplied, true, ref index); ++index;
                WriteBackBearingRecordContent(jxl_attrs, newStationRecord, true, ref index); ++index;
                FormatFieldBookTotalStation_StationRecord_Backsights_Resection(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, index - 2, index - 1, ref index, newStationRecord);
            }
        }
        // StationRecord
        private void FormatFieldBookTotalStation_StationRecord(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index)
        {
            // Writes a full station setup only when the station record name differs from the
            // applied one. Example for a known-azimuth setup starting at index 20: atmosphere 20,
            // station 21, backsight point 22, back bearing 23, then targets and observations from
            // 24.
            string stationRecordName = GetValueFromDict(attrs, PointAttribute.StationRecordName, "");
            // StationRecord
            var res = dataEnvironment.StationRecords.Where(x => ServiceMethod.GetStationRecordName(x) == stationRecordName);
            if (res != null && res.Count() > 0)
            {
                var newStationRecord = res.ElementAt(0);
                if (dataEnvironmentApplied.StationRecord == null || ServiceMethod.GetStationRecordName(dataEnvironmentApplied.StationRecord) != stationRecordName)
                {
                    // Atmosphere
                    WriteAtmosphereRecordContent(jxl_attrs, newStationRecord, ref index);
                    ++index;
                    // StationRecord
                    WriteStationRecordContent(jxl_attrs, newStationRecord, dataEnvironmentApplied, false, ref index);
                    // The station's own index is stored before the back bearing is written,
                    // because WriteBackBearingRecordContent reads stationRecord.Index for
                    // non-resection setups.
                    newStationRecord.Index = index;
                    ++index;
                    // stationsetup with known azimuth
                    if (newStationRecord.StationSetupType == StationSetupType.KnownAzimuth)
                    {
                        // This writer advances index itself, unlike the atmosphere, station and
                        // back-bearing writers, whose callers do the increment.
                        WriteBacksightPointRecordKnownAzimuthContent(jxl_attrs, newStationRecord, ref index);
                    }
                    // BackBearingRecord
                    WriteBackBearingRecordContent(jxl_attrs, newStationRecord, false, ref index);
                    // The applied station must be set before the backsights are written, because
                    // they read StationID and BackBearingID from
                    // dataEnvironmentApplied.StationRecord.
                    newStationRecord.BackBearingIndex = index;
                    dataEnvironmentApplied.StationRecord = newStationRecord;
                    ++index;

                    FormatFieldBookTotalStation_StationRecord_Backsights(attrs, jxl_attrs, dataEnvironment, dataEnvironmentApplied, ref index, newStationRecord);
                }
            }
        }
        /// <summary>
        /// Writes one AtmosphereRecord from the station's weather and correction values. Booleans
        /// are lowercased, so True becomes "true", and the caller advances index.
        /// </summary>
        private void WriteAtmosphereRecordContent(List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, StationRecord stationRecord, ref int index)
        {
            Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> recordatmosphere = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagAtmosphereRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                    node_attrs0
                );
            node_attrs0.Add("Pressure", stationRecord.Pressure.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("Temperature", stationRecord.Temperature.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("PPM", stationRecord.PPM.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("ApplyEarthCurvatureCorrection", stationRecord.ApplyEarthCurvatureCorrection.ToString().ToLowerInvariant());
            node_attrs0.Add("ApplyRefractionCorrection", stationRecord.ApplyRefractionCorrection.ToString().ToLowerInvariant());
            node_attrs0.Add("RefractionCoefficient", stationRecord.RefractionCoefficient.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("PressureInputMethod", "KeyedIn");
            node_attrs0.Add("ApplyPPMToRawDistances", bool.FalseString.ToLowerInvariant());
            jxl_attrs.Add(recordatmosphere);
        }
        /// <summary>
        /// Writes the StationRecord at the current index and expects the AtmosphereRecord at index
        /// - 1. For resection the instrument id is index - 2, matching the order instrument,
        /// atmosphere, station. Otherwise it is the applied instrument's stored index, or empty
        /// when no instrument has been applied. The theodolite height is written both as the
        /// station value and as a raw true height with zero offsets.
        /// </summary>
        private void WriteStationRecordContent(List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, StationRecord stationRecord, DataEnvironmentApplied dataEnvironmentApplied, bool isResection, ref int index)
        {
            Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> stationrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagStationRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                    node_attrs0
                );
            node_attrs0.Add("StationName", stationRecord.StationName);
            node_attrs0.Add("TheodoliteHeight", stationRecord.TheodoliteHeight.ToString(CultureInfo.InvariantCulture));

            node_attrs0.Add("RawTheodoliteHeight.MeasurementMethod", "TrueHeight");
            node_attrs0.Add("RawTheodoliteHeight.MeasuredHeight", stationRecord.TheodoliteHeight.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("RawTheodoliteHeight.HorizontalOffset", "0.0000");
            node_attrs0.Add("RawTheodoliteHeight.VerticalOffset", "0.0000");

            node_attrs0.Add("InstrumentID", isResection ? (index - 2).ToString("x8", CultureInfo.InvariantCulture) : (dataEnvironmentApplied.TotalStationRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty));
            node_attrs0.Add("AtmosphereID", (index - 1).ToString("x8", CultureInfo.InvariantCulture));
            node_attrs0.Add("NumberOfBacksightMeasurements", "1");
            node_attrs0.Add("NumberOfBacksightPoints", "1");
            node_attrs0.Add("ScaleFactor", stationRecord.ScaleFactor.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("ScaleType", "Free");
            node_attrs0.Add("ScaleFactorStandardError", string.Empty);
            node_attrs0.Add("StationType", isResection ? "StandardResection" : "StationSetup");
            jxl_attrs.Add(stationrecord);
        }
        /// <summary>
        /// Writes a keyed point record for the backsight of a known-azimuth setup, with the station
        /// as source point and the grid azimuth, then advances index itself.
        /// </summary>
        private void WriteBacksightPointRecordKnownAzimuthContent(List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, StationRecord stationRecord, ref int index)
        {
            Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                    node_attrs0
                );
            node_attrs0.Add("Name", stationRecord.BacksightName);
            node_attrs0.Add("Code", stationRecord.BacksightCode);
            node_attrs0.Add("Method", stationRecord.Method);
            node_attrs0.Add("SurveyMethod", stationRecord.SurveyMethod);
            node_attrs0.Add("Classification", "Normal");
            node_attrs0.Add(JXLTag.kJXLTagDeleted, "false");
            node_attrs0.Add("SourcePoint", stationRecord.StationName);
            node_attrs0.Add("Azimuth", stationRecord.Azimuth.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("AzimuthType", "Grid");
            jxl_attrs.Add(pointrecord);

            ++index;
        }
        /// <summary>
        /// Writes the BackBearingRecord at the current index. It cites the station as index - 1 for
        /// resection, where the station was written just before, and as stationRecord.Index
        /// otherwise. Only the face-one horizontal circle is filled; face two and orientation
        /// correction are left empty.
        /// </summary>
        private void WriteBackBearingRecordContent(List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, StationRecord stationRecord, bool isResection, ref int index)
        {
            Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
            Tuple<JxlNodeHeader, Dictionary<string, string>> bbr = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagBackBearingRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                    node_attrs0
                );
            node_attrs0.Add("StationRecordID", isResection ? (index - 1).ToString("x8", CultureInfo.InvariantCulture) : stationRecord.Index.ToString("x8", CultureInfo.InvariantCulture));
            node_attrs0.Add("Station", stationRecord.StationName);
            node_attrs0.Add("BackSight", stationRecord.BacksightName);
            node_attrs0.Add("Face1HorizontalCircle", stationRecord.Face1HorizontalCircle.ToString(CultureInfo.InvariantCulture));
            node_attrs0.Add("Face2HorizontalCircle", string.Empty);
            node_attrs0.Add("OrientationCorrection", string.Empty);
            node_attrs0.Add("OrientationCorrectionStandardError", string.Empty);
            jxl_attrs.Add(bbr);
        }
        // Backsights
        private void FormatFieldBookTotalStation_StationRecord_Backsights(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index, StationRecord stationRecord)
        {
            // TargetRecord, not Resection
            if (stationRecord.StationSetupType != StationSetupType.Resection)
            {
                // For non-resection setups the station's own target record is written whenever it
                // is found, with PrismType fixed to UnknownPrism. It is not stored as the applied
                // target; the backsight observation cites it as index - 1.
                var targetRecordResu = dataEnvironment.TargetRecords.Where(x => ServiceMethod.GetTargetRecordName(x) == stationRecord.TargetRecordName);
                if (targetRecordResu != null && targetRecordResu.Count() > 0)
                {
                    var newTargetRecord = targetRecordResu.ElementAt(0);
                    Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> targetrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagTargetRecord, Index = index.ToString("x8"), TimeStamp = newTargetRecord.TimeStamp.ToString("s") },
                            node_attrs0
                        );
                    node_attrs0.Add("PrismType", "UnknownPrism");
                    node_attrs0.Add("PrismConstant", newTargetRecord.PrismConstant.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("TargetHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));

                    node_attrs0.Add("RawTargetHeight.MeasurementMethod", "TrueHeight");
                    node_attrs0.Add("RawTargetHeight.MeasuredHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("RawTargetHeight.HorizontalOffset", "0.0000");
                    node_attrs0.Add("RawTargetHeight.VerticalOffset", "0.0000");
                    jxl_attrs.Add(targetrecord);
                    ++index;
                }
            }

            // define an observation
            Dictionary<string, string> node_attrs1 = new Dictionary<string, string>();
            // The backsight observation always uses Method AngleOnly, Face1 and classification
            // BackSight. StationID and BackBearingID come from the applied station that the caller
            // set just before.
            Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                (
                    new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                    node_attrs1
                );
            node_attrs1.Add("Name", stationRecord.BacksightName);
            node_attrs1.Add("Code", stationRecord.BacksightCode);
            node_attrs1.Add("Method", "AngleOnly");
            node_attrs1.Add("SurveyMethod", stationRecord.SurveyMethod);
            node_attrs1.Add("Classification", "BackSight");
            node_attrs1.Add(JXLTag.kJXLTagDeleted, "false");
            node_attrs1.Add("Circle.HorizontalCircle", stationRecord.HorizontalCircle.ToString(CultureInfo.InvariantCulture));
            node_attrs1.Add("Circle.VerticalCircle", stationRecord.VerticalCircle.ToString(CultureInfo.InvariantCulture));
            node_attrs1.Add("Circle.EDMDistance", stationRecord.SlopDistance.ToString(CultureInfo.InvariantCulture));
            node_attrs1.Add("Circle.Face", GetFaceType(FaceType.F1.ToString()));
            node_attrs1.Add("Circle.HorizontalCircleStandardError", string.Empty);
            node_attrs1.Add("Circle.VerticalCircleStandardError", string.Empty);
            node_attrs1.Add("Circle.EDMDistanceStandardError", string.Empty);
            node_attrs1.Add("StationID", dataEnvironmentApplied.StationRecord.Index.ToString("x8", CultureInfo.InvariantCulture));
            node_attrs1.Add("BackBearingID", dataEnvironmentApplied.StationRecord.BackBearingIndex.ToString("x8", CultureInfo.InvariantCulture));
            // For resection setup types the target id is the applied target's index; otherwise it
            // is index - 1, the target record written just above.
            node_attrs1.Add("TargetID", stationRecord.StationSetupType == StationSetupType.Resection ? dataEnvironmentApplied.TargetRecord.Index.ToString("x8", CultureInfo.InvariantCulture) : (index - 1).ToString("x8", CultureInfo.InvariantCulture));
            jxl_attrs.Add(pointrecord);

            ++index;
            // only for Face1 date
            if (stationRecord.StationSetupType == StationSetupType.KnownAzimuth)
            {
                // A known-azimuth setup also writes a second target record, this time with the
                // record's own PrismType, and a Check observation with Method DirectReading. That
                // observation repeats the backsight circle readings and cites the second target.
                var targetRecordResu = dataEnvironment.TargetRecords.Where(x => ServiceMethod.GetTargetRecordName(x) == stationRecord.TargetRecordName);
                if (targetRecordResu != null && targetRecordResu.Count() > 0)
                {
                    var newTargetRecord = targetRecordResu.ElementAt(0);
                    Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> targetrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagTargetRecord, Index = index.ToString("x8"), TimeStamp = newTargetRecord.TimeStamp.ToString("s") },
                            node_attrs0
                        );
                    node_attrs0.Add("PrismType", newTargetRecord.PrismType);
                    node_attrs0.Add("PrismConstant", newTargetRecord.PrismConstant.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("TargetHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));

                    node_attrs0.Add("RawTargetHeight.MeasurementMethod", "TrueHeight");
                    node_attrs0.Add("RawTargetHeight.MeasuredHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("RawTargetHeight.HorizontalOffset", "0.0000");
                    node_attrs0.Add("RawTargetHeight.VerticalOffset", "0.0000");
                    jxl_attrs.Add(targetrecord);
                    ++index;
                }

                Dictionary<string, string> node_attrs1_1 = new Dictionary<string, string>();
                Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord_1 = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                    (
                        new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                        node_attrs1_1
                    );
                node_attrs1_1.Add("Name", stationRecord.BacksightName);
                node_attrs1_1.Add("Code", stationRecord.BacksightCode);
                node_attrs1_1.Add("Method", "DirectReading");
                node_attrs1_1.Add("SurveyMethod", stationRecord.SurveyMethod);
                node_attrs1_1.Add("Classification", "Check");
                node_attrs1_1.Add(JXLTag.kJXLTagDeleted, "false");
                node_attrs1_1.Add("Circle.HorizontalCircle", stationRecord.HorizontalCircle.ToString(CultureInfo.InvariantCulture));
                node_attrs1_1.Add("Circle.VerticalCircle", stationRecord.VerticalCircle.ToString(CultureInfo.InvariantCulture));
                node_attrs1_1.Add("Circle.EDMDistance", stationRecord.SlopDistance.ToString(CultureInfo.InvariantCulture));
                node_attrs1_1.Add("Circle.Face", GetFaceType(FaceType.F1.ToString()));
                node_attrs1_1.Add("Circle.HorizontalCircleStandardError", string.Empty);
                node_attrs1_1.Add("Circle.VerticalCircleStandardError", string.Empty);
                node_attrs1_1.Add("Circle.EDMDistanceStandardError", string.Empty);
                node_attrs1_1.Add("StationID", dataEnvironmentApplied.StationRecord.Index.ToString("x8", CultureInfo.InvariantCulture));
                node_attrs1_1.Add("BackBearingID", dataEnvironmentApplied.StationRecord.BackBearingIndex.ToString("x8", CultureInfo.InvariantCulture));
                node_attrs1_1.Add("TargetID", (index - 1).ToString("x8", CultureInfo.InvariantCulture));
                jxl_attrs.Add(pointrecord_1);

                ++index;
            }
        }

        /// <summary>
        /// Writes one observation per resection point, each citing the station and back-bearing ids
        /// the caller passed in. A target record is written only when the point's target name
        /// differs from the applied one, so three points sharing one target produce one target
        /// record and three observations. A point whose target is not found cites the previously
        /// applied target, or an empty id if there is none.
        /// </summary>
        private void FormatFieldBookTotalStation_StationRecord_Backsights_Resection(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, int stationIndex, int backbearingIndex, ref int index, StationRecord stationRecord)
        {
            foreach (var item in stationRecord.StationRecordResectionPoints)
            {
                var targetRecordResu = dataEnvironment.TargetRecords.Where(x => ServiceMethod.GetTargetRecordName(x) == item.TargetRecordName);
                if (targetRecordResu != null && targetRecordResu.Count() > 0)
                {
                    var newTargetRecord = targetRecordResu.ElementAt(0);
                    if (dataEnvironmentApplied.TargetRecord == null || ServiceMethod.GetTargetRecordName(dataEnvironmentApplied.TargetRecord) != item.TargetRecordName)
                    {
                        // TargetRecord
                        Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
                        Tuple<JxlNodeHeader, Dictionary<string, string>> targetrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                            (
                                new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagTargetRecord, Index = index.ToString("x8"), TimeStamp = newTargetRecord.TimeStamp.ToString("s") },
                                node_attrs0
                            );
                        node_attrs0.Add("PrismType", newTargetRecord.PrismType);
                        node_attrs0.Add("PrismConstant", newTargetRecord.PrismConstant.ToString(CultureInfo.InvariantCulture));
                        node_attrs0.Add("TargetHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));

                        node_attrs0.Add("RawTargetHeight.MeasurementMethod", "TrueHeight");
                        node_attrs0.Add("RawTargetHeight.MeasuredHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));
                        node_attrs0.Add("RawTargetHeight.HorizontalOffset", "0.0000");
                        node_attrs0.Add("RawTargetHeight.VerticalOffset", "0.0000");
                        jxl_attrs.Add(targetrecord);

                        // Storing the index and the applied target here lets the observation below
                        // cite it and lets later points skip rewriting the same target.
                        newTargetRecord.Index = index;
                        dataEnvironmentApplied.TargetRecord = newTargetRecord;
                        ++index;
                    }
                }

                // define an observation
                Dictionary<string, string> node_attrs1 = new Dictionary<string, string>();
                Tuple<JxlNodeHeader, Dictionary<string, string>> pointrecord4 = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                    (
                        new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagPointRecord, Index = index.ToString("x8"), TimeStamp = stationRecord.TimeStamp.ToString("s") },
                        node_attrs1
                    );
                node_attrs1.Add("Name", item.BacksightName);
                node_attrs1.Add("Code", item.BacksightCode);
                node_attrs1.Add("Method", "DirectReading");
                node_attrs1.Add("SurveyMethod", item.SurveyMethod);
                node_attrs1.Add("Classification", "BackSight");
                node_attrs1.Add(JXLTag.kJXLTagDeleted, "false");
                node_attrs1.Add("Circle.HorizontalCircle", item.HorizontalCircle.ToString(CultureInfo.InvariantCulture));
                node_attrs1.Add("Circle.VerticalCircle", item.VerticalCircle.ToString(CultureInfo.InvariantCulture));
                node_attrs1.Add("Circle.EDMDistance", item.SlopDistance.ToString(CultureInfo.InvariantCulture));
                node_attrs1.Add("Circle.Face", GetFaceType(FaceType.F1.ToString()));
                node_attrs1.Add("Circle.HorizontalCircleStandardError", string.Empty);
                node_attrs1.Add("Circle.VerticalCircleStandardError", string.Empty);
                node_attrs1.Add("Circle.EDMDistanceStandardError", string.Empty);
                node_attrs1.Add("StationID", stationIndex.ToString("x8", CultureInfo.InvariantCulture));
                node_attrs1.Add("BackBearingID", backbearingIndex.ToString("x8", CultureInfo.InvariantCulture));
                node_attrs1.Add("TargetID", dataEnvironmentApplied.TargetRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);
                jxl_attrs.Add(pointrecord4);

                ++index;
            }
        }

        /// <summary>
        /// Writes a TargetRecord for an ordinary observation only when its target name differs from
        /// the applied one, then stores its index so FormatFieldBookPointRecordTotalStation can
        /// cite it as TargetID. Without a matching record nothing is written, and the previous
        /// target stays applied.
        /// </summary>
        private void FormatFieldBookTotalStation_TargetRecord(Dictionary<string, string> attrs, List<Tuple<JxlNodeHeader, Dictionary<string, string>>> jxl_attrs, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, ref int index)
        {
            string targetRecordName = GetValueFromDict(attrs, PointAttribute.TargetRecordName, "");
            // TargetRecord
            var targetRecordResu = dataEnvironment.TargetRecords.Where(x => ServiceMethod.GetTargetRecordName(x) == targetRecordName);
            if (targetRecordResu != null && targetRecordResu.Count() > 0)
            {
                var newTargetRecord = targetRecordResu.ElementAt(0);
                if (dataEnvironmentApplied.TargetRecord == null || ServiceMethod.GetTargetRecordName(dataEnvironmentApplied.TargetRecord) != targetRecordName)
                {
                    // add new TargetRecord
                    Dictionary<string, string> node_attrs0 = new Dictionary<string, string>();
                    Tuple<JxlNodeHeader, Dictionary<string, string>> targetrecord = new Tuple<JxlNodeHeader, Dictionary<string, string>>
                        (
                            new JxlNodeHeader(){ NodeName = JXLTag.kJXLTagTargetRecord, Index = index.ToString("x8"), TimeStamp = newTargetRecord.TimeStamp.ToString("s") },
                            node_attrs0
                        );
                    node_attrs0.Add("PrismType", newTargetRecord.PrismType);
                    node_attrs0.Add("PrismConstant", newTargetRecord.PrismConstant.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("TargetHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));

                    node_attrs0.Add("RawTargetHeight.MeasurementMethod", "TrueHeight");
                    node_attrs0.Add("RawTargetHeight.MeasuredHeight", newTargetRecord.TargetHeight.ToString(CultureInfo.InvariantCulture));
                    node_attrs0.Add("RawTargetHeight.HorizontalOffset", "0.0000");
                    node_attrs0.Add("RawTargetHeight.VerticalOffset", "0.0000");
                    jxl_attrs.Add(targetrecord);

                    newTargetRecord.Index = index;
                    dataEnvironmentApplied.TargetRecord = newTargetRecord;
                    ++index;
                }
            }
        }

        #endregion

        #region FormatFieldBookPointRecord
        // Gps
        private void FormatFieldBookPointRecordGps(Dictionary<string, string> attrs, Dictionary<string, string> pointRecordAttr, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, SolutionType st)
        {
            // Fills the GNSS fields of the point record from the feature attributes, leaving any
            // missing value empty. Solutions relative to a reference station get ECEF deltas;
            // other solutions get absolute ECEF coordinates.
            if (ServiceMethod.hasReferenceStation(st))
            {
                pointRecordAttr.Add("ECEFDeltas.DeltaX", GetValueFromDict(attrs, PointAttribute.ECEFDeltas_DeltaX, string.Empty));
                pointRecordAttr.Add("ECEFDeltas.DeltaY", GetValueFromDict(attrs, PointAttribute.ECEFDeltas_DeltaY, string.Empty));
                pointRecordAttr.Add("ECEFDeltas.DeltaZ", GetValueFromDict(attrs, PointAttribute.ECEFDeltas_DeltaZ, string.Empty));
            }
            else
            {
                pointRecordAttr.Add("ECEF.X", GetValueFromDict(attrs, PointAttribute.ECEFX, string.Empty));
                pointRecordAttr.Add("ECEF.Y", GetValueFromDict(attrs, PointAttribute.ECEFY, string.Empty));
                pointRecordAttr.Add("ECEF.Z", GetValueFromDict(attrs, PointAttribute.ECEFZ, string.Empty));
            }
            pointRecordAttr.Add("Precision.Horizontal", GetValueFromDict(attrs, PointAttribute.HPrecision, string.Empty));
            pointRecordAttr.Add("Precision.Vertical", GetValueFromDict(attrs, PointAttribute.VPrecision, string.Empty));
            pointRecordAttr.Add("QualityControl1.NumberOfSatellites", GetValueFromDict(attrs, PointAttribute.NumberOfSatellites, ""));
            pointRecordAttr.Add("QualityControl1.RelativeDOPs", bool.FalseString.ToLowerInvariant());
            pointRecordAttr.Add("QualityControl1.PDOP", GetValueFromDict(attrs, PointAttribute.PDOP, ""));
            pointRecordAttr.Add("QualityControl1.HDOP", GetValueFromDict(attrs, PointAttribute.HDOP, ""));
            pointRecordAttr.Add("QualityControl1.VDOP", GetValueFromDict(attrs, PointAttribute.VDOP, ""));
            pointRecordAttr.Add("QualityControl1.RMS", GetValueFromDict(attrs, PointAttribute.RMS, ""));
            pointRecordAttr.Add("QualityControl1.NumberOfPositionsUsed", GetValueFromDict(attrs, PointAttribute.NumberOfPositionsUsed, ""));
            pointRecordAttr.Add("QualityControl1.HorizontalStandardDeviation", "");
            pointRecordAttr.Add("QualityControl1.VerticalStandardDeviation", "");
            // Start and end times are parsed as yyyyMMddHHmmss and converted by
            // MiscMethods.DateTimeToGpsTime into a GPS week and seconds; a time that does not
            // parse leaves both fields empty.
            if (DateTime.TryParseExact(GetValueFromDict(attrs, PointAttribute.DateTime, string.Empty), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime_st))
            {
                MiscMethods.DateTimeToGpsTime(dateTime_st, out int gpsweek_st, out int seconds_st);
                pointRecordAttr.Add("QualityControl1.StartTime.GPSWeek", gpsweek_st.ToString());
                pointRecordAttr.Add("QualityControl1.StartTime.Seconds", seconds_st.ToString());
            }
            else
            {
                pointRecordAttr.Add("QualityControl1.StartTime.GPSWeek", string.Empty);
                pointRecordAttr.Add("QualityControl1.StartTime.Seconds", string.Empty);
            }
            if (DateTime.TryParseExact(GetValueFromDict(attrs, PointAttribute.DateTimeEnd, string.Empty), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime_end))
            {
                MiscMethods.DateTimeToGpsTime(dateTime_end, out int gpsweek_end, out int seconds_end);
                pointRecordAttr.Add("QualityControl1.EndTime.GPSWeek", gpsweek_end.ToString());
                pointRecordAttr.Add("QualityControl1.EndTime.Seconds", seconds_end.ToString());
            }
            else
            {
                pointRecordAttr.Add("QualityControl1.EndTime.GPSWeek", string.Empty);
                pointRecordAttr.Add("QualityControl1.EndTime.Seconds", string.Empty);
            }
            // MonitorStatus is read under the literal JobXML key rather than a PointAttribute
            // constant and defaults to "NotMonitored".
            pointRecordAttr.Add("QualityControl1.MonitorStatus", GetValueFromDict(attrs, "QualityControl1.MonitorStatus", "NotMonitored"));
            // QualityControl2 repeats the satellite count from QualityControl1 and adds the
            // variance-covariance terms and unit variance.
            pointRecordAttr.Add("QualityControl2.NumberOfSatellites", GetValueFromDict(attrs, PointAttribute.NumberOfSatellites, ""));
            pointRecordAttr.Add("QualityControl2.ErrorScale", string.Empty);
            pointRecordAttr.Add("QualityControl2.VCVxx", GetValueFromDict(attrs, PointAttribute.VCVxx, ""));
            pointRecordAttr.Add("QualityControl2.VCVxy", GetValueFromDict(attrs, PointAttribute.VCVxy, ""));
            pointRecordAttr.Add("QualityControl2.VCVxz", GetValueFromDict(attrs, PointAttribute.VCVxz, ""));
            pointRecordAttr.Add("QualityControl2.VCVyy", GetValueFromDict(attrs, PointAttribute.VCVyy, ""));
            pointRecordAttr.Add("QualityControl2.VCVyz", GetValueFromDict(attrs, PointAttribute.VCVyz, ""));
            pointRecordAttr.Add("QualityControl2.VCVzz", GetValueFromDict(attrs, PointAttribute.VCVzz, ""));
            pointRecordAttr.Add("QualityControl2.UnitVariance", GetValueFromDict(attrs, PointAttribute.UnitVariance, ""));
            // RTK_Base names the applied base, the "$Base" name set in FormatFieldBookGps. It is
            // written only for reference-station solutions, and only once a base has been applied.
            if (ServiceMethod.hasReferenceStation(st) && dataEnvironmentApplied.ReferenceStationRecord != null)
            {
                pointRecordAttr.Add("RTK_Base", dataEnvironmentApplied.ReferenceStationRecord.Name);
            }
            // AntennaID is the last applied rover antenna, which may have been written for an
            // earlier point that used the same antenna name.
            if (dataEnvironmentApplied.AntennaRecord != null)
            {
                pointRecordAttr.Add("AntennaID", dataEnvironmentApplied.AntennaRecord.Index.ToString("x8", CultureInfo.InvariantCulture));
            }
        }
        // TotalStation
        private void FormatFieldBookPointRecordTotalStation(Dictionary<string, string> attrs, Dictionary<string, string> pointRecordAttr, DataEnvironment dataEnvironment, DataEnvironmentApplied dataEnvironmentApplied, PointCreationType creationType)
        {
            // Fills the observation fields of a total-station point from its HA, VA and SD
            // attributes, with the face mapped by GetFaceType and standard errors left empty.
            pointRecordAttr.Add("Circle.HorizontalCircle", GetValueFromDict(attrs, PointAttribute.HA, ""));
            pointRecordAttr.Add("Circle.VerticalCircle", GetValueFromDict(attrs, PointAttribute.VA, ""));
            pointRecordAttr.Add("Circle.EDMDistance", GetValueFromDict(attrs, PointAttribute.SD, ""));
            pointRecordAttr.Add("Circle.Face", GetFaceType(GetValueFromDict(attrs, PointAttribute.Face, ""))); // face
            pointRecordAttr.Add("Circle.HorizontalCircleStandardError", string.Empty);
            pointRecordAttr.Add("Circle.VerticalCircleStandardError", string.Empty);
            pointRecordAttr.Add("Circle.EDMDistanceStandardError", string.Empty);
            // These references use the station and target applied earlier in the export, and stay
            // empty when none has been applied. The point record does not write them itself.
            pointRecordAttr.Add("StationID", dataEnvironmentApplied.StationRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);
            pointRecordAttr.Add("BackBearingID", dataEnvironmentApplied.StationRecord?.BackBearingIndex.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);
            pointRecordAttr.Add("TargetID", dataEnvironmentApplied.TargetRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);

            // Angle-offset types add two raw observations taken from the First and Second
            // attributes. The distance-offset type adds one raw observation plus the three offset
            // distances. Other total-station types get neither block.
            if (creationType == PointCreationType.AngleOffset || creationType == PointCreationType.HorizontalAngleOffset || creationType == PointCreationType.VerticalAngleOffset)
            {
                pointRecordAttr.Add("AngleOffset.TargetID", dataEnvironmentApplied.TargetRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.HorizontalCircle", GetValueFromDict(attrs, PointAttribute.FirstHA, ""));
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.VerticalCircle", GetValueFromDict(attrs, PointAttribute.FirstVA, ""));
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.EDMDistance", GetValueFromDict(attrs, PointAttribute.FirstSD, ""));
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.Face", GetFaceType(GetValueFromDict(attrs, PointAttribute.FirstFace, "")));
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.HorizontalCircleStandardError", string.Empty);
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.VerticalCircleStandardError", string.Empty);
                pointRecordAttr.Add("AngleOffset.FirstRawObservation.EDMDistanceStandardError", string.Empty);
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.HorizontalCircle", GetValueFromDict(attrs, PointAttribute.SecondHA, ""));
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.VerticalCircle", GetValueFromDict(attrs, PointAttribute.SecondVA, ""));
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.EDMDistance", GetValueFromDict(attrs, PointAttribute.SecondSD, ""));
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.Face", GetFaceType(GetValueFromDict(attrs, PointAttribute.SecondFace, "")));
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.HorizontalCircleStandardError", string.Empty);
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.VerticalCircleStandardError", string.Empty);
                pointRecordAttr.Add("AngleOffset.SecondRawObservation.EDMDistanceStandardError", string.Empty);
            }
            else if (creationType == PointCreationType.DistanceOffset)
            {
                pointRecordAttr.Add("DistanceOffset.TargetID", dataEnvironmentApplied.TargetRecord?.Index.ToString("x8", CultureInfo.InvariantCulture) ?? string.Empty);
                pointRecordAttr.Add("DistanceOffset.RawObservation.HorizontalCircle", GetValueFromDict(attrs, PointAttribute.FirstHA, ""));
                pointRecordAttr.Add("DistanceOffset.RawObservation.VerticalCircle", GetValueFromDict(attrs, PointAttribute.FirstVA, ""));
                pointRecordAttr.Add("DistanceOffset.RawObservation.EDMDistance", GetValueFromDict(attrs, PointAttribute.FirstSD, ""));
                pointRecordAttr.Add("DistanceOffset.RawObservation.Face", GetFaceType(GetValueFromDict(attrs, PointAttribute.FirstFace, "")));
                pointRecordAttr.Add("DistanceOffset.RawObservation.HorizontalCircleStandardError", string.Empty);
                pointRecordAttr.Add("DistanceOffset.RawObservation.VerticalCircleStandardError", string.Empty);
                pointRecordAttr.Add("DistanceOffset.RawObservation.EDMDistanceStandardError", string.Empty);
                pointRecordAttr.Add("DistanceOffset.LeftRightOffset", GetValueFromDict(attrs, PointAttribute.LeftRightOffset, ""));
                pointRecordAttr.Add("DistanceOffset.InOutOffset", GetValueFromDict(attrs, PointAttribute.InOutOffset, ""));
                pointRecordAttr.Add("DistanceOffset.DownUpOffset", GetValueFromDict(attrs, PointAttribute.DownUpOffset, ""));
            }
        }
        /// <summary>
        /// Maps FaceType enum names to JobXML face names: "F1" gives "Face1", "F2" gives "Face2",
        /// and anything else, including an empty attribute, gives "FaceNull".
        /// </summary>
        private string GetFaceType(string faceTypeStr)
        {
            if (faceTypeStr == FaceType.F1.ToString())
            {
                return "Face1";
            }
            else if (faceTypeStr == FaceType.F2.ToString())
            {
                return "Face2";
            }
            return "FaceNull";
        }
        // grid only
        private void FormatFieldBookPointRecordGrid(IGeometry geometry, Dictionary<string, string> pointRecordAttr)
        {
            // Writes coordinates from a point geometry and blanks any NaN component. For
            // LatLongECEF, X is written as latitude and Y as longitude. For EastNorth, X is
            // written as Grid.North and Y as Grid.East, plus the coordinate's latitude, longitude
            // and height. Heights are written only for a CoordinateZ, and other coordinate types
            // add nothing. The geometry is expected to be a Point.
            Brimeto.Ems.Geometries.Point ptGeometry = geometry as Brimeto.Ems.Geometries.Point;
            CoordinateZ coordinateZ = ptGeometry.Coordinate as CoordinateZ;
            if (ptGeometry.Coordinate.CoordinateType == CoordinateType.LatLongECEF)
            {
                pointRecordAttr.Add("WGS84.Latitude", double.IsNaN(ptGeometry.Coordinate.X) ? string.Empty : ptGeometry.Coordinate.X.ToString(CultureInfo.InvariantCulture));
                pointRecordAttr.Add("WGS84.Longitude", double.IsNaN(ptGeometry.Coordinate.Y) ? string.Empty : ptGeometry.Coordinate.Y.ToString(CultureInfo.InvariantCulture));
                if (coordinateZ != null)
                {
                    pointRecordAttr.Add("WGS84.Height", double.IsNaN(coordinateZ.Z) ? string.Empty : coordinateZ.Z.ToString(CultureInfo.InvariantCulture));
                }
            }
            else if (ptGeometry.Coordinate.CoordinateType == CoordinateType.EastNorth)
            {
                pointRecordAttr.Add("Grid.North", double.IsNaN(ptGeometry.Coordinate.X) ? string.Empty : ptGeometry.Coordinate.X.ToString(CultureInfo.InvariantCulture));
                pointRecordAttr.Add("Grid.East", double.IsNaN(ptGeometry.Coordinate.Y) ? string.Empty : ptGeometry.Coordinate.Y.ToString(CultureInfo.InvariantCulture));
                if (coordinateZ != null)
                {
                    pointRecordAttr.Add("Grid.Elevation", double.IsNaN(coordinateZ.Z) ? string.Empty : coordinateZ.Z.ToString(CultureInfo.InvariantCulture));
                }
                // In the EastNorth case, Z goes to Grid.Elevation and the separate Height property
                // goes to WGS84.Height.
                pointRecordAttr.Add("WGS84.Latitude", double.IsNaN(ptGeometry.Coordinate.Latitude) ? string.Empty : ptGeometry.Coordinate.Latitude.ToString(CultureInfo.InvariantCulture));
                pointRecordAttr.Add("WGS84.Longitude", double.IsNaN(ptGeometry.Coordinate.Longitude) ? string.Empty : ptGeometry.Coordinate.Longitude.ToString(CultureInfo.InvariantCulture));
                if (coordinateZ != null)
                {
                    pointRecordAttr.Add("WGS84.Height", double.IsNaN(coordinateZ.Height) ? string.Empty : coordinateZ.Height.ToString(CultureInfo.InvariantCulture));
                }
            }
        }
        // AXIS_OFFSET
        private void FormatPointRecordPolar(Dictionary<string, string> attrs, Dictionary<string, string> pointRecordAttr)
        {
            // Polar offsets come from the source point and offset attributes; the azimuth and
            // distance types are always written as Grid.
            pointRecordAttr.Add("SourcePoint", GetValueFromDict(attrs, PointAttribute.SourcePoint, ""));
            pointRecordAttr.Add("Polar.Azimuth", GetValueFromDict(attrs, PointAttribute.OffsetAzimuth, ""));
            pointRecordAttr.Add("Polar.HorizontalDistance", GetValueFromDict(attrs, PointAttribute.OffsetHD, ""));
            pointRecordAttr.Add("Polar.VerticalDistance", GetValueFromDict(attrs, PointAttribute.OffsetVD, ""));
            pointRecordAttr.Add("AzimuthType", "Grid");
            pointRecordAttr.Add("DistanceType", "Grid");
        }
        /// <summary>
        /// Returns the stored value for a present key, even when that value is null or empty, and
        /// the default only when the key is absent. Every attribute lookup goes through this
        /// method, so missing attributes become defaults instead of exceptions.
        /// </summary>
        private string GetValueFromDict(Dictionary<string, string> dict, string key, string default_value)
        {
            string value;
            if (dict.TryGetValue(key, out value))
            {
                return value;
            }
            return default_value;
        }
        /// <summary>
        /// Maps a survey method string back to a solution type. Exactly "Autonomous" gives Auto;
        /// any string containing "Float" gives RTKFloat; then any containing "Fix" gives RtkFixed;
        /// anything else gives None. Example: "Fix" from GetSurveyMethod maps to RtkFixed, while
        /// "RTX", "WAAS" and "KeyedIn" map to None.
        /// </summary>
        private SolutionType SurveyMethodToSolutionType(string survey_method)
        {
            if (survey_method == "Autonomous")
            {
                return SolutionType.Auto;
            }
            if (survey_method.Contains("Float"))
            {
                return SolutionType.RTKFloat;
            }
            if (survey_method.Contains("Fix"))
            {
                return SolutionType.RtkFixed;
            }
            return SolutionType.None;
        }
        // FormatSurveyMethod
        private string GetSurveyMethod(PointCreationType creationType, SolutionType solution_type)
        {
            // For GNSS points and keyed coordinates, the solution type decides the method in
            // priority order: fixed, then differential or float, then autonomous or internal GPS,
            // then RTX, RTX fast and SBAS, written as "WAAS". Example: a type containing both
            // RtkFixed and RTKFloat yields "Fix". Total-station points are always "Fix", and
            // everything else, including an unmatched GNSS solution, is "KeyedIn".
            if (isGpsPoint(creationType) || creationType == PointCreationType.Coordinates)
            {
                if (solution_type.Contains(SolutionType.RtkFixed))
                {
                    return "Fix";
                }
                if (solution_type.Contains(SolutionType.Differential) || solution_type.Contains(SolutionType.RTKFloat))
                {
                    return "Float";
                }
                if (solution_type.Contains(SolutionType.Auto) || solution_type.Contains(SolutionType.InternalGPS))
                {
                    return "Autonomous";
                }
                if (solution_type.Contains(SolutionType.RTX))
                {
                    return "RTX";
                }
                if (solution_type.Contains(SolutionType.RTXFast))
                {
                    return "RTXFast";
                }
                if (solution_type.Contains(SolutionType.SBAS))
                {
                    return "WAAS";
                }
                return "KeyedIn";
            }
            else if (isTotalStationPoint(creationType))
            {
                return "Fix";
            }
            return "KeyedIn";
        }
        // type to class
        private string FeatureFlagToClassification(FeatureFlag flag)
        {
            // Stakeout takes precedence over Control, so a feature flagged as both is classified
            // Stakeout; any other flags give Normal.
            if (flag.Contains(FeatureFlag.Stakeout))
            {
                return "Stakeout";
            }
            if (flag.Contains(FeatureFlag.Control))
            {
                return "Control";
            }
            return "Normal";
        }
        #endregion

        /// <summary>
        /// Uses the same filter shape as ExportToAsync but for points only. Lines and polygons are
        /// excluded, and points must lie in a listed dataset and match both the feature flag and
        /// the solution types.
        /// </summary>
        public Task<ImportExportResult> ExportCrossSectionAsync(string path, int[] datasetids, int targetSrid, ICrs crsDefault, IExporter exporter, CancellationToken ct, DistanceType distanceType, FeatureFlag flag = FeatureFlag.All, SolutionType solutionType = SolutionType.All)
        {
            return importExportManager.ExportToAsync(path, x =>
                x.Geometry != null && x.Geometry.Type == GeometryType.Point && datasetids.Contains(x.DataSetId) &&
                    ServiceMethod.PointTypeContains(x.Flags, flag) && solutionType.Contains(ServiceMethod.GetSolutionType(GetExportPointSolutionType(x)))
                , targetSrid, crsDefault, exporter, ExportMode.SkipErrors, ct, distanceType);
        }

        /// <summary>
        /// Builds a Tender2020Exporter from the job name and data environment and exports with the
        /// same filter as ExportToAsync. Lines, multi-line strings and polygons in listed datasets
        /// pass unfiltered, while points must match the flag and the solution type.
        /// </summary>
        public Task<ImportExportResult> ExportForTender2020Async(string path, string jobName, DataEnvironment env, int[] datasetids, int targetSrid, ICrs crsDefault, CancellationToken ct, DistanceType distanceType, FeatureFlag flag = FeatureFlag.All, SolutionType solutionType = SolutionType.All)
        {
            var exporter = new Tender2020Exporter(jobName, env);
            return importExportManager.ExportToAsync(path, x => x.Geometry != null && ((x.Geometry.Type == GeometryType.LineString && datasetids.Contains(x.DataSetId)) ||
                        (x.Geometry.Type == GeometryType.MultiLineString && datasetids.Contains(x.DataSetId)) ||
                         (x.Geometry.Type == GeometryType.Polygon && datasetids.Contains(x.DataSetId)) ||
                        x.Geometry.Type == GeometryType.Point && datasetids.Contains(x.DataSetId) &&
                        ServiceMethod.PointTypeContains(x.Flags, flag) && solutionType.Contains(ServiceMethod.GetSolutionType(GetExportPointSolutionType(x))))
                        , targetSrid, crsDefault, exporter, ExportMode.SkipErrors, ct, distanceType);
        }
    }
}
