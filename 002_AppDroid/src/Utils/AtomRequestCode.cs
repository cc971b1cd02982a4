
namespace App.Droid.Utils
{
    /// <summary>
    /// Request codes for opening child screens. The values are unique only within one calling
    /// screen's group, and the same numbers recur across groups: 0 is used by main_job, new_job,
    /// job_coordinate_system, map_settings and many others. A result handler must therefore compare
    /// only against the codes of the screen that started the request. Within a group the values
    /// must stay distinct so the handler can tell the results apart; for example, the
    /// stakeout_line, stakeout_arc and stakeout_transition entries run 0 through 9 without repeats.
    /// Groups do not all start at 0: stakeout_settings is 1, and the rover group uses 0, 2, 3, 4, 5
    /// and 6. Because the fields are static readonly rather than const, they cannot be used as case
    /// labels in a switch, so handlers have to test them with if/else or similar comparisons.
    /// Adding a code to a group means picking a number not already used in that same group.
    /// </summary>
    public class AtomRequestCode
    {
        /// <summary>
        /// 主菜单到数据管理菜单
        /// </summary>
        public static readonly int main_job = 0;
        /// <summary>
        /// 主菜单到设备管理菜单
        /// </summary>
        public static readonly int main_manage = 1;
        /// <summary>
        /// 主菜单到勘测菜单
        /// </summary>
        public static readonly int main_survey = 2;
        /// <summary>
        /// 主菜单到放样菜单
        /// </summary>
        public static readonly int main_stakeout = 3;
        /// <summary>
        /// 主菜单到导入菜单
        /// </summary>
        public static readonly int main_import = 4;
        /// <summary>
        /// 主菜单到导出菜单
        /// </summary>
        public static readonly int main_export = 5;
        /// <summary>
        /// 主菜单到定义菜单
        /// </summary>
        public static readonly int main_define = 6;
        /// <summary>
        /// 主菜单到设置菜单
        /// </summary>
        public static readonly int main_setting = 7;
        /// <summary>
        /// 主菜单到计算菜单
        /// </summary>
        public static readonly int main_calc = 8;
        /// <summary>
        /// 主菜单到坐标几何计算
        /// </summary>
        public static readonly int main_cogo = 9;
        /// <summary>
        /// 主菜单到更多界面
        /// </summary>
        public static readonly int main_more = 10;
        /// <summary>
        /// 主菜单到关于界面
        /// </summary>
        public static readonly int main_about = 11;
    

        /// <summary>
        /// 数据管理菜单到新建任务
        /// </summary>
        public static readonly int new_job = 0;
        /// <summary>
        /// 数据管理菜单到任务管理
        /// </summary>
        public static readonly int open_job = 1;
        /// <summary>
        /// 数据管理菜单到坐标系设置
        /// </summary>
        public static readonly int job_coordinate_system = 0;
        /// <summary>
        /// 数据管理菜单到基站设置
        /// </summary>
        public static readonly int job_base_connection = 1;      

        /// <summary>
        /// 放样菜单到放样设置
        /// </summary>
        public static readonly int stakeout_settings = 1;

        /// <summary>
        /// 地图菜单到地图设置
        /// </summary>
        public static readonly int map_settings = 0;
        /// <summary>
        /// 地图菜单到地图管理
        /// </summary>
        public static readonly int map_background_map_management = 1;

        /// <summary>
        /// 手动/三维放样到直线从列表中选择
        /// </summary>
        public static readonly int stakeout_line_select_from_list = 0;
        /// <summary>
        /// 手动/三维放样到直线从地图中选择
        /// </summary>
        public static readonly int stakeout_line_select_from_map = 1;
        /// <summary>
        /// 手动/三维放样到直线新定义
        /// </summary>
        public static readonly int stakeout_line_define = 2;
        /// <summary>
        /// 手动/三维放样到弧线从列表中选择
        /// </summary>
        public static readonly int stakeout_arc_select_from_list = 3;
        /// <summary>
        /// 手动/三维放样到弧线从地图中选择
        /// </summary>
        public static readonly int stakeout_arc_select_from_map = 4;
        /// <summary>
        /// 手动/三维放样到弧线新定义
        /// </summary>
        public static readonly int stakeout_arc_define = 5;
        /// <summary>
        /// 手动/三维放样到过渡从列表中选择
        /// </summary>
        public static readonly int stakeout_transition_select_from_list = 6;
        /// <summary>
        /// 手动/三维放样到过渡从地图中选择
        /// </summary>
        public static readonly int stakeout_transition_select_from_map = 7;
        /// <summary>
        /// 手动/三维放样到过渡新定义
        /// </summary>
        public static readonly int stakeout_transition_define = 8;
        /// <summary>
        /// 手动/三维放样到设置界面
        /// </summary>
        public static readonly int stakeout_line_settings = 9;

