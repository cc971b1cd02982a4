/*
 * Static tables and flags shared by the Android UI layer. The static constructor fills six lookup
 * dictionaries. Four map zone keywords, projection types, projection options and target names to
 * Android string resource ids. One maps constellation names to one-letter prefixes, and one maps
 * language resource ids to language and country pairs. The remaining fields hold thresholds, tag
 * and key strings, package names and a few writable process-wide switches such as DebugSwitchOn,
 * autoConnect and mainFromStartup. Setting, declared alongside, carries one shared
 * SystemSettingPoco reference that is null until assigned.
 */
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using Brimeto.Ems;
using Brimeto.Ems.Definition;
using Brimeto.Ssi.Interfaces.Gnss.Satellites;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Brimeto.Ems.Lsi;

namespace App.Droid.Utils
{
    /// <summary>
    /// Every member is static, so callers use AtomConst without an instance. The readonly fields
    /// are fixed after type initialization, while the fields without readonly can be reassigned by
    /// any caller at run time.
    /// </summary>
    public class AtomConst
    {
        /// <summary>
        /// Runs once, on the first access to any static member. The field initializers written
        /// further down, such as DropDownListWidth and NullPoco, run before this body. Each
        /// collection initializer calls Add, so a repeated key throws ArgumentException. An
        /// exception escaping here makes every later access to AtomConst fail with
        /// TypeInitializationException.
        /// </summary>
        static AtomConst()
        {
            // Keys are ZoneShow objects, so finding an entry by key relies on ZoneShow's own
            // equality; walking the entries and testing each Name works either way. IsEnd is true
            // for exactly the four one-letter keywords E, W, N and S, and false for the ten longer
            // names such as 3-deg, UTM or WGS 84. Both zone and Zone appear, each with its own
            // resource id.
            ZoneKeywordList = new Dictionary<ZoneShow, int>
            {
                {new ZoneShow(){Name = "3-deg",IsEnd = false}, Resource.String.zone_3_deg},
                {new ZoneShow(){Name = "zone",IsEnd = false}, Resource.String.zone},
                {new ZoneShow(){Name = "Zone",IsEnd = false}, Resource.String.Zone},
                {new ZoneShow(){Name = "GK",IsEnd = false}, Resource.String.zone_gk},
                {new ZoneShow(){Name = "CM",IsEnd = false}, Resource.String.zone_cm},
                {new ZoneShow(){Name = "E",IsEnd = true}, Resource.String.zone_east},
                {new ZoneShow(){Name = "W",IsEnd = true}, Resource.String.zone_west},
                {new ZoneShow(){Name = "N",IsEnd = true}, Resource.String.zone_north},
                {new ZoneShow(){Name = "S",IsEnd = true}, Resource.String.zone_south},
                {new ZoneShow(){Name = "UTM",IsEnd = false}, Resource.String.zone_utm},
                {new ZoneShow(){Name = "Beijing 1954",IsEnd = false}, Resource.String.beijing_1954},
                {new ZoneShow(){Name = "Xian 1980",IsEnd = false}, Resource.String.xian_1980},
                {new ZoneShow(){Name = "CGCS2000",IsEnd = false}, Resource.String.cgcs_2000},
                {new ZoneShow(){Name = "WGS 84",IsEnd = false}, Resource.String.wgs_84},
            };

            // Covers eighteen ProjectionTypes values. Reading a value not listed here through the
            // indexer throws KeyNotFoundException, whereas TryGetValue just reports false.
            ProjectionTypeList = new Dictionary<ProjectionTypes, int>
            {
                {ProjectionTypes.Transverse_Mercator, Resource.String.transverse_mercator },
                {ProjectionTypes.Lambert, Resource.String.lambert },
                {ProjectionTypes.At_Eastings_Northings, Resource.String.at_eastings_northings },
                {ProjectionTypes.Real_Origin_at_Eastings_Northings, Resource.String.real_origin_at_eastings_northings },
                {ProjectionTypes.Lat_and_Scale_at_Eastings_Northings, Resource.String.lat_and_scale_at_eastings_northings },
                {ProjectionTypes.Two_SPs_by_Scale, Resource.String.two_sps_by_scale },
                {ProjectionTypes.SP_Scale_at_Eastings_Northings, Resource.String.sp_scale_at_eastings_northings },
                {ProjectionTypes.SP_Parallel_at_Eastings_Northings, Resource.String.sp_parallel_at_eastings_northings },
                {ProjectionTypes.Two_SPs_inc_Col_Origin, Resource.String.two_sps_inc_col_origin },
                {ProjectionTypes.Two_SPs_exc_Col_Origin, Resource.String.two_sps_exc_col_origin },
                {ProjectionTypes.SP_Scale, Resource.String.sp_scale },
                {ProjectionTypes.Hotine_Oblique_Mercator_Point_Azimuth, Resource.String.hotine_oblique_mercator_point_azimuth },
                {ProjectionTypes.SP_Satellite_Tracking, Resource.String.sp_satellite_tracking },
                {ProjectionTypes.Azimuthal_Equidistant_3, Resource.String.azimuthal_equidistant_3 },
                {ProjectionTypes.World_Mercator, Resource.String.world_mercator },
                {ProjectionTypes.Modified_Transverse_Mercator, Resource.String.modified_transverse_mercator },
                {ProjectionTypes.Hotine_Oblique_Mercator_2_Points, Resource.String.hotine_oblique_mercator_2_points },
                {ProjectionTypes.Standard_Cylindrical, Resource.String.standard_cylindrical  }
            };

            // Keys are English option names compared with the default case-sensitive comparer, so
            // North matches but north does not, unlike SatelliteAbbr, which ignores case.
            ProjectionOptionList = new Dictionary<string, int>
            {
                {"Origin at equator", Resource.String.origin_at_equator},
                { "Origin at center of projection", Resource.String.origin_at_center_of_projection},
                {"North", Resource.String.north},
                {"South", Resource.String.south},
                {"Jutland", Resource.String.jutland},
                {"Zeeland", Resource.String.zeeland},
                {"Bornholm", Resource.String.born_holm}
            };

            // Keys are case-sensitive target names; GreenHighPowerLaser points at
            // green_high_power_laser_cr7, the only entry whose resource name is not simply its key
            // in lower case with underscores.
            TargetList = new Dictionary<string, int>
            {
                {"DirectReflex", Resource.String.direct_reflex},
                {"DirectReflexHighPowerLaser", Resource.String.direct_reflex_high_power_laser},
                {"DirectReflexAdvanced", Resource.String.direct_reflex_advanced },
                {"GreenHighPowerLaser", Resource.String.green_high_power_laser_cr7},
                {"Prism", Resource.String.prism},
                {"PrismId", Resource.String.prism_id}
            };

            // Keys come from SatelliteType.ToString(), matched ignoring case (GPS, Gps and an
            // upper-cased BEIDOU all find theirs), so a lookup must use the member name text, not
            // the numeric value. Each value is a single-letter constellation prefix.
            SatelliteAbbr = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {SatelliteType.GPS.ToString(),"G" },
                {SatelliteType.GLONASS.ToString(),"R" },
                {SatelliteType.BeiDou.ToString(),"C" },
                {SatelliteType.Galileo.ToString(),"E" },
                {SatelliteType.QZSS.ToString(),"J" },
                {SatelliteType.IRNSS.ToString(),"I" },
                {SatelliteType.SBAS.ToString(),"S" },
                {SatelliteType.Orbcomm.ToString(),"O" }
            };

