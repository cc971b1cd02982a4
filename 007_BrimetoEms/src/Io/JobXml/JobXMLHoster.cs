/*
 * Converts between an in-memory JobFile and a Job XML file in both directions, using a
 * coordinate-reference-system manager taken from the platform for all projection work. Writing
 * builds the whole XDocument in memory first: root attributes, then the FieldBook, Reductions and
 * Environment sections. Only after that is the output file opened. Reading loads the file and
 * fills attributes, environment, field-book point records and reduction points in that order,
 * because reductions need both the environment's CRS and the point records. Field-book values
 * travel as dotted key paths such as "A.B.C", which the writer expands into nested elements and
 * the reader flattens back. Failures are mostly logged and returned as false or null rather than
 * thrown.
 */
using System;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Brimeto.Ems.Lsi;
using static Brimeto.Ems.Cross.Log;

namespace Brimeto.Ems.Io.JobXml
{
    /// <summary>
    /// JXL 檔，增加進入點錯誤資訊 <br />
    /// Site Layout 檔，無 Start Name 資訊 <br />
    /// </summary>
    [Code(Developers.Joshua)]
    public class JobXMLHoster
    {
        /// <summary>
        /// Resolved once in the constructor. Used to refresh CRS objects by Id before writing, to
        /// write the Environment coordinate system, and to read a CRS from raw file text.
        /// </summary>
        private readonly ICrsManager _crs_manager;
        /// <summary>
        /// The factory builds each reduction point's geometry during reading; SetGeometry stores it
        /// under _topo_key and GetGeometry reads it straight back.
        /// </summary>
        private readonly GeometryFactory _geo_factory;
        /// <summary>
        /// One key per instance, so every point read on this instance reuses the same factory slot;
        /// each SetGeometry must be read back before the next point overwrites it.
        /// </summary>
        private string _topo_key;
        /// <summary>
        /// Filled with nine tag names in the constructor. These are the point-record child elements
        /// flattened into PointRecord information when the caller passes no list of its own.
        /// </summary>
        private List<string> _default_point_record_elements_list;

        /// <summary>
        /// 預設的 Job XML 讀取參數
        /// </summary>
        public IReadOnlyList<string> DefalutPointRecordElements => _default_point_record_elements_list;

