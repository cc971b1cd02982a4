#pragma warning disable 1591

namespace App.Droid {
	
	
	/// <summary>
	///  AUTO-GENERATED CLASS -- DO NOT MODIFY
	///  Application Context Resource. This was generated from the Resource utility.
	///  It should not be modified as it can be regenerated at anytime. Any changes 
	///  should be made to the file Resources.xml file and they will be propogated 
	///  here.
	/// </summary>
	public partial class Resource {
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f070026
			public const int alert_title_text_size = 2131165222;

			// aapt resource value: 0x7f070023
			public const int auto_complete_text_view_text_size = 2131165219;

			// aapt resource value: 0x7f07001b
			public const int button_text_size = 2131165211;

			// aapt resource value: 0x7f070009
			public const int compat_button_inset_horizontal_material = 2131165193;

			// aapt resource value: 0x7f07000a
			public const int compat_button_inset_vertical_material = 2131165194;

			// aapt resource value: 0x7f07000b
			public const int compat_button_padding_horizontal_material = 2131165195;

			// aapt resource value: 0x7f07000c
			public const int compat_button_padding_vertical_material = 2131165196;

			// aapt resource value: 0x7f07000d
			public const int compat_control_corner_material = 2131165197;

			// aapt resource value: 0x7f07000e
			public const int compat_notification_large_icon_max_height = 2131165198;

			// aapt resource value: 0x7f07000f
			public const int compat_notification_large_icon_max_width = 2131165199;

			// aapt resource value: 0x7f070028
			public const int content_background_margin = 2131165224;

			// aapt resource value: 0x7f070000
			public const int default_gap = 2131165184;

			// aapt resource value: 0x7f070022
			public const int edit_text_text_size = 2131165218;

			// aapt resource value: 0x7f070027
			public const int map_button_margin = 2131165223;

			// aapt resource value: 0x7f070010
			public const int notification_action_icon_size = 2131165200;

			// aapt resource value: 0x7f070011
			public const int notification_action_text_size = 2131165201;

			// aapt resource value: 0x7f070012
			public const int notification_big_circle_margin = 2131165202;

			// aapt resource value: 0x7f070006
			public const int notification_content_margin_start = 2131165190;

			// aapt resource value: 0x7f070013
			public const int notification_large_icon_height = 2131165203;

			// aapt resource value: 0x7f070014
			public const int notification_large_icon_width = 2131165204;

			// aapt resource value: 0x7f070007
			public const int notification_main_column_padding_top = 2131165191;

			// aapt resource value: 0x7f070008
			public const int notification_media_narrow_margin = 2131165192;

			// aapt resource value: 0x7f070015
			public const int notification_right_icon_size = 2131165205;

			// aapt resource value: 0x7f070005
			public const int notification_right_side_padding_top = 2131165189;

			// aapt resource value: 0x7f070016
			public const int notification_small_icon_background_padding = 2131165206;

			// aapt resource value: 0x7f070017
			public const int notification_small_icon_size_as_large = 2131165207;

			// aapt resource value: 0x7f070018
			public const int notification_subtext_size = 2131165208;

			// aapt resource value: 0x7f070019
			public const int notification_top_pad = 2131165209;

			// aapt resource value: 0x7f07001a
			public const int notification_top_pad_large_text = 2131165210;

			// aapt resource value: 0x7f070025
			public const int spinner_text_size = 2131165221;

			// aapt resource value: 0x7f070001
			public const int subtitle_corner_radius = 2131165185;

			// aapt resource value: 0x7f070002
			public const int subtitle_outline_width = 2131165186;

			// aapt resource value: 0x7f070003
			public const int subtitle_shadow_offset = 2131165187;

			// aapt resource value: 0x7f070004
			public const int subtitle_shadow_radius = 2131165188;

			// aapt resource value: 0x7f070021
			public const int text_view_action_bar_text_size = 2131165217;

			// aapt resource value: 0x7f07001e
			public const int text_view_action_status_text_size = 2131165214;

			// aapt resource value: 0x7f07001f
			public const int text_view_grid_text_size = 2131165215;

			// aapt resource value: 0x7f07001d
			public const int text_view_in_another_view_text_size = 2131165213;

			// aapt resource value: 0x7f070020
			public const int text_view_margin_left_small_size_text_size = 2131165216;

			// aapt resource value: 0x7f07001c
			public const int text_view_text_size = 2131165212;

			// aapt resource value: 0x7f070024
			public const int toggle_button_text_size = 2131165220;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020184
			public const int AddpointlinecenterNor = 2130837892;
			
			// aapt resource value: 0x7f020185
			public const int AddpointlinecenterPre = 2130837893;
			
			// aapt resource value: 0x7f020186
			public const int AddpointlinecrossNor = 2130837894;
			
			// aapt resource value: 0x7f020187
			public const int AddpointlinecrossPre = 2130837895;
			
			// aapt resource value: 0x7f020188
			public const int AddpointlineendNor = 2130837896;
			
			// aapt resource value: 0x7f020189
			public const int AddpointlineendPre = 2130837897;
			
			// aapt resource value: 0x7f02018a
			public const int AddpointlineinterNor = 2130837898;
			
			// aapt resource value: 0x7f02018b
			public const int AddpointlineinterPre = 2130837899;
			
			// aapt resource value: 0x7f02018c
			public const int AddpointlinemiddleNor = 2130837900;
			
			// aapt resource value: 0x7f02018d
			public const int AddpointlinemiddlePre = 2130837901;
			
			// aapt resource value: 0x7f02018e
			public const int AddpointlinenearestNor = 2130837902;
			
			// aapt resource value: 0x7f02018f
			public const int AddpointlinenearestPre = 2130837903;
			
			// aapt resource value: 0x7f020190
			public const int AnimMeasureButtonFlashing = 2130837904;
			
			// aapt resource value: 0x7f020191
			public const int Asisted = 2130837905;
			
			// aapt resource value: 0x7f020192
			public const int Autodetection = 2130837906;
			
			// aapt resource value: 0x7f020193
			public const int CameraOpenDropMarkDown = 2130837907;
			
			// aapt resource value: 0x7f020194
			public const int CameraOpenDropMarkUp = 2130837908;
			
			// aapt resource value: 0x7f020195
			public const int Checkbox = 2130837909;
			
			// aapt resource value: 0x7f020196
			public const int CustomInboundDash = 2130837910;
			
			// aapt resource value: 0x7f020197
			public const int CustomOutboundDash = 2130837911;
			
