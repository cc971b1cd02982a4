/*
 * RoadService is exported as a shared IRoadService through System.Composition. It keeps roads
 * (RoadPoco) in the configuration store under ConfigTags.RoadConfigHead plus the name, with the
 * same list, open, update, create and delete pattern as its alignment and cross-section parts. It
 * also converts roads to and from the road XML model (BrimetoRoad) through importExportManager.
 * Export first recomputes the road's geometry, then maps its horizontal elements, PIs, vertical
 * points and left/right templates. Import parses a file, rejects unsupported features, maps the
 * data back, recomputes the geometry, checks that the name is unique, and stores the road with
 * CreateRoad. The remaining public methods compute stations, coordinates, offsets, elevations and
 * sampling points with RoadXYF, RoadIntersection and RoadCalcElevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Composition;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using App.Services.Interface;
using Brimeto.Ems.Definition;
using App.Services.Poco;
using System.Threading.Tasks;
using App.Services.Roads;
using Brimeto.Ems.Io.RoadXML;
using App.Services.Utils;

namespace App.Services.Services
{
    /// <summary>
    /// RoadService
    /// </summary>
    [Shared, Export(typeof(IRoadService))]
    public partial class RoadService : ServiceBase, IRoadService
    {
        #region field
        /// <summary>
        /// 配置管理
        /// </summary>
        IConfigureManager configManager;

        /// <summary>
        /// 数据管理
        /// </summary>
        IDataManager dataManager;

        /// <summary>
        /// 导入导出管理
        /// </summary>
        IImportExportManager importExportManager;

        #endregion

        #region constructors
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="configManager">配置管理</param>
        /// <param name="dataManager">数据管理</param>
        /// <param name="importExportManager">导入导出管理</param>
        [ImportingConstructor]
        public RoadService(IConfigureManager configManager, IDataManager dataManager, IImportExportManager importExportManager)
        {
            // configManager backs every store method in this class's partial files, and
            // importExportManager does the XML file reading and writing used by the Rxl import and
            // export.
            this.configManager = configManager;
            this.dataManager = dataManager;
            this.importExportManager = importExportManager;
        }
        #endregion

        #region method
        #region IRoadService
        /// <summary>
        /// 获取道路集
        /// </summary>
        /// <param name="reverse">排序</param>
        /// <returns>道路集</returns>
        public IEnumerable<RoadPoco> ListRoad(bool reverse)
        {
            // Any exception from the store or from deserialising is logged and turned into null,
            // so callers cannot tell a failure from an empty store. Every entry is deserialised
            // here, once, so a bad entry is caught and logged too.
            try
            {
                // ConfigPattern after the road head matches every stored road, whatever its name.
                var roadList = this.configManager.GetValuesNameLike(ConfigTags.RoadConfigHead + ConfigTags.ConfigPattern);
                if (roadList != null)
                {
                    // Item2 of each tuple holds the serialised content.
                    IEnumerable<RoadPoco> pocoenum = roadList.Select(x => ServiceMethod.DeserialContent<RoadPoco>(x.Item2)).ToList();
                    if (reverse)
                    {
                        // pocoenum is typed as IEnumerable, so LINQ's Reverse is used. It returns
                        // a new sequence instead of changing the list, so the result is assigned
                        // back.
                        pocoenum = pocoenum.Reverse();
                    }

                    return pocoenum;
                }

                return null;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 打开道路
        /// </summary>
        /// <param name="road">名称</param>
        /// <returns>道路对象</returns>
        public RoadPoco OpenRoad(NamePoco road)
        {
            try
            {
                // A missing or blank name returns null without a store lookup.
                if (road == null || string.IsNullOrWhiteSpace(road.Name))
                {
                    return null;
                }

                string name = ConfigTags.RoadConfigHead + road.Name;
                Tuple<string, DateTime, DateTime> roadInfo;
                if (this.configManager.TryGetValueWithTime(name, out roadInfo).IsSuccess())
                {
                    // The content of a single lookup is in Item1, unlike the list tuples, which
                    // use Item2.
                    return ServiceMethod.DeserialContent<RoadPoco>(roadInfo.Item1);
                }

                return null;
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// 更新道路
        /// </summary>
        /// <param name="road">道路</param>
        /// <returns>更新结果</returns>
        public NamePoco UpdateRoad(RoadPoco road)
        {
            try
            {
                if (road == null || string.IsNullOrWhiteSpace(road.Name))
                {
                    // Invalid input, a failed store update and an exception all give
                    // NotImplementError.
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string name = ConfigTags.RoadConfigHead + road.Name;
                string str = ServiceMethod.SerialContent<RoadPoco>(road);
                if (this.configManager.Update(name, str).IsSuccess())
                {
                    return new NamePoco(ReturnCode.UpdateSuccess);
                }

                return new NamePoco(ReturnCode.NotImplementError);
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new NamePoco(ReturnCode.NotImplementError);
            }
        }

        /// <summary>
        /// 创建道路
        /// </summary>
        /// <param name="road">道路</param>
        /// <returns>创建结果</returns>
        public NamePoco CreateRoad(RoadPoco road)
        {
            try
            {
                if (road == null || string.IsNullOrWhiteSpace(road.Name))
                {
                    return new NamePoco(ReturnCode.NotImplementError);
                }

                string str = ServiceMethod.SerialContent<RoadPoco>(road);
                string name = ConfigTags.RoadConfigHead + road.Name;
                // A failing Add code is passed back as is. AdapterToRoad reports any failure here
                // as Failed_CreateFailed.
                ReturnCode code = this.configManager.Add(name, str, false);
                if (!code.IsSuccess())
                {
                    return new NamePoco(code);
                }

                Tuple<string, DateTime, DateTime> roadInfo;
                // The read-back provides UpdateTime (Item2). If it fails, the entry just added is
                // removed and the read's failure code is returned.
                code = this.configManager.TryGetValueWithTime(name, out roadInfo);
                if (!code.IsSuccess())
                {
                    this.configManager.Remove(name);
                    return new NamePoco(code);
                }

                return new NamePoco() { Name = road.Name, Status = ReturnCode.AddSuccess, UpdateTime = roadInfo.Item2 };
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return new NamePoco(ReturnCode.NotImplementError);
            }
        }

        /// <summary>
        /// 删除道路
        /// </summary>
        /// <param name="road">道路</param>
        /// <returns>删除结果</returns>
        public bool DeleteRoad(NamePoco road)
        {
            try
            {
                if (road == null || string.IsNullOrWhiteSpace(road.Name))
                {
                    return false;
                }

                string name = ConfigTags.RoadConfigHead + road.Name;
                // True only when the store reports that removing the road key succeeded.
                return this.configManager.Remove(name).IsSuccess();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 导出XML
        /// </summary>
        /// <param name="fileName">导出文件名</param>
        /// <param name="poco">导出Poco</param>
        /// <returns>导出结果</returns>
        public Task<ReturnCode> ExportRxlRoadAsync(string fileName, RoadPoco poco)
        {
            // Runs the synchronous export on a thread-pool task. ExportRxlRoad has no try/catch,
            // so its exceptions surface through the returned task.
            return Task.Factory.StartNew(() => { return ExportRxlRoad(fileName, poco); });
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="rename">重命名</param>
        /// <returns>导入结果</returns>
        public Task<ImportRXLStatus> ImportRxlRoadAsync(string path, string rename = null)
        {
            // Runs the import on a thread-pool task and passes rename through. Exceptions from
            // ImportRxlRoad and the mapping steps surface through the task.
            return Task.Factory.StartNew(() => { return ImportRxlRoad(path, rename); });
        }

        /// <summary>
        /// 判断是否为无穷
        /// </summary>
        /// <param name="s">值</param>
        /// <returns>无穷结果</returns>
        private bool IsInfinity(double s)
        {
            // Treats both 0 and Constants.infinity as infinite. double.Epsilon is the smallest
            // positive double, so these tests amount to exact equality. A radius stored as either
            // 0 or the infinity constant is therefore exported in the same way.
            return Math.Abs(s) < double.Epsilon || Math.Abs(s - Constants.infinity) < double.Epsilon;
        }

        /// <summary>
        /// 导出XML
        /// </summary>
        /// <param name="fileName">导出文件名</param>
        /// <param name="poco">导出Poco</param>
        /// <returns>导出结果</returns>
        private ReturnCode ExportRxlRoad(string fileName, RoadPoco poco)
        {
            if (string.IsNullOrWhiteSpace(fileName) || poco == null)
            {
                // A null road is reported as InvalidFileName too, the same as a blank file name.
                return ReturnCode.InvalidFileName;
            }

            // The road's derived geometry is recomputed in place on the caller's object before
            // mapping. It returns false for an empty element list, which protects the elements[0]
            // indexing in GetBrimetoHorizontal.
            if (!this.CalculateRoadElements(poco))
            {
                return ReturnCode.NotImplementError;
            }

            BrimetoRoad tr = new BrimetoRoad();
            tr.Name = poco.Name;
            tr.StationInterval = poco.Interval;
            // The export always writes scale 1 in a local coordinate system. Import rejects any
            // scale factor other than 1 or NaN.
            tr.RoadScaleFactor = 1;
            tr.Type = DefinitionType.DefinedInLocalCoordinateSystem;

            tr.HorizontalAlignment = GetBrimetoHorizontal(poco.alignmentHorizontal.alignmentHorizontalElements);
            // GetBrimetoHorizontalPI and GetBrimetoVertical both return null for fewer than three
            // points, so short lists leave those blocks out of the file.
            tr.HorizontalAlignmentPIs = GetBrimetoHorizontalPI(poco.alignmentHorizontal.alignmentIntersectionPoints);
            tr.VerticalAlignment = GetBrimetoVertical(poco.alignmentVerticals);

            // This is null when neither side has cross-sections, so no template position is
            // written.
            tr.TemplatePosition = GetBrimetoTemplatePosition(poco);

            // The template names must match the names GetBrimetoTemplatePosition writes: the road
            // name plus -SP-LEFT or -SP-RIGHT. Import looks records up by these exact names.
            TemplateRecord letfRecord = GetBrimetoTemplateRecord(poco.Name + "-SP-LEFT", poco.alignmentCrossSectionLefts);
            TemplateRecord rightRecord = GetBrimetoTemplateRecord(poco.Name + "-SP-RIGHT", poco.alignmentCrossSectionRights);

            // TemplateRecords is only created when at least one side has a record, so a road with
            // no cross-sections exports without that list.
            if (letfRecord != null || rightRecord != null)
            {
                tr.TemplateRecords = new List<TemplateRecord>();
                if (letfRecord != null)
                {
                    tr.TemplateRecords.Add(letfRecord);
                }

                if (rightRecord != null)
                {
                    tr.TemplateRecords.Add(rightRecord);
                }
            }

            return this.importExportManager.ExportRoadXml(fileName, tr);
        }

        /// <summary>
        /// 获取Brimeto水平线元素
        /// </summary>
        /// <param name="elements">水平线元素</param>
        /// <returns>Brimeto水平线元素</returns>
        private HorizontalAlignment GetBrimetoHorizontal(List<AlignmentHorizontalElement> elements)
        {
            HorizontalAlignment ha = new HorizontalAlignment();
            // The start and end stations come from the first and last elements, and the start
            // point is taken from the first element's north/east.
            ha.StartStation = elements[0].startStation;
            ha.EndStation = elements[elements.Count - 1].endStation;
            ha.StartPoint = new StartPoint();
            ha.StartPoint.KeyinMethod = RoadStartMethodType.NorthEast;
            ha.StartPoint.StartCoordinate = new Coord2DType() { North = elements[0].startPoint.North, East = elements[0].startPoint.East };
            ha.StartPoint.StartStation = elements[0].startStation;
            // SevenParameter is the only spiral definition that AdapterToRoad accepts on import.
            ha.spiralType = SpiralDefnType.SevenParameter;

            ha.Elements = new List<HorizontalElement>();
            // Only Line, Arc and Transition elements are written; an element of any other type is
            // left out of the export.
            foreach (AlignmentHorizontalElement ahe in elements)
            {
                if (ahe.type == AlignmentHorizontalElementType.Line)
                {
                    Straight line = new Straight();
                    line.KeyinMethod = HorizKeyinStraightMethodType.NorthEastLength;
                    line.StartStation = ahe.startStation;
                    line.StartCoordinate = new Coord2DType() { North = ahe.startPoint.North, East = ahe.startPoint.East };
                    line.StartAzimuth = ahe.azimuth;
                    line.EndStation = ahe.endStation;
                    line.Length = ahe.length;
                    // The end coordinate and azimuth come from evaluating the element at its own
                    // end station. It uses offset 0 and the same 90 argument that every Calc_NE
                    // call in this class passes.
                    NEPoint np = RoadXYF.Calc_NE(ahe.endStation, ahe, 0, 90);
                    line.EndCoordinate = new Coord2DType() { North = np.n, East = np.e };
                    line.EndAzimuth = np.azimuth;
                    ha.Elements.Add(line);
                }
                else if (ahe.type == AlignmentHorizontalElementType.Arc)
                {
                    ArcElement ae = new ArcElement();
                    ae.KeyinMethod = HorizKeyinArcMethodType.NorthEastAzLenRad;
                    ae.StartStation = ahe.startStation;
                    ae.EndStation = ahe.endStation;
                    ae.StartAzimuth = ahe.azimuth;
                    ae.StartCoordinate = new Coord2DType() { North = ahe.startPoint.North, East = ahe.startPoint.East };
                    ae.Length = ahe.length;
                    NEPoint np = RoadXYF.Calc_NE(ahe.endStation, ahe, 0, 90);
                    ae.EndCoordinate = new Coord2DType() { North = np.n, East = np.e };
                    ae.EndAzimuth = np.azimuth;
                    // The arc angle is the turn it makes, length over radius, in degrees.
                    ae.Angle = ahe.length / ahe.startRadius * 180 / Math.PI;
                    ae.Radius = ahe.startRadius;
                    // -1 (counterclockwise) is Left and every other value Right (clockwise, +1).
                    ae.Direction = ahe.direction == LineDirection.Left ? DirectionType.Left : DirectionType.Right;
                    ha.Elements.Add(ae);
                }
                else if (ahe.type == AlignmentHorizontalElementType.Transition)
                {
                    // A spiral whose start radius counts as infinite is written as a plain Spiral,
                    // and any other spiral as SpiralCompound. Example: start radius 0 and end
                    // radius 300 give a Spiral with StartRadius NaN and EndRadius 300.
                    SpiralType st = new SpiralType(this.IsInfinity(ahe.startRadius) ? HorizontalElementType.Spiral : HorizontalElementType.SpiralCompound);
                    st.KeyinMethod = HorizKeyinSpiralMethodType.NorthEastAzLenRadInOut;
                    st.StartStation = ahe.startStation;
                    st.EndStation = ahe.endStation;
                    st.StartAzimuth = ahe.azimuth;
                    st.StartCoordinate = new Coord2DType() { North = ahe.startPoint.North, East = ahe.startPoint.East };
                    st.Length = ahe.length;
                    NEPoint np = RoadXYF.Calc_NE(ahe.endStation, ahe, 0, 90);
                    st.EndCoordinate = new Coord2DType() { North = np.n, East = np.e };
                    st.EndAzimuth = np.azimuth;
                    st.Direction = ahe.direction == LineDirection.Left ? DirectionType.Left : DirectionType.Right;
                    // Infinite radii are written as NaN. GetRoadHorizontalList turns NaN back into
                    // 0, which IsInfinity again treats as infinite, so such spirals survive a
                    // round trip.
                    st.StartRadius = this.IsInfinity(ahe.startRadius) ? double.NaN : ahe.startRadius;
                    st.EndRadius = this.IsInfinity(ahe.endRadius) ? double.NaN : ahe.endRadius;
                    ha.Elements.Add(st);
                }
            }

            return ha;
        }

        /// <summary>
        /// 获取Brimeto水平线PI集
        /// </summary>
        /// <param name="pis">交点集</param>
        /// <returns>水平线PI集</returns>
        private HorizontalAlignmentPIs GetBrimetoHorizontalPI(List<AlignmentIntersectionPoint> pis)
        {
            // At least a start point, one PI and an end point are needed; with fewer entries no PI
            // block is written.
            if (pis == null || pis.Count < 3)
            {
                return null;
            }

            HorizontalAlignmentPIs has = new HorizontalAlignmentPIs();
            has.spiralType = SpiralDefnType.SevenParameter;
            has.StartPI = new StartPI();
            has.StartPI.KeyinMethod = PIKeyinMethodType.PI;
            has.StartPI.StartStation = pis[0].station;
            has.StartPI.PICoordinate = new Coord2DType() { North = pis[0].point.North, East = pis[0].point.East };

            has.PIs = new List<PI>();
            // Index 0 has already become StartPI. Every later point, the last one included,
            // becomes a PI.
            for (int i = 1; i < pis.Count; i++)
            {
                PI pi = new PI();
                // Exact zero tests pick the curve type. No spirals with a radius gives
                // SimpleCurve; no spirals and no radius gives Tangent; both spirals with no radius
                // gives Spiral; anything else gives CompoundCurve. Examples of the last case are
                // LS1 = LS2 = 50 with radius 300, or only one spiral.
                if (Math.Abs(pis[i].LS1) < double.Epsilon && Math.Abs(pis[i].LS2) < double.Epsilon && Math.Abs(pis[i].curveRadius) > double.Epsilon)
                {
                    pi.CurveType = PICurveType.SimpleCurve;
                }
                else if (Math.Abs(pis[i].LS1) < double.Epsilon && Math.Abs(pis[i].LS2) < double.Epsilon && Math.Abs(pis[i].curveRadius) < double.Epsilon)
                {
                    pi.CurveType = PICurveType.Tangent;
                }
                else if (Math.Abs(pis[i].LS1) > double.Epsilon && Math.Abs(pis[i].LS2) > double.Epsilon && Math.Abs(pis[i].curveRadius) < double.Epsilon)
                {
                    pi.CurveType = PICurveType.Spiral;
                }
                else
                {
                    pi.CurveType = PICurveType.CompoundCurve;
                }

                pi.KeyinMethod = PIKeyinMethodType.PI;
                pi.PICoordinate = new Coord2DType() { North = pis[i].point.North, East = pis[i].point.East };
                pi.ArcRadius = pis[i].curveRadius;
                // The circular part is the total length less both spirals. Example: L = 250, LS1 =
                // 50 and LS2 = 50 give ArcLength 150.
                pi.ArcLength = pis[i].L - pis[i].LS1 - pis[i].LS2;
                pi.SpiralInLength = pis[i].LS1;
                pi.SpiralOutLength = pis[i].LS2;
                has.PIs.Add(pi);
            }

            return has;
        }

        /// <summary>
        /// 获取Brimeto垂直线元素
        /// </summary>
        /// <param name="vList">垂直线元素</param>
        /// <returns>Brimeto垂直线元素</returns>
        private VerticalAlignment GetBrimetoVertical(List<AlignmentVertical> vList)
        {
            // At least three vertical points are required, the same threshold
            // CalculateRoadElements uses before computing vertical parameters.
            if (vList == null || vList.Count < 3)
            {
                return null;
            }

            VerticalAlignment va = new VerticalAlignment();
            va.StartStation = vList[0].station;
            va.EndStation = vList[vList.Count - 1].station;
            va.Elements = new List<VerticalElement>();

            foreach (AlignmentVertical av in vList)
            {
                // Only start and end points become VerticalPoint. Every other entry becomes a
                // VerticalArc, even one whose curve radius is 0.
                if (av.type == AlignmentVerticalElementType.StartPoint ||
                    av.type == AlignmentVerticalElementType.EndPoint)
                {
                    VerticalPoint vp = new VerticalPoint();
                    vp.KeyinMethod = VerticalKeyinMethodType.StationAndElevation;
                    vp.IntersectionPoint = new RoadPointType() { Station = av.station, Elevation = av.elevation };
                    // When parameters is null, the grades are left unset on the exported point.
                    if (av.parameters != null)
                    {
                        vp.GradeIn = av.parameters.slopeL1;
                        vp.GradeOut = av.parameters.slopeL2;
                    }
                    va.Elements.Add(vp);
                }
                else
                {
                    VerticalArc arc = new VerticalArc();
                    arc.KeyinMethod = VerticalKeyinMethodType.StationAndElevation;
                    arc.IntersectionPoint = new RoadPointType() { Station = av.station, Elevation = av.elevation };
                    arc.Radius = av.curveRadius;
                    if (av.parameters != null)
                    {
                        arc.Length = av.parameters.curveLength;
                        arc.GradeIn = av.parameters.slopeL1;
                        arc.GradeOut = av.parameters.slopeL2;
                    }
                    // The start, end, centre and sag/summit points are written as empty
                    // RoadPointType objects; only the intersection point, radius, length and
                    // grades carry values.
                    arc.StartPoint = new RoadPointType();
                    arc.EndPoint = new RoadPointType();
                    arc.CentrePoint = new RoadPointType();
                    arc.SagSummitPoint = new RoadPointType();
                    va.Elements.Add(arc);
                }
            }

            return va;
        }

        /// <summary>
        /// 获取Brimeto模板位置
        /// </summary>
        /// <param name="road">线路</param>
        /// <returns>Brimeto模板位置</returns>
        private TemplatePosition GetBrimetoTemplatePosition(RoadPoco road)
        {
            if (road == null)
            {
                return null;
            }

            TemplatePosition tp = new TemplatePosition();
            // Exactly one ApplyTemplates entry is written, at the road's start station.
            // GetTranverseList on import rejects any count other than one.
            tp.crosssectionInterpolationMethod = CrosssectionInterpolationMethodType.Template;
            tp.ApplyTemplatesList = new List<ApplyTemplates>();
            ApplyTemplates apts = new ApplyTemplates();
            apts.Station = road.StartStation;
            if (road.alignmentCrossSectionLefts != null && road.alignmentCrossSectionLefts.Count > 0)
            {
                // The side names match the record names built in ExportRxlRoad, so the import can
                // find each record by name.
                apts.LeftSide = new TemplateSideType() { Type = TemplateType.AdvanceTemplate, Name = road.Name + "-SP-LEFT" };
            }

            if (road.alignmentCrossSectionRights != null && road.alignmentCrossSectionRights.Count > 0)
            {
                apts.RightSide = new TemplateSideType() { Type = TemplateType.AdvanceTemplate, Name = road.Name + "-SP-RIGHT" };
            }

            // With no cross-sections on either side, no template position is written at all.
            if (apts.LeftSide == null && apts.RightSide == null)
            {
                return null;
            }

            tp.ApplyTemplatesList.Add(apts);

            return tp;
        }

        /// <summary>
        /// 获取Brimeto模板集
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="tList">横断面元素</param>
        /// <returns>Brimeto模板集</returns>
        private TemplateRecord GetBrimetoTemplateRecord(string name, List<AlignmentCrossSection> tList)
        {
            if (tList == null || tList.Count == 0)
            {
                return null;
            }

            TemplateRecord tr = new TemplateRecord();
            tr.Name = name;
            tr.Items = new List<DistanceAndGrade>();
            for (int i = 0; i < tList.Count; i++)
            {
                DistanceAndGrade ds = new DistanceAndGrade();
                // Rollover, superelevation and widening are always written as false. The import
                // rejects records that set superelevation or widening.
                ds.ApplyRollover = false;
                ds.ApplySuperelevation = false;
                ds.ApplyWidening = false;
                ds.HorizontalDistance = tList[i].width;
                // The slope is stored as a ratio and written as a percent grade, so 0.02 becomes
                // 2; the import divides by 100. Codes are the record name plus the index in
                // invariant culture, for example "Road1-SP-LEFT0".
                ds.Grade = tList[i].slope * 100;
                ds.Code = name + i.ToString(System.Globalization.CultureInfo.InvariantCulture);

                tr.Items.Add(ds);
            }

            return tr;
        }

        /// <summary>
        /// 导入XML
        /// </summary>
        /// <param name="path">导入路径</param>
        /// <param name="rename">名称</param>
        /// <returns>导入结果</returns>
        private ImportRXLStatus ImportRxlRoad(string path, string rename = null)
        {
            BrimetoRoad tr;
            // Only NotFoundFile and NotImplementError are mapped here. Any other code falls
            // through to AdapterToRoad, which returns Failed_BadFile when tr is null.
            ReturnCode code = this.importExportManager.ImportRoadXml(path, out tr);
            if (code == ReturnCode.NotFoundFile)
            {
                return ImportRXLStatus.Failed_NotFoundFile;
            }
            else if (code == ReturnCode.NotImplementError)
            {
                return ImportRXLStatus.Failed_BadFile;
            }

            return this.AdapterToRoad(tr, rename);
        }

        /// <summary>
        /// 数据转化线路
        /// </summary>
        /// <param name="tr">BrimetoRoad</param>
        /// <param name="rename">名称</param>
        /// <returns>导入结果</returns>
        private ImportRXLStatus AdapterToRoad(BrimetoRoad tr, string rename = null)
        {
            if (tr == null || tr.HorizontalAlignment == null)
            {
                return ImportRXLStatus.Failed_BadFile;
            }

            // A NaN scale factor or exactly 1 is accepted. Any other value, such as 0.9996, gives
            // Failed_NotSupportRoadScale.
            if (!double.IsNaN(tr.RoadScaleFactor) && Math.Abs(tr.RoadScaleFactor - 1) > double.Epsilon)
            {
                return ImportRXLStatus.Failed_NotSupportRoadScale;
            }

            // Only seven-parameter spirals are accepted for the element list; the PI list is
            // checked on its own in GetIntersectionList.
            if (tr.HorizontalAlignment.spiralType != SpiralDefnType.SevenParameter)
            {
                return ImportRXLStatus.Failed_NotSupportSpiralType;
            }

            RoadPoco poco = new RoadPoco();
            poco.Name = tr.Name;
            // UpdateTime is set from the local clock. The time the store records is only returned
            // by CreateRoad and is not written back to poco.
            poco.UpdateTime = DateTime.Now;
            poco.StartStation = tr.HorizontalAlignment.StartStation;
            poco.EndStation = tr.HorizontalAlignment.EndStation;
            poco.Interval = tr.StationInterval;
            poco.alignmentHorizontal = new AlignmentHorizontal();
            poco.alignmentHorizontal.StartStation = tr.HorizontalAlignment.StartStation;
            poco.alignmentHorizontal.EndStation = tr.HorizontalAlignment.EndStation;
            poco.alignmentHorizontal.Interval = tr.StationInterval;
            // The elements read from the file are kept only when the road has no PIs. Otherwise
            // CalculateRoadElements rebuilds them from the PIs.
            poco.alignmentHorizontal.alignmentHorizontalElements = GetRoadHorizontalList(tr);

            // Each step writes straight into poco's fields through out. The first step that does
            // not return Ok ends the import with that step's status.
            ImportRXLStatus status = this.GetIntersectionList(tr, out poco.alignmentHorizontal.alignmentIntersectionPoints);
            if (status != ImportRXLStatus.Ok)
            {
                return status;
            }

            status = this.GetVerticalList(tr, out poco.alignmentVerticals);
            if (status != ImportRXLStatus.Ok)
            {
                return status;
            }

            // When a template position exists, a side it does not name is read as an empty
            // cross-section list.
            status = GetTranverseList(tr, out poco.alignmentCrossSectionLefts, true);
            if (status != ImportRXLStatus.Ok)
            {
                return status;
            }

            status = GetTranverseList(tr, out poco.alignmentCrossSectionRights, false);
            if (status != ImportRXLStatus.Ok)
            {
                return status;
            }

            if (poco.alignmentHorizontal.alignmentIntersectionPoints != null && poco.alignmentHorizontal.alignmentIntersectionPoints.Count > 0)
            {
                // With PIs present, the PI stations are computed first. CalculateRoadElements then
                // replaces the horizontal elements with those built by
                // RoadIntersection.TransferIntersectionToXYF.
                poco.alignmentHorizontal.horizontalDefineMethod = AlignmentHorizontalDefineMethod.PI;
                RoadIntersection.CalcIntersectionStation(poco.alignmentHorizontal.alignmentIntersectionPoints);
            }
            else
            {
                // Without PIs, the elements from the file are chained, so each start station,
                // point and azimuth follows from the end of the element before it.
                poco.alignmentHorizontal.horizontalDefineMethod = AlignmentHorizontalDefineMethod.Element;
            }

            // Any geometry failure, such as an empty element list, is reported as
            // Failed_ParseError.
            if (!this.CalculateRoadElements(poco))
            {
                return ImportRXLStatus.Failed_ParseError;
            }

            // The rename is applied after the geometry is computed but before the uniqueness
            // check, so the check and the stored key both use the final name.
            if (!string.IsNullOrWhiteSpace(rename))
            {
                poco.Name = rename;
            }

            // The names are compared exactly and case-sensitively. A null from ListRoad is
            // treated as no existing roads.
            if ((this.ListRoad(false) ?? Enumerable.Empty<RoadPoco>()).Where(t => t.Name.Equals(poco.Name)).ToList().Count > 0)
            {
                return ImportRXLStatus.Failed_AlreadyExist;
            }

            // A store failure in CreateRoad, including its read-back, is reported as
            // Failed_CreateFailed.
            if (!this.CreateRoad(poco).Status.IsSuccess())
            {
                return ImportRXLStatus.Failed_CreateFailed;
            }

            return ImportRXLStatus.Ok;
        }

        /// <summary>
        /// 获取水平线元素
        /// </summary>
        /// <param name="tr">BrimetoRoad</param>
        /// <returns>水平线元素</returns>
        private List<AlignmentHorizontalElement> GetRoadHorizontalList(BrimetoRoad tr)
        {
            List<AlignmentHorizontalElement> list = new List<AlignmentHorizontalElement>();
            // A null element list or start coordinate throws here. ImportRxlRoad has no catch, so
            // the exception surfaces through the task from ImportRxlRoadAsync.
            foreach (HorizontalElement he in tr.HorizontalAlignment.Elements)
            {
                AlignmentHorizontalElement element = new AlignmentHorizontalElement();
                element.startStation = he.StartStation;
                element.startPoint.North = he.StartCoordinate.North;
                element.startPoint.East = he.StartCoordinate.East;
                element.azimuth = he.StartAzimuth;
                element.endStation = he.EndStation;

                if (he.ElementType == HorizontalElementType.Line)
                {
                    element.type = AlignmentHorizontalElementType.Line;
                    // A line is given radius 0 and direction None in both radius fields.
                    element.startRadius = 0;
                    element.endRadius = 0;
                    element.direction = LineDirection.None;
                    element.length = ((Straight)he).Length;
                }
                else if (he.ElementType == HorizontalElementType.Arc)
                {
                    element.type = AlignmentHorizontalElementType.Arc;
                    double r = ((ArcElement)he).Radius;
                    // A NaN arc radius becomes 0, which the export would then treat as infinite
                    // through IsInfinity.
                    r = double.IsNaN(r) ? 0d : r;
                    element.startRadius = r;
                    element.endRadius = r;
                    // Right maps to Right (clockwise, +1) and everything else to Left, as the
                    // export writes them.
                    element.direction = ((ArcElement)he).Direction == DirectionType.Right ? LineDirection.Right : LineDirection.Left;
                    element.length = ((ArcElement)he).Length;
                }
                else if (he.ElementType == HorizontalElementType.Spiral || he.ElementType == HorizontalElementType.SpiralCompound)
                {
                    element.type = AlignmentHorizontalElementType.Transition;
                    // NaN radii become 0, the value the export writes back as NaN.
                    element.startRadius = double.IsNaN(((SpiralType)he).StartRadius) ? 0d : ((SpiralType)he).StartRadius;
                    element.endRadius = double.IsNaN(((SpiralType)he).EndRadius) ? 0d : ((SpiralType)he).EndRadius;
                    element.direction = ((SpiralType)he).Direction == DirectionType.Right ? LineDirection.Right : LineDirection.Left;
                    element.length = ((SpiralType)he).Length;
                }

                // Elements of other types are still added, with only the common fields set.
                list.Add(element);
            }

            return list;
        }

        /// <summary>
        /// 获取垂直线元素
        /// </summary>
        /// <param name="tr">BrimetoRoad</param>
        /// <param name="list">垂直线元素</param>
        /// <returns>导入结果</returns>
        private ImportRXLStatus GetVerticalList(BrimetoRoad tr, out List<AlignmentVertical> list)
        {
            // With no vertical alignment in the file, the road gets an empty list and the import
            // continues.
            list = new List<AlignmentVertical>();
            if (tr.VerticalAlignment != null)
            {
                // Fewer than three vertical elements fails the import, matching the export's
                // three-point threshold.
                if (tr.VerticalAlignment.Elements == null || tr.VerticalAlignment.Elements.Count < 3)
                {
                    return ImportRXLStatus.Failed_ParseError;
                }

                List<AlignmentVertical> vlist = new List<AlignmentVertical>();
                foreach (VerticalElement ve in tr.VerticalAlignment.Elements)
                {
                    // Parabolic vertical curves are rejected with Failed_NotSupportSpiralType, and
                    // the first one ends the whole import.
                    if (ve.ElementType == VerticalElementType.VerticalParabola || ve.ElementType == VerticalElementType.VerticalAsymmetricParabola)
                    {
                        return ImportRXLStatus.Failed_NotSupportSpiralType;
                    }

                    AlignmentVertical v = new AlignmentVertical();
                    // Every element starts as an IntersectionPoint. Only arcs keep their radius;
                    // every other element gets radius 0.
                    v.type = AlignmentVerticalElementType.IntersectionPoint;
                    v.station = ve.IntersectionPoint.Station;
                    v.elevation = ve.IntersectionPoint.Elevation;
                    if (ve.ElementType == VerticalElementType.VerticalArc)
                    {
                        v.curveRadius = ((VerticalArc)ve).Radius;
                    }
                    else
                    {
                        v.curveRadius = 0;
                    }

                    vlist.Add(v);
                }

                // The first and last entries become StartPoint and EndPoint. The three-element
                // check above already guarantees that more than one entry exists.
                if (vlist.Count > 1)
                {
                    vlist[0].type = AlignmentVerticalElementType.StartPoint;
                    vlist[vlist.Count - 1].type = AlignmentVerticalElementType.EndPoint;
                }

                list = vlist;
            }

            return ImportRXLStatus.Ok;
        }

        /// <summary>
        /// 获取交点
        /// </summary>
        /// <param name="tr">BrimetoRoad</param>
        /// <param name="list">交点集</param>
        /// <returns>导入结果</returns>
        private ImportRXLStatus GetIntersectionList(BrimetoRoad tr, out List<AlignmentIntersectionPoint> list)
        {
            list = new List<AlignmentIntersectionPoint>();
            if (tr.HorizontalAlignmentPIs != null)
            {
                // A start PI and at least two PIs are required. That gives at least three points,
                // matching the export's minimum.
                if (tr.HorizontalAlignmentPIs.StartPI == null || tr.HorizontalAlignmentPIs.PIs == null || tr.HorizontalAlignmentPIs.PIs.Count < 2)
                {
                    return ImportRXLStatus.Failed_ParseError;
                }

                if (tr.HorizontalAlignmentPIs.spiralType != SpiralDefnType.SevenParameter)
                {
                    return ImportRXLStatus.Failed_NotSupportSpiralType;
                }

                List<AlignmentIntersectionPoint> aips = new List<AlignmentIntersectionPoint>();
                AlignmentIntersectionPoint aip = new AlignmentIntersectionPoint();
                aip.type = AlignmentHorizontalIntersectionPointType.StartPoint;
                aip.station = tr.HorizontalAlignmentPIs.StartPI.StartStation;
                aip.point = new PointPoco();
                aip.point.North = tr.HorizontalAlignmentPIs.StartPI.PICoordinate.North;
                aip.point.East = tr.HorizontalAlignmentPIs.StartPI.PICoordinate.East;
                aips.Add(aip);

                foreach (PI pi in tr.HorizontalAlignmentPIs.PIs)
                {
                    AlignmentIntersectionPoint pap = new AlignmentIntersectionPoint();
                    pap.type = AlignmentHorizontalIntersectionPointType.IntersectionPoint;
                    // PI stations are set to 0 here and computed later by
                    // RoadIntersection.CalcIntersectionStation in AdapterToRoad.
                    pap.station = 0;
                    pap.point = new PointPoco();
                    pap.point.North = pi.PICoordinate.North;
                    pap.point.East = pi.PICoordinate.East;
                    // Only the radius and spiral lengths are read; the file's curve type and arc
                    // length are not used.
                    pap.curveRadius = pi.ArcRadius;
                    pap.LS1 = pi.SpiralInLength;
                    pap.LS2 = pi.SpiralOutLength;
                    aips.Add(pap);
                }

                if (aips.Count > 1)
                {
                    // The last PI becomes the end point. With a start PI and two or more PIs, the
                    // middle entries stay as intersection points.
                    aips[aips.Count - 1].type = AlignmentHorizontalIntersectionPointType.EndPoint;
                }

                list = aips;
            }

            return ImportRXLStatus.Ok;
        }

        /// <summary>
        /// 获取横断面详细信息
        /// </summary>
        /// <param name="tr">BrimetoRoad</param>
        /// <param name="list">横断面元素集</param>
        /// <param name="isLeft">左右横断面</param>
        /// <returns>导入结果</returns>
        private ImportRXLStatus GetTranverseList(BrimetoRoad tr, out List<AlignmentCrossSection> list, bool isLeft)
        {
            list = new List<AlignmentCrossSection>();
            if (tr.TemplatePosition != null)
            {
                List<AlignmentCrossSection> tlist = new List<AlignmentCrossSection>();
                // Exactly one template position entry is supported; a null list throws instead of
                // returning a status.
                if (tr.TemplatePosition.ApplyTemplatesList.Count != 1)
                {
                    return ImportRXLStatus.Failed_NotSupportMutilTransverse;
                }

                TemplateSideType tst = isLeft ? tr.TemplatePosition.ApplyTemplatesList[0].LeftSide : tr.TemplatePosition.ApplyTemplatesList[0].RightSide;
                // A side that is not named gives Ok and leaves the empty list set above.
                if (tst == null)
                {
                    return ImportRXLStatus.Ok;
                }

                if (string.IsNullOrWhiteSpace(tst.Name))
                {
                    return ImportRXLStatus.Failed_ParseError;
                }

                if (tr.TemplateRecords == null || tr.TemplateRecords.Count == 0)
                {
                    return ImportRXLStatus.Failed_ParseError;
                }

                // The record is found by exact, case-sensitive name, so it relies on the -SP-LEFT
                // and -SP-RIGHT names the export writes.
                TemplateRecord record = this.FindTemplateRecordByName(tr.TemplateRecords, tst.Name);
                if (record == null || record.Items == null || record.Items.Count <= 0)
                {
                    return ImportRXLStatus.Failed_ParseError;
                }

                foreach (DistanceAndGrade dag in record.Items)
                {
                    // Superelevation is checked before widening, and the first offending item ends
                    // the import.
                    if (dag.ApplySuperelevation)
                    {
                        return ImportRXLStatus.Failed_NotSupportApplySuperelevation;
                    }
                    else if (dag.ApplyWidening)
                    {
                        return ImportRXLStatus.Failed_NotSupportApplyWidening;
                    }

                    AlignmentCrossSection tranverse = new AlignmentCrossSection();
                    tranverse.width = dag.HorizontalDistance;
                    // A percent grade becomes a ratio: a grade of 2 gives a slope of 0.02.
                    tranverse.slope = dag.Grade / 100;
                    tlist.Add(tranverse);
                }

                list = tlist;
            }

            return ImportRXLStatus.Ok;
        }

        /// <summary>
        /// 根据模板名获取模板
        /// </summary>
        /// <param name="records">模板集合</param>
        /// <param name="name">名称</param>
        /// <returns>模板实体</returns>
        private TemplateRecord FindTemplateRecordByName(List<TemplateRecord> records, string name)
        {
            if (records == null || records.Count == 0)
            {
                return null;
            }

            foreach (TemplateRecord record in records)
            {
                // string.Equals compares ordinally and case-sensitively, and the first match wins.
                // A record with a null Name throws.
                if (record.Name.Equals(name))
                {
                    return record;
                }
            }

            return null;
        }
        #endregion

        #region others
        /// <summary>
        /// 线路计算
        /// </summary>
        /// <param name="road">线路</param>
        /// <returns>计算结果</returns>
        public bool CalculateRoadElements(RoadPoco road)
        {
            if (road == null)
            {
                return false;
            }

            // The horizontal elements are computed first. If that fails, the vertical parameters
            // are not computed and the method returns false.
            if (!this.CalculateHorizontalAlignmentElements(road.alignmentHorizontal))
            {
                return false;
            }

            if (road.alignmentVerticals.Count >= 3)
            {
                // Vertical parameters are only computed for three or more points; fewer points
                // leave the list unchanged and still return true.
                RoadCalcElevation.Calc_RoadVerticalParameter(road.alignmentVerticals);
            }

            return true;
        }

        /// <summary>
        /// 线路平面计算
        /// </summary>
        /// <param name="alignmentHorizontal">平面定义法</param>
        /// <returns>计算结果</returns>
        public bool CalculateHorizontalAlignmentElements(AlignmentHorizontal alignmentHorizontal)
        {
            if (alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.Element)
            {
                // Element 0 is kept as given. Each later element takes its start station, point
                // and azimuth from the previous element evaluated at that element's end station.
                // Example: if element 0 ends at station 150, element 1 starts at 150, at the
                // north/east Calc_NE gives there.
                for (int i = 1; i < alignmentHorizontal.alignmentHorizontalElements.Count; i++)
                {
                    NEPoint np = RoadXYF.Calc_NE(alignmentHorizontal.alignmentHorizontalElements[i - 1].endStation, alignmentHorizontal.alignmentHorizontalElements[i - 1], 0, 90);
                    alignmentHorizontal.alignmentHorizontalElements[i].startStation = alignmentHorizontal.alignmentHorizontalElements[i - 1].endStation;
                    alignmentHorizontal.alignmentHorizontalElements[i].startPoint.North = np.n;
                    alignmentHorizontal.alignmentHorizontalElements[i].startPoint.East = np.e;
                    alignmentHorizontal.alignmentHorizontalElements[i].azimuth = np.azimuth;
                }
            }
            else if (alignmentHorizontal.horizontalDefineMethod == AlignmentHorizontalDefineMethod.PI)
            {
                if (alignmentHorizontal.alignmentIntersectionPoints == null)
                {
                    return false;
                }

                // The whole element list is replaced by the one built from the PIs, so any
                // elements set before are discarded.
                alignmentHorizontal.alignmentHorizontalElements = RoadIntersection.TransferIntersectionToXYF(alignmentHorizontal.alignmentIntersectionPoints);
            }
            else
            {
                // Any other define method fails.
                return false;
            }

            // An empty result fails, so callers such as ExportRxlRoad can index the first element.
            if (alignmentHorizontal.alignmentHorizontalElements.Count <= 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取道路宽度
        /// </summary>
        public double GetRoadWidth(RoadPoco roadPoco, bool isLeft)
        {
            List<AlignmentCrossSection> list;
            if (isLeft)
            {
                list = roadPoco.alignmentCrossSectionLefts;
            }
            else
            {
                list = roadPoco.alignmentCrossSectionRights;
            }

            // This gives the width of the chosen side, the same value CalcRoadOffsetPillar
            // compares an offset against.
            return RoadCalcElevation.GetSidePileOffsetByTranverse(list);
        }

        /// <summary>
        /// 计算线路偏距桩
        /// </summary>
        /// <param name="roadPoco">道路</param>
        /// <param name="centerPiller">中桩</param>
        /// <param name="offset">偏距</param>
        /// <param name="hasElevaction">有无高程</param>
        /// <returns>坐标数组</returns>
        public double[] CalcRoadOffsetPillar(RoadPoco roadPoco, PointPoco centerPiller, double offset, bool hasElevaction)
        {
            // The result holds north, east and elevation, with no azimuth; elevation is NaN when
            // it is not requested.
            double[] result = new double[3];

            // The offset point is computed from the centre point's north, east and azimuth, with
            // the same 90 argument as the other coordinate calls.
            double[] ne = RoadXYF.Calc_OffsetNE(new double[] { centerPiller.North, centerPiller.East, centerPiller.Azimuth }, offset, 90);
            result[0] = ne[0];
            result[1] = ne[1];

            if (hasElevaction)
            {
                List<AlignmentCrossSection> list;
                // A negative offset takes the left cross-sections; zero or positive takes the
                // right.
                if (ServiceMethod.IsDistanceLessThan(offset, 0))
                {
                    list = roadPoco.alignmentCrossSectionLefts;
                }
                else
                {
                    list = roadPoco.alignmentCrossSectionRights;
                }

                // An offset equal to the full side width, within the distance tolerance, uses the
                // side-pile elevation; any other offset is interpolated with its sign. Example:
                // right width 12 and offset 12 use GetSidePileElevation, while offset 5 uses
                // Calc_ElevationByCenterPile.
                if (ServiceMethod.IsDistanceEqual(Math.Abs(offset), RoadCalcElevation.GetSidePileOffsetByTranverse(list)))
                {
                    result[2] = RoadCalcElevation.GetSidePileElevation(centerPiller.Elevation, list);
                }
                else
                {
                    result[2] = RoadCalcElevation.Calc_ElevationByCenterPile(centerPiller.Elevation, list, offset);
                }
            }
            else
            {
                result[2] = double.NaN;
            }

            return result;
        }

        /// <summary>
        /// 计算测线偏移点
        /// </summary>
        /// <param name="centerPillerPoint">中心点</param>
        /// <param name="offset">偏移量</param>
        /// <returns>偏移后的点</returns>
        public double[] CalcAlignmentOffsetPillar(PointPoco centerPillerPoint, double offset)
        {
            // This uses the same offset step as CalcRoadOffsetPillar but without elevation, and
            // returns Calc_OffsetNE's array as it is.
            return RoadXYF.Calc_OffsetNE(new double[] { centerPillerPoint.North, centerPillerPoint.East, centerPillerPoint.Azimuth }, offset, 90);
        }

        /// <summary>
        /// 计算线路里程桩
        /// </summary>
        /// <param name="road">道路</param>
        /// <param name="station">里程</param>
        /// <returns>坐标数组</returns>
        public double[] CalcRoadStationCentralPillar(RoadPoco road, double station)
        {
            // A station outside the road's range, compared with the tolerance helpers, gives null.
            // Example: for a road from 0 to 1000, 1000 is accepted and 1200 returns null.
            if (road == null || road.alignmentHorizontal == null || road.alignmentHorizontal.alignmentHorizontalElements == null
                || ServiceMethod.IsDistanceLessThan(station, road.StartStation) || ServiceMethod.IsDistanceLargerThan(station, road.EndStation))
            {
                return null;
            }

            NEPoint ne = RoadXYF.Calc_CoordByStation(road.alignmentHorizontal.alignmentHorizontalElements, station, 0, 90);
            // The elevation is only replaced when there are three or more vertical points;
            // otherwise the value from Calc_CoordByStation is kept.
            if (road.alignmentVerticals != null && road.alignmentVerticals.Count >= 3)
            {
                ne.elevation = RoadCalcElevation.Calc_ElevationByStation(ne.station, road.alignmentVerticals);
            }

            // The order here is north, east, elevation, azimuth, unlike CalcRoadOffsetPillar,
            // which returns no azimuth.
            return new double[] { ne.n, ne.e, ne.elevation, ne.azimuth };
        }

        /// <summary>
        /// 计算测线桩
        /// </summary>
        /// <param name="alignmentHorizontal">测线</param>
        /// <param name="station">里程</param>
        /// <returns>坐标数组</returns>
        public double[] CalcAlignmentStationCentralPillar(AlignmentHorizontal alignmentHorizontal, double station)
        {
            if (alignmentHorizontal == null || alignmentHorizontal.alignmentHorizontalElements == null
                || ServiceMethod.IsDistanceLessThan(station, alignmentHorizontal.StartStation) || ServiceMethod.IsDistanceLargerThan(station, alignmentHorizontal.EndStation))
            {
                return null;
            }

            // No vertical alignment is used, so the elevation is whatever Calc_CoordByStation set.
            NEPoint ne = RoadXYF.Calc_CoordByStation(alignmentHorizontal.alignmentHorizontalElements, station, 0, 90);
            return new double[] { ne.n, ne.e, ne.elevation, ne.azimuth };
        }

        /// <summary>
        /// 计算线路水平采样点
        /// </summary>
        /// <param name="elements">水平线元素</param>
        /// <param name="intervalPoints">区间采样点</param>
        /// <param name="nodePoints">节点采样点</param>
        public void CalcRoadHorizontalSamplingPoint(List<AlignmentHorizontalElement> elements, out List<PointPoco> intervalPoints, out List<PointPoco> nodePoints)
        {
            // Both outputs are always non-null lists; a null element list leaves them empty.
            intervalPoints = new List<PointPoco>();
            nodePoints = new List<PointPoco>();
            if (elements == null)
            {
                return;
            }

            for (int i = 0; i < elements.Count; i++)
            {
                if (i > 0)
                {
                    // As in CalculateHorizontalAlignmentElements, each start point and azimuth is
                    // chained from the previous element's end. This changes the caller's list, but
                    // start stations are not touched here.
                    NEPoint np = RoadXYF.Calc_NE(elements[i - 1].endStation, elements[i - 1], 0, 90);
                    elements[i].startPoint.North = np.n;
                    elements[i].startPoint.East = np.e;
                    elements[i].azimuth = np.azimuth;
                }

                // A line adds only its start point to both lists. Its end point is added only when
                // it is the last element, because the next element starts at that same point.
                if (elements[i].type == AlignmentHorizontalElementType.Line)
                {
                    PointPoco startPoint = new PointPoco() { North = elements[i].startPoint.North, East = elements[i].startPoint.East, CoordinateType = CoordinateType.Grid };
                    NEPoint np = RoadXYF.Calc_NE(elements[i].endStation, elements[i], 0, 90);
                    PointPoco endPoint = new PointPoco() { North = np.n, East = np.e, CoordinateType = CoordinateType.Grid };
                    intervalPoints.Add(startPoint);
                    nodePoints.Add(startPoint);
                    if (i == elements.Count - 1)
                    {
                        intervalPoints.Add(endPoint);
                        nodePoints.Add(endPoint);
                    }
                }
                else
                {
                    // Curves are sampled in 100 steps of their length. Example: length 200 gives
                    // an interval of 2, so stations start, start + 2 and so on up to the end,
                    // which gives about 101 points.
                    double interval = elements[i].length / 100;
                    double station = elements[i].startStation;
                    while (ServiceMethod.IsDistanceLessThanOrEqual(station, elements[i].endStation))
                    {
                        NEPoint np = RoadXYF.Calc_NE(station, elements[i], 0, 90);

                        if (np != null)
                        {
                            // The end of a curve that is not the last element is skipped, because
                            // the next element adds that point as its start. This test uses exact
                            // equality, unlike the tolerance check below.
                            if (!(Math.Abs(station - elements[i].endStation) < double.Epsilon && i < elements.Count - 1))
                            {
                                PointPoco pp = new PointPoco() { North = np.n, East = np.e, CoordinateType = CoordinateType.Grid };
                                intervalPoints.Add(pp);
                            }
                        }

                        // A node point is added for each curve's start, and for its end only when
                        // it is the last element.
                        if (ServiceMethod.IsDistanceEqual(station, elements[i].startStation) || (ServiceMethod.IsDistanceEqual(station, elements[i].endStation) && i == elements.Count - 1))
                        {
                            PointPoco pp = new PointPoco() { North = np.n, East = np.e, CoordinateType = CoordinateType.Grid };
                            nodePoints.Add(pp);
                        }

                        // A length of zero or less would give a zero or negative step, so the loop
                        // stops after the first station.
                        if (interval <= 0)
                        {
                            break;
                        }

                        station += interval;
                    }
                }
            }
        }

        /// <summary>
        /// 通过坐标计算里程和偏距
        /// </summary>
        /// <param name="roadPoco">道路</param>
        /// <param name="ne">坐标</param>
        /// <param name="result">结果</param>
        /// <returns>执行结果</returns>
        public bool GetStationAndOffsetByPoint(RoadPoco roadPoco, double[] ne, out double[] result)
        {
            // A null road or point, or a NaN north or east, returns false with a zeroed
            // two-element result.
            if (roadPoco == null || ne == null || double.IsNaN(ne[0]) || double.IsNaN(ne[1]))
            {
                result = new double[2];
                return false;
            }

            // The station and offset are found against the road's horizontal elements only; the
            // vertical alignment plays no part.
            return RoadXYF.Calc_StationAndOffsetByPoint(ne, roadPoco.alignmentHorizontal.alignmentHorizontalElements, out result);
        }
        #endregion
        #endregion
    }
}
