using System;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Definition;
using App.Services.Poco;
using System.Threading;
using App.Services.Utils;

namespace App.Services.Interface
{
    /// <summary>
    /// atom survey service.
    /// </summary>
    public interface IAtomSurveyService:IService
    {
        #region 采集模块

        /// <summary>
        /// 测量点位（单次测量）.
        /// </summary>
        PointPoco GetPoint(double antennaHeight, double antennaRealHeight,
            ReferenceStation referenceStation, bool isGrid = false, ICrs crs = null, SinglePointOffset singlePointOffset = null, Action<PointPoco, ICrs, SinglePointOffset> trans = null);

        /// <summary>
        /// 测点 （设置多个历元，达到指定历元后auto able会过滤数据.
        /// </summary>
        void GetPoint(double antennaHeight, double antennaRealHeight, ReferenceStation referenceStation, int epochs, Action<PointPoco> callback, CancellationToken ct, bool isGrid = false, ICrs crs = null,
            SinglePointOffset singlePointOffset = null, Action<PointPoco, ICrs, SinglePointOffset> trans = null, bool isControl = true);

        /// <summary>
        /// 获取遍历测量参数.
        /// </summary>
        TraverseSettings GetTraverseSettings();

        /// <summary>
        /// 设置遍历测量参数.
        /// </summary>
        bool SetTraverseSettings(TraverseSettings settings);

        /// <summary>
        /// 获取重复测回测量参数.
        /// </summary>
        MeasureRoundsSettings GetMeasureRoundsSettings();

        /// <summary>
        /// 设置重复测回测量参数.
        /// </summary>
        bool SetMeasureRoundsSettings(MeasureRoundsSettings settings);

        /// <summary>
        /// 获取光学测量参数.
        /// </summary>
        OpticalSurveySettings GetOpticalSurveySettings();

        /// <summary>
        /// 设置光学测量参数.
        /// </summary>
        bool SetOpticalSurveySettings(OpticalSurveySettings settings);

        #endregion
    }
}