        /// <summary>
        /// 测量中心线放样到选择线路界面
        /// </summary>
        public static readonly int stakeout_alignment_select = 2;
        /// <summary>
        /// 测量中心线放样到定义线路界面
        /// </summary>
        public static readonly int stakeout_alignment_define = 3;
        /// <summary>
        /// 测量中心线放样到选择道路界面
        /// </summary>
        public static readonly int stakeout_road_select = 4;
        /// <summary>
        /// 测量中心线放样到定义道路界面
        /// </summary>
        public static readonly int stakeout_road_define = 5;
        /// <summary>
        /// 测量中心线放样到设置界面
        /// </summary>
        public static readonly int stakeout_alignment_settings = 6;

        /// <summary>
        /// 横断面测量到选择线路界面
        /// </summary>
        public static readonly int cross_section_survey_select = 0;
        /// <summary>
        /// 横断面测量到道路选择界面
        /// </summary>
        public static readonly int cross_section_survey_road_select = 1;
        /// <summary>
        /// 横断面测量到道路定义界面
        /// </summary>
        public static readonly int cross_section_survey_road_define = 2;

        /// <summary>
        /// 测量中心线放样到选择线路界面
        /// </summary>
        public static readonly int stakeout_alignment_optical_select = 1;
        /// <summary>
        /// 测量中心线放样到定义线路界面
        /// </summary>
        public static readonly int stakeout_alignment_optical_define = 2;
        /// <summary>
        /// 测量中心线放样到选择道路界面
        /// </summary>
        public static readonly int stakeout_road_optical_select = 3;
        /// <summary>
        /// 测量中心线放样到定义道路界面
        /// </summary>
        public static readonly int stakeout_road_optical_define = 4;
        /// <summary>
        /// 测量中心线放样到设置界面
        /// </summary>
        public static readonly int stakeout_alignment_optical_settings = 5;

        /// <summary>
        /// 设置界面到勘测方位角设置
        /// </summary>
        public static readonly int survey_offset_survey_azimuth = 0;
        /// <summary>
        /// 勘测界面到预览点列表
        /// </summary>
        public static readonly int survey_preview_point_list = 1;
        /// <summary>
        /// 勘测界面到走停测量
        /// </summary>
        public static readonly int survey_stop_and_go = 2;
        /// <summary>
        /// 勘测界面到地图中测量
        /// </summary>
        public static readonly int survey_measure_in_map = 3;

        /// <summary>
        /// 编辑标准断面
        /// </summary>
        public static readonly int edit_road = 0;

        /// <summary>
        /// 坐标系校准的配对点设置
        /// </summary>
        public static readonly int site_calibration_pair_modify = 0;
        /// <summary>
        /// ITRF BLH利用已有点计算
        /// </summary>
        public static readonly int tectonic_plate_point_select = 0;
        /// <summary>
        /// ITRF BLH利用已定义点计算
        /// </summary>
        public static readonly int tectonic_plate_point_define = 1;
        /// <summary>
        /// ITRF BLH利用已测量点计算
        /// </summary>
        public static readonly int tectonic_plate_point_measure = 2;
        /// <summary>
        /// 三参数 BLH利用已有点计算
        /// </summary>
        public static readonly int quick_start_point_select = 3;
        /// <summary>
        /// 三参数 BLH利用已定义点计算
        /// </summary>
        public static readonly int quick_start_point_define = 4;
        /// <summary>
        /// 三参数 BLH利用已测量点计算
        /// </summary>
        public static readonly int quick_start_point_measure = 5;

