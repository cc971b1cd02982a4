#pragma warning disable 1591

namespace App.Droid
{
    public partial class Resource
    {
        public partial class Id
        {
            
            static Id()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id()
            {
            }
        }
        
        public partial class Integer
        {
            
            // aapt resource value: 0x7f0a0000
            public const int cancel_button_image_alpha = 2131361792;
            
            // aapt resource value: 0x7f0a0002
            public const int maxEditTextLength = 2131361794;
            
            // aapt resource value: 0x7f0a0004
            public const int stationNameMaxLength = 2131361796;
            
            // aapt resource value: 0x7f0a0001
            public const int status_bar_notification_info_maxnum = 2131361793;
            
            // aapt resource value: 0x7f0a0003
            public const int version_number = 2131361795;
            
            static Integer()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer()
            {
            }
        }
        
        public partial class Layout
        {
            
            // aapt resource value: 0x7f030113
            public const int ActionBarActionViewImageView_ImageView = 2130903315;
            
            // aapt resource value: 0x7f030114
            public const int ActionBarCustomView_TextView = 2130903316;
            
            // aapt resource value: 0x7f030115
            public const int ActionBarNewCoordSysLayout = 2130903317;
            
            // aapt resource value: 0x7f030116
            public const int ActionBarPreviewMap = 2130903318;
            
            // aapt resource value: 0x7f030117
            public const int ActionbarNormal = 2130903319;
            
            // aapt resource value: 0x7f030118
            public const int ActionbarStakeout = 2130903320;
            
            // aapt resource value: 0x7f030119
            public const int Actionbar_stakeout = 2130903321;
            
            // aapt resource value: 0x7f03011a
            public const int Activity_PointStakeout_Optical = 2130903322;
            
            // aapt resource value: 0x7f03011b
            public const int AlertConfirm = 2130903323;
            
            // aapt resource value: 0x7f03011c
            public const int AlertCustomView = 2130903324;
            
            // aapt resource value: 0x7f03011d
            public const int AlertDialogLayout = 2130903325;
            
            // aapt resource value: 0x7f03011e
            public const int AlertOK = 2130903326;
            
            // aapt resource value: 0x7f03011f
            public const int AlertSelect = 2130903327;
            
            // aapt resource value: 0x7f030120
            public const int AlignmentCrossSectionLayout = 2130903328;
            
            // aapt resource value: 0x7f030121
            public const int AppbarToolbarReceiverLayout2 = 2130903329;
            
            // aapt resource value: 0x7f030122
            public const int ArcDetail = 2130903330;
            
            // aapt resource value: 0x7f030123
            public const int AtomCoordSysHorizontalAdjustLayout = 2130903331;
            
            // aapt resource value: 0x7f030124
            public const int AtomDropDownV4 = 2130903332;
            
            // aapt resource value: 0x7f030125
            public const int AtomGuideType = 2130903333;
            
            // aapt resource value: 0x7f030126
            public const int AtomSpinnerDropDownItem = 2130903334;
            
            // aapt resource value: 0x7f030127
            public const int AtomSpinnerItem_Right = 2130903335;
            
            // aapt resource value: 0x7f030128
            public const int AtomSpinnerV4 = 2130903336;
            
            // aapt resource value: 0x7f030129
            public const int BasePopupName = 2130903337;
            
            // aapt resource value: 0x7f03012a
            public const int Cogo_CalculatePoint = 2130903338;
            
            // aapt resource value: 0x7f03012b
            public const int Component_SlideViewPager = 2130903339;
            
            // aapt resource value: 0x7f03012c
            public const int Component_StakeoutNavigation = 2130903340;
            
            // aapt resource value: 0x7f03012d
            public const int ContactUsLayout = 2130903341;
            
            // aapt resource value: 0x7f03012e
            public const int CoordSyslayoutapplyverticaladjustment = 2130903342;
            
            // aapt resource value: 0x7f03012f
            public const int CustomActionBarView = 2130903343;
            
            // aapt resource value: 0x7f030130
            public const int CustomActionbar = 2130903344;
            
            // aapt resource value: 0x7f030131
            public const int CustomViewLayoutText = 2130903345;
            
            // aapt resource value: 0x7f030132
            public const int CustomView_SelectGeoFileV = 2130903346;
            
            // aapt resource value: 0x7f030133
            public const int DataArcsView = 2130903347;
            
            // aapt resource value: 0x7f030134
            public const int DataCrossSectionsView = 2130903348;
            
            // aapt resource value: 0x7f030135
            public const int DataLinesView = 2130903349;
            
            // aapt resource value: 0x7f030136
            public const int DataPointCodesView = 2130903350;
            
            // aapt resource value: 0x7f030137
            public const int DataPointsLayout = 2130903351;
            
            // aapt resource value: 0x7f030138
            public const int DataTraverseDetailLayout = 2130903352;
            
            // aapt resource value: 0x7f030139
            public const int DataTraversePointDetailLayout = 2130903353;
            
            // aapt resource value: 0x7f03013a
            public const int DataTraversesLayout = 2130903354;
            
            // aapt resource value: 0x7f03013b
            public const int DefinePointReviewActivity = 2130903355;
            
            // aapt resource value: 0x7f03013c
            public const int DeviceInfoLayout = 2130903356;
            
            // aapt resource value: 0x7f03013d
            public const int DeviceScanActivity = 2130903357;
            
            // aapt resource value: 0x7f03013e
            public const int DialogListViewImageText = 2130903358;
            
            // aapt resource value: 0x7f03013f
            public const int DxfAdjustOrientationActivity = 2130903359;
            
            // aapt resource value: 0x7f030140
            public const int ExportCoordinateSystem = 2130903360;
            
            // aapt resource value: 0x7f030141
            public const int ExportCrossSection = 2130903361;
            
            // aapt resource value: 0x7f030142
            public const int ExportFile = 2130903362;
            
            // aapt resource value: 0x7f030143
            public const int ExportJxl = 2130903363;
            
            // aapt resource value: 0x7f030144
            public const int ExportManage = 2130903364;
            
            // aapt resource value: 0x7f030145
            public const int ExportPointCode = 2130903365;
            
            // aapt resource value: 0x7f030146
            public const int ExportRxl = 2130903366;
            
            // aapt resource value: 0x7f030147
            public const int FileManagerView = 2130903367;
            
            // aapt resource value: 0x7f030148
            public const int FilterView = 2130903368;
            
            // aapt resource value: 0x7f030149
            public const int FragmentMap = 2130903369;
            
            // aapt resource value: 0x7f03014a
            public const int Fragment_Content = 2130903370;
            
            // aapt resource value: 0x7f03014b
            public const int GridItem = 2130903371;
            
            // aapt resource value: 0x7f03014c
            public const int ImportCoordinateSystemLayout = 2130903372;
            
            // aapt resource value: 0x7f03014d
            public const int ImportDxfLayout = 2130903373;
            
            // aapt resource value: 0x7f03014e
            public const int ImportExportCustomizationItem = 2130903374;
            
            // aapt resource value: 0x7f03014f
            public const int ImportExportCustomizationLayout = 2130903375;
            
            // aapt resource value: 0x7f030150
            public const int ImportExportCustomizationView = 2130903376;
            
            // aapt resource value: 0x7f030151
            public const int ImportExportFileList = 2130903377;
            
            // aapt resource value: 0x7f030152
            public const int ImportJxl = 2130903378;
            
            // aapt resource value: 0x7f030153
            public const int Item_Spinner_Default_Layout = 2130903379;
            
            // aapt resource value: 0x7f030154
            public const int Job = 2130903380;
            
            // aapt resource value: 0x7f030155
            public const int Layout_AlertSavePt = 2130903381;
            
