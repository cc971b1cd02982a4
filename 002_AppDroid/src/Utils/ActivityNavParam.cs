using System;
using System.Collections.Generic;
using App.Services.Poco;
using App.Services.Roads;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Bsi.Sensors;

namespace App.Droid.Utils
{
    /// <summary>
    /// What a screen hands the next one, as JSON under ConstValue.NavToKey: the screen that opened
    /// it (typeActivity, where results go back to), the operation and the item it works on.
    /// </summary>
    public class ActivityNavParam
    {
        public Type typeActivity;
        public OperationType type;
        public int id;
        public NamePoco poco;
    }

    /// <summary>
    /// What the map shows and from where: centred on centerPoint, with the road, DXF or alignment
    /// elements named, and the measuring settings when it is opened to survey.
    /// </summary>
    public class MapParam : ActivityNavParam
    {
        public PointPoco centerPoint;
        public MapOperationType operationType;
        public DxfConfiguration dxfConfiguration;
        public List<AlignmentHorizontalElement> elements;
        public string roadName;
        public bool DoSurvey;
        public MapMeasureConfig measureConfig;
        public SurveyGnssParam surveyGnssParam;
    }

    /// <summary>
    /// The survey screen's point settings, taken to the map when it measures there.
    /// </summary>
    public class MapMeasureConfig
    {
        public string ptName;
        public string ptCode;
        public string ptPhoto;
        public bool isContinuousWorking;
        public bool isContinuousTime;
        public double timeInterval;
        public double distanceInterval;
        public int epoches;
    }

    public class RtkRtxParam : ActivityNavParam
    {
        public BaseRover baseRover;
        public RtkRtxPoco rtkRtxPoco;
    }

    public class SurveyGnssParam : ActivityNavParam
    {
        public SurveyGnssType surveyType;
        public SurveyPurpose purpose;
    }

    public class SurveyOpticalParam : ActivityNavParam
    {
        public SurveyOpticalType surveyType;
        public SurveyPurpose purpose;
    }

    public class DefineParam : ActivityNavParam
    {
        public PointPoco point;
        public SurveyPurpose purpose;
    }

    public class DefineLinesParam : ActivityNavParam
    {
        public LineType lineType;
    }

    public class AlignmentDefineParam : ActivityNavParam
    {
        public AlignmentHorizontalDefineMethod method;
        public new AlignmentHorizontal poco;
    }

    public class TraverseParam : ActivityNavParam
    {
        public int index;
    }

    public class TraverseNewParam : ActivityNavParam
    {
        public bool fromDefine;
    }

    public class TraverseSettingsParam : ActivityNavParam
    {
        public bool IsOn;
    }

    public class TraversePointDetailParam : ActivityNavParam
    {
        public new TraversePoco poco;
        public int pointIndex;
    }

    public class MeasureRoundsSettingsParam : ActivityNavParam
    {
        public bool IsOn;
    }

    /// <summary>
    /// The rounds measured and, for a traverse, the station they belong to.
    /// </summary>
    public class MeasureRoundsResultParam : ActivityNavParam
    {
        public List<MeasureRoundsData> MeasureRoundsDatas;
        public TraversePoint TraversePoint;
        public ViewMeasureRoundsResultType ViewMeasureRoundsResultType;
    }

    public class OpticalSurveySettingsParam : ActivityNavParam
    {
        public bool isStakeout;
    }

    public class StationSetupParam : ActivityNavParam
    {
        public bool isNew;
    }

    public class PointParam : ActivityNavParam
    {
        public int index;
        public FeatureSourceType sourceType;
        public FeatureFlag flag;
        public SolutionType solutionType;
        public JobPoco jobPoco;
    }

    public class NewDeviceParam : ActivityNavParam
    {
        public InstrumentConnectionType connectType;
        public bool IsReceiverBluetooth;
    }

    public class LineStakeoutParam : ActivityNavParam
    {
        public LineType lineType;
    }

    /// <summary>
    /// The road (or alignment) and station to stake out or survey cross sections on.
    /// </summary>
    public class AlignmentStakeoutParam : ActivityNavParam
    {
        public bool isRoad;
        public bool isGnss;
        public int roadId;
        public double station;
    }

    public class CrossSectionSurveyParam : AlignmentStakeoutParam
    {
        public PointPoco centerPoint;
        public MapOperationType operationType;
    }

    public class ManageCrsListParam : ActivityNavParam
    {
        public CrsListOpenFrom from;
    }

    public class CogoCalcPointParam : ActivityNavParam
    {
        public CalcPointType calcPointType;
    }

    public class CogoCalcDistanceAzimuthParam : ActivityNavParam
    {
        public CalcDistanceAzimuthType calcDistanceAzimuthType;
    }

    public class CogoCalcAreaPerimeterParam : ActivityNavParam
    {
        public CalcAreaPerimeterType calcAreaPerimeterType;
    }

    public class ImportDxfParam : ActivityNavParam
    {
        public bool isNeedResult;
    }

    public class DxfPropertiesParam : ActivityNavParam
    {
        public DxfConfiguration dxfConfiguration;
    }

    public class DxfAdjustOrientationParam : ActivityNavParam
    {
        public DxfConfiguration dxfConfiguration;
    }

    public class ExportSurveyDataParam : ActivityNavParam
    {
        public ExportSurveyData exportPointType;
    }

    /// <summary>
    /// Site calibration: the entry picked (index) and the calibration type (calcType, the text of
    /// the chosen range).
    /// </summary>
    public class SiteCalibrationParam : ActivityNavParam
    {
        public int index;
    }

    public class CalcPointPairParam : ActivityNavParam
    {
        public string calcType;
    }

    /// <summary>
    /// A calibration's result: the adjustments found and their residuals.
    /// </summary>
    public class CalcResultParam : ActivityNavParam
    {
        public string calcType;
        public HorizontalAdjustmentNav horizontalAdjust;
        public VerticalAdjustmentNav verticalAdjust;
        public NavResidualRms ResidualRms;
    }

    public class ResidualRMSParam : ActivityNavParam
    {
        public NavResidualRms residualRms;
        public ResidualRMSType residualRmsType;
    }

    public class NavResidualRms
    {
        public List<double> Reziduals;
        public double RMS;
    }

    public class HorizontalAdjustmentNav
    {
        public double OriginNorth;
        public double OriginEast;
        public double TranslationNorth;
        public double TranslationEast;
        public double Rotation;
        public double ScaleFactor;
    }

    public class VerticalAdjustmentNav
    {
        public double OriginNorth;
        public double OriginEast;
        public double Constant;
        public double SlopeNorth;
        public double SlopeEast;
    }
}