        /// <summary>
        /// 建構子
        /// </summary>
        public JobXMLHoster()
        {
            // The manager is checked right here, so a missing registration shows up at
            // construction rather than partway through a read or write.
            _crs_manager = PlatBase.GetDenpendency<ICrsManager>();
            Requires.NotNull(_crs_manager, "CrsManager");
            _geo_factory = new GeometryFactory();
            // A fresh id per instance keeps this instance's geometry slot in the factory apart
            // from any other user of the same key space.
            _topo_key = Uuid.NewUuid();
            _default_point_record_elements_list = new List<string>();
            _default_point_record_elements_list.Add(JXLTag.kJXLTagName);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagCode);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagMethod);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagSurveyMethod);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagClassification);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagDeleted);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagPrecision);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagECEFDeltas);
            _default_point_record_elements_list.Add(JXLTag.kJXLTagQualityControl1);
        }

        #region 寫出 Job XML

        /// <summary>
        /// 寫寫出 Job XML 檔
        /// </summary>
        /// <param name="jobfile">Job 檔案</param>
        /// <param name="path">輸出路徑</param>
        /// <returns>是否寫出</returns>
        public bool WriteJxl(JobFile jobfile, string path)
        {
            // A null job or a blank path returns false without logging and without touching the
            // file system.
            if (jobfile != null && !string.IsNullOrWhiteSpace(path))
            {
                try
                {
                    //基本結構
                    XDocument doc = new XDocument(
                        new XDeclaration("1.0", "UTF-8", null)
                    );
                    doc.Add(new XElement(XName.Get(JXLTag.kJXLTagJOBFile)));

                    #region 寫出基本訊息

                    XElement root = doc.Element(JXLTag.kJXLTagJOBFile);
                    SetJobFileAttributes(jobfile, root);

                    // Appending the sections in this order fixes their order in the output:
                    // FieldBook, then Reductions, then Environment.
                    XElement xEleFieldBook = this.AddSingleXElement(root, JXLTag.kJXLTagFieldBook);
                    XElement xEleReductions = this.AddSingleXElement(root, JXLTag.kJXLTagReductions);
                    XElement xEleEnvironment = this.AddSingleXElement(root, JXLTag.kJXLTagEnvironment);

                    //加入 Field Book
                    XElement fieldBookElement = root.Element(JXLTag.kJXLTagFieldBook);
                    SetFieldBook(fieldBookElement, jobfile);

                    //加入 Reductions
                    XElement reductionElement = root.Element(JXLTag.kJXLTagReductions);
                    SetReductions(reductionElement, jobfile);

                    //加入 Environment
                    if (jobfile.Environment.CoordinateSystem != null) jobfile.Environment.CoordinateSystem =
                        _crs_manager.GetCrsById(jobfile.Environment.CoordinateSystem.Id);
                    if (jobfile.Environment.CoordinateSystemDefault != null) jobfile.Environment.CoordinateSystemDefault =
                        _crs_manager.GetCrsById(jobfile.Environment.CoordinateSystemDefault.Id);
                    XElement environmentElement = root.Element(JXLTag.kJXLTagEnvironment);
                    SetEnvironment(environmentElement, jobfile.Environment);

                    #endregion

					// The file is opened only once the document is complete, so a failure while
					// building leaves any existing file at path unchanged. FileMode.Create creates
					// the file or truncates an existing one.
					XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };
                    using (FileStream fs = new FileStream(path, FileMode.Create))
					{
						using (System.Xml.XmlWriter w = System.Xml.XmlWriter.Create(fs, xmlWriterSettings))
						{
							doc.Save(w);
						}
					}
                }
                catch(Exception ex)
                {
                    // Every exception, including I/O errors while saving, is logged with its full
                    // text and reported as false.
                    Logger<JobXMLHoster>(this).Error("WriteJxl error: {0}", ex.ToString());
                    return false;
                }

                return true;
            }

            return false;
        }

        private void SetJobFileAttributes(JobFile jobfile, XElement root)
        {
            if (root != null)
            {
                // Clears existing attributes before setting new ones. SetAttributeValue with a
                // null value removes the attribute, so a null JobName produces no jobName
                // attribute at all.
                root.RemoveAttributes();

                root.SetAttributeValue(XName.Get("jobName"), jobfile.JobName);
                // A NaN version is left out. Invariant formatting keeps '.' as the decimal
                // separator whatever the machine locale, e.g. 5.1 is written as "5.1".
                if (!double.IsNaN(jobfile.VersionField))
                {
                    root.SetAttributeValue(XName.Get("version"), jobfile.VersionField.ToString(NumberFormatInfo.InvariantInfo));
                }
                if (jobfile.ProductField != null)
                {
                    root.SetAttributeValue(XName.Get("product"), jobfile.ProductField);
                }
                if (jobfile.ProductVersionField != null)
                {
                    root.SetAttributeValue(XName.Get("productVersion"), jobfile.ProductVersionField);
                }
                if (jobfile.ProductDBVersionField != null)
                {
                    root.SetAttributeValue(XName.Get("productDBVersion"), jobfile.ProductDBVersionField);
                }

                // The "s" pattern is sortable and has no time-zone suffix; GetJobFileAttributes
                // parses it back with the invariant culture.
                root.SetAttributeValue(XName.Get("TimeStamp"), jobfile.TimeStampField.ToString("s", CultureInfo.InvariantCulture));
                XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
                // The xsi prefix is always declared, so the optional schemaLocation below can be
                // written as a namespace-qualified attribute.
                root.SetAttributeValue(XNamespace.Xmlns + "xsi", xsi.NamespaceName);
                if (jobfile.SchemaLocation != null)
                {
                    root.SetAttributeValue(xsi + "schemaLocation", jobfile.SchemaLocation);
                }
            }
        }

        /// <summary>
        /// Creates a child with the given name and appends it to parent. A null value leaves the
        /// element empty. The new element is returned so the caller can fill it further.
        /// </summary>
        private XElement AddSingleXElement(XElement parent, string child_name, string child_value = null)
        {
            var ele = new XElement(XName.Get(child_name));
            if (child_value != null) ele.Value = child_value;

            parent.Add(ele);

            return ele;
        }

        /// <summary>
        /// 轉換 Field Book 至 Job XML Element
        /// </summary>
        /// <param name="fieldBookElement">FieldBook Element</param>
        /// <param name="jobfile">Job 檔案</param>
        private void SetFieldBook(XElement fieldBookElement, JobFile jobfile)
        {
            // With no field books or no target element, nothing is written.
            if (jobfile.FieldBooks == null || fieldBookElement == null) return;

            // Each book's nodes are appended in order. The CRS records are inserted once, right
            // after the nodes of the first book, so they sit between book 0 and book 1. An empty
            // FieldBooks list writes no CRS records.
            for (int i = 0; i < jobfile.FieldBooks.Count; i++)
            {
                foreach (Tuple<JxlNodeHeader, Dictionary<string, string>> node in jobfile.FieldBooks[i])
                {
                    XElement temp = WriteFieldBookNode(node);
                    if (temp != null)
                    {
                        fieldBookElement.Add(temp);
                    }
                }

                // Field Book 的部份有關座標系統於第一個 Feild Book 才需要寫出
                if (i == 0)
                {
                    WriteFieldBookCoordinateSystem(fieldBookElement, jobfile.Environment);
                }
            }
        }

        private void WriteFieldBookCoordinateSystem(XElement fieldBookElement, Environment environment)
        {
            // Without a job CRS, no CRS records are written.
            ICrs crs = environment.CoordinateSystem;
            if (crs != null)
            {

                XElement xmlSingleNodeElement = this.AddSingleXElement(fieldBookElement, "EllipsoidRecord");
                // Record IDs are the fixed numbers 2 to 7, written as eight lowercase hex digits,
                // e.g. 2 becomes "00000002". They do not come from the field-book nodes.
                // Timestamps are the current UTC time, not the job's timestamp.
                xmlSingleNodeElement.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 2.ToString("x8", CultureInfo.InvariantCulture));
                xmlSingleNodeElement.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                // The CRS object writes each record's content itself, given the target element and
                // its own name.
                crs.ToJxlWriteEllipsoid(xmlSingleNodeElement, crs.Name);

                XElement CrsProjectionRecord = this.AddSingleXElement(fieldBookElement, "ProjectionRecord");
                CrsProjectionRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 3.ToString("x8", CultureInfo.InvariantCulture));
                CrsProjectionRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));

                // Projection and LocalSite are nested inside ProjectionRecord rather than placed
                // directly under the field book.
                XElement CrsProjection = this.AddSingleXElement(CrsProjectionRecord, "Projection");
                crs.ToJxlWriteProjection(CrsProjection, crs.Name, environment.IsSouthAzimuthGridOnly);
                XElement CrsLocalSite = this.AddSingleXElement(CrsProjectionRecord, "LocalSite");
                crs.ToJxlWriteLocalSite(CrsLocalSite);


                XElement CrsDatumRecord = this.AddSingleXElement(fieldBookElement, "DatumRecord");
                CrsDatumRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 4.ToString("x8", CultureInfo.InvariantCulture));
                CrsDatumRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                crs.ToJxlWriteDatum(CrsDatumRecord, crs.Name);


                XElement CrsHorizontalAdjustmentRecord = this.AddSingleXElement(fieldBookElement, "HorizontalAdjustmentRecord");
                CrsHorizontalAdjustmentRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 5.ToString("x8", CultureInfo.InvariantCulture));
                CrsHorizontalAdjustmentRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                crs.ToJxlWriteHorizontalAdjustment(CrsHorizontalAdjustmentRecord, crs.Name);


                XElement CrsVerticalAdjustmentRecord = this.AddSingleXElement(fieldBookElement, "VerticalAdjustmentRecord");
                CrsVerticalAdjustmentRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 6.ToString("x8", CultureInfo.InvariantCulture));
                CrsVerticalAdjustmentRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                crs.ToJxlWriteVerticalAdjustment(CrsVerticalAdjustmentRecord, crs.Name);


                XElement CoordinateSystemRecord = this.AddSingleXElement(fieldBookElement, "CoordinateSystemRecord");
                CoordinateSystemRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), 7.ToString("x8", CultureInfo.InvariantCulture));
                CoordinateSystemRecord.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture));
                // SystemName, ZoneName (the CRS name) and DatumName; DatumName is empty text when
                // the CRS has no datum.
                CoordinateSystemRecord.Add(new XElement(XName.Get("SystemName"), crs.SystemName));
                CoordinateSystemRecord.Add(new XElement(XName.Get("ZoneName"), crs.Name));
                CoordinateSystemRecord.Add(new XElement(XName.Get("DatumName"), (crs.Datum == null) ? string.Empty : crs.Datum.Name));
            }
        }

        private XElement WriteFieldBookNode(Tuple<JxlNodeHeader, Dictionary<string, string>> node)
        {
            //XElement 格式為 <Node ID=".." TimeStamp=".." />
            XElement nodeElement = new XElement(XName.Get(node.Item1.NodeName));
            // Index is written as given here. Reduction points instead format their ID as
            // eight-digit hex.
            nodeElement.SetAttributeValue(XName.Get(JXLTag.kJXLTagID), node.Item1.Index);
            nodeElement.SetAttributeValue(XName.Get(JXLTag.kJXLTagTimeStamp), node.Item1.TimeStamp);

            // Each dictionary entry is expanded through its dotted key, so entries that share a
            // prefix end up under one nested element.
            foreach (KeyValuePair<string, string> kvp in node.Item2)
            {
                WriteFieldBookNodeLoop(kvp.Key, kvp.Value, nodeElement);
            }

            return nodeElement;
        }

        private void WriteFieldBookNodeLoop(string key, string value, XElement parentElement)
        {
            // Takes the first path segment, reuses the first existing child with that name or
            // creates one, then recurses with the rest of the key. Example: "Grid.North"="10" then
            // "Grid.East"="20" on one node give a single <Grid> holding <North>10</North> and
            // <East>20</East>. An empty segment, as in "A..B", makes XName.Get throw, and WriteJxl
            // then returns false.
            if (key.Contains("."))
            {
                string elementName = key.Substring(0, key.IndexOf("."));
                XElement newNode;

                var q = from x in parentElement.Elements()
                        where x.Name == elementName
                        select x;

                if (q.Count() == 0)
                {
                    newNode = new XElement(XName.Get(elementName));
                    parentElement.Add(newNode);
                }
                else
                {
                    newNode = q.ElementAt(0);
                }

                WriteFieldBookNodeLoop(key.Substring((key.IndexOf(".") + 1)), value, newNode);
            }
            else
            {
                parentElement.Add(new XElement(XName.Get(key), value));
            }
        }

        /// <summary>
        /// 轉換 Reductions 至 Job XML Element
        /// </summary>
        /// <param name="reductionElement">Reductions Element</param>
        /// <param name="jobfile">要寫出的 Job 檔</param>
        private void SetReductions(XElement reductionElement, JobFile jobfile)
        {
            // Missing reductions, a missing item list or a missing target element write nothing.
            if (jobfile.Reductions == null || jobfile.Reductions.Items == null || reductionElement == null) return;

            int count = jobfile.Reductions.Items.Count();

            // 遍歷每個 Point
            for (int i = 0; i < count; ++i)
            {
                JxlPoint point = jobfile.Reductions.Items[i];

                // Points with no geometry or no attributes get no Point element at all.
                if (point.Geometry == null || point.Attributes == null || point.Attributes.Count == 0) continue;

                // The code below reads geometry.Coordinate without a null check, so a geometry
                // that is not a Point makes the whole write end with false.
                Geometries.Point geometry = point.Geometry as Geometries.Point;

                // 建立 Job XML 結構
                XElement PointRecordElement = new XElement(XName.Get(JXLTag.kJXLTagPoint));

                // 加上 ID
                XElement IDElement = new XElement(XName.Get(JXLTag.kJXLTagID));
                // Eight lowercase hex digits, e.g. index 26 gives "0000001a". On reading,
                // field-book records are matched to points by this exact ID text.
                IDElement.Value = point.Index.ToString("x8");
                PointRecordElement.Add(IDElement);

                // 加上點號
                XElement NameElement = new XElement(XName.Get(JXLTag.kJXLTagName));
                string pointName = "";
                // The four attribute elements are emitted in a fixed order, Name, Code,
                // SurveyMethod, Classification, each filled from the attribute stored under the
                // same tag key.
                point.Attributes.TryGetValue(JXLTag.kJXLTagName, out pointName);
                NameElement.Value = pointName;
                PointRecordElement.Add(NameElement);

                // 加上特徵碼
                XElement CodeElement = new XElement(XName.Get(JXLTag.kJXLTagCode));
                string pointCode = "";
                point.Attributes.TryGetValue(JXLTag.kJXLTagCode, out pointCode);
                CodeElement.Value = pointCode;
                PointRecordElement.Add(CodeElement);

                // 加上量測方式
                XElement SurveyMethodElement = new XElement(XName.Get(JXLTag.kJXLTagSurveyMethod));
                string method = "";
                point.Attributes.TryGetValue(JXLTag.kJXLTagSurveyMethod, out method);
                SurveyMethodElement.Value = method;
                PointRecordElement.Add(SurveyMethodElement);

                // 加上分類
                XElement ClassificationElement = new XElement(XName.Get(JXLTag.kJXLTagClassification));
                string classification = "";
                point.Attributes.TryGetValue(JXLTag.kJXLTagClassification, out classification);
                ClassificationElement.Value = classification;
                PointRecordElement.Add(ClassificationElement);

                // LatLong and XYZ points get a WGS84 section and possibly a Grid section. NEE
                // points possibly get WGS84 and always get Grid. Any other coordinate type keeps
                // only the ID and attribute elements.
                if (geometry.Coordinate.CoordinateType == CoordinateType.LatLong || 
                    geometry.Coordinate.CoordinateType == CoordinateType.XYZ)
                {
                    CoordinateZ cz = geometry.Coordinate as CoordinateZ;
                    // h is the Z value for 3D coordinates and 0 for 2D ones.
                    double h = cz != null ? cz.Z : 0;
                    double latitude = 0;
                    double longitude = 0;
                    double height = 0;
                    // The byte casts compare the underlying numeric values of the enum members.
                    if ((byte)geometry.Coordinate.CoordinateType == (byte)CoordinateType.XYZ)
                    {
                        // Global XYZ is converted to global latitude/longitude/height. If a CRS
                        // exists and the transform fails, the point is written without any
                        // coordinate sections and the loop moves on.
                        if (jobfile.Environment.CoordinateSystem != null && !jobfile.Environment.CoordinateSystem.Transform(CoordinateTypes.ReferenceGlobalXYZ, geometry.Coordinate.X, geometry.Coordinate.Y, h,
                            CoordinateTypes.ReferenceGlobalLLH, out latitude, out longitude, out height))
                        {
                            reductionElement.Add(PointRecordElement);
                            continue;
                        }
                    }
                    else
                    {
                        // For LatLong coordinates, X holds latitude and Y holds longitude.
                        latitude = geometry.Coordinate.X;
                        longitude = geometry.Coordinate.Y;
                        height = h;
                    }

                    XElement WGS84Element = new XElement(XName.Get(JXLTag.kJXLTagWGS84));

                    XElement LatitudeElement = new XElement(XName.Get(JXLTag.kJXLTagLatitude));
                    // NaN is written as empty element text rather than the text "NaN"; the same
                    // applies to longitude and height below.
                    LatitudeElement.Value = double.IsNaN(latitude) ? string.Empty : latitude.ToString(NumberFormatInfo.InvariantInfo);
                    WGS84Element.Add(LatitudeElement);

                    XElement LongitudeElement = new XElement(XName.Get(JXLTag.kJXLTagLongitude));
                    LongitudeElement.Value = double.IsNaN(longitude) ? string.Empty : longitude.ToString(NumberFormatInfo.InvariantInfo);
                    WGS84Element.Add(LongitudeElement);

                    XElement HeightElement = new XElement(XName.Get(JXLTag.kJXLTagHeight));
                    HeightElement.Value = double.IsNaN(height) ? string.Empty : height.ToString(NumberFormatInfo.InvariantInfo);
                    WGS84Element.Add(HeightElement);

                    PointRecordElement.Add(WGS84Element);

                    double x11, x2, x3 = 0;
                    // A Grid section is added only when a CRS exists, the environment's coordinate
                    // system type has the same numeric value as CoordinateType.Grid, and the
                    // LLH-to-NEE transform succeeds. Otherwise the point carries only WGS84.
                    if (jobfile.Environment.CoordinateSystem != null &&
                        (byte)jobfile.Environment.CoordinateSystemType == (byte)CoordinateType.Grid &&
                        jobfile.Environment.CoordinateSystem.Transform(
                        CoordinateTypes.ReferenceGlobalLLH, latitude, longitude, height,
                        CoordinateTypes.OrientatedNEE, out x11, out x2, out x3))
                    {
                        XElement GridElement = new XElement(XName.Get(JXLTag.kJXLTagGrid));

                        XElement North = new XElement(XName.Get(JXLTag.kJXLTagNorth));
                        North.Value = double.IsNaN(x11) ? string.Empty : x11.ToString(NumberFormatInfo.InvariantInfo);
                        GridElement.Add(North);

                        XElement East = new XElement(XName.Get(JXLTag.kJXLTagEast));
                        East.Value = double.IsNaN(x2) ? string.Empty : x2.ToString(NumberFormatInfo.InvariantInfo);
                        GridElement.Add(East);

                        XElement Height = new XElement(XName.Get(JXLTag.kJXLTagElevation));
                        // Elevation text is written only for 3D sources. A 2D point gets an empty
                        // Elevation element even though the transform produced x3.
                        if (cz != null)
                        {
                            Height.Value = double.IsNaN(x3) ? string.Empty : x3.ToString(NumberFormatInfo.InvariantInfo);
                        }
                        GridElement.Add(Height);

                        PointRecordElement.Add(GridElement);
                    }
                }
                else if (geometry.Coordinate.CoordinateType == CoordinateType.NEE)
                {
                    CoordinateZ cz = geometry.Coordinate as CoordinateZ;
                    double h = cz != null ? cz.Z : 0;

                    // WGS84 is written only when a CRS exists and the NEE-to-LLH transform
                    // succeeds. The Grid section after it is written either way.
                    if (jobfile.Environment.CoordinateSystem != null &&
                        jobfile.Environment.CoordinateSystem.Transform(
                        CoordinateTypes.OrientatedNEE, geometry.Coordinate.X, geometry.Coordinate.Y, h,
                        CoordinateTypes.ReferenceGlobalLLH, out var x11, out var x2, out var x3))
                    {
                        XElement WGS84Element = new XElement(XName.Get(JXLTag.kJXLTagWGS84));

                        // The variable names are swapped, but the tags follow the transform's
                        // output order: first latitude (x11), then longitude (x2).
                        XElement LongitudeElement = new XElement(XName.Get(JXLTag.kJXLTagLatitude));
                        LongitudeElement.Value = double.IsNaN(x11) ? string.Empty : x11.ToString(NumberFormatInfo.InvariantInfo);
                        WGS84Element.Add(LongitudeElement);

                        XElement LatitudeElement = new XElement(XName.Get(JXLTag.kJXLTagLongitude));
                        LatitudeElement.Value = double.IsNaN(x2) ? string.Empty : x2.ToString(NumberFormatInfo.InvariantInfo);
                        WGS84Element.Add(LatitudeElement);

                        XElement HeightElement = new XElement(XName.Get(JXLTag.kJXLTagHeight));
                        // Height text is written only when the source coordinate is 3D.
                        if (cz != null)
                        {
                            HeightElement.Value = double.IsNaN(x3) ? string.Empty : x3.ToString(NumberFormatInfo.InvariantInfo);
                        }
                        WGS84Element.Add(HeightElement);

                        PointRecordElement.Add(WGS84Element);
                    }

                    // The Grid section comes straight from the source coordinate with no
                    // transform: X is north, Y is east, Z is elevation.
                    XElement GridElement = new XElement(XName.Get(JXLTag.kJXLTagGrid));

                    XElement North = new XElement(XName.Get(JXLTag.kJXLTagNorth));
                    North.Value = double.IsNaN(geometry.Coordinate.X) ? string.Empty : geometry.Coordinate.X.ToString(NumberFormatInfo.InvariantInfo);
                    GridElement.Add(North);

                    XElement East = new XElement(XName.Get(JXLTag.kJXLTagEast));
                    East.Value = double.IsNaN(geometry.Coordinate.Y) ? string.Empty : geometry.Coordinate.Y.ToString(NumberFormatInfo.InvariantInfo);
                    GridElement.Add(East);

                    XElement Height = new XElement(XName.Get(JXLTag.kJXLTagElevation));
                    if (cz != null)
                    {
                        Height.Value = double.IsNaN(cz.Z) ? string.Empty : cz.Z.ToString(NumberFormatInfo.InvariantInfo);
                    }
                    GridElement.Add(Height);

                    PointRecordElement.Add(GridElement);

                }


                // Every point that passed the skip test is appended, whatever its coordinate type.
                reductionElement.Add(PointRecordElement);
            }
        }

        /// <summary>
        /// 轉換環境設定至 Job XML Element
        /// </summary>
        /// <param name="environmentElement">要加入的 Environment Element</param>
        /// <param name="environment">Environment</param>
        private void SetEnvironment(XElement environmentElement, Environment environment)
        {
            // Both arguments are needed. The children are added in this order: coordinate system,
            // display settings, time zone.
            if (environmentElement != null && environment != null)
            {
                // 加入座標系統
                this.SetCoordinateSystem(environmentElement, environment);
                // 加上對象設定
                this.SetDisplaySettings(environmentElement);
                // 加上時區設定
                this.SetTimeZone(environmentElement, environment);
            }
        }

        private void SetDisplaySettings(XElement environmentElement)
        {
            // DisplaySettings is added and then fetched back as the first child with that name.
            // Its values are fixed and do not depend on the environment: metres, decimal degrees,
            // azimuth, North-East-Elevation order, Celsius, mmHg, percentage grades, square metres
            // and a fixed stationing pattern.
            AddSingleXElement(environmentElement, JXLTag.kJXLTagDisplaySettings);

            XElement displaySettingsElement = environmentElement.Element(JXLTag.kJXLTagDisplaySettings);

            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagDistanceUnits, "Metres");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagHeightUnits, "Metres");

            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagAngleUnits, "DecimalDegrees");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagAzimuthFormat, "Azimuth");


            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagLatitudeLongitudeUnits, "DecimalDegrees");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagCoordinateOrder, "North-East-Elevation");


            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagTemperatureUnits, "Celsius");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagPressureUnits, "mmHg");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagGradeUnits, "Percentage");

            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagAreaUnits, "SquareMetres");
            AddSingleXElement(displaySettingsElement, JXLTag.kJXLTagStationingFormat, "1+000.0");
        }

        /// <summary>
        /// 轉換座標系統至 Job XML Element
        /// </summary>
        /// <param name="environmentElement">要加入的 Environment Element</param>
        /// <param name="environment">Environment</param>
        private void SetCoordinateSystem(XElement environmentElement, Environment environment)
        {
            if (environment == null)
            {
                return;
            }

            // The manager writes the coordinate-system content directly into the Environment
            // element, using the system type, the CRS and the south-azimuth flag.
            _crs_manager.GetJxlFromCrs(environmentElement, environment.CoordinateSystemType, environment.CoordinateSystem, environment.IsSouthAzimuthGridOnly);
        }

        /// <summary>
        /// 轉換時區設定至 Job XML Element
        /// </summary>
        /// <param name="environmentElement">要加入的 Environment Element</param>
        /// <param name="environment">Environment</param>
        private void SetTimeZone(XElement environmentElement, Environment environment)
        {
            // The time zone is optional. HoursToUTC is written with the invariant culture; on
            // reading, only integer text is accepted.
            if (environment.TimeZone != null)
            {
                XElement timeZoneElement = new XElement(XName.Get(JXLTag.kJXLTagTimeZone));

                XElement ZoneNameElement = new XElement(XName.Get("ZoneName"));
                ZoneNameElement.Value = environment.TimeZone.ZoneName;
                timeZoneElement.Add(ZoneNameElement);

                ZoneNameElement = new XElement(XName.Get("HoursToUTC"));
                ZoneNameElement.Value = environment.TimeZone.HoursToUTC.ToString(CultureInfo.InvariantCulture);
                timeZoneElement.Add(ZoneNameElement);

                environmentElement.Add(timeZoneElement);
            }
        }

        #endregion

        /// <summary>
        /// 取得 Job 座標系統
        /// </summary>
        /// <param name="path">Job 路徑</param>
        /// <returns>檔案存在回傳座標系統，反之回傳 null</returns>
        public ICrs GetCrsFromJxl(string path)
        {
            try
            {
                // The whole file is read as text and parsing is left to the manager. Any failure,
                // whether a missing file or bad content, is logged and returns null.
                string jxl = File.ReadAllText(path);
                return _crs_manager.GetCrsFromJxl(jxl);
            }
            catch (Exception ex)
            {
                Logger<JobXMLHoster>(this).Error("GetCrsFromJxl fail: {0}", ex.ToString());
                return null;
            }
        }


        #region 讀取 Job XML 格式

        /// <summary>
        /// 解釋 Job XML 檔。如果座標未定義時，用定義用的座標系統進行轉換 <br />
        /// 轉換座標類型為 NorthingEastingElevation<br />
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <param name="crs">Job Crs</param>
        /// <param name="crsDefault">預設 Crs</param>
        /// <returns>檔案內容</returns>
        public JobFile GetDataFromJxl(string path,
            ICrs crs, ICrs crsDefault)
            => GetDataFromJxl(path, crs, crsDefault, DefalutPointRecordElements);

        /// <summary>
        /// 解釋 Job XML 檔。如果座標未定義時，用定義用的座標系統進行轉換 <br />
        /// 轉換座標類型為 NorthingEastingElevation<br />
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <param name="crs">Job Crs</param>
        /// <param name="crsDefault">預設 Crs</param>
        /// <param name="record_elemnts">point record 要取得的內容</param>
        /// <returns>檔案內容</returns>
        public JobFile GetDataFromJxl(string path,
            ICrs crs, ICrs crsDefault,
            IReadOnlyList<string> record_elemnts)
        {
            JobFile jobfile = new JobFile();
            // The stream is opened outside the try, so a missing or locked file throws to the
            // caller instead of returning null. FileShare.Read lets other readers keep the file
            // open.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    XDocument doc = XDocument.Load(fs);

                    #region Attribute
                    // Order matters here. The environment must exist before reductions, which use
                    // its CRS for grid transforms. Point records must be gathered before
                    // reductions, which merge them into point attributes.
                    this.GetJobFileAttributes(doc, jobfile);
                    #endregion

                    #region Environment
                    this.GetEnvironment(doc, crs, crsDefault, jobfile);
                    #endregion

                    #region FieldBook

                    Dictionary<string, PointRecord> pointRecords = this.GetPointRecords(doc, record_elemnts, jobfile);

                    #endregion

                    #region Reductions
                    this.GetReductions(doc, pointRecords, jobfile);
                    #endregion
                }
                catch (Exception ex)
                {
                    Logger<JobXMLHoster>(this).Error("ReadJxl Error: {0}", ex.ToString());
                    // Any exception after the file is opened, such as a missing root or
                    // Environment element or a null default CRS, is logged. The partly filled
                    // JobFile is then discarded and null is returned.
                    return null;
                }
            }
            return jobfile;
        }

        /// <summary>
        /// Every root attribute is optional. An absent or unparsable attribute leaves the new
        /// JobFile's own value in place.
        /// </summary>
        private void GetJobFileAttributes(XDocument doc, JobFile jobfile)
        {
            XElement jobFileElement = doc.Element(JXLTag.kJXLTagJOBFile);
            if (jobFileElement != null)
            {
                XAttribute atrribute = jobFileElement.Attribute(XName.Get("jobName"));
                if (atrribute != null)
                {
                    jobfile.JobName = atrribute.Value;
                }

                atrribute = jobFileElement.Attribute(XName.Get("version"));
                double version;
                if (atrribute != null)
                {
                    version = 0;
                    // Parsed with the invariant culture and NumberStyles.Number, e.g. "5.1" gives
                    // 5.1 on any machine locale.
                    if (double.TryParse(atrribute.Value,
                        NumberStyles.Number,
                        CultureInfo.InvariantCulture,
                        out version))
                    {
                        jobfile.VersionField = version;
                    }
                }

                atrribute = jobFileElement.Attribute(XName.Get("product"));
                if (atrribute != null)
                {
                    jobfile.ProductField = atrribute.Value;
                }

                atrribute = jobFileElement.Attribute(XName.Get("productVersion"));
                if (atrribute != null)
                {
                    jobfile.ProductVersionField = atrribute.Value;
                }

                atrribute = jobFileElement.Attribute(XName.Get("productDBVersion"));
                if (atrribute != null)
                {
                    jobfile.ProductDBVersionField = atrribute.Value;
                }

                atrribute = jobFileElement.Attribute(XName.Get("TimeStamp"));
                DateTime dateTime;
                // The "s" text written by SetJobFileAttributes parses back with the invariant
                // culture into a DateTime with no time-zone suffix applied.
                if (atrribute != null && DateTime.TryParse(atrribute.Value,
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
                {
                    jobfile.TimeStampField = dateTime;
                }
            }
        }

        private void GetEnvironment(XDocument doc, ICrs crs, ICrs crsDefault, JobFile jobfile)
        {
            // The environment is always rebuilt around the CRS objects passed in; the file's own
            // coordinate system content is not read here.
            jobfile.Environment = new Environment();
            jobfile.Environment.CoordinateSystem = crs;
            jobfile.Environment.CoordinateSystemDefault = crsDefault;

            // The chained Element calls need both the root and the Environment element; if either
            // is missing this throws and the whole read returns null. TimeZone itself is optional.
            XElement xEleTimeZone = doc.Element(JXLTag.kJXLTagJOBFile).Element(JXLTag.kJXLTagEnvironment).Element(JXLTag.kJXLTagTimeZone);
            if (xEleTimeZone != null)
            {
                jobfile.Environment.TimeZone = new TimeZone();

                XElement xEleZoneName = xEleTimeZone.Element("ZoneName");
                if (xEleZoneName != null)
                {
                    jobfile.Environment.TimeZone.ZoneName = xEleZoneName.Value;
                }
                xEleZoneName = xEleTimeZone.Element("HoursToUTC");
                if (xEleZoneName != null)
                {
                    int uTC = 0;
                    // Only integer text is accepted: "-5" parses, while "5.5" fails and leaves the
                    // default hours.
                    if (int.TryParse(xEleZoneName.Value, NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out uTC))
                    {
                        jobfile.Environment.TimeZone.HoursToUTC = uTC;
                    }
                }
            }
        }

        private Dictionary<string, PointRecord> GetPointRecords(XDocument doc,
            IReadOnlyList<string> record_elements,
            JobFile jobfile)
        {
            Dictionary<string, PointRecord> dicPointRecord = new Dictionary<string, PointRecord>();

            // The root element is required here too. Without a FieldBook the dictionary stays
            // empty and points get only their own attributes.
            XElement FieldBookElement = doc.Element(JXLTag.kJXLTagJOBFile).Element(JXLTag.kJXLTagFieldBook);
            if (FieldBookElement != null)
            {
                var q = from x in FieldBookElement.Elements(JXLTag.kJXLTagPointRecord)
                        where x != null
                        select x;

                foreach (XElement item in q)
                {
                    // Point records without an ID attribute are ignored.
                    var id = item.Attribute(JXLTag.kJXLTagID);
                    if (id != null)
                    {
                        PointRecord pr = new PointRecord(id.Value);
                        // For each requested name, only the first child with that name is
                        // flattened into Information; names that are missing are skipped.
                        foreach (string elementName in record_elements)
                        {
                            var ele = item.Element(elementName);
                            if (ele != null)
                            {
                                var IDict = pr.Information;
                                RecursiveGetElement(ele, ele, ref IDict);
                            }
                        }

                        // A later record with the same ID replaces the earlier one.
                        dicPointRecord[pr.ID] = pr;
                    }
                }
            }
            return dicPointRecord;
        }

        /// <summary>
        /// Walks depth-first and stores each leaf element (one with no child elements) under its
        /// dotted path from begin. The first value wins when a path repeats. Empty leaves are
        /// stored too, because Value is empty text, not null. Example: begin
        /// &lt;A&gt;&lt;B&gt;&lt;C&gt;1&lt;/C&gt;&lt;/B&gt;&lt;/A&gt; gives "A.B.C"="1"; a leaf
        /// begin &lt;A&gt;x&lt;/A&gt; gives "A"="x".
        /// </summary>
        private void RecursiveGetElement(XElement begin, XElement element, ref Dictionary<string,string> information)
        {
            if (element.HasElements)
            {
                foreach(XElement sEle in element.Elements())
                {
                    RecursiveGetElement(begin, sEle, ref information);

                }
            }else if(element.Value != null)
            {
                string key = GetNameListFromBegin(begin, element);
                if (!information.ContainsKey(key))
                {
                    information.Add(key, element.Value);
                }
            }

            return;
        }
        /// <summary>
        /// Walks up through the parents, prepending each local name until begin is reached, then
        /// prepends begin's own name. The callers here only pass begin or one of its descendants.
        /// </summary>
        private string GetNameListFromBegin(XElement begin, XElement element)
        {
            if (element != null && begin==element)
                return element.Name.LocalName;

            LinkedList<string> list = new LinkedList<string>();
            XElement currentElement = element;

            while (currentElement != null && !(currentElement == begin))
            {
                list.AddFirst(currentElement.Name.LocalName);
                currentElement = currentElement.Parent;
            }
            list.AddFirst(begin.Name.LocalName);
            return string.Join(".", list);
        }

        private void GetReductions(XDocument doc, Dictionary<string, PointRecord> point_records, JobFile jobfile)
        {
            // Reductions is replaced even when the file has no Reductions element; the list is
            // then empty.
            Reductions reductions = new Reductions();

            reductions.Items = new List<JxlPoint>();

            XElement reductionElement = doc.Element(JXLTag.kJXLTagJOBFile).Element(JXLTag.kJXLTagReductions);
            if (reductionElement != null)
            {
                var q = reductionElement.Elements(JXLTag.kJXLTagPoint);
                // i counts every Point element in the file and is the zero-based position used in
                // log messages.
                int i = 0;
                foreach (XElement pointElement in q)
                {
                    if (pointElement != null)
                    {
                        JxlPoint point = new JxlPoint();

                        #region 取得座位
                        #region Grid

                        // Grid takes precedence; WGS84 is read only when a point has no Grid
                        // element.
                        XElement gridElement = pointElement.Element(JXLTag.kJXLTagGrid);
                        if (gridElement != null)
                        {
                            // Set per point, so the final value reflects the last point that had a
                            // Grid or WGS84 section.
                            jobfile.CoordinateFromGrid = true;
                            XElement northElement = gridElement.Element(JXLTag.kJXLTagNorth);
                            XElement eastElement = gridElement.Element(JXLTag.kJXLTagEast);
                            XElement eleElement = gridElement.Element(JXLTag.kJXLTagElevation);

                            // North, East and Elevation must all be present, or the point keeps a
                            // null geometry.
                            if (northElement != null && eastElement != null && eleElement != null)
                            {
                                double north, east, elevation;
                                if (double.TryParse(northElement.Value,
                                    NumberStyles.Number, CultureInfo.InvariantCulture, out north)
                                    && double.TryParse(eastElement.Value,
                                    NumberStyles.Number, CultureInfo.InvariantCulture, out east))
                                {
                                    // An unparsable elevation becomes NaN instead of dropping the
                                    // point.
                                    if (!double.TryParse(eleElement.Value, NumberStyles.Number,
                                        CultureInfo.InvariantCulture, out elevation))
                                    {
                                        elevation = double.NaN;
                                    }

                                    ICrs crs;

                                    // The job CRS is used when it exists and CanTransform is true;
                                    // otherwise the default CRS is used. A null default makes the
                                    // Transform call throw, and the whole read returns null.
                                    if (jobfile.Environment.CoordinateSystem != null &&
                                        jobfile.Environment.CoordinateSystem.CanTransform)
                                    {
                                        crs = jobfile.Environment.CoordinateSystem;
                                    }
                                    else
                                    {
                                        crs = jobfile.Environment.CoordinateSystemDefault;
                                    }

                                    double longitude, latitude, height;
                                    // When elevation.IsDefaultValue() holds, the transform runs
                                    // with 0 and the stored elevation and height are NaN, so only
                                    // the horizontal position is kept. The geometry stores both
                                    // grid and geographic values.
                                    if (crs.Transform(CoordinateTypes.OrientatedNEE, north, east,
                                        elevation.IsDefaultValue() ? 0 : elevation,
                                        CoordinateTypes.ReferenceGlobalLLH,
                                        out latitude, out longitude, out height))
                                    {
                                        if (elevation.IsDefaultValue())
                                        {
                                            _geo_factory.SetGeometry(_topo_key, north, east, double.NaN, CoordinateType.NEE, latitude, longitude, double.NaN, true);
                                        }
                                        else
                                        {
                                            _geo_factory.SetGeometry(_topo_key, north, east, elevation, CoordinateType.NEE, latitude, longitude, height, true);
                                        }
                                        point.Geometry = _geo_factory.GetGeometry<Geometries.Point>(_topo_key);

                                    }
                                    else
                                    {
                                        // A failed transform is logged and the point keeps a null
                                        // geometry, but it is still added below.
                                        Logger<JobXMLHoster>(this).Error("Jxl import data ({0}) North/East/Elevation coordinate system transform fail", i);
                                    }
                                }
                                else
                                {
                                    Logger<JobXMLHoster>(this).Error("Jxl import data ({0}) North/East parse fail", i);
                                }
                            }
                        }
                        else
                        {
                            #region WGS84
                            gridElement = pointElement.Element(JXLTag.kJXLTagWGS84);
                            if (gridElement != null)
                            {
                                jobfile.CoordinateFromGrid = false;
                                XElement longudeElement = gridElement.Element(JXLTag.kJXLTagLongitude);
                                XElement latitudeElement = gridElement.Element(JXLTag.kJXLTagLatitude);
                                XElement heightElement = gridElement.Element(JXLTag.kJXLTagHeight);

                                // Longitude, Latitude and Height must all be present, or the point
                                // keeps a null geometry.
                                if (longudeElement != null && latitudeElement != null && heightElement != null)
                                {
                                    double longudejxl = double.NaN, latituderad = double.NaN, height = double.NaN;
                                    if (double.TryParse(longudeElement.Value,
                                        NumberStyles.Number, CultureInfo.InvariantCulture, out longudejxl)
                                        && double.TryParse(latitudeElement.Value,
                                        NumberStyles.Number, CultureInfo.InvariantCulture, out latituderad))
                                    {
                                        if (!double.TryParse(heightElement.Value, NumberStyles.Number,
                                            CultureInfo.InvariantCulture, out height))
                                        {
                                            height = double.NaN;
                                        }
                                        // Guards against latitude or longitude values that came
                                        // out of the parse as NaN.
                                        if (!(double.IsNaN(longudejxl) || double.IsNaN(latituderad)))
                                        {
                                            // Stored as LatLong with latitude first and longitude
                                            // second. The grid slots are NaN because no projection
                                            // is computed for WGS84 input.
                                            _geo_factory.SetGeometry(_topo_key, latituderad, longudejxl, height, CoordinateType.LatLong, double.NaN, double.NaN, double.NaN, true);
                                            point.Geometry = _geo_factory.GetGeometry<Geometries.Point>(_topo_key);
                                        }
                                        else
                                        {
                                            Logger<JobXMLHoster>(this).Error("Jxl import data ({0}) Latitude/Longitude are NaN", i);
                                        }
                                    }
                                    else
                                    {
                                        Logger<JobXMLHoster>(this).Error("Jxl import data ({0}) Latitude/Longitude parse fail", i);
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                        #endregion

                        #region 取得屬性

                        // The point's own Name, Code, SurveyMethod and Classification are read
                        // first. Field-book values with the same ID then overwrite matching keys,
                        // e.g. a reduction Name "P1" and a record Name "P1-B" leave "P1-B".
                        point.Attributes = new Dictionary<string, string>();
                        gridElement = pointElement.Element(JXLTag.kJXLTagName);
                        if (gridElement != null)
                        {
                            point.Attributes[JXLTag.kJXLTagName] = gridElement.Value;
                        }

                        gridElement = pointElement.Element(JXLTag.kJXLTagCode);
                        if (gridElement != null)
                        {
                            point.Attributes[JXLTag.kJXLTagCode] = gridElement.Value;
                        }

                        gridElement = pointElement.Element(JXLTag.kJXLTagSurveyMethod);
                        if (gridElement != null)
                        {
                            point.Attributes[JXLTag.kJXLTagSurveyMethod] = gridElement.Value;
                        }

                        gridElement = pointElement.Element(JXLTag.kJXLTagClassification);
                        if (gridElement != null)
                        {
                            point.Attributes[JXLTag.kJXLTagClassification] = gridElement.Value;
                        }

                        var idElement = pointElement.Element(JXLTag.kJXLTagID);
                        // The ID element's text must equal the field-book record's ID attribute
                        // text exactly.
                        if (idElement != null && point_records.TryGetValue(idElement.Value, out var zPointRecord))
                        {
                            var information = zPointRecord.Information;
                            foreach (KeyValuePair<string, string> kvp in information)
                            {
                                point.Attributes[kvp.Key] = kvp.Value;
                            }
                        }


                        #endregion
                        // Points with no geometry are logged but still kept, so Items has one
                        // entry per Point element in the file.
                        if (point.Geometry == null)
                        {
                            Logger<JobXMLHoster>(this).Error("Jxl import data ({0}) Geometry is null", i);
                        }
                        reductions.Items.Add(point);
                    }
                    i++;
                }
            }


            jobfile.Reductions = reductions;
        }

        #endregion
    }
}