            // aapt resource value: 0x7f030156
            public const int LineDetail = 2130903382;
            
            // aapt resource value: 0x7f030157
            public const int ListSpinnerDropdownRecord = 2130903383;
            
            // aapt resource value: 0x7f030158
            public const int ListViewAlignmentElementsItem = 2130903384;
            
            // aapt resource value: 0x7f030159
            public const int ListviewItemLayout = 2130903385;
            
            // aapt resource value: 0x7f03015a
            public const int Main = 2130903386;
            
            // aapt resource value: 0x7f03015b
            public const int ManageCoordSysLayout = 2130903387;
            
            // aapt resource value: 0x7f03015c
            public const int Manage_Import = 2130903388;
            
            // aapt resource value: 0x7f03015d
            public const int MapSettings = 2130903389;
            
            // aapt resource value: 0x7f03015e
            public const int MapSnapToPopup = 2130903390;
            
            // aapt resource value: 0x7f03015f
            public const int PPP_Settings = 2130903391;
            
            // aapt resource value: 0x7f030160
            public const int PointDetail = 2130903392;
            
            // aapt resource value: 0x7f030161
            public const int PointName = 2130903393;
            
            // aapt resource value: 0x7f030162
            public const int PopupMenu_Map = 2130903394;
            
            // aapt resource value: 0x7f030163
            public const int PopupMenu_Setting = 2130903395;
            
            // aapt resource value: 0x7f030164
            public const int QuickCodesViewButton = 2130903396;
            
            // aapt resource value: 0x7f030165
            public const int QuickCodesViewButtonLayout = 2130903397;
            
            // aapt resource value: 0x7f030166
            public const int QuickCodesViewLayout = 2130903398;
            
            // aapt resource value: 0x7f030167
            public const int QuickMeasQuickCodes = 2130903399;
            
            // aapt resource value: 0x7f030168
            public const int Receiver = 2130903400;
            
            // aapt resource value: 0x7f030169
            public const int ReceiverFile = 2130903401;
            
            // aapt resource value: 0x7f03016a
            public const int ReceiverStatusPage = 2130903402;
            
            // aapt resource value: 0x7f03016b
            public const int Report = 2130903403;
            
            // aapt resource value: 0x7f03016c
            public const int RoadsLayout = 2130903404;
            
            // aapt resource value: 0x7f03016d
            public const int RtkRadioView = 2130903405;
            
            // aapt resource value: 0x7f03016e
            public const int Satellite = 2130903406;
            
            // aapt resource value: 0x7f03016f
            public const int SavePoint = 2130903407;
            
            // aapt resource value: 0x7f030170
            public const int Screen_Prop_For_Dxf = 2130903408;
            
            // aapt resource value: 0x7f030171
            public const int Setting = 2130903409;
            
            // aapt resource value: 0x7f030172
            public const int SiteCalibrationPage = 2130903410;
            
            // aapt resource value: 0x7f030173
            public const int SiteCalibrationPointPair = 2130903411;
            
            // aapt resource value: 0x7f030174
            public const int SiteCalibrationResidualRmsActivity = 2130903412;
            
            // aapt resource value: 0x7f030175
            public const int SiteCalibrationResultActivity = 2130903413;
            
            // aapt resource value: 0x7f030176
            public const int SpinnerAdapter = 2130903414;
            
            // aapt resource value: 0x7f030177
            public const int SpinnerDrop = 2130903415;
            
            // aapt resource value: 0x7f030178
            public const int SpinnerDropDownItem = 2130903416;
            
            // aapt resource value: 0x7f030179
            public const int SpinnerDropDownItemView = 2130903417;
            
            // aapt resource value: 0x7f03017a
            public const int SpinnerDropDownLayout = 2130903418;
            
            // aapt resource value: 0x7f03017b
            public const int SpinnerDrop_Simple = 2130903419;
            
            // aapt resource value: 0x7f03017c
            public const int SpinnerDropdownAdapter = 2130903420;
            
            // aapt resource value: 0x7f03017d
            public const int SpinnerDropdownText = 2130903421;
            
            // aapt resource value: 0x7f03017e
            public const int SpinnerItem = 2130903422;
            
            // aapt resource value: 0x7f03017f
            public const int SpinnerItemCenter = 2130903423;
            
            // aapt resource value: 0x7f030180
            public const int SpinnerItemCenter_dropdown = 2130903424;
            
            // aapt resource value: 0x7f030181
            public const int SpinnerItemLayout = 2130903425;
            
            // aapt resource value: 0x7f030182
            public const int SpinnerItemText = 2130903426;
            
            // aapt resource value: 0x7f030183
            public const int SpinnerItemView = 2130903427;
            
            // aapt resource value: 0x7f030184
            public const int SpinnerItemWithText = 2130903428;
            
            // aapt resource value: 0x7f030185
            public const int SpinnerSelectedTeamSpinner = 2130903429;
            
            // aapt resource value: 0x7f030186
            public const int SpinnerStyle = 2130903430;
            
            // aapt resource value: 0x7f030187
            public const int SpinnerTeamSpinner = 2130903431;
            
            // aapt resource value: 0x7f030188
            public const int SpinnerText = 2130903432;
            
            // aapt resource value: 0x7f030189
            public const int Spinner_Dropdown_Item = 2130903433;
            
            // aapt resource value: 0x7f03018a
            public const int Spinner_Item = 2130903434;
            
            // aapt resource value: 0x7f03018b
            public const int SplashScreenActivity = 2130903435;
            
            // aapt resource value: 0x7f03018c
            public const int StakeoutAlignmentOptical = 2130903436;
            
            // aapt resource value: 0x7f03018d
            public const int StakeoutLineLayout = 2130903437;
            
            // aapt resource value: 0x7f03018e
            public const int StopAndGoActivity = 2130903438;
            
            // aapt resource value: 0x7f03018f
            public const int SurveyCrossSectionLayout = 2130903439;
            
            // aapt resource value: 0x7f030190
            public const int TabReceiverBaseLayout = 2130903440;
            
            // aapt resource value: 0x7f030191
            public const int TextView_Simple = 2130903441;
            
            // aapt resource value: 0x7f030192
            public const int TransitionDetail = 2130903442;
            
            // aapt resource value: 0x7f030193
            public const int TransitionsLayout = 2130903443;
            
            // aapt resource value: 0x7f030194
            public const int TraversePoints = 2130903444;
            
            // aapt resource value: 0x7f030195
            public const int TraverseResult = 2130903445;
            
            // aapt resource value: 0x7f030196
            public const int TraverseSettingsLayout = 2130903446;
            
            // aapt resource value: 0x7f030197
            public const int Unattended_save_point = 2130903447;
            
            // aapt resource value: 0x7f030198
            public const int ViewMapToolbar = 2130903448;
            
            // aapt resource value: 0x7f030199
            public const int View_ListViewDropDownItem_Spinner = 2130903449;
            
            // aapt resource value: 0x7f03019a
            public const int View_ListViewItem_Spinner = 2130903450;
            
            // aapt resource value: 0x7f03019b
            public const int ab_more_custom_view = 2130903451;
            
            // aapt resource value: 0x7f030000
            public const int about = 2130903040;
            
            // aapt resource value: 0x7f03019c
            public const int abs_survey = 2130903452;
            
            // aapt resource value: 0x7f03019d
            public const int abs_survey_without_em = 2130903453;
            
            // aapt resource value: 0x7f030001
            public const int action_accept = 2130903041;
            
            // aapt resource value: 0x7f03019e
            public const int action_bar_accept = 2130903454;
            