            // Keyed by the string resource id of each language, so a choice made from that
            // resource finds its LanguagePoco directly, while finding the entry for a LanguageList
            // value means scanning the values. Country is string.Empty for all fifteen entries
            // except Portuguese, which carries CountryList.Brazil, so only that entry names a
            // country.
            LanguageTable = new Dictionary<int, LanguagePoco>
            {
                { Resource.String.language_auto, new LanguagePoco{ Language = LanguageList.Auto, Country=string.Empty} },
                { Resource.String.language_english, new LanguagePoco{ Language = LanguageList.English, Country=string.Empty} },
                { Resource.String.language_chinese, new LanguagePoco{ Language = LanguageList.Chinese, Country=string.Empty} },
                { Resource.String.language_french, new LanguagePoco{ Language = LanguageList.French, Country=string.Empty} },
                { Resource.String.language_german, new LanguagePoco{ Language = LanguageList.German, Country=string.Empty} },
                { Resource.String.language_indonesia, new LanguagePoco{ Language = LanguageList.Indonesia, Country=string.Empty} },
                { Resource.String.language_italian, new LanguagePoco{ Language = LanguageList.Italian, Country=string.Empty} },
                { Resource.String.language_spanish, new LanguagePoco{ Language = LanguageList.Spanish, Country=string.Empty} },
                { Resource.String.language_portuguese, new LanguagePoco{ Language = LanguageList.Portuguese, Country=CountryList.Brazil} },
                { Resource.String.language_russian, new LanguagePoco{ Language = LanguageList.Russian, Country=string.Empty} },
                { Resource.String.language_polish, new LanguagePoco{ Language = LanguageList.Polish, Country=string.Empty} },
                { Resource.String.language_japanese, new LanguagePoco{ Language = LanguageList.Japanese, Country=string.Empty} },
                { Resource.String.language_turkish, new LanguagePoco{ Language = LanguageList.Turkish, Country=string.Empty} },
                { Resource.String.language_greek, new LanguagePoco{ Language = LanguageList.Greek, Country=string.Empty} },
                { Resource.String.language_danish, new LanguagePoco{ Language = LanguageList.Danish, Country=string.Empty} },
            };
        }