			// aapt resource value: 0x7f020198
			public const int DataMap = 2130837912;
			
			// aapt resource value: 0x7f020199
			public const int GPS = 2130837913;
			
			// aapt resource value: 0x7f02019a
			public const int GarviRo = 2130837914;
			
			// aapt resource value: 0x7f02019b
			public const int IconDisableSelector = 2130837915;
			
			// aapt resource value: 0x7f02019c
			public const int Optical = 2130837916;
			
			// aapt resource value: 0x7f02019d
			public const int STSC5 = 2130837917;
			
			// aapt resource value: 0x7f02019e
			public const int SatelliteOpenDropMarkDown = 2130837918;
			
			// aapt resource value: 0x7f02019f
			public const int SatelliteOpenDropMarkUp = 2130837919;
			
			// aapt resource value: 0x7f0201a0
			public const int Satellite_Beidou = 2130837920;
			
			// aapt resource value: 0x7f0201a1
			public const int Satellite_GPS = 2130837921;
			
			// aapt resource value: 0x7f0201a2
			public const int Satellite_Galileo = 2130837922;
			
			// aapt resource value: 0x7f0201a3
			public const int Satellite_Glonass = 2130837923;
			
			// aapt resource value: 0x7f0201a4
			public const int Satellite_Navic = 2130837924;
			
			// aapt resource value: 0x7f0201a5
			public const int Satellite_QZSS = 2130837925;
			
			// aapt resource value: 0x7f0201a6
			public const int Satellite_SBAS = 2130837926;
			
			// aapt resource value: 0x7f0201a7
			public const int Selector = 2130837927;
			
			// aapt resource value: 0x7f0201a8
			public const int SlideViewPager_TextView_Background = 2130837928;
			
			// aapt resource value: 0x7f0201a9
			public const int StakeMap = 2130837929;
			
			// aapt resource value: 0x7f0201aa
			public const int SurveyMap = 2130837930;
			
			// aapt resource value: 0x7f0201ab
			public const int TSC5 = 2130837931;
			
			// aapt resource value: 0x7f0201ac
			public const int Traverse = 2130837932;
			
			// aapt resource value: 0x7f0201ad
			public const int abc_list_selector_holo_dark = 2130837933;
			
			// aapt resource value: 0x7f0201ae
			public const int abc_list_selector_holo_light = 2130837934;
			
			// aapt resource value: 0x7f020000
			public const int action_bar_back_layer_list = 2130837504;

			// aapt resource value: 0x7f0201af
			public const int actionbar_bg = 2130837935;

			// aapt resource value: 0x7f020001
			public const int animation_map_measure = 2130837505;

			// aapt resource value: 0x7f0201b0
			public const int background = 2130837936;

			// aapt resource value: 0x7f0201b1
			public const int cell_rect_input = 2130837937;

			// aapt resource value: 0x7f0201b2
			public const int check_box = 2130837938;

			// aapt resource value: 0x7f020002
			public const int color_beidou_gradient = 2130837506;

			// aapt resource value: 0x7f020003
			public const int color_glileo_gradient = 2130837507;

			// aapt resource value: 0x7f020004
			public const int color_glonass_gradient = 2130837508;

			// aapt resource value: 0x7f020005
			public const int color_gps_gradient = 2130837509;

			// aapt resource value: 0x7f020006
			public const int color_irnss_gradient = 2130837510;

			// aapt resource value: 0x7f020007
			public const int color_qzss_gradient = 2130837511;

			// aapt resource value: 0x7f020008
			public const int color_sbas_gradient = 2130837512;

			// aapt resource value: 0x7f0201b3
			public const int common_next_icon = 2130837939;

			// aapt resource value: 0x7f0201b4
			public const int compute_icon = 2130837940;

			// aapt resource value: 0x7f020009
			public const int custom_action_status = 2130837513;

			// aapt resource value: 0x7f02000a
			public const int custom_action_view = 2130837514;

			// aapt resource value: 0x7f02000b
			public const int custom_button = 2130837515;

			// aapt resource value: 0x7f02000c
			public const int custom_button_back_no_margin = 2130837516;

			// aapt resource value: 0x7f02000d
			public const int custom_button_back_no_margin_green = 2130837517;

			// aapt resource value: 0x7f02000e
			public const int custom_button_back_no_margin_pressed = 2130837518;

			// aapt resource value: 0x7f02000f
			public const int custom_button_back_no_margin_pressed_green = 2130837519;

			// aapt resource value: 0x7f020010
			public const int custom_button_back_no_margin_pressed_red = 2130837520;

			// aapt resource value: 0x7f020011
			public const int custom_button_back_no_margin_red = 2130837521;

			// aapt resource value: 0x7f020012
			public const int custom_button_camera = 2130837522;

			// aapt resource value: 0x7f020013
			public const int custom_button_camera_calibrate = 2130837523;

			// aapt resource value: 0x7f020014
			public const int custom_button_camera_calibrate_active = 2130837524;

			// aapt resource value: 0x7f020015
			public const int custom_button_camera_calibrate_default = 2130837525;

			// aapt resource value: 0x7f020016
			public const int custom_button_camera_calibrate_pressed = 2130837526;

			// aapt resource value: 0x7f020017
			public const int custom_button_camera_pressed = 2130837527;

			// aapt resource value: 0x7f020018
			public const int custom_button_camera_red = 2130837528;

			// aapt resource value: 0x7f020019
			public const int custom_button_collapse = 2130837529;

			// aapt resource value: 0x7f02001a
			public const int custom_button_collapse_pressed = 2130837530;

			// aapt resource value: 0x7f02001b
			public const int custom_button_delete = 2130837531;

			// aapt resource value: 0x7f02001c
			public const int custom_button_delete_pressed = 2130837532;

			// aapt resource value: 0x7f02001d
			public const int custom_button_down_list = 2130837533;

			// aapt resource value: 0x7f02001e
			public const int custom_button_down_list_pressed = 2130837534;

			// aapt resource value: 0x7f02001f
			public const int custom_button_edit = 2130837535;

			// aapt resource value: 0x7f020020
			public const int custom_button_edit_pressed = 2130837536;

			// aapt resource value: 0x7f020021
			public const int custom_button_expand = 2130837537;

			// aapt resource value: 0x7f020022
			public const int custom_button_expand_pressed = 2130837538;

			// aapt resource value: 0x7f020023
			public const int custom_button_format = 2130837539;