            // aapt resource value: 0x7f03019f
            public const int action_bar_actions_accept = 2130903455;
            
            // aapt resource value: 0x7f0301a0
            public const int action_bar_base = 2130903456;
            
            // aapt resource value: 0x7f0301a1
            public const int action_bar_with_filter = 2130903457;
            
            // aapt resource value: 0x7f030002
            public const int action_classify = 2130903042;
            
            // aapt resource value: 0x7f030003
            public const int action_edit = 2130903043;
            
            // aapt resource value: 0x7f030004
            public const int action_file = 2130903044;
            
            // aapt resource value: 0x7f030005
            public const int action_filter = 2130903045;
            
            // aapt resource value: 0x7f030006
            public const int action_folder = 2130903046;
            
            // aapt resource value: 0x7f030007
            public const int action_list_edit_accept = 2130903047;
            
            // aapt resource value: 0x7f030008
            public const int action_map = 2130903048;
            
            // aapt resource value: 0x7f030009
            public const int action_map_accept = 2130903049;
            
            // aapt resource value: 0x7f03000a
            public const int action_name_list_accept = 2130903050;
            
            // aapt resource value: 0x7f03000b
            public const int action_new = 2130903051;
            
            // aapt resource value: 0x7f03000c
            public const int action_preview = 2130903052;
            
            // aapt resource value: 0x7f03000d
            public const int action_preview_map = 2130903053;
            
            // aapt resource value: 0x7f03000e
            public const int action_search_filter = 2130903054;
            
            // aapt resource value: 0x7f03000f
            public const int action_setting = 2130903055;
            
            // aapt resource value: 0x7f030010
            public const int action_setting_accept = 2130903056;
            
            // aapt resource value: 0x7f030011
            public const int action_setting_classify = 2130903057;
            
            // aapt resource value: 0x7f030012
            public const int action_setting_map = 2130903058;
            
            // aapt resource value: 0x7f030013
            public const int action_setting_map_cross_section = 2130903059;
            
            // aapt resource value: 0x7f030014
            public const int action_setting_map_cross_section_optical = 2130903060;
            
            // aapt resource value: 0x7f030015
            public const int action_setting_preview_map = 2130903061;
            
            // aapt resource value: 0x7f030016
            public const int action_status_antenna = 2130903062;
            
            // aapt resource value: 0x7f030017
            public const int action_status_battery = 2130903063;
            
            // aapt resource value: 0x7f030018
            public const int action_status_handheld = 2130903064;
            
            // aapt resource value: 0x7f030019
            public const int action_status_laser = 2130903065;
            
            // aapt resource value: 0x7f03001a
            public const int action_status_receiver = 2130903066;
            
            // aapt resource value: 0x7f03001b
            public const int action_status_satellite = 2130903067;
            
            // aapt resource value: 0x7f03001c
            public const int action_status_target = 2130903068;
            
            // aapt resource value: 0x7f03001d
            public const int action_status_total_station = 2130903069;
            
            // aapt resource value: 0x7f03001e
            public const int action_switch = 2130903070;
            
            // aapt resource value: 0x7f0301a2
            public const int actionbar_base = 2130903458;
            
            // aapt resource value: 0x7f0301a3
            public const int actionbar_custom = 2130903459;
            
            // aapt resource value: 0x7f0301a4
            public const int actionbar_header = 2130903460;
            
            // aapt resource value: 0x7f0301a5
            public const int actionbar_survey_alignment = 2130903461;
            
            // aapt resource value: 0x7f0301a6
            public const int actionbar_survey_road = 2130903462;
            
            // aapt resource value: 0x7f0301a7
            public const int activity_a = 2130903463;
            
            // aapt resource value: 0x7f0301a8
            public const int activity_agreement = 2130903464;
            
            // aapt resource value: 0x7f0301a9
            public const int activity_cogo_calculate_area_perimeter = 2130903465;
            
            // aapt resource value: 0x7f0301aa
            public const int activity_cogo_calculate_distance_azimuth = 2130903466;
            
            // aapt resource value: 0x7f0301ab
            public const int activity_data_point_detail = 2130903467;
            
            // aapt resource value: 0x7f0301ac
            public const int activity_define_points = 2130903468;
            
            // aapt resource value: 0x7f0301ad
            public const int activity_manage_data = 2130903469;
            
            // aapt resource value: 0x7f0301ae
            public const int activity_manage_device = 2130903470;
            
            // aapt resource value: 0x7f0301af
            public const int activity_manage_rover_base_config = 2130903471;
            
            // aapt resource value: 0x7f0301b0
            public const int activity_rtk_network = 2130903472;
            
            // aapt resource value: 0x7f0301b1
            public const int activity_stakeout_alignment = 2130903473;
            
            // aapt resource value: 0x7f0301b2
            public const int activity_station_setup = 2130903474;
            
            // aapt resource value: 0x7f0301b3
            public const int activity_survey_manage = 2130903475;
            
            // aapt resource value: 0x7f0301b4
            public const int activity_survey_optical = 2130903476;
            
            // aapt resource value: 0x7f0301b5
            public const int activity_tool = 2130903477;
            
            // aapt resource value: 0x7f0301b6
            public const int activity_total_station_settings = 2130903478;
            
            // aapt resource value: 0x7f0301b7
            public const int activity_traverse = 2130903479;
            
            // aapt resource value: 0x7f03001f
            public const int agreement = 2130903071;
            
            // aapt resource value: 0x7f030020
            public const int alert_dialog_confirm = 2130903072;
            
            // aapt resource value: 0x7f030021
            public const int alert_dialog_custom_view = 2130903073;
            
            // aapt resource value: 0x7f030022
            public const int alert_dialog_ok = 2130903074;
            
            // aapt resource value: 0x7f030023
            public const int alert_dialog_select = 2130903075;
            
            // aapt resource value: 0x7f030024
            public const int alignment_cross_section_fragment = 2130903076;
            
            // aapt resource value: 0x7f030025
            public const int alignment_cross_section_item = 2130903077;
            
            // aapt resource value: 0x7f030026
            public const int alignment_horizontal = 2130903078;
            
            // aapt resource value: 0x7f030027
            public const int alignment_horizontal_element_fragment = 2130903079;
            
            // aapt resource value: 0x7f030028
            public const int alignment_horizontal_element_item = 2130903080;
            
            // aapt resource value: 0x7f030029
            public const int alignment_horizontal_intersection_calc_start_station = 2130903081;
            
            // aapt resource value: 0x7f03002a
            public const int alignment_horizontal_intersection_fragment = 2130903082;
            
            // aapt resource value: 0x7f03002b
            public const int alignment_horizontal_intersection_item = 2130903083;
            
            // aapt resource value: 0x7f03002c
            public const int alignment_vertical_fragment = 2130903084;
            
            // aapt resource value: 0x7f03002d
            public const int alignment_vertical_item = 2130903085;
            
            // aapt resource value: 0x7f03002e
            public const int alignments = 2130903086;
            
            // aapt resource value: 0x7f03002f
            public const int alignments_item = 2130903087;
            
            // aapt resource value: 0x7f030030
            public const int antenna = 2130903088;
            
            // aapt resource value: 0x7f030031
            public const int antenna_dialog = 2130903089;
            
            // aapt resource value: 0x7f030032
            public const int app_main = 2130903090;
            
            // aapt resource value: 0x7f030033
            public const int application_activity = 2130903091;
            
            // aapt resource value: 0x7f030034
            public const int arcs = 2130903092;
            
            // aapt resource value: 0x7f030035
            public const int arcs_item = 2130903093;
            
            // aapt resource value: 0x7f0301b8
            public const int atom_actionbar = 2130903480;
            
