#region Using Directives

using App.Services.Poco;
using Brimeto.Ems.Lsi;

#endregion

namespace App.Services.Interface {
    /// <summary>
    /// 单位更改服务接口
    /// </summary>
    public interface IUnitService : IService {
        /// <summary>
        /// 转Dms单位
        /// </summary>
        /// <param name="degree"></param>
        string ToDms(double degree);
        /// <summary>
        /// 转度单位
        /// </summary>
        /// <param name="dms">度分秒字符串</param>        
        double ToDegree(string dms);
        /// <summary>
        /// 角度转弧度
        /// </summary>
        /// <param name="angle">角度</param>
        double ToRadian(double angle, CrsUnit fromUnit = null);
        /// <summary>
        /// 角度转度
        /// </summary>
        /// <param name="angle">角度</param>
        double ToDegree(double angle, CrsUnit fromUnit = null);
        /// <summary>
        /// 长度转米
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="fromUnit"></param>
        double ToMeter(double length, CrsUnit fromUnit);
        /// <summary>
        /// 长度转码
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="fromUnit"></param>
        double ToYard(double length, CrsUnit fromUnit);
        /// <summary>
        /// 长度转英尺
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="fromUnit"></param>
        double ToFoot(double length, CrsUnit fromUnit);
        /// <summary>
        /// 转换unit
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="fromUnit"></param>
        /// <param name="toUnit"></param>
        double Convert(double value, CrsUnit fromUnit, CrsUnit toUnit);
    }
}