			// aapt resource value: 0x7f020024
			public const int custom_button_format_pressed = 2130837540;

			// aapt resource value: 0x7f020025
			public const int custom_button_go = 2130837541;

			// aapt resource value: 0x7f020026
			public const int custom_button_go_no_margin = 2130837542;

			// aapt resource value: 0x7f020027
			public const int custom_button_go_no_margin_green = 2130837543;

			// aapt resource value: 0x7f020028
			public const int custom_button_go_no_margin_pressed = 2130837544;

			// aapt resource value: 0x7f020029
			public const int custom_button_go_no_margin_pressed_green = 2130837545;

			// aapt resource value: 0x7f02002a
			public const int custom_button_go_no_margin_pressed_red = 2130837546;

			// aapt resource value: 0x7f02002b
			public const int custom_button_go_no_margin_red = 2130837547;

			// aapt resource value: 0x7f02002c
			public const int custom_button_go_pressed = 2130837548;

			// aapt resource value: 0x7f02002d
			public const int custom_button_input = 2130837549;

			// aapt resource value: 0x7f02002e
			public const int custom_button_input_pressed = 2130837550;

			// aapt resource value: 0x7f02002f
			public const int custom_button_left = 2130837551;

			// aapt resource value: 0x7f020030
			public const int custom_button_left_pressed = 2130837552;

			// aapt resource value: 0x7f020031
			public const int custom_button_list = 2130837553;

			// aapt resource value: 0x7f020032
			public const int custom_button_list_pressed = 2130837554;

			// aapt resource value: 0x7f020033
			public const int custom_button_map_extends = 2130837555;

			// aapt resource value: 0x7f020034
			public const int custom_button_map_extends_default = 2130837556;

			// aapt resource value: 0x7f020035
			public const int custom_button_map_extends_pressed = 2130837557;

			// aapt resource value: 0x7f020036
			public const int custom_button_map_layer = 2130837558;

			// aapt resource value: 0x7f020037
			public const int custom_button_map_layer_default = 2130837559;

			// aapt resource value: 0x7f020038
			public const int custom_button_map_layer_pressed = 2130837560;

			// aapt resource value: 0x7f020039
			public const int custom_button_map_line_center_point = 2130837561;

			// aapt resource value: 0x7f02003a
			public const int custom_button_map_line_center_point_activated = 2130837562;

			// aapt resource value: 0x7f02003b
			public const int custom_button_map_line_center_point_default = 2130837563;

			// aapt resource value: 0x7f02003c
			public const int custom_button_map_line_center_point_pressed = 2130837564;

			// aapt resource value: 0x7f02003d
			public const int custom_button_map_line_cross_point = 2130837565;

			// aapt resource value: 0x7f02003e
			public const int custom_button_map_line_cross_point_activated = 2130837566;

			// aapt resource value: 0x7f02003f
			public const int custom_button_map_line_cross_point_default = 2130837567;

			// aapt resource value: 0x7f020040
			public const int custom_button_map_line_cross_point_pressed = 2130837568;

			// aapt resource value: 0x7f020041
			public const int custom_button_map_line_end_point = 2130837569;

			// aapt resource value: 0x7f020042
			public const int custom_button_map_line_end_point_activated = 2130837570;

			// aapt resource value: 0x7f020043
			public const int custom_button_map_line_end_point_default = 2130837571;

			// aapt resource value: 0x7f020044
			public const int custom_button_map_line_end_point_pressed = 2130837572;

			// aapt resource value: 0x7f020045
			public const int custom_button_map_line_intersection_point = 2130837573;

			// aapt resource value: 0x7f020046
			public const int custom_button_map_line_intersection_point_activated = 2130837574;

			// aapt resource value: 0x7f020047
			public const int custom_button_map_line_intersection_point_default = 2130837575;

			// aapt resource value: 0x7f020048
			public const int custom_button_map_line_intersection_point_pressed = 2130837576;

			// aapt resource value: 0x7f020049
			public const int custom_button_map_line_middle_point = 2130837577;

			// aapt resource value: 0x7f02004a
			public const int custom_button_map_line_middle_point_activated = 2130837578;

			// aapt resource value: 0x7f02004b
			public const int custom_button_map_line_middle_point_default = 2130837579;

			// aapt resource value: 0x7f02004c
			public const int custom_button_map_line_middle_point_pressed = 2130837580;

			// aapt resource value: 0x7f02004d
			public const int custom_button_map_line_nearest_point = 2130837581;

			// aapt resource value: 0x7f02004e
			public const int custom_button_map_line_nearest_point_activated = 2130837582;

			// aapt resource value: 0x7f02004f
			public const int custom_button_map_line_nearest_point_default = 2130837583;

			// aapt resource value: 0x7f020050
			public const int custom_button_map_line_nearest_point_pressed = 2130837584;

			// aapt resource value: 0x7f020051
			public const int custom_button_map_line_remove_point = 2130837585;

			// aapt resource value: 0x7f020052
			public const int custom_button_map_line_remove_point_default = 2130837586;

			// aapt resource value: 0x7f020053
			public const int custom_button_map_line_remove_point_pressed = 2130837587;

			// aapt resource value: 0x7f020054
			public const int custom_button_map_location = 2130837588;

			// aapt resource value: 0x7f020055
			public const int custom_button_map_location_default = 2130837589;

			// aapt resource value: 0x7f020056
			public const int custom_button_map_location_pressed = 2130837590;

			// aapt resource value: 0x7f020057
			public const int custom_button_map_measure = 2130837591;

			// aapt resource value: 0x7f020058
			public const int custom_button_map_measure_default = 2130837592;

			// aapt resource value: 0x7f020059
			public const int custom_button_map_measure_ext = 2130837593;

			// aapt resource value: 0x7f02005a
			public const int custom_button_map_measure_pressed = 2130837594;

			// aapt resource value: 0x7f02005b
			public const int custom_button_map_measure_working = 2130837595;

			// aapt resource value: 0x7f02005c
			public const int custom_button_map_my_location = 2130837596;

			// aapt resource value: 0x7f02005d
			public const int custom_button_map_my_location_default = 2130837597;

			// aapt resource value: 0x7f02005e
			public const int custom_button_map_my_location_pressed = 2130837598;

			// aapt resource value: 0x7f02005f
			public const int custom_button_map_point = 2130837599;

			// aapt resource value: 0x7f020060
			public const int custom_button_map_point_default = 2130837600;

