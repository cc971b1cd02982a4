using Brimeto.Ems.Lsi;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Base.Interfaces;


namespace App.Services.Interface
{
    /// <summary>
    /// coord sys service.
    /// </summary>
    public interface ICoordSysService : IService
    {

        /// <summary>
        /// 可使用的椭圆体集合.
        /// </summary>
        IReadOnlyList<Ellipsoid> SupportedEllipsoids { get; }

        /// <summary>
        /// 可使用的基准面集合.
        /// </summary>
        IReadOnlyList<Datum> SupportedDatums { get; }

        /// <summary>
        /// 可使用的高程基准模型集合.
        /// </summary>
        IReadOnlyList<GeoidModel> SupportedGeoids { get; }

        /// <summary>
        /// 可使用的改正模型集合.
        /// </summary>
        IReadOnlyList<ShiftGrid> SupportedShiftGrids { get; }

        /// <summary>
        /// 可使用的改正模型集合.
        /// </summary>
        IReadOnlyList<ProjectionGrid> SupportedProjectionGrids { get; }

        /// <summary>
        /// 可使用的绝对参考框架连接文件集合.
        /// </summary>
        IReadOnlyList<DatumGrid> SupportedDatumGrids { get; }

        /// <summary>
        /// 国际通用基准面集合.
        /// </summary>
        IReadOnlyList<int> GlobalDatumEPSGIDList { get; }

        /// <summary>
        /// 被当前企业配置所允许使用的国际通用基准面集合.
        /// </summary>
        IReadOnlyList<int> DatabaseGlobalDatumEPSGIDList { get; }

        /// <summary>
        /// wgs84基准面.
        /// </summary>
        Datum Wgs84Datum { get; }

        /// <summary>
        /// wgs84椭圆体.
        /// </summary>
        Ellipsoid Wgs84Ellipsoid { get; }

        /// <summary>
        /// 根据投影类型获取所有投影条件.
        /// </summary>
        IReadOnlyList<ProjParamDesc> GetParamDescsByType(ProjectionTypes type);

        /// <summary>
        /// 创建一个坐标系统，但不保存到数据库.
        /// </summary>
        ICrs CreateCoordSys(string name, Datum datum, GeoidModel geoid,
            ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust);

        /// <summary>
        /// 只创建投影后的ICrs对象，不保存. 用于在选择坐标系统界面时，取消之后余留参数问题.
        /// </summary>
        ICrs CreateCoordSysOnly(string name, Datum datum, GeoidModel geoid,
            ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust);

        /// <summary>
        /// 保存坐标系统.
        /// </summary>
        ReturnCode SaveCoordSys(ICrs crs);

        /// <summary>
        /// 根据名称删除坐标系统.
        /// </summary>
        ReturnCode DeleteCoordSysByName(string name);

        /// <summary>
        /// 根据ID删除坐标系统.
        /// </summary>
        ReturnCode DeleteCoordSysById(int id);

        /// <summary>
        /// 更新自定义坐标系.
        /// </summary>
        ICrs UpdateCoordSys(string name, Datum datum, GeoidModel geoid,
            ShiftGrid shiftGrid, Projection projection, HorizontalAdjustment horiAdjust, VerticalAdjustment vertAdjust);

        /// <summary>
        /// 根据类型和带号获取坐标系统.
        /// </summary>
        ICrs GetCoordSys(string system, string zone);

        /// <summary>
        /// 获取自定义坐标系统的名称.
        /// </summary>
        List<string> ListCoordSys(bool withCustomized = false);

        /// <summary>
        /// 获取坐标系统的带号集合.
        /// </summary>
        IReadOnlyList<string> GetZoneNamesOfSystem(string system);

        /// <summary>
        /// 根据坐标系统名称获取id.
        /// </summary>
        int GetCrsIdByName(string system,string name);

        /// <summary>
        /// 将ICrs对象转换为byte数组.
        /// </summary>
        byte[] GetBytesFromCrs(ICrs crs);

        /// <summary>
        /// 将byte数组转换为ICrs对象.
        /// </summary>
        ICrs GetCrsFromBytes(byte[] bytes);

        /// <summary>
        /// 获取所有的自定义坐标系统.
        /// </summary>
        IReadOnlyList<ICrs> GetAllCustomizedSystem();

        /// <summary>
        /// 坐标转换.
        /// </summary>
        double[] Transform(ICrs crs, double[] from, CoordinateTypes fromType, CoordinateTypes toType);

        /// <summary>
        /// 坐标转换.
        /// </summary>
        double[] Transform(ICrs crs, double[] from, CoordinateTypes fromType, ref double fromTime, CoordinateTypes toType, ref double toTime);

        /// <summary>
        /// 获取组合因子.
        /// </summary>
        double GetCombinedFactor(ICrs crs, CoordinateTypes fromType, double lat, double lon, double height);

        /// <summary>
        /// 获取自定义坐标系统名称为“自定义”.
        /// </summary>
        string CustomizedSystem { get; }

        /// <summary>
        /// 返回坐标系描述默认参数值数组.
        /// </summary>
        object[] GetDefaultParamValue(IReadOnlyList<ProjParamDesc> paramDescs);

        /// <summary>
        /// 返回默认坐标系.
        /// </summary>
        ICrs DefaultCrs { get; }

        /// <summary>
        /// 数据存放的路径.
        /// </summary>
        string GeodataDirPath { get; }

        /// <summary>
        /// 数据文件是否存在.
        /// </summary>
        bool GeofileExists(string fileName);

        /// <summary>
        /// 下载Geodata文件.
        /// </summary>
        Task<ReturnCode> DownloadGeodataAsync(string fileName, IProgress<DownloadProgress> progessReporter, CancellationToken ct);

        /// <summary>
        /// 坐标系统是否可转换.
        /// </summary>
        bool CheckCrsCanTransform(int crsId);

        /// <summary>
        /// 根据ID查找坐标系统的信息.
        /// </summary>
        ICrs GetCrsInfoById(int crsId);

        /// <summary>
        /// 根据坐标获取下载文件列表.
        /// </summary>
        IReadOnlyList<string> GeoFileDowloadListByCrs(int crsId);

        /// <summary>
        /// 获取未下载自定义坐标系文件的列表.
        /// </summary>
        IReadOnlyList<string> CustomizedGeoFileLostList(int crsId);

        /// <summary>
        /// 获取密码.
        /// </summary>
        string GetPassword();

        /// <summary>
        /// 设置自定义坐标系统的密码.
        /// </summary>
        bool SetPassword(string password);
    }
}