            // aapt resource value: 0x7f0301b9
            public const int atom_actionbar_label_room_back = 2130903481;
            
            // aapt resource value: 0x7f0301ba
            public const int atom_surveyway_new_traverse = 2130903482;
            
            // aapt resource value: 0x7f0301bb
            public const int aty_manage_v2 = 2130903483;
            
            // aapt resource value: 0x7f030036
            public const int background_map_item = 2130903094;
            
            // aapt resource value: 0x7f030037
            public const int background_map_management = 2130903095;
            
            // aapt resource value: 0x7f030038
            public const int backsight_points_item = 2130903096;
            
            // aapt resource value: 0x7f030039
            public const int battery = 2130903097;
            
            // aapt resource value: 0x7f03003a
            public const int bubble_leveling = 2130903098;
            
            // aapt resource value: 0x7f03003b
            public const int camera_fragment = 2130903099;
            
            // aapt resource value: 0x7f03003c
            public const int cogo_calculate_area_perimeter = 2130903100;
            
            // aapt resource value: 0x7f03003d
            public const int cogo_calculate_distance_azimuth = 2130903101;
            
            // aapt resource value: 0x7f03003e
            public const int cogo_calculate_point = 2130903102;
            
            // aapt resource value: 0x7f03003f
            public const int cogo_data_points_table = 2130903103;
            
            // aapt resource value: 0x7f030040
            public const int cogo_manage = 2130903104;
            
            // aapt resource value: 0x7f0301bc
            public const int collapsed_spinner_atom_node = 2130903484;
            
            // aapt resource value: 0x7f0301bd
            public const int connectinstrument_portrait = 2130903485;
            
            // aapt resource value: 0x7f030041
            public const int contact_us = 2130903105;
            
            // aapt resource value: 0x7f0301be
            public const int coord_sys = 2130903486;
            
            // aapt resource value: 0x7f030042
            public const int coordinate_system_datum = 2130903106;
            
            // aapt resource value: 0x7f030043
            public const int coordinate_system_fragment = 2130903107;
            
            // aapt resource value: 0x7f030044
            public const int coordinate_system_horizontal_adjustment = 2130903108;
            
            // aapt resource value: 0x7f030045
            public const int coordinate_system_projection = 2130903109;
            
            // aapt resource value: 0x7f030046
            public const int coordinate_system_vertical_adjustment = 2130903110;
            
            // aapt resource value: 0x7f0301bf
            public const int coordsysname_item = 2130903487;
            
            // aapt resource value: 0x7f030047
            public const int cross_sections = 2130903111;
            
            // aapt resource value: 0x7f030048
            public const int cross_sections_item = 2130903112;
            
            // aapt resource value: 0x7f0301c0
            public const int customSpinner = 2130903488;
            
            // aapt resource value: 0x7f0301c1
            public const int customSpinnerDropdown = 2130903489;
            
            // aapt resource value: 0x7f0301c2
            public const int data_alignments = 2130903490;
            
            // aapt resource value: 0x7f0301c3
            public const int default_actionbar = 2130903491;
            
            // aapt resource value: 0x7f030049
            public const int define_line = 2130903113;
            
            // aapt resource value: 0x7f03004a
            public const int define_point = 2130903114;
            
            // aapt resource value: 0x7f03004b
            public const int define_point_review = 2130903115;
            
            // aapt resource value: 0x7f03004c
            public const int define_points_item = 2130903116;
            
            // aapt resource value: 0x7f0301c4
            public const int device = 2130903492;
            
            // aapt resource value: 0x7f03004d
            public const int device_scan = 2130903117;
            
            // aapt resource value: 0x7f03004e
            public const int diagnostics = 2130903118;
            
            // aapt resource value: 0x7f0301c5
            public const int dialog_as519_antenna = 2130903493;
            
            // aapt resource value: 0x7f0301c6
            public const int dialog_range_number_edit = 2130903494;
            
            // aapt resource value: 0x7f0301c7
            public const int dropdown_list_item = 2130903495;
            
            // aapt resource value: 0x7f0301c8
            public const int dropdown_list_item_short = 2130903496;
            
            // aapt resource value: 0x7f03004f
            public const int dxf_adjust_orientation = 2130903119;
            
            // aapt resource value: 0x7f030050
            public const int dxf_adjust_orientation_point_pair_item = 2130903120;
            
            // aapt resource value: 0x7f030051
            public const int dxf_properties_activity = 2130903121;
            
            // aapt resource value: 0x7f0301c9
            public const int editview = 2130903497;
            
            // aapt resource value: 0x7f0301ca
            public const int expanded_spinner_atom_node = 2130903498;
            
            // aapt resource value: 0x7f030052
            public const int export_coordinate_system_activity = 2130903122;
            
            // aapt resource value: 0x7f030053
            public const int export_cross_section_activity = 2130903123;
            
            // aapt resource value: 0x7f030054
            public const int export_customization_activity = 2130903124;
            
            // aapt resource value: 0x7f030055
            public const int export_file_activity = 2130903125;
            
            // aapt resource value: 0x7f030056
            public const int export_jxl_activity = 2130903126;
            
            // aapt resource value: 0x7f030057
            public const int export_manage_activity = 2130903127;
            
            // aapt resource value: 0x7f030058
            public const int export_point_activity = 2130903128;
            
            // aapt resource value: 0x7f030059
            public const int export_point_code_activity = 2130903129;
            
            // aapt resource value: 0x7f03005a
            public const int export_rxl_activity = 2130903130;
            
            // aapt resource value: 0x7f03005b
            public const int export_static_report_activity = 2130903131;
            
            // aapt resource value: 0x7f03005c
            public const int external_radio = 2130903132;
            
            // aapt resource value: 0x7f03005d
            public const int file_manager_view = 2130903133;
            
            // aapt resource value: 0x7f0301cb
            public const int fm_surveying = 2130903499;
            
            // aapt resource value: 0x7f0301cc
            public const int frag_alignment_vertical = 2130903500;
            
            // aapt resource value: 0x7f0301cd
            public const int fragment_about = 2130903501;
            
            // aapt resource value: 0x7f0301ce
            public const int fragment_alignment_horizontal_element = 2130903502;
            
            // aapt resource value: 0x7f0301cf
            public const int fragment_alignment_horizontal_station_calc = 2130903503;
            
            // aapt resource value: 0x7f0301d0
            public const int fragment_atom_alignment_horizontal_intersection = 2130903504;
            
            // aapt resource value: 0x7f0301d1
            public const int fragment_coordsys_datum = 2130903505;
            
            // aapt resource value: 0x7f0301d2
            public const int fragment_coordsys_projection = 2130903506;
            
            // aapt resource value: 0x7f0301d3
            public const int fragment_data_points = 2130903507;
            
            // aapt resource value: 0x7f0301d4
            public const int fragment_get_element = 2130903508;
            
            // aapt resource value: 0x7f0301d5
            public const int fragment_get_element_h = 2130903509;
            
            // aapt resource value: 0x7f0301d6
            public const int fragment_get_element_popup = 2130903510;
            
            // aapt resource value: 0x7f0301d7
            public const int fragment_target = 2130903511;
            
            // aapt resource value: 0x7f0301d8
            public const int fragment_target_dialog = 2130903512;
            
            // aapt resource value: 0x7f0301d9
            public const int frmInstrumentPropertyFL = 2130903513;
            
            // aapt resource value: 0x7f03005e
            public const int geoid_and_direction = 2130903134;
            
            // aapt resource value: 0x7f03005f
            public const int get_coordinate = 2130903135;
            
            // aapt resource value: 0x7f030060
            public const int get_element_horizontal_fragment = 2130903136;
            