			// aapt resource value: 0x7f020061
			public const int custom_button_map_point_pressed = 2130837601;

			// aapt resource value: 0x7f020062
			public const int custom_button_map_select_point = 2130837602;

			// aapt resource value: 0x7f020063
			public const int custom_button_map_select_point_activated = 2130837603;

			// aapt resource value: 0x7f020064
			public const int custom_button_map_select_point_default = 2130837604;

			// aapt resource value: 0x7f020065
			public const int custom_button_map_select_point_pressed = 2130837605;

			// aapt resource value: 0x7f020066
			public const int custom_button_map_survey_config = 2130837606;

			// aapt resource value: 0x7f020067
			public const int custom_button_map_survey_config_default = 2130837607;

			// aapt resource value: 0x7f020068
			public const int custom_button_map_survey_config_pressed = 2130837608;

			// aapt resource value: 0x7f020069
			public const int custom_button_measure = 2130837609;

			// aapt resource value: 0x7f02006a
			public const int custom_button_measure_pressed = 2130837610;

			// aapt resource value: 0x7f02006b
			public const int custom_button_more_horizontal = 2130837611;

			// aapt resource value: 0x7f02006c
			public const int custom_button_more_horizontal_pressed = 2130837612;

			// aapt resource value: 0x7f02006d
			public const int custom_button_near_me = 2130837613;

			// aapt resource value: 0x7f02006e
			public const int custom_button_near_me_pressed = 2130837614;

			// aapt resource value: 0x7f02006f
			public const int custom_button_new = 2130837615;

			// aapt resource value: 0x7f020070
			public const int custom_button_new_pressed = 2130837616;

			// aapt resource value: 0x7f020071
			public const int custom_button_open = 2130837617;

			// aapt resource value: 0x7f020072
			public const int custom_button_open_pressed = 2130837618;

			// aapt resource value: 0x7f020073
			public const int custom_button_refresh = 2130837619;

			// aapt resource value: 0x7f020074
			public const int custom_button_refresh_pressed = 2130837620;

			// aapt resource value: 0x7f020075
			public const int custom_button_right = 2130837621;

			// aapt resource value: 0x7f020076
			public const int custom_button_right_pressed = 2130837622;

			// aapt resource value: 0x7f020077
			public const int custom_button_transparent = 2130837623;

			// aapt resource value: 0x7f020078
			public const int custom_button_upload = 2130837624;

			// aapt resource value: 0x7f020079
			public const int custom_button_upload_pressed = 2130837625;

			// aapt resource value: 0x7f02007a
			public const int custom_checkbox = 2130837626;

			// aapt resource value: 0x7f02007b
			public const int custom_checkbox_no_margin = 2130837627;

			// aapt resource value: 0x7f02007c
			public const int custom_content_background_25 = 2130837628;

			// aapt resource value: 0x7f02007d
			public const int custom_content_background_60 = 2130837629;

			// aapt resource value: 0x7f02007e
			public const int custom_dialog = 2130837630;

			// aapt resource value: 0x7f02007f
			public const int custom_general_item = 2130837631;

			// aapt resource value: 0x7f020080
			public const int custom_gridlayout_button = 2130837632;

			// aapt resource value: 0x7f020081
			public const int custom_gridlayout_button_border = 2130837633;

			// aapt resource value: 0x7f020082
			public const int custom_gridlayout_button_border_dash = 2130837634;

			// aapt resource value: 0x7f020083
			public const int custom_layout_item = 2130837635;

			// aapt resource value: 0x7f020084
			public const int custom_layout_item_transparent = 2130837636;

			// aapt resource value: 0x7f020085
			public const int custom_listview_item = 2130837637;

			// aapt resource value: 0x7f020086
			public const int custom_main_grid = 2130837638;

			// aapt resource value: 0x7f020087
			public const int custom_main_list = 2130837639;

			// aapt resource value: 0x7f020088
			public const int custom_map_button = 2130837640;

			// aapt resource value: 0x7f020089
			public const int custom_popup_window_item = 2130837641;

			// aapt resource value: 0x7f02008a
			public const int custom_row = 2130837642;

			// aapt resource value: 0x7f02008b
			public const int custom_row_group = 2130837643;

			// aapt resource value: 0x7f02008c
			public const int custom_slide_view_pager_title = 2130837644;

			// aapt resource value: 0x7f02008d
			public const int custom_spinner_background = 2130837645;

			// aapt resource value: 0x7f02008e
			public const int custom_spinner_background_pressed = 2130837646;

			// aapt resource value: 0x7f02008f
			public const int custom_text_field_background = 2130837647;

			// aapt resource value: 0x7f020090
			public const int custom_text_field_background_nothing = 2130837648;

			// aapt resource value: 0x7f020091
			public const int custom_text_field_background_pressed = 2130837649;

			// aapt resource value: 0x7f020092
			public const int custom_toggle = 2130837650;

			// aapt resource value: 0x7f020093
			public const int custom_toggle_button = 2130837651;

			// aapt resource value: 0x7f020094
			public const int custom_view_pager_detail = 2130837652;

			// aapt resource value: 0x7f0201b5
			public const int db_upload = 2130837941;

			// aapt resource value: 0x7f0201b6
			public const int editbox_background_normal = 2130837942;

			// aapt resource value: 0x7f0201b7
			public const int file_ico = 2130837943;

			// aapt resource value: 0x7f020095
			public const int ic_action_about = 2130837653;

			// aapt resource value: 0x7f020096
			public const int ic_action_accept = 2130837654;

			// aapt resource value: 0x7f020097
			public const int ic_action_atom = 2130837655;

			// aapt resource value: 0x7f020098
			public const int ic_action_back = 2130837656;

			// aapt resource value: 0x7f020099
			public const int ic_action_classify = 2130837657;

			// aapt resource value: 0x7f02009a
			public const int ic_action_cross_section_survey = 2130837658;

			// aapt resource value: 0x7f02009b
			public const int ic_action_cross_section_survey_optical = 2130837659;

			// aapt resource value: 0x7f02009c
			public const int ic_action_delete = 2130837660;

			// aapt resource value: 0x7f0201b8
			public const int ic_action_detail = 2130837944;

			// aapt resource value: 0x7f02009d
			public const int ic_action_edit = 2130837661;

			// aapt resource value: 0x7f02009e
			public const int ic_action_export = 2130837662;

			// aapt resource value: 0x7f02009f
			public const int ic_action_file = 2130837663;