        /*--------控件绘制----------*/
        /// <summary>
        /// 下拉列表的宽度
        /// </summary>
        public static readonly int DropDownListWidth = 900;

        /// <summary>
        /// 清除距离阈值(m)
        /// </summary>
        public static readonly int ClearThreshold = 3;

        /// <summary>
        /// 固定距离阈值(m)
        /// </summary>
        public static readonly int FreezeThreshold = 1;

        /// <summary>
        /// 连结基站时候的阈值(m)
        /// </summary>
        public static readonly int BaseInfoThreshold = 60;

        /// <summary>
        /// 获取相对位置的thread duration
        /// </summary>
        public static readonly int positionReportThread = 5;

        /// <summary>
        /// 静态测量默认持续时间
        /// </summary>
        public static readonly int StaticDuration = 2592000;

        /// <summary>
        /// 最大天线高度
        /// </summary>
        public static readonly double MaxAntennaHeight = 999D;

        /// <summary>
        /// 中国国内的坐标范围
        /// </summary>
        public static string ChinaBoundary = string.Empty;

        #region -----ui间传值------
        /// <summary>
        /// tag标识
        /// </summary>
        public static readonly string checkTag = "CheckBox";

        /// <summary>
        /// 坐标系管理的类型
        /// </summary>
        public static readonly string CoordSysManageType = "CoordSysManageType";

        /// <summary>
        /// 静态测量的类型
        /// </summary>
        public static readonly string StaticSurvey = "Static";

        /// <summary>
        /// Stop&go测量的类型
        /// </summary>
        public static readonly string StopAndGoSurvey = "FastStatic";

        /// <summary>
        ///  与基站进行无线连接的标识
        /// </summary>
        public static readonly string RtkRadioSymbol = "radio";

        /// <summary>
        /// 从网络获取差分信息的标识
        /// </summary>
        public static readonly string RtkNetSymbol = "internet";

        /// <summary>
        /// RTX接收的标识
        /// </summary>
        public static readonly string RtxSymbol = "rtx";