            // aapt resource value: 0x7f030061
            public const int get_element_vertical_fragment = 2130903137;
            
            // aapt resource value: 0x7f030062
            public const int get_element_vertical_list = 2130903138;
            
            // aapt resource value: 0x7f0301da
            public const int gotostake = 2130903514;
            
            // aapt resource value: 0x7f030063
            public const int import_coordinate_system_activity = 2130903139;
            
            // aapt resource value: 0x7f030064
            public const int import_dxf_activity = 2130903140;
            
            // aapt resource value: 0x7f030065
            public const int import_export_list_view = 2130903141;
            
            // aapt resource value: 0x7f030066
            public const int import_jxl_activity = 2130903142;
            
            // aapt resource value: 0x7f030067
            public const int import_manage_activity = 2130903143;
            
            // aapt resource value: 0x7f0301db
            public const int import_point = 2130903515;
            
            // aapt resource value: 0x7f030068
            public const int import_point_activity = 2130903144;
            
            // aapt resource value: 0x7f030069
            public const int import_point_code_activity = 2130903145;
            
            // aapt resource value: 0x7f03006a
            public const int import_point_preview_activity = 2130903146;
            
            // aapt resource value: 0x7f03006b
            public const int import_point_result = 2130903147;
            
            // aapt resource value: 0x7f03006c
            public const int import_rxl_activity = 2130903148;
            
            // aapt resource value: 0x7f0301dc
            public const int input_edit_text = 2130903516;
            
            // aapt resource value: 0x7f03006d
            public const int internal_internet = 2130903149;
            
            // aapt resource value: 0x7f03006e
            public const int internal_radio = 2130903150;
            
            // aapt resource value: 0x7f03006f
            public const int internal_radio_config_activity = 2130903151;
            
            // aapt resource value: 0x7f030070
            public const int ip_port = 2130903152;
            
            // aapt resource value: 0x7f030071
            public const int ip_port_user_password = 2130903153;
            
            // aapt resource value: 0x7f0301dd
            public const int item_drop_down_spinner = 2130903517;
            
            // aapt resource value: 0x7f030072
            public const int item_grid_layout_button = 2130903154;
            
            // aapt resource value: 0x7f030073
            public const int item_grid_layout_button_border = 2130903155;
            
            // aapt resource value: 0x7f030074
            public const int item_grid_view = 2130903156;
            
            // aapt resource value: 0x7f030075
            public const int item_image_text = 2130903157;
            
            // aapt resource value: 0x7f030076
            public const int item_image_text_checked = 2130903158;
            
            // aapt resource value: 0x7f030077
            public const int item_image_text_image = 2130903159;
            
            // aapt resource value: 0x7f030078
            public const int item_image_text_normal = 2130903160;
            
            // aapt resource value: 0x7f030079
            public const int item_image_text_text = 2130903161;
            
            // aapt resource value: 0x7f03007a
            public const int item_list_view_text = 2130903162;
            
            // aapt resource value: 0x7f0301de
            public const int item_listview_common = 2130903518;
            
            // aapt resource value: 0x7f03007b
            public const int item_name = 2130903163;
            
            // aapt resource value: 0x7f03007c
            public const int item_name_checked = 2130903164;
            
            // aapt resource value: 0x7f03007d
            public const int item_name_time = 2130903165;
            
            // aapt resource value: 0x7f03007e
            public const int item_name_time_go = 2130903166;
            
            // aapt resource value: 0x7f03007f
            public const int item_residual_rms = 2130903167;
            
            // aapt resource value: 0x7f0301df
            public const int item_rover_base_config = 2130903519;
            
            // aapt resource value: 0x7f0301e0
            public const int item_spinner = 2130903520;
            
            // aapt resource value: 0x7f0301e1
            public const int item_spinner_dropdown_email = 2130903521;
            
            // aapt resource value: 0x7f0301e2
            public const int item_spinner_email = 2130903522;
            
            // aapt resource value: 0x7f030080
            public const int item_table_calc_point_pair_list = 2130903168;
            
            // aapt resource value: 0x7f030081
            public const int item_text_image = 2130903169;
            
            // aapt resource value: 0x7f0301e3
            public const int items_edit_action_bar = 2130903523;
            
            // aapt resource value: 0x7f0301e4
            public const int items_geometry_color = 2130903524;
            
            // aapt resource value: 0x7f0301e5
            public const int items_map_action_bar = 2130903525;
            
            // aapt resource value: 0x7f030082
            public const int job = 2130903170;
            
            // aapt resource value: 0x7f030083
            public const int job_manage = 2130903171;
            
            // aapt resource value: 0x7f030084
            public const int job_point_list = 2130903172;
            
            // aapt resource value: 0x7f0301e6
            public const int json_item = 2130903526;
            
            // aapt resource value: 0x7f0301e7
            public const int language = 2130903527;
            
            // aapt resource value: 0x7f030085
            public const int language_activity = 2130903173;
            
            // aapt resource value: 0x7f0301e8
            public const int layout_TolerenceExceedMeasureQuality_Optical = 2130903528;
            
            // aapt resource value: 0x7f0301e9
            public const int layout_atom = 2130903529;
            
            // aapt resource value: 0x7f0301ea
            public const int layout_empty = 2130903530;
            
            // aapt resource value: 0x7f0301eb
            public const int layout_internal_radio_config = 2130903531;
            
            // aapt resource value: 0x7f0301ec
            public const int layout_rtx = 2130903532;
            
            // aapt resource value: 0x7f0301ed
            public const int layout_savepoint = 2130903533;
            
            // aapt resource value: 0x7f0301ee
            public const int layout_spinner_dropdown_item = 2130903534;
            
            // aapt resource value: 0x7f0301ef
            public const int layout_spinner_item = 2130903535;
            
            // aapt resource value: 0x7f0301f0
            public const int license = 2130903536;
            
            // aapt resource value: 0x7f030086
            public const int license_activity = 2130903174;
            
            // aapt resource value: 0x7f0301f1
            public const int license_info = 2130903537;
            
            // aapt resource value: 0x7f030087
            public const int license_information = 2130903175;
            
            // aapt resource value: 0x7f030088
            public const int lines = 2130903176;
            
            // aapt resource value: 0x7f030089
            public const int lines_item = 2130903177;
            
            // aapt resource value: 0x7f0301f2
            public const int list_1row_2col = 2130903538;
            
            // aapt resource value: 0x7f0301f3
            public const int list_2row_2col = 2130903539;
            
            // aapt resource value: 0x7f03008a
            public const int list_footer = 2130903178;
            
            // aapt resource value: 0x7f0301f4
            public const int list_item_image_text_image = 2130903540;
            
            // aapt resource value: 0x7f0301f5
            public const int list_item_image_text_text = 2130903541;
            
            // aapt resource value: 0x7f0301f6
            public const int list_item_job = 2130903542;
            
            // aapt resource value: 0x7f0301f7
            public const int list_item_line = 2130903543;
            
            // aapt resource value: 0x7f0301f8
            public const int list_item_measure_rounds_point_list = 2130903544;
            
            // aapt resource value: 0x7f0301f9
            public const int list_item_measure_rounds_result_point = 2130903545;
            
            // aapt resource value: 0x7f0301fa
            public const int list_item_point_code = 2130903546;
            
            // aapt resource value: 0x7f0301fb
            public const int list_item_point_filter = 2130903547;
            
            // aapt resource value: 0x7f0301fc
            public const int listitem_satellite = 2130903548;
            
            // aapt resource value: 0x7f0301fd
            public const int listitem_satellitediagram = 2130903549;
            
            // aapt resource value: 0x7f0301fe
            public const int listitem_subscription = 2130903550;
            