			// aapt resource value: 0x7f0200a0
			public const int ic_action_filte = 2130837664;

			// aapt resource value: 0x7f0200a1
			public const int ic_action_filter = 2130837665;

			// aapt resource value: 0x7f0200a2
			public const int ic_action_folder = 2130837666;

			// aapt resource value: 0x7f0200a3
			public const int ic_action_forward = 2130837667;

			// aapt resource value: 0x7f0200a4
			public const int ic_action_import = 2130837668;

			// aapt resource value: 0x7f0200a5
			public const int ic_action_map = 2130837669;

			// aapt resource value: 0x7f0201b9
			public const int ic_action_measure_off = 2130837945;

			// aapt resource value: 0x7f0200a6
			public const int ic_action_new = 2130837670;

			// aapt resource value: 0x7f0200a7
			public const int ic_action_overflow = 2130837671;

			// aapt resource value: 0x7f0200a8
			public const int ic_action_power = 2130837672;

			// aapt resource value: 0x7f0200a9
			public const int ic_action_preview = 2130837673;

			// aapt resource value: 0x7f0200aa
			public const int ic_action_search = 2130837674;

			// aapt resource value: 0x7f0200ab
			public const int ic_action_setting = 2130837675;

			// aapt resource value: 0x7f0201ba
			public const int ic_action_settings = 2130837946;

			// aapt resource value: 0x7f0200ac
			public const int ic_action_status_antenna = 2130837676;

			// aapt resource value: 0x7f0200ad
			public const int ic_action_status_battery_0 = 2130837677;

			// aapt resource value: 0x7f0200ae
			public const int ic_action_status_battery_100 = 2130837678;

			// aapt resource value: 0x7f0200af
			public const int ic_action_status_battery_25 = 2130837679;

			// aapt resource value: 0x7f0200b0
			public const int ic_action_status_battery_50 = 2130837680;

			// aapt resource value: 0x7f0200b1
			public const int ic_action_status_battery_75 = 2130837681;

			// aapt resource value: 0x7f0200b2
			public const int ic_action_status_battery_unknown = 2130837682;

			// aapt resource value: 0x7f0200b3
			public const int ic_action_status_divider = 2130837683;

			// aapt resource value: 0x7f0200b4
			public const int ic_action_status_handheld_connected = 2130837684;

			// aapt resource value: 0x7f0200b5
			public const int ic_action_status_handheld_disconnected = 2130837685;

			// aapt resource value: 0x7f0200b6
			public const int ic_action_status_laser_off = 2130837686;

			// aapt resource value: 0x7f0200b7
			public const int ic_action_status_laser_on = 2130837687;

			// aapt resource value: 0x7f0200b8
			public const int ic_action_status_receiver_connected = 2130837688;

			// aapt resource value: 0x7f0200b9
			public const int ic_action_status_receiver_disconnected = 2130837689;

			// aapt resource value: 0x7f0200ba
			public const int ic_action_status_satellite = 2130837690;

			// aapt resource value: 0x7f0200bb
			public const int ic_action_status_target = 2130837691;

			// aapt resource value: 0x7f0200bc
			public const int ic_action_status_total_station_connected = 2130837692;

			// aapt resource value: 0x7f0200bd
			public const int ic_action_status_total_station_disconnected = 2130837693;

			// aapt resource value: 0x7f0200be
			public const int ic_action_switch_handheld = 2130837694;

			// aapt resource value: 0x7f0200bf
			public const int ic_action_switch_receiver = 2130837695;

			// aapt resource value: 0x7f0200c0
			public const int ic_action_switch_total_station = 2130837696;

			// aapt resource value: 0x7f0200c1
			public const int ic_action_take_photo = 2130837697;

			// aapt resource value: 0x7f0201bb
			public const int ic_actionbar_edit = 2130837947;

			// aapt resource value: 0x7f0200c2
			public const int ic_application = 2130837698;

			// aapt resource value: 0x7f0200c3
			public const int ic_background_map = 2130837699;

			// aapt resource value: 0x7f0201bc
			public const int ic_cloud_circle = 2130837948;

			// aapt resource value: 0x7f0200c4
			public const int ic_cogo = 2130837700;

			// aapt resource value: 0x7f0200c5
			public const int ic_corporation_logo = 2130837701;

			// aapt resource value: 0x7f0201bd
			public const int ic_ctrlpt = 2130837949;

			// aapt resource value: 0x7f0200c6
			public const int ic_define = 2130837702;

			// aapt resource value: 0x7f0200c7
			public const int ic_export = 2130837703;

			// aapt resource value: 0x7f0200c8
			public const int ic_export_coordinate_system = 2130837704;

			// aapt resource value: 0x7f0200c9
			public const int ic_export_point = 2130837705;

			// aapt resource value: 0x7f0200ca
			public const int ic_export_static_report = 2130837706;

			// aapt resource value: 0x7f0200cb
			public const int ic_flash = 2130837707;

			// aapt resource value: 0x7f0201be
			public const int ic_folder = 2130837950;

			// aapt resource value: 0x7f0200cc
			public const int ic_gnss_stakeout_alignment = 2130837708;

			// aapt resource value: 0x7f0200cd
			public const int ic_gnss_stakeout_line = 2130837709;

			// aapt resource value: 0x7f0200ce
			public const int ic_gnss_stakeout_point = 2130837710;

			// aapt resource value: 0x7f0200cf
			public const int ic_gnss_survey_continuous = 2130837711;

			// aapt resource value: 0x7f0200d0
			public const int ic_gnss_survey_control_point = 2130837712;

			// aapt resource value: 0x7f0200d1
			public const int ic_gnss_survey_offset = 2130837713;

			// aapt resource value: 0x7f0200d2
			public const int ic_gnss_survey_point = 2130837714;

			// aapt resource value: 0x7f0200d3
			public const int ic_gnss_survey_static = 2130837715;

			// aapt resource value: 0x7f0200d4
			public const int ic_gnss_survey_stop_and_go = 2130837716;

			// aapt resource value: 0x7f0201bf
			public const int ic_imageview_device_gnss_bluetooth = 2130837951;

			// aapt resource value: 0x7f0200d5
			public const int ic_import = 2130837717;

			// aapt resource value: 0x7f0200d6
			public const int ic_import_coordinate_system = 2130837718;

			// aapt resource value: 0x7f0200d7
			public const int ic_import_point = 2130837719;

			// aapt resource value: 0x7f0200d8
			public const int ic_launcher = 2130837720;

