/*
 * Holds a vertical profile point (grade-change station, elevation and curve radius) and the grades
 * and curve extents that RoadCalcElevation.Calc_RoadVerticalParameter derives for it, with grades
 * in percent.
 */
using App.Services.Utils;

namespace App.Services.Roads
{
    public class AlignmentVertical
    {
        public AlignmentVerticalElementType type;
        public double station;
        public double elevation;
        public double curveRadius;
        public RoadVerticalParameter parameters;
    }

    /// <summary>
    /// 竖曲线计算所需参数
    /// </summary>
    public class RoadVerticalParameter
    {
        public double slopeL1;//前坡度
        public double slopeL2;//后坡度
        public double curveLength;//竖曲线长
        public double tangentLength;//竖曲线切线长
        public double externalDistance;//竖曲线外距
        public double mileageZY;//竖曲线起点里程
        public double mileageYZ;//竖曲线终点里程
    }
}