            // aapt resource value: 0x7f0301ff
            public const int listitem_textimage = 2130903551;
            
            // aapt resource value: 0x7f030200
            public const int listitem_transition = 2130903552;
            
            // aapt resource value: 0x7f030201
            public const int listitem_traversedetaillist = 2130903553;
            
            // aapt resource value: 0x7f030202
            public const int listitem_traverselist = 2130903554;
            
            // aapt resource value: 0x7f030203
            public const int listitem_traversepoints = 2130903555;
            
            // aapt resource value: 0x7f030204
            public const int listview_cogopoint_pair_items = 2130903556;
            
            // aapt resource value: 0x7f030205
            public const int listview_cross_section = 2130903557;
            
            // aapt resource value: 0x7f030206
            public const int listview_define_point = 2130903558;
            
            // aapt resource value: 0x7f030207
            public const int listview_dxf_point_pair = 2130903559;
            
            // aapt resource value: 0x7f030208
            public const int listview_file_list = 2130903560;
            
            // aapt resource value: 0x7f030209
            public const int listview_file_manager = 2130903561;
            
            // aapt resource value: 0x7f03020a
            public const int listview_image_text = 2130903562;
            
            // aapt resource value: 0x7f03020b
            public const int listview_image_text_normal = 2130903563;
            
            // aapt resource value: 0x7f03020c
            public const int listview_item_2 = 2130903564;
            
            // aapt resource value: 0x7f03020d
            public const int listview_name_checked = 2130903565;
            
            // aapt resource value: 0x7f03020e
            public const int listview_road_define_transverse_items = 2130903566;
            
            // aapt resource value: 0x7f03020f
            public const int listview_road_define_vertical_items = 2130903567;
            
            // aapt resource value: 0x7f030210
            public const int listview_road_items = 2130903568;
            
            // aapt resource value: 0x7f03008b
            public const int main = 2130903179;
            
            // aapt resource value: 0x7f03008c
            public const int main_item_activity = 2130903180;
            
            // aapt resource value: 0x7f03008d
            public const int manage = 2130903181;
            
            // aapt resource value: 0x7f03008e
            public const int manage_coordinate_system = 2130903182;
            
            // aapt resource value: 0x7f03008f
            public const int manage_data = 2130903183;
            
            // aapt resource value: 0x7f030090
            public const int manage_device = 2130903184;
            
            // aapt resource value: 0x7f030091
            public const int manage_item = 2130903185;
            
            // aapt resource value: 0x7f030092
            public const int manage_rover_base_config = 2130903186;
            
            // aapt resource value: 0x7f030211
            public const int map = 2130903569;
            
            // aapt resource value: 0x7f030093
            public const int map_activity = 2130903187;
            
            // aapt resource value: 0x7f030094
            public const int map_classify = 2130903188;
            
            // aapt resource value: 0x7f030095
            public const int map_layout = 2130903189;
            
            // aapt resource value: 0x7f030096
            public const int map_settings = 2130903190;
            
            // aapt resource value: 0x7f030097
            public const int map_snap_to_actions = 2130903191;
            
            // aapt resource value: 0x7f030098
            public const int map_snap_to_location = 2130903192;
            
            // aapt resource value: 0x7f030099
            public const int measure_rounds_result = 2130903193;
            
            // aapt resource value: 0x7f03009a
            public const int measure_rounds_settings = 2130903194;
            
            // aapt resource value: 0x7f03009b
            public const int measure_rounds_settings_content = 2130903195;
            
            // aapt resource value: 0x7f030212
            public const int modelmanagement_spinner_item = 2130903570;
            
            // aapt resource value: 0x7f030213
            public const int mp_activity_rtk_bluetooth = 2130903571;
            
            // aapt resource value: 0x7f030214
            public const int mp_layout_simple_spinner_dropdown_item = 2130903572;
            
            // aapt resource value: 0x7f030215
            public const int mp_toolbar_spinner_item_actionbar = 2130903573;
            
            // aapt resource value: 0x7f03009c
            public const int name_value = 2130903196;
            
            // aapt resource value: 0x7f03009d
            public const int notification_action = 2130903197;
            
            // aapt resource value: 0x7f03009e
            public const int notification_action_tombstone = 2130903198;
            
            // aapt resource value: 0x7f03009f
            public const int notification_media_action = 2130903199;
            
            // aapt resource value: 0x7f0300a0
            public const int notification_media_cancel_action = 2130903200;
            
            // aapt resource value: 0x7f0300a1
            public const int notification_template_big_media = 2130903201;
            
            // aapt resource value: 0x7f0300a2
            public const int notification_template_big_media_custom = 2130903202;
            
            // aapt resource value: 0x7f0300a3
            public const int notification_template_big_media_narrow = 2130903203;
            
            // aapt resource value: 0x7f0300a4
            public const int notification_template_big_media_narrow_custom = 2130903204;
            
            // aapt resource value: 0x7f0300a5
            public const int notification_template_custom_big = 2130903205;
            
            // aapt resource value: 0x7f0300a6
            public const int notification_template_icon_group = 2130903206;
            
            // aapt resource value: 0x7f0300a7
            public const int notification_template_lines_media = 2130903207;
            
            // aapt resource value: 0x7f0300a8
            public const int notification_template_media = 2130903208;
            
            // aapt resource value: 0x7f0300a9
            public const int notification_template_media_custom = 2130903209;
            
            // aapt resource value: 0x7f0300aa
            public const int notification_template_part_chronometer = 2130903210;
            
            // aapt resource value: 0x7f0300ab
            public const int notification_template_part_time = 2130903211;
            
            // aapt resource value: 0x7f0300ac
            public const int one_fragment = 2130903212;
            
            // aapt resource value: 0x7f0300ad
            public const int optical_correction = 2130903213;
            
            // aapt resource value: 0x7f030216
            public const int optical_measurerounds_settings = 2130903574;
            
            // aapt resource value: 0x7f0300ae
            public const int optical_survey_settings = 2130903214;
            
            // aapt resource value: 0x7f0300af
            public const int point_codes = 2130903215;
            
            // aapt resource value: 0x7f0300b0
            public const int point_detail = 2130903216;
            
            // aapt resource value: 0x7f0300b1
            public const int point_filter = 2130903217;
            
            // aapt resource value: 0x7f0300b2
            public const int point_filter_layout = 2130903218;
            
            // aapt resource value: 0x7f0300b3
            public const int point_name_code = 2130903219;
            
            // aapt resource value: 0x7f030217
            public const int point_stakeout = 2130903575;
            
            // aapt resource value: 0x7f0300b4
            public const int points = 2130903220;
            
            // aapt resource value: 0x7f0300b5
            public const int points_item = 2130903221;
            
            // aapt resource value: 0x7f0300b6
            public const int points_measure_rounds_item = 2130903222;
            
            // aapt resource value: 0x7f030218
            public const int popup_FileManagerImport = 2130903576;
            
            // aapt resource value: 0x7f030219
            public const int popup_TolerenceExceed = 2130903577;
            
            // aapt resource value: 0x7f03021a
            public const int popup_TolerenceExceedC2Discrepancy = 2130903578;
            
            // aapt resource value: 0x7f03021b
            public const int popup_TolerenceExceedMeasureQuality = 2130903579;
            
            // aapt resource value: 0x7f0300b7
            public const int position_report = 2130903223;
            
            // aapt resource value: 0x7f0300b8
            public const int ppp = 2130903224;
            
            // aapt resource value: 0x7f03021c
            public const int progress_dialog = 2130903580;
            
            // aapt resource value: 0x7f03021d
            public const int progress_dialog_horizontal = 2130903581;
            