			// aapt resource value: 0x7f0201c0
			public const int ic_list_item_device_bluetooth = 2130837952;

			// aapt resource value: 0x7f0201c1
			public const int ic_list_item_device_bluetooth2 = 2130837953;

			// aapt resource value: 0x7f0200d9
			public const int ic_main_about = 2130837721;

			// aapt resource value: 0x7f0200da
			public const int ic_main_add = 2130837722;

			// aapt resource value: 0x7f0200db
			public const int ic_main_base = 2130837723;

			// aapt resource value: 0x7f0200dc
			public const int ic_main_calculation = 2130837724;

			// aapt resource value: 0x7f0200dd
			public const int ic_main_cogo = 2130837725;

			// aapt resource value: 0x7f0200de
			public const int ic_main_define = 2130837726;

			// aapt resource value: 0x7f0200df
			public const int ic_main_export = 2130837727;

			// aapt resource value: 0x7f0200e0
			public const int ic_main_import = 2130837728;

			// aapt resource value: 0x7f0200e1
			public const int ic_main_job = 2130837729;

			// aapt resource value: 0x7f0200e2
			public const int ic_main_management = 2130837730;

			// aapt resource value: 0x7f0200e3
			public const int ic_main_road_define = 2130837731;

			// aapt resource value: 0x7f0200e4
			public const int ic_main_road_stakeout = 2130837732;

			// aapt resource value: 0x7f0200e5
			public const int ic_main_setting = 2130837733;

			// aapt resource value: 0x7f0200e6
			public const int ic_main_stakeout = 2130837734;

			// aapt resource value: 0x7f0200e7
			public const int ic_main_survey = 2130837735;

			// aapt resource value: 0x7f0200e8
			public const int ic_main_survey_optical = 2130837736;

			// aapt resource value: 0x7f0200e9
			public const int ic_main_tools = 2130837737;

			// aapt resource value: 0x7f0200ea
			public const int ic_manage_coordinate_system = 2130837738;

			// aapt resource value: 0x7f0200eb
			public const int ic_manage_data = 2130837739;

			// aapt resource value: 0x7f0200ec
			public const int ic_manage_device = 2130837740;

			// aapt resource value: 0x7f0200ed
			public const int ic_manage_job = 2130837741;

			// aapt resource value: 0x7f0200ee
			public const int ic_manage_rover_config = 2130837742;

			// aapt resource value: 0x7f0201c2
			public const int ic_map = 2130837954;

			// aapt resource value: 0x7f0201c3
			public const int ic_menu_preview = 2130837955;

			// aapt resource value: 0x7f0200ef
			public const int ic_optical_measure_rounds = 2130837743;

			// aapt resource value: 0x7f0200f0
			public const int ic_optical_offset_survey = 2130837744;

			// aapt resource value: 0x7f0200f1
			public const int ic_optical_stakeout_alignment = 2130837745;

			// aapt resource value: 0x7f0200f2
			public const int ic_optical_stakeout_line = 2130837746;

			// aapt resource value: 0x7f0200f3
			public const int ic_optical_stakeout_point = 2130837747;

			// aapt resource value: 0x7f0200f4
			public const int ic_optical_station_setup = 2130837748;

			// aapt resource value: 0x7f0200f5
			public const int ic_optical_station_setupc = 2130837749;

			// aapt resource value: 0x7f0200f6
			public const int ic_optical_topo_point_survey = 2130837750;

			// aapt resource value: 0x7f0200f7
			public const int ic_optical_traverse_survey = 2130837751;

			// aapt resource value: 0x7f0200f8
			public const int ic_road = 2130837752;

			// aapt resource value: 0x7f0200f9
			public const int ic_road_cross_section_manage = 2130837753;

			// aapt resource value: 0x7f0200fa
			public const int ic_road_cross_section_survey = 2130837754;

			// aapt resource value: 0x7f0200fb
			public const int ic_road_cross_section_survey_optical = 2130837755;

			// aapt resource value: 0x7f0200fc
			public const int ic_road_define = 2130837756;

			// aapt resource value: 0x7f0200fd
			public const int ic_road_stakeout = 2130837757;

			// aapt resource value: 0x7f0200fe
			public const int ic_setting = 2130837758;

			// aapt resource value: 0x7f0200ff
			public const int ic_site_calibration = 2130837759;

			// aapt resource value: 0x7f020100
			public const int ic_view_back_no_margin_default = 2130837760;

			// aapt resource value: 0x7f020101
			public const int ic_view_back_no_margin_disabled = 2130837761;

			// aapt resource value: 0x7f020102
			public const int ic_view_back_no_margin_green = 2130837762;

			// aapt resource value: 0x7f020103
			public const int ic_view_back_no_margin_red = 2130837763;

			// aapt resource value: 0x7f020104
			public const int ic_view_bluetooth_connected = 2130837764;

			// aapt resource value: 0x7f020105
			public const int ic_view_bluetooth_disconnected = 2130837765;

			// aapt resource value: 0x7f020106
			public const int ic_view_bluetooth_unknown = 2130837766;

			// aapt resource value: 0x7f020107
			public const int ic_view_camera_calibrate_active = 2130837767;

			// aapt resource value: 0x7f020108
			public const int ic_view_camera_calibrate_default = 2130837768;

			// aapt resource value: 0x7f020109
			public const int ic_view_camera_calibrate_disabled = 2130837769;

			// aapt resource value: 0x7f02010a
			public const int ic_view_camera_default = 2130837770;

			// aapt resource value: 0x7f02010b
			public const int ic_view_camera_disabled = 2130837771;

			// aapt resource value: 0x7f02010c
			public const int ic_view_camera_red = 2130837772;

			// aapt resource value: 0x7f02010d
			public const int ic_view_check_default = 2130837773;

			// aapt resource value: 0x7f02010e
			public const int ic_view_check_no_margin_default = 2130837774;

			// aapt resource value: 0x7f02010f
			public const int ic_view_collapse_default = 2130837775;

			// aapt resource value: 0x7f020110
			public const int ic_view_collapse_disabled = 2130837776;

			// aapt resource value: 0x7f020111
			public const int ic_view_cursor = 2130837777;

			// aapt resource value: 0x7f020112
			public const int ic_view_delete_default = 2130837778;

			// aapt resource value: 0x7f020113
			public const int ic_view_delete_disabled = 2130837779;

			// aapt resource value: 0x7f020114
			public const int ic_view_down_list_default = 2130837780;

