using System.Collections.Generic;
using Brimeto.Ems.Calculation;
using Brimeto.Ems.Lsi;
using App.Services.Poco;

namespace App.Services.Interface
{
    /// <summary>
    /// calculation service.
    /// </summary>
    public interface ICalculationService : IService
    {
        #region 工作流程--参数计算

        /// <summary>
        /// 平面参数计算.
        /// </summary>
        bool CalculatePlaneTrans(List<System.Tuple<PointPoco, PointPoco>> pairList, out HorizontalAdjustment horizAdjust, out Param4 param4);

        /// <summary>
        /// 常改正计算.
        /// </summary>
        bool CalculateConstant(List<System.Tuple<PointPoco, PointPoco>> pairList, out VerticalAdjustment verticalAdjust, out VerticalConstantCorrection verticalConstCorr);

        /// <summary>
        /// 斜面改正计算.
        /// </summary>
        bool CalculateInclinedPlane(List<System.Tuple<PointPoco, PointPoco>> pairList, out VerticalAdjustment verticalAdjust, out VerticalInclinedCorrection verticalInclinedCorr);

        /// <summary>
        /// 七参数计算.
        /// </summary>
        bool CalculateDatum(List<System.Tuple<PointPoco, PointPoco>> pairList, out Datum datum);

        /// <summary>
        /// 三参数反算.
        /// </summary>
        bool Reverse3Paras(Param3 p3, out Param3 reversedP3);

        /// <summary>
        /// 七参数反算.
        /// </summary>
        bool Reverse7Paras(Param7 p7, out Param7 reversedP7);

        /// <summary>
        /// 计算校正参数.
        /// </summary>
        SiteAdjustmentResult CalibratorCalculate(List<CalibrationPointPair> pairList);

        #endregion
    }
}