            // aapt resource value: 0x7f0300b9
            public const int progress_dialog_view = 2130903225;
            
            // aapt resource value: 0x7f0300ba
            public const int progress_horizontal_dialog_view = 2130903226;
            
            // aapt resource value: 0x7f0300bb
            public const int quick_codes_popup = 2130903227;
            
            // aapt resource value: 0x7f0300bc
            public const int quick_codes_view = 2130903228;
            
            // aapt resource value: 0x7f03021e
            public const int range_edittext = 2130903582;
            
            // aapt resource value: 0x7f0300bd
            public const int receiver_base = 2130903229;
            
            // aapt resource value: 0x7f0300be
            public const int receiver_connect = 2130903230;
            
            // aapt resource value: 0x7f0300bf
            public const int receiver_file_item = 2130903231;
            
            // aapt resource value: 0x7f0300c0
            public const int receiver_files = 2130903232;
            
            // aapt resource value: 0x7f0300c1
            public const int receiver_fragment = 2130903233;
            
            // aapt resource value: 0x7f0300c2
            public const int receiver_property = 2130903234;
            
            // aapt resource value: 0x7f0300c3
            public const int receiver_rover = 2130903235;
            
            // aapt resource value: 0x7f0300c4
            public const int receiver_status = 2130903236;
            
            // aapt resource value: 0x7f0300c5
            public const int residual_rms = 2130903237;
            
            // aapt resource value: 0x7f030247
            public const int roadDefineCheckLayout = 2130903623;
            
            // aapt resource value: 0x7f030248
            public const int roadDefineLayout = 2130903624;
            
            // aapt resource value: 0x7f0300c6
            public const int road_define_check_fragment = 2130903238;
            
            // aapt resource value: 0x7f0300c7
            public const int road_define_fragment = 2130903239;
            
            // aapt resource value: 0x7f0300c8
            public const int roads_item = 2130903240;
            
            // aapt resource value: 0x7f0300c9
            public const int row_collapse_expand = 2130903241;
            
            // aapt resource value: 0x7f03021f
            public const int row_of_spinner_item = 2130903583;
            
            // aapt resource value: 0x7f030220
            public const int row_spinner = 2130903584;
            
            // aapt resource value: 0x7f030221
            public const int row_spinner_list = 2130903585;
            
            // aapt resource value: 0x7f030222
            public const int rows_spinner = 2130903586;
            
            // aapt resource value: 0x7f0300ca
            public const int rtk_bluetooth = 2130903242;
            
            // aapt resource value: 0x7f0300cb
            public const int rtk_network = 2130903243;
            
            // aapt resource value: 0x7f0300cc
            public const int rtk_radio = 2130903244;
            
            // aapt resource value: 0x7f0300cd
            public const int rtx = 2130903245;
            
            // aapt resource value: 0x7f030223
            public const int s_s_dialog_as519_antenna = 2130903587;
            
            // aapt resource value: 0x7f0300ce
            public const int satellite = 2130903246;
            
            // aapt resource value: 0x7f030249
            public const int satelliteDiagramLayout = 2130903625;
            
            // aapt resource value: 0x7f03024a
            public const int satelliteListLayout = 2130903626;
            
            // aapt resource value: 0x7f030224
            public const int satellitePlotLayout = 2130903588;
            
            // aapt resource value: 0x7f0300cf
            public const int satellite_diagram = 2130903247;
            
            // aapt resource value: 0x7f0300d0
            public const int satellite_diagram_item = 2130903248;
            
            // aapt resource value: 0x7f0300d1
            public const int satellite_list = 2130903249;
            
            // aapt resource value: 0x7f0300d2
            public const int satellite_list_item = 2130903250;
            
            // aapt resource value: 0x7f0300d3
            public const int satellite_plot = 2130903251;
            
            // aapt resource value: 0x7f030225
            public const int savepoint_content = 2130903589;
            
            // aapt resource value: 0x7f0300d4
            public const int select_file = 2130903252;
            
            // aapt resource value: 0x7f0300d5
            public const int settings = 2130903253;
            
            // aapt resource value: 0x7f030226
            public const int simple_spinner_dropdown_item = 2130903590;
            
            // aapt resource value: 0x7f030227
            public const int simple_spinner_item = 2130903591;
            
            // aapt resource value: 0x7f030228
            public const int simple_spinner_item_layout = 2130903592;
            
            // aapt resource value: 0x7f0300d6
            public const int site_calibration = 2130903254;
            
            // aapt resource value: 0x7f0300d7
            public const int site_calibration_point_pair = 2130903255;
            
            // aapt resource value: 0x7f0300d8
            public const int site_calibration_point_pair_item = 2130903256;
            
            // aapt resource value: 0x7f0300d9
            public const int site_calibration_result = 2130903257;
            
            // aapt resource value: 0x7f0300da
            public const int slide_view_pager = 2130903258;
            
            // aapt resource value: 0x7f030229
            public const int spin_center_view = 2130903593;
            
            // aapt resource value: 0x7f03022a
            public const int spin_dropdown_center_view = 2130903594;
            
            // aapt resource value: 0x7f03022b
            public const int spinnerList_dropdown = 2130903595;
            
            // aapt resource value: 0x7f03022c
            public const int spinnerList_textview = 2130903596;
            
            // aapt resource value: 0x7f03022d
            public const int spinner_adapter = 2130903597;
            
            // aapt resource value: 0x7f03022e
            public const int spinner_adapter_bg = 2130903598;
            
            // aapt resource value: 0x7f03022f
            public const int spinner_atom = 2130903599;
            
            // aapt resource value: 0x7f030230
            public const int spinner_drop_down_item = 2130903600;
            
            // aapt resource value: 0x7f0300db
            public const int spinner_dropdown = 2130903259;
            
            // aapt resource value: 0x7f030231
            public const int spinner_dropdown_atom = 2130903601;
            
            // aapt resource value: 0x7f030232
            public const int spinner_dropdown_item = 2130903602;
            
            // aapt resource value: 0x7f030233
            public const int spinner_dropdown_item_t = 2130903603;
            
            // aapt resource value: 0x7f030234
            public const int spinner_item = 2130903604;
            
            // aapt resource value: 0x7f030235
            public const int spinner_item_t = 2130903605;
            
            // aapt resource value: 0x7f030236
            public const int spinner_layout = 2130903606;
            
            // aapt resource value: 0x7f030237
            public const int spinner_list = 2130903607;
            
            // aapt resource value: 0x7f030238
            public const int spinner_list_dropdown = 2130903608;
            
            // aapt resource value: 0x7f030239
            public const int spinner_list_item = 2130903609;
            
            // aapt resource value: 0x7f03023a
            public const int spinner_non_edit = 2130903610;
            
            // aapt resource value: 0x7f0300dc
            public const int spinner_text = 2130903260;
            
            // aapt resource value: 0x7f0300dd
            public const int splash_screen = 2130903261;
            
            // aapt resource value: 0x7f0300de
            public const int stakeout_alignment = 2130903262;
            
            // aapt resource value: 0x7f0300df
            public const int stakeout_alignment_operation = 2130903263;
            
            // aapt resource value: 0x7f0300e0
            public const int stakeout_alignment_optical = 2130903264;
            
            // aapt resource value: 0x7f0300e1
            public const int stakeout_line = 2130903265;
            
            // aapt resource value: 0x7f0300e2
            public const int stakeout_line_operation = 2130903266;
            
            // aapt resource value: 0x7f0300e3
            public const int stakeout_line_optical = 2130903267;
            
            // aapt resource value: 0x7f0300e4
            public const int stakeout_navigation = 2130903268;
            