			// aapt resource value: 0x7f020115
			public const int ic_view_down_list_disabled = 2130837781;

			// aapt resource value: 0x7f020116
			public const int ic_view_dummy = 2130837782;

			// aapt resource value: 0x7f020117
			public const int ic_view_dxf = 2130837783;

			// aapt resource value: 0x7f020118
			public const int ic_view_edit_default = 2130837784;

			// aapt resource value: 0x7f020119
			public const int ic_view_edit_disabled = 2130837785;

			// aapt resource value: 0x7f02011a
			public const int ic_view_expand_default = 2130837786;

			// aapt resource value: 0x7f02011b
			public const int ic_view_expand_disabled = 2130837787;

			// aapt resource value: 0x7f02011c
			public const int ic_view_file_default = 2130837788;

			// aapt resource value: 0x7f02011d
			public const int ic_view_file_disabled = 2130837789;

			// aapt resource value: 0x7f02011e
			public const int ic_view_folder_default = 2130837790;

			// aapt resource value: 0x7f02011f
			public const int ic_view_folder_disabled = 2130837791;

			// aapt resource value: 0x7f020120
			public const int ic_view_format_default = 2130837792;

			// aapt resource value: 0x7f020121
			public const int ic_view_format_disabled = 2130837793;

			// aapt resource value: 0x7f020122
			public const int ic_view_go_default = 2130837794;

			// aapt resource value: 0x7f020123
			public const int ic_view_go_disabled = 2130837795;

			// aapt resource value: 0x7f020124
			public const int ic_view_go_no_margin_default = 2130837796;

			// aapt resource value: 0x7f020125
			public const int ic_view_go_no_margin_disabled = 2130837797;

			// aapt resource value: 0x7f020126
			public const int ic_view_go_no_margin_green = 2130837798;

			// aapt resource value: 0x7f020127
			public const int ic_view_go_no_margin_red = 2130837799;

			// aapt resource value: 0x7f020128
			public const int ic_view_here_default = 2130837800;

			// aapt resource value: 0x7f020129
			public const int ic_view_here_disabled = 2130837801;

			// aapt resource value: 0x7f02012a
			public const int ic_view_input_default = 2130837802;

			// aapt resource value: 0x7f02012b
			public const int ic_view_input_disabled = 2130837803;

			// aapt resource value: 0x7f02012c
			public const int ic_view_jxl = 2130837804;

			// aapt resource value: 0x7f02012d
			public const int ic_view_left_default = 2130837805;

			// aapt resource value: 0x7f02012e
			public const int ic_view_left_disabled = 2130837806;

			// aapt resource value: 0x7f02012f
			public const int ic_view_line_center_point_default = 2130837807;

			// aapt resource value: 0x7f020130
			public const int ic_view_line_center_point_disabled = 2130837808;

			// aapt resource value: 0x7f020131
			public const int ic_view_line_cross_point_default = 2130837809;

			// aapt resource value: 0x7f020132
			public const int ic_view_line_cross_point_disabled = 2130837810;

			// aapt resource value: 0x7f020133
			public const int ic_view_line_end_point_default = 2130837811;

			// aapt resource value: 0x7f020134
			public const int ic_view_line_end_point_disabled = 2130837812;

			// aapt resource value: 0x7f020135
			public const int ic_view_line_intersection_point_default = 2130837813;

			// aapt resource value: 0x7f020136
			public const int ic_view_line_intersection_point_disabled = 2130837814;

			// aapt resource value: 0x7f020137
			public const int ic_view_line_middle_point_default = 2130837815;

			// aapt resource value: 0x7f020138
			public const int ic_view_line_middle_point_disabled = 2130837816;

			// aapt resource value: 0x7f020139
			public const int ic_view_line_nearest_point_default = 2130837817;

			// aapt resource value: 0x7f02013a
			public const int ic_view_line_nearest_point_disabled = 2130837818;

			// aapt resource value: 0x7f02013b
			public const int ic_view_line_remove_point_default = 2130837819;

			// aapt resource value: 0x7f02013c
			public const int ic_view_line_remove_point_disabled = 2130837820;

			// aapt resource value: 0x7f02013d
			public const int ic_view_map_extends_default = 2130837821;

			// aapt resource value: 0x7f02013e
			public const int ic_view_map_extends_disabled = 2130837822;

			// aapt resource value: 0x7f02013f
			public const int ic_view_map_layer_default = 2130837823;

			// aapt resource value: 0x7f020140
			public const int ic_view_map_layer_disabled = 2130837824;

			// aapt resource value: 0x7f020141
			public const int ic_view_map_location_default = 2130837825;

			// aapt resource value: 0x7f020142
			public const int ic_view_map_location_disabled = 2130837826;

			// aapt resource value: 0x7f020143
			public const int ic_view_map_measure_default = 2130837827;

			// aapt resource value: 0x7f020144
			public const int ic_view_map_measure_disabled = 2130837828;

			// aapt resource value: 0x7f020145
			public const int ic_view_map_measure_working = 2130837829;

			// aapt resource value: 0x7f020146
			public const int ic_view_map_my_location_default = 2130837830;

			// aapt resource value: 0x7f020147
			public const int ic_view_map_my_location_disabled = 2130837831;

			// aapt resource value: 0x7f020148
			public const int ic_view_map_point_default = 2130837832;

			// aapt resource value: 0x7f020149
			public const int ic_view_map_point_disabled = 2130837833;

			// aapt resource value: 0x7f02014a
			public const int ic_view_map_survey_config_default = 2130837834;

			// aapt resource value: 0x7f02014b
			public const int ic_view_map_survey_config_disabled = 2130837835;

			// aapt resource value: 0x7f02014c
			public const int ic_view_more_horizontal_default = 2130837836;

			// aapt resource value: 0x7f02014d
			public const int ic_view_more_horizontal_disabled = 2130837837;

			// aapt resource value: 0x7f02014e
			public const int ic_view_near_me_default = 2130837838;

			// aapt resource value: 0x7f02014f
			public const int ic_view_near_me_disabled = 2130837839;

			// aapt resource value: 0x7f020150
			public const int ic_view_new_default = 2130837840;

			// aapt resource value: 0x7f020151
			public const int ic_view_new_disabled = 2130837841;

			// aapt resource value: 0x7f020152
			public const int ic_view_open_default = 2130837842;

			// aapt resource value: 0x7f020153
			public const int ic_view_open_disabled = 2130837843;

