#region Using Directives

using System;
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Lsi;
using App.Services.Utils;

#endregion

namespace App.Services.Interface {
    /// <summary>
    /// 公共UtilService
    /// </summary>
    public interface IUtilService : IService {
        /// <summary>
        /// 获取或设置 数码相机拍照照片存放地址
        /// </summary>
        string PicturesDirPath { get; }

        /// <summary>
        /// 检查在线授权日期
        /// </summary>
        DateTime GetLicenseOnlineCheckDate();
        /// <summary>
        /// 保存在线授权日期
        /// </summary>
        bool SetLicenseOnlineCheckDate(DateTime date);

        /// <summary>
        /// 获取手工调用光学授权提示的时间
        /// </summary>
        DateTime GetOpticalLicenseDate();
        /// <summary>
        /// 保存手工调用光学授权提示的时间
        /// </summary>
        bool SetOpticalLicenseDate(DateTime date);

        /// <summary>
        /// 获取类型
        /// </summary>
        PositionInstrumentType GetInstrumentType();
        /// <summary>
        /// 保存类型
        /// </summary>
        /// <param name="instrumentType"></param>
        bool SetInstrumentType(PositionInstrumentType instrumentType);

        /// <summary>
        /// 读取语言
        /// </summary>
        LanguagePoco GetLanguage();
        /// <summary>
        /// 保存语言
        /// </summary>
        /// <param name="languagePoco"></param>
        bool SetLanguage(LanguagePoco languagePoco);

        /// <summary>
        /// 查询配置里的相机视角等参数。
        /// </summary>
        CameraViewParameter GetCameraViewParameters();
        /// <summary>
        /// 保存配置里的相机视角等参数。
        /// </summary>
        /// <param name="cameraViewParameter"></param>
        bool SetCameraViewParameters(CameraViewParameter cameraViewParameter);

        /// <summary>
        /// 获取相机视角等默认参数
        /// </summary>
        CameraViewParameter GetCameraViewGenericParameters();

        /// <summary>
        /// Returns the version number last stored by SetVersionNoSaved; stored as an int, so
        /// comparisons are numeric.
        /// </summary>
        int GetVersionNoSaved();

        bool SetVersionNoSaved(int versionNoSaved);

        /// <summary>
        /// Reads the stored map settings; SetMapSettings returns whether the save succeeded.
        /// </summary>
        MapSettingsPoco GetMapSettings();

        bool SetMapSettings(MapSettingsPoco poco);

        /// <summary>
        /// Folder used for post-processing output, kept alongside the other settings.
        /// </summary>
        string GetPostProcessingDirectory();

        bool SetPostProcessingDirectory(string directory);

        /// <summary>
        /// 查询大地点用wgs84坐标和椭球转换为BJ54平面坐标后，是否在大陆地区(不含港台)
        /// </summary>
        /// <param name="position">WGS84坐标系下的经纬度坐标</param>
        /// <param name="wkt">目标坐标系的pro</param>
        /// <returns>大地点 (Target crs) position is in china.</returns>
        bool IsInChina(PointPoco position, string wkt);

        /// <summary>
        /// Returns a string describing the backup it created.
        /// </summary>
        string CreateDatabaseBackup();
    }
}