            // aapt resource value: 0x7f0300e5
            public const int stakeout_navigation_optical = 2130903269;
            
            // aapt resource value: 0x7f0300e6
            public const int stakeout_point = 2130903270;
            
            // aapt resource value: 0x7f0300e7
            public const int stakeout_point_operation = 2130903271;
            
            // aapt resource value: 0x7f0300e8
            public const int stakeout_point_optical = 2130903272;
            
            // aapt resource value: 0x7f0300e9
            public const int stakeout_settings = 2130903273;
            
            // aapt resource value: 0x7f0300ea
            public const int static_survey = 2130903274;
            
            // aapt resource value: 0x7f0300eb
            public const int station_setup = 2130903275;
            
            // aapt resource value: 0x7f0300ec
            public const int stop_and_go_activity = 2130903276;
            
            // aapt resource value: 0x7f0300ed
            public const int subscription_item = 2130903277;
            
            // aapt resource value: 0x7f03023b
            public const int support_simple_spinner_dropdown_item = 2130903611;
            
            // aapt resource value: 0x7f03023c
            public const int support_simple_spinner_dropdown_item_ext = 2130903612;
            
            // aapt resource value: 0x7f03023d
            public const int support_simple_spinner_item = 2130903613;
            
            // aapt resource value: 0x7f03023e
            public const int support_simple_spinner_item_ext = 2130903614;
            
            // aapt resource value: 0x7f0300ee
            public const int survey = 2130903278;
            
            // aapt resource value: 0x7f0300ef
            public const int survey_cross_section_operation_fragment = 2130903279;
            
            // aapt resource value: 0x7f0300f0
            public const int survey_manage = 2130903280;
            
            // aapt resource value: 0x7f0300f1
            public const int survey_operation_fragment = 2130903281;
            
            // aapt resource value: 0x7f0300f2
            public const int survey_optical = 2130903282;
            
            // aapt resource value: 0x7f03023f
            public const int survey_optical_settings = 2130903615;
            
            // aapt resource value: 0x7f030240
            public const int tab_Main_Static = 2130903616;
            
            // aapt resource value: 0x7f0300f3
            public const int table_13_item = 2130903283;
            
            // aapt resource value: 0x7f0300f4
            public const int target = 2130903284;
            
            // aapt resource value: 0x7f0300f5
            public const int target_dialog = 2130903285;
            
            // aapt resource value: 0x7f0300f6
            public const int Test = 2130903286;
            
            // aapt resource value: 0x7f0300f7
            public const int TestMain = 2130903287;
            
            // aapt resource value: 0x7f0300f8
            public const int tolerance_exceed = 2130903288;
            
            // aapt resource value: 0x7f0300f9
            public const int tolerance_exceed_angle = 2130903289;
            
            // aapt resource value: 0x7f0300fa
            public const int tolerance_exceed_distance = 2130903290;
            
            // aapt resource value: 0x7f0300fb
            public const int tolerance_exceed_measure_rounds = 2130903291;
            
            // aapt resource value: 0x7f0300fc
            public const int tolerance_exceed_optical = 2130903292;
            
            // aapt resource value: 0x7f0300fd
            public const int tools_activity = 2130903293;
            
            // aapt resource value: 0x7f0300fe
            public const int transitions = 2130903294;
            
            // aapt resource value: 0x7f0300ff
            public const int transitions_item = 2130903295;
            
            // aapt resource value: 0x7f030100
            public const int traverse = 2130903296;
            
            // aapt resource value: 0x7f030101
            public const int traverse_detail = 2130903297;
            
            // aapt resource value: 0x7f030102
            public const int traverse_new = 2130903298;
            
            // aapt resource value: 0x7f030103
            public const int traverse_point_detail = 2130903299;
            
            // aapt resource value: 0x7f030104
            public const int traverse_points = 2130903300;
            
            // aapt resource value: 0x7f030105
            public const int traverse_points_item = 2130903301;
            
            // aapt resource value: 0x7f030106
            public const int traverse_result = 2130903302;
            
            // aapt resource value: 0x7f030107
            public const int traverse_result_points = 2130903303;
            
            // aapt resource value: 0x7f030108
            public const int traverse_settings = 2130903304;
            
            // aapt resource value: 0x7f030109
            public const int traverses = 2130903305;
            
            // aapt resource value: 0x7f03010a
            public const int traverses_item = 2130903306;
            
            // aapt resource value: 0x7f03010b
            public const int value_angle_edit_text = 2130903307;
            
            // aapt resource value: 0x7f03010c
            public const int value_decimal_edit_text = 2130903308;
            
            // aapt resource value: 0x7f03010d
            public const int value_distance_edit_text = 2130903309;
            
            // aapt resource value: 0x7f03010e
            public const int value_edit_text = 2130903310;
            
            // aapt resource value: 0x7f03010f
            public const int value_range_edit_text = 2130903311;
            
            // aapt resource value: 0x7f030110
            public const int value_range_edit_text_num = 2130903312;
            
            // aapt resource value: 0x7f030111
            public const int value_spinner = 2130903313;
            
            // aapt resource value: 0x7f030241
            public const int view_angle_edit_text = 2130903617;
            
            // aapt resource value: 0x7f030242
            public const int view_compass_optical = 2130903618;
            
            // aapt resource value: 0x7f030243
            public const int view_distance_edit_text = 2130903619;
            
            // aapt resource value: 0x7f030244
            public const int view_import_export_success_data = 2130903620;
            
            // aapt resource value: 0x7f030245
            public const int view_saveptdialog = 2130903621;
            
            // aapt resource value: 0x7f030246
            public const int view_singleline_edit_text = 2130903622;
            
            // aapt resource value: 0x7f030112
            public const int warranty_information = 2130903314;
            
            static Layout()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout()
            {
            }
        }
        
        public partial class Menu
        {
            
            // aapt resource value: 0x7f0e0000
            public const int action_status_gnss = 2131623936;
            
            // aapt resource value: 0x7f0e0001
            public const int action_status_handheld = 2131623937;
            
            // aapt resource value: 0x7f0e0002
            public const int action_status_optical = 2131623938;
            
            static Menu()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu()
            {
            }
        }
        
        public partial class Mipmap
        {
            
            // aapt resource value: 0x7f0f0000
            public const int action_settings_white = 2131689472;
            
            // aapt resource value: 0x7f0f0001
            public const int atominput_holo_light = 2131689473;
            
            // aapt resource value: 0x7f0f0002
            public const int delete = 2131689474;
            
            // aapt resource value: 0x7f0f0003
            public const int edittext_normal = 2131689475;
            
            // aapt resource value: 0x7f0f0004
            public const int in_area_point = 2131689476;
            
            // aapt resource value: 0x7f0f0005
            public const int road_view_relation = 2131689477;
            
            // aapt resource value: 0x7f0f0006
            public const int spinner_normal = 2131689478;
            
            static Mipmap()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap()
            {
            }
        }
        
        public partial class Raw
        {
            
            // aapt resource value: 0x7f060000
            public const int Agreement = 2131099648;
            
            // aapt resource value: 0x7f060001
            public const int BetaTestAgreement = 2131099649;
            
            // aapt resource value: 0x7f060002
            public const int ChinaBoundary = 2131099650;
            
            // aapt resource value: 0x7f060003
            public const int error = 2131099651;
            
            // aapt resource value: 0x7f060004
            public const int failed = 2131099652;
            
            // aapt resource value: 0x7f060005
            public const int success = 2131099653;
            
            // aapt resource value: 0x7f060006
            public const int warning = 2131099654;
            
            static Raw()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw()
            {
            }
        }
    }
}
#pragma warning restore 1591