			// aapt resource value: 0x7f020154
			public const int ic_view_phone_active = 2130837844;

			// aapt resource value: 0x7f020155
			public const int ic_view_points = 2130837845;

			// aapt resource value: 0x7f020156
			public const int ic_view_receiver = 2130837846;

			// aapt resource value: 0x7f020157
			public const int ic_view_refresh_default = 2130837847;

			// aapt resource value: 0x7f020158
			public const int ic_view_refresh_disabled = 2130837848;

			// aapt resource value: 0x7f020159
			public const int ic_view_report = 2130837849;

			// aapt resource value: 0x7f02015a
			public const int ic_view_right_default = 2130837850;

			// aapt resource value: 0x7f02015b
			public const int ic_view_right_disabled = 2130837851;

			// aapt resource value: 0x7f02015c
			public const int ic_view_rxl = 2130837852;

			// aapt resource value: 0x7f02015d
			public const int ic_view_select_point_default = 2130837853;

			// aapt resource value: 0x7f02015e
			public const int ic_view_select_point_disabled = 2130837854;

			// aapt resource value: 0x7f02015f
			public const int ic_view_spinner_default = 2130837855;

			// aapt resource value: 0x7f020160
			public const int ic_view_spinner_disabled = 2130837856;

			// aapt resource value: 0x7f020161
			public const int ic_view_textfield_default = 2130837857;

			// aapt resource value: 0x7f020162
			public const int ic_view_textfield_disabled = 2130837858;

			// aapt resource value: 0x7f020163
			public const int ic_view_total_station = 2130837859;

			// aapt resource value: 0x7f020164
			public const int ic_view_uncheck_default = 2130837860;

			// aapt resource value: 0x7f020165
			public const int ic_view_uncheck_no_margin_default = 2130837861;

			// aapt resource value: 0x7f020166
			public const int ic_view_upload_default = 2130837862;

			// aapt resource value: 0x7f020167
			public const int ic_view_upload_disabled = 2130837863;

			// aapt resource value: 0x7f020168
			public const int ic_view_wifi_connected = 2130837864;

			// aapt resource value: 0x7f020169
			public const int ic_view_wifi_disconnected = 2130837865;

			// aapt resource value: 0x7f02016a
			public const int ic_view_wifi_unknown = 2130837866;

			// aapt resource value: 0x7f0201c4
			public const int icon_file = 2130837956;

			// aapt resource value: 0x7f0201c5
			public const int icon_folder = 2130837957;

			// aapt resource value: 0x7f02016b
			public const int main_background = 2130837867;

			// aapt resource value: 0x7f0201c6
			public const int map = 2130837958;

			// aapt resource value: 0x7f0201c7
			public const int map_ico = 2130837959;

			// aapt resource value: 0x7f0201c8
			public const int mapsnaptoDisNor = 2130837960;

			// aapt resource value: 0x7f0201c9
			public const int mapsnaptoPre = 2130837961;

			// aapt resource value: 0x7f02016c
			public const int notification_action_background = 2130837868;

			// aapt resource value: 0x7f02016d
			public const int notification_bg = 2130837869;

			// aapt resource value: 0x7f02016e
			public const int notification_bg_low = 2130837870;

			// aapt resource value: 0x7f02016f
			public const int notification_bg_low_normal = 2130837871;

			// aapt resource value: 0x7f020170
			public const int notification_bg_low_pressed = 2130837872;

			// aapt resource value: 0x7f020171
			public const int notification_bg_normal = 2130837873;

			// aapt resource value: 0x7f020172
			public const int notification_bg_normal_pressed = 2130837874;

			// aapt resource value: 0x7f020173
			public const int notification_icon_background = 2130837875;

			// aapt resource value: 0x7f020182
			public const int notification_template_icon_bg = 2130837890;

			// aapt resource value: 0x7f020183
			public const int notification_template_icon_low_bg = 2130837891;

			// aapt resource value: 0x7f020174
			public const int notification_tile_bg = 2130837876;

			// aapt resource value: 0x7f020175
			public const int notify_panel_notification_icon_bg = 2130837877;

			// aapt resource value: 0x7f0201ca
			public const int rectangleRed = 2130837962;

			// aapt resource value: 0x7f0201cb
			public const int rectangleWihit = 2130837963;

			// aapt resource value: 0x7f0201cc
			public const int row_selected_row_bg_odd = 2130837964;

			// aapt resource value: 0x7f0201cd
			public const int row_unselected_row_bg_even = 2130837965;

			// aapt resource value: 0x7f0201ce
			public const int seismic = 2130837966;

			// aapt resource value: 0x7f0201cf
			public const int setting = 2130837967;

			// aapt resource value: 0x7f0201d0
			public const int setting_ico = 2130837968;

			// aapt resource value: 0x7f0201d1
			public const int shadow_selection = 2130837969;

			// aapt resource value: 0x7f0201d2
			public const int simpleedit_bg_disable = 2130837970;

			// aapt resource value: 0x7f020176
			public const int splash_screen = 2130837878;

			// aapt resource value: 0x7f020177
			public const int splash_screen_layer_list = 2130837879;

			// aapt resource value: 0x7f020178
			public const int status_button_black = 2130837880;

			// aapt resource value: 0x7f020179
			public const int status_button_blue = 2130837881;

			// aapt resource value: 0x7f02017a
			public const int status_button_brown = 2130837882;

			// aapt resource value: 0x7f02017b
			public const int status_button_dark_green = 2130837883;

			// aapt resource value: 0x7f02017c
			public const int status_button_dxf = 2130837884;

			// aapt resource value: 0x7f02017d
			public const int status_button_purple = 2130837885;

			// aapt resource value: 0x7f02017e
			public const int status_button_red = 2130837886;

			// aapt resource value: 0x7f0201d3
			public const int table_border_body_0 = 2130837971;

			// aapt resource value: 0x7f0201d4
			public const int table_border_body_1 = 2130837972;

			// aapt resource value: 0x7f0201d5
			public const int table_border_body_2 = 2130837973;

			// aapt resource value: 0x7f0201d6
			public const int textbox_2 = 2130837974;

			// aapt resource value: 0x7f02017f
			public const int transparent_actionbar_background = 2130837887;

			// aapt resource value: 0x7f020180
			public const int view_button_toggle_left = 2130837888;

			// aapt resource value: 0x7f020181
			public const int view_button_toggle_right = 2130837889;

			// aapt resource value: 0x7f0201d7
			public const int white_button = 2130837975;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