        /// <summary>
        /// 坐标系管理新建坐标系
        /// </summary>
        public static readonly int manage_coordinate_system_new = 0;
        /// <summary>
        /// 坐标系管理已有坐标系界面
        /// </summary>
        public static readonly int manage_coordinate_system_view_edit_new_from_exist = 1;

        /// <summary>
        /// 定义点复查到定义点修改
        /// </summary>
        public static readonly int define_points_review = 0;
        /// <summary>
        /// 定义点修改到定义点复查
        /// </summary>
        public const int review_define_points_modify = 0;

        /// <summary>
        /// 背景图管理到选择Dxf文件
        /// </summary>
        public static readonly int dxf_background_map_import_dxf = 0;
        /// <summary>
        /// 背景图管理到已导入的Dxf文件修改
        /// </summary>
        public static readonly int dxf_background_map_modify_dxf = 1;
        /// <summary>
        /// 背景图管理到调整方位
        /// </summary>
        public static readonly int dxf_background_map_adjust_orientation = 2;

        /// <summary>
        /// 导入Dxf文件修改
        /// </summary>
        public static readonly int import_dxf_edit = 0;

        /// <summary>
        /// 导入点文件时的客户化
        /// </summary>
        public static readonly int import_customization = 0;

        /// <summary>
        /// 导出点文件时的客户化
        /// </summary>
        public static readonly int export_customization = 0;
        /// <summary>
        /// 导出点文件时的过滤点参数
        /// </summary>
        public static readonly int export_filter_point = 1;
        /// <summary>
        /// 导出坐标系文件时的坐标系选择
        /// </summary>
        public static readonly int export_coordinate_system_list = 0;

        /// <summary>
        /// 计算菜单到坐标系转换计算界面
        /// </summary>
        public static readonly int calc_point_pair_list = 0;

        /// <summary>
        /// 设备管理到接收机设备
        /// </summary>
        public static readonly int receiver_new_device = 0;
        /// <summary>
        /// 设备管理到控制器设备
        /// </summary>
        public static readonly int manage_device_new_device = 1;

        /// <summary>
        /// 授权管理界面联网请求授权
        /// </summary>
        public static readonly int license_request_online = 1;

        /// <summary>
        /// 连接流动站界面到RTK无线电
        /// </summary>
        public static readonly int receiver_rtk_radio = 0;
        /// <summary>
        /// 连接流动站界面到RTK网络
        /// </summary>
        public static readonly int receiver_rtk_network = 2;
        /// <summary>
        /// 连接流动站界面到Internal、NTRIP类型的流动站选择
        /// </summary>
        public static readonly int receiver_rover_select = 3;
        /// <summary>
        /// 连接流动站界面到RTX
        /// </summary>
        public static readonly int receiver_rtx = 4;
        /// <summary>
        /// 连接流动站界面到RTK蓝牙
        /// </summary>
        public static readonly int receiver_rtk_bluetooth = 5;
        /// <summary>
        /// 连接流动站界面到Terria
        /// </summary>
        public static readonly int receiver_teriasat = 6;

        /// <summary>
        /// 接收机设备到新建蓝牙设备
        /// </summary>
        public static readonly int receiver_bluetooth_new_device = 0;

        /// <summary>
        /// 任务菜单到连接基站的无线连接
        /// </summary>
        public static readonly int receiver_base_rtk_radio = 0;
        /// <summary>
        /// 任务菜单到连接基站的网络连接
        /// </summary>
        public static readonly int receiver_base_rtk_network = 1;
        /// <summary>
        /// 任务菜单到连接基站的蓝牙连接
        /// </summary>
        public static readonly int receiver_base_rtk_bluetooth = 2;
        /// <summary>
        /// 任务菜单到连接基站的站点选择
        /// </summary>
        public static readonly int receiver_base_site_select = 3;
        /// <summary>
        /// 任务菜单到连接基站的站点测量
        /// </summary>
        public static readonly int receiver_base_site_measure = 4;
        /// <summary>
        /// 任务菜单到连接基站的站点定义
        /// </summary>
        public static readonly int receiver_base_site_define = 5;
        /// <summary>
        /// 任务菜单到连接基站的站点选择界面
        /// </summary>
        public static readonly int receiver_base_select = 6;