        /// <summary>
        /// 控制器连接网络的标识
        /// </summary>
        public static readonly string ControllerInternetSymbol = "controllerinternet";

        /// <summary>
        ///  接收机连接网络的标识
        /// </summary>
        public static readonly string InternalInternetSymbol = "internalinternet";
        #endregion

        #region -----报错信息------
        /// <summary>
        /// Not readonly and starts false, so any code can switch it on at run time, and every
        /// reader sees the same process-wide value.
        /// </summary>
        public static bool DebugSwitchOn = false;
        #endregion 

        #region -----fragment标识------
        /// <summary>
        /// 天线选择界面
        /// </summary>
        public static readonly string AntennaFragmentTag = "AntennaFragmentTag";

        /// <summary>
        /// 测量点类型选择界面
        /// </summary>
        public static readonly string TargetFragmentTag = "TargetFragmentTag";
        #endregion

        #region 版本相关
        /// <summary>
        /// 版本信息
        /// </summary>
        public static string VersionName = "V1.0.0.000";
        /// <summary>
        /// 开始授权年度License的版本
        /// </summary>
        public static readonly string YearlyLicenseStartVersion = "V1.2";
        #endregion 

        /// <summary>
        /// 权限请求编号
        /// </summary>
        public static readonly int permissionRequestCode = 0;

        /// <summary>
        /// 控制器与接收机自动连接
        /// </summary>
        public static bool autoConnect = false;

        /// <summary>
        /// 标定文件存储的文件名
        /// </summary>
        public static string CalibrationFolderName = "CamCal";

        /// <summary>
        /// 勘测/放样界面是不是从启动界面进入的
        /// </summary>
        public static bool mainFromStartup = false;

        /// <summary>
        /// 相机的颜色色相
        /// </summary>
        public static Color CameraColor = Color.Green;

        /// <summary>
        /// 空的POCO
        /// </summary>
        public static readonly NamePoco NullPoco = new NamePoco { Name = string.Empty, Status = ReturnCode.Success };

        /// <summary>
        /// 空间制图
        /// </summary>
        public static readonly string SPace = "SPace";

        /// <summary>
        /// SPace 空间制图包名
        /// </summary>
        public static readonly string SPacePackageName = "com.spectraprecision.android.space";

        /// <summary>
        /// Pairs a short app name with the package name on the next line, the same pattern as SPace
        /// and SPacePackageName above.
        /// </summary>
        public static readonly string GnssLoader = "GnssLoader";

        public static readonly string GnssLoaderPackageName = "com.spectraprecision.gnssloader";

        #region -----坐标系标识-----
        /// <summary>
        /// Declared readonly without an initializer, so it can only be assigned in the static
        /// constructor above. Readonly fixes the reference, yet the dictionary itself still allows
        /// Add, Remove and indexer writes; the same holds for the other tables below.
        /// </summary>
        public static readonly Dictionary<ZoneShow, int> ZoneKeywordList;

        public static readonly Dictionary<ProjectionTypes, int> ProjectionTypeList;

        public static readonly Dictionary<string, int> ProjectionOptionList;

        public static readonly Dictionary<string, int> TargetList;
        #endregion

        #region -----卫星标识-----
        /// <summary>
        /// An unlisted constellation name throws KeyNotFoundException through the indexer, so use
        /// TryGetValue when the name comes from outside.
        /// </summary>
        public static readonly Dictionary<string, string> SatelliteAbbr;
        #endregion

        #region sp8020语言
        /// <summary>
        /// Keyed by Android string resource ids rather than by LanguageList values, with fifteen
        /// entries, Auto included.
        /// </summary>
        public static readonly Dictionary<int, LanguagePoco> LanguageTable;
        #endregion
    }

    /// <summary>
    /// Holds one settings object shared by the whole process through a single static field.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Nothing in this class assigns it, so it stays null until some caller sets it, and
        /// readers must allow for that.
        /// </summary>
        public static SystemSettingPoco systemSetting;
    }
}