        /// <summary>
        /// 数据管理界面到测量点查看详情界面
        /// </summary>
        public static readonly int data_points_point_detail = 0;

        /// <summary>
        /// 从控制器设置界面到架站界面
        /// </summary>
        public static readonly int station_setup_survey_setting = 0;

        /// <summary>
        /// 勘测菜单到勘测设置-光学
        /// </summary>
        public static readonly int survey_optical_settings = 0;
        /// <summary>
        /// 勘测菜单到光学预览点列表
        /// </summary>
        public static readonly int survey_optical_preview = 1;
        /// <summary>
        /// 勘测菜单到地图中测量-光学
        /// </summary>
        public static readonly int survey_optical_measure_in_map = 2;
        /// <summary>
        /// 勘测菜单到测报结果-光学
        /// </summary>
        public static readonly int survey_optical_measure_rounds_result = 3;

        /// <summary>
        /// 放样菜单到光学放样设置
        /// </summary>
        public static readonly int stakeout_optical_point_setting = 0;
        /// <summary>
        /// 光学放样菜单到直线二维放样-列表选择
        /// </summary>
        public static readonly int stakeout_optical_line_select_from_list = 0;
        /// <summary>
        /// 光学放样菜单到圆弧二维放样-列表选择
        /// </summary>
        public static readonly int stakeout_optical_arc_select_from_list = 1;
        /// <summary>
        /// 光学放样菜单到过渡二维放样-列表选择
        /// </summary>
        public static readonly int stakeout_optical_transition_select_from_list = 2;
        /// <summary>
        /// 光学放样菜单到直线二维放样-从地图中选择
        /// </summary>
        public static readonly int stakeout_optical_line_select_from_map = 3;
        /// <summary>
        /// 光学放样菜单到圆弧二维放样-从地图中选择
        /// </summary>
        public static readonly int stakeout_optical_arc_select_from_map = 4;
        /// <summary>
        /// 光学放样菜单到过渡二维放样-从地图中选择
        /// </summary>
        public static readonly int stakeout_optical_transition_select_from_map = 5;
        /// <summary>
        /// 光学放样菜单到直线二维放样-定义新点
        /// </summary>
        public static readonly int stakeout_optical_line_define = 6;
        /// <summary>
        /// 光学放样菜单到圆弧二维放样-定义新点
        /// </summary>
        public static readonly int stakeout_optical_arc_define = 7;
        /// <summary>
        /// 光学放样菜单到过渡二维放样-定义新点
        /// </summary>
        public static readonly int stakeout_optical_transition_define = 8;
        /// <summary>
        /// 光学放样直线菜单到地图中测量
        /// </summary>
        public static readonly int stakeout_optical_line_measure = 9;
        /// <summary>
        /// 光学放样直线菜单到放样设置界面
        /// </summary>
        public static readonly int stakeout_optical_line_settings = 10;

        /// <summary>
        /// 光学测量菜单到测站设置
        /// </summary>
        public static readonly int traverse_settings = 0;
        /// <summary>
        /// 光学測量菜单到测量结果界面
        /// </summary>
        public static readonly int traverse_measure_rounds_result = 1;

        /// <summary>
        /// 光学测量菜单到测量的点列表
        /// </summary>
        public static readonly int traverse_points_result = 0;

        /// <summary>
        /// 线路编辑
        /// </summary>
        public static readonly int alignment_edit = 0;

        /// <summary>
        /// 中心线横断面，选择点，从点列表中选择
        /// </summary>
        public static readonly int get_point_select_from_list = 0;
        /// <summary>
        /// 中心线横断面，选择点，从地图中选择
        /// </summary>
        public static readonly int get_point_select_from_map = 1;
        /// <summary>
        /// 中心线横断面，选择点，定义点
        /// </summary>
        public static readonly int get_point_define = 2;
        /// <summary>
        /// 中心线横断面，选择点，测量点
        /// </summary>
        public static readonly int get_point_measure = 3;
    }
}
