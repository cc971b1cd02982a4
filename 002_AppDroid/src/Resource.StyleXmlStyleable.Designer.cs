#pragma warning disable 1591

namespace App.Droid
{
	public partial class Resource
	{
		
		public partial class String
		{
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f08003e
			public const int ActionBarDivider = 2131230782;
			
			// aapt resource value: 0x7f080046
			public const int Animations_FromBottomLeft_ToTopRight = 2131230790;
			
			// aapt resource value: 0x7f080048
			public const int Animations_FromBottomRight_ToTopLeft = 2131230792;
			
			// aapt resource value: 0x7f080049
			public const int Animations_FromTopLeft_ToBottomRight = 2131230793;
			
			// aapt resource value: 0x7f080047
			public const int Animations_FromTopRight_ToBottomLeft = 2131230791;
			
			// aapt resource value: 0x7f08004d
			public const int AtomActionBar = 2131230797;
			
			// aapt resource value: 0x7f08004c
			public const int AtomActionBarTheme = 2131230796;
			
			// aapt resource value: 0x7f08004e
			public const int AtomActionBarTitleText = 2131230798;
			
			// aapt resource value: 0x7f080030
			public const int AutoCompleteTextView = 2131230768;
			
			// aapt resource value: 0x7f080013
			public const int Button = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int ButtonDialog = 2131230740;
			
			// aapt resource value: 0x7f080017
			public const int ButtonInTable = 2131230743;
			
			// aapt resource value: 0x7f080015
			public const int ButtonMargin = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int ButtonMarginLeft = 2131230742;
			
			// aapt resource value: 0x7f080038
			public const int CheckBox = 2131230776;
			
			// aapt resource value: 0x7f08004f
			public const int CommonText = 2131230799;
			
			// aapt resource value: 0x7f080041
			public const int DividerHorizontal = 2131230785;
			
			// aapt resource value: 0x7f080042
			public const int DividerVertical = 2131230786;
			
			// aapt resource value: 0x7f080027
			public const int EditText = 2131230759;
			
			// aapt resource value: 0x7f08002d
			public const int EditTextDecimal = 2131230765;
			
			// aapt resource value: 0x7f080028
			public const int EditTextLicense = 2131230760;
			
			// aapt resource value: 0x7f08002b
			public const int EditTextNoHint = 2131230763;
			
			// aapt resource value: 0x7f08002c
			public const int EditTextNum = 2131230764;
			
			// aapt resource value: 0x7f08002a
			public const int EditTextProjection = 2131230762;
			
			// aapt resource value: 0x7f08002e
			public const int EditTextSignedDecimal = 2131230766;
			
			// aapt resource value: 0x7f080029
			public const int EditTextUID = 2131230761;
			
			// aapt resource value: 0x7f080044
			public const int GridLayoutBorder = 2131230788;
			
			// aapt resource value: 0x7f080043
			public const int GridLayoutButton = 2131230787;
			
			// aapt resource value: 0x7f080039
			public const int ImageView = 2131230777;
			
			// aapt resource value: 0x7f080010
			public const int LayoutHorizontalFill = 2131230736;
			
			// aapt resource value: 0x7f08004b
			public const int LayoutMainHorizontalBackground = 2131230795;
			
			// aapt resource value: 0x7f08004a
			public const int LayoutMainVerticalBackground = 2131230794;
			
			// aapt resource value: 0x7f08000f
			public const int LayoutVerticalFill = 2131230735;
			
			// aapt resource value: 0x7f080012
			public const int LayoutWhiteHorizontalBackground = 2131230738;
			
			// aapt resource value: 0x7f080011
			public const int LayoutWhiteVerticalBackground = 2131230737;
			
			// aapt resource value: 0x7f08003a
			public const int ListViewItem = 2131230778;
			
			// aapt resource value: 0x7f08003b
			public const int ListViewTable = 2131230779;
			
			// aapt resource value: 0x7f08003c
			public const int ListViewTableColumnDivider = 2131230780;
			
			// aapt resource value: 0x7f08003d
			public const int ListViewTableRowDivider = 2131230781;
			
			// aapt resource value: 0x7f080050
			public const int LoadingDialog = 2131230800;
			
			// aapt resource value: 0x7f080051
			public const int PopupWindowAnimation = 2131230801;
			
			// aapt resource value: 0x7f080032
			public const int Row = 2131230770;
			
			// aapt resource value: 0x7f080034
			public const int RowGroup = 2131230772;
			
			// aapt resource value: 0x7f080033
			public const int RowGroupNoMargin = 2131230771;
			
			// aapt resource value: 0x7f080035
			public const int RowMarginTopBottom = 2131230773;
			
			// aapt resource value: 0x7f080031
			public const int RowNoMargin = 2131230769;
			
			// aapt resource value: 0x7f080036
			public const int RowPressed = 2131230774;
			
			// aapt resource value: 0x7f08002f
			public const int Spinner = 2131230767;
			
			// aapt resource value: 0x7f080052
			public const int StandardEditText = 2131230802;
			
			// aapt resource value: 0x7f080053
			public const int StandardTextView = 2131230803;
			
			// aapt resource value: 0x7f080045
			public const int Status = 2131230789;
			
			// aapt resource value: 0x7f08003f
			public const int Table = 2131230783;
			
			// aapt resource value: 0x7f080006
			public const int TextAppearance_Compat_Notification = 2131230726;
			
			// aapt resource value: 0x7f080007
			public const int TextAppearance_Compat_Notification_Info = 2131230727;
			
			// aapt resource value: 0x7f080000
			public const int TextAppearance_Compat_Notification_Info_Media = 2131230720;
			
			// aapt resource value: 0x7f08000c
			public const int TextAppearance_Compat_Notification_Line2 = 2131230732;
			
			// aapt resource value: 0x7f080004
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131230724;
			
			// aapt resource value: 0x7f080001
			public const int TextAppearance_Compat_Notification_Media = 2131230721;
			
			// aapt resource value: 0x7f080008
			public const int TextAppearance_Compat_Notification_Time = 2131230728;
			
			// aapt resource value: 0x7f080002
			public const int TextAppearance_Compat_Notification_Time_Media = 2131230722;
			
			// aapt resource value: 0x7f080009
			public const int TextAppearance_Compat_Notification_Title = 2131230729;
			
			// aapt resource value: 0x7f080003
			public const int TextAppearance_Compat_Notification_Title_Media = 2131230723;
			
			// aapt resource value: 0x7f080018
			public const int TextView = 2131230744;
			
			// aapt resource value: 0x7f080023
			public const int TextViewActionBar = 2131230755;
			
			// aapt resource value: 0x7f08001b
			public const int TextViewActionStatus = 2131230747;
			
			// aapt resource value: 0x7f080022
			public const int TextViewGravityRight = 2131230754;
			
			// aapt resource value: 0x7f08001c
			public const int TextViewGrid = 2131230748;
			
			// aapt resource value: 0x7f080024
			public const int TextViewGroup = 2131230756;
			
			// aapt resource value: 0x7f08001a
			public const int TextViewInAnotherView = 2131230746;
			
			// aapt resource value: 0x7f08001e
			public const int TextViewMarginLeft = 2131230750;
			
			// aapt resource value: 0x7f08001f
			public const int TextViewMarginLeftSmallTextSize = 2131230751;
			
			// aapt resource value: 0x7f080020
			public const int TextViewMarginRight = 2131230752;
			
			// aapt resource value: 0x7f08001d
			public const int TextViewPaddingTopBottom = 2131230749;
			
			// aapt resource value: 0x7f080019
			public const int TextViewProjection = 2131230745;
			
			// aapt resource value: 0x7f080025
			public const int TextViewRowGroup = 2131230757;
			
			// aapt resource value: 0x7f080026
			public const int TextViewSlideViewPager = 2131230758;
			
			// aapt resource value: 0x7f080021
			public const int TextViewTable = 2131230753;
			
			// aapt resource value: 0x7f08000d
			public const int Theme_Splash = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int ThemeTransparent = 2131230734;
			
			// aapt resource value: 0x7f080040
			public const int ToggleButton = 2131230784;
			
			// aapt resource value: 0x7f080037
			public const int ViewPager = 2131230775;
			
			// aapt resource value: 0x7f08000a
			public const int Widget_Compat_NotificationActionContainer = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int Widget_Compat_NotificationActionText = 2131230731;
			
			// aapt resource value: 0x7f080005
			public const int Widget_Support_CoordinatorLayout = 2131230725;
			
			// aapt resource value: 0x7f080054
			public const int pop_anim_style = 2131230804;
			
			// aapt resource value: 0x7f080055
			public const int popupAnimation = 2131230805;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Xml
		{
			
			// aapt resource value: 0x7f050000
			public const int provider_paths = 2131034112;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
		
		public partial class Styleable
		{
			
			// aapt resource value: { 0x010101a5,0x0101031f,0x7f010017 }
			public static int[] ColorStateListItem = new int[] {
				16843173,
				16843551,
				2130771991};
			
			// aapt resource value: 2
			public const int ColorStateListItem_alpha = 2;
			
			// aapt resource value: 1
			public const int ColorStateListItem_android_alpha = 1;
			
			// aapt resource value: 0
			public const int ColorStateListItem_android_color = 0;
			
			// aapt resource value: { 0x7f01000f,0x7f010010 }
			public static int[] CoordinatorLayout = new int[] {
				2130771983,
				2130771984};
			
			// aapt resource value: 0
			public const int CoordinatorLayout_keylines = 0;
			
			// aapt resource value: 1
			public const int CoordinatorLayout_statusBarBackground = 1;
			
			// aapt resource value: { 0x010100b3,0x7f010011,0x7f010012,0x7f010013,0x7f010014,0x7f010015,0x7f010016 }
			public static int[] CoordinatorLayout_Layout = new int[] {
				16842931,
				2130771985,
				2130771986,
				2130771987,
				2130771988,
				2130771989,
				2130771990};
			
			// aapt resource value: 0
			public const int CoordinatorLayout_Layout_android_layout_gravity = 0;
			
			// aapt resource value: 2
			public const int CoordinatorLayout_Layout_layout_anchor = 2;
			
			// aapt resource value: 4
			public const int CoordinatorLayout_Layout_layout_anchorGravity = 4;
			
			// aapt resource value: 1
			public const int CoordinatorLayout_Layout_layout_behavior = 1;
			
			// aapt resource value: 6
			public const int CoordinatorLayout_Layout_layout_dodgeInsetEdges = 6;
			
			// aapt resource value: 5
			public const int CoordinatorLayout_Layout_layout_insetEdge = 5;
			
			// aapt resource value: 3
			public const int CoordinatorLayout_Layout_layout_keyline = 3;
			
			// aapt resource value: { 0x7f010018,0x7f010019,0x7f01001a,0x7f01001b,0x7f01001c,0x7f01001d }
			public static int[] FontFamily = new int[] {
				2130771992,
				2130771993,
				2130771994,
				2130771995,
				2130771996,
				2130771997};
			
			// aapt resource value: 0
			public const int FontFamily_fontProviderAuthority = 0;
			
			// aapt resource value: 3
			public const int FontFamily_fontProviderCerts = 3;
			
			// aapt resource value: 4
			public const int FontFamily_fontProviderFetchStrategy = 4;
			
			// aapt resource value: 5
			public const int FontFamily_fontProviderFetchTimeout = 5;
			
			// aapt resource value: 1
			public const int FontFamily_fontProviderPackage = 1;
			
			// aapt resource value: 2
			public const int FontFamily_fontProviderQuery = 2;
			
			// aapt resource value: { 0x01010532,0x01010533,0x0101053f,0x0101056f,0x01010570,0x7f01001e,0x7f01001f,0x7f010020,0x7f010021,0x7f010022 }
			public static int[] FontFamilyFont = new int[] {
				16844082,
				16844083,
				16844095,
				16844143,
				16844144,
				2130771998,
				2130771999,
				2130772000,
				2130772001,
				2130772002};
			
			// aapt resource value: 0
			public const int FontFamilyFont_android_font = 0;
			
			// aapt resource value: 2
			public const int FontFamilyFont_android_fontStyle = 2;
			
			// aapt resource value: 4
			public const int FontFamilyFont_android_fontVariationSettings = 4;
			
			// aapt resource value: 1
			public const int FontFamilyFont_android_fontWeight = 1;
			
			// aapt resource value: 3
			public const int FontFamilyFont_android_ttcIndex = 3;
			
			// aapt resource value: 6
			public const int FontFamilyFont_font = 6;
			
			// aapt resource value: 5
			public const int FontFamilyFont_fontStyle = 5;
			
			// aapt resource value: 8
			public const int FontFamilyFont_fontVariationSettings = 8;
			
			// aapt resource value: 7
			public const int FontFamilyFont_fontWeight = 7;
			
			// aapt resource value: 9
			public const int FontFamilyFont_ttcIndex = 9;
			
			// aapt resource value: { 0x0101019d,0x0101019e,0x010101a1,0x010101a2,0x010101a3,0x010101a4,0x01010201,0x0101020b,0x01010510,0x01010511,0x01010512,0x01010513 }
			public static int[] GradientColor = new int[] {
				16843165,
				16843166,
				16843169,
				16843170,
				16843171,
				16843172,
				16843265,
				16843275,
				16844048,
				16844049,
				16844050,
				16844051};
			
			// aapt resource value: 7
			public const int GradientColor_android_centerColor = 7;
			
			// aapt resource value: 3
			public const int GradientColor_android_centerX = 3;
			
			// aapt resource value: 4
			public const int GradientColor_android_centerY = 4;
			
			// aapt resource value: 1
			public const int GradientColor_android_endColor = 1;
			
			// aapt resource value: 10
			public const int GradientColor_android_endX = 10;
			
			// aapt resource value: 11
			public const int GradientColor_android_endY = 11;
			
			// aapt resource value: 5
			public const int GradientColor_android_gradientRadius = 5;
			
			// aapt resource value: 0
			public const int GradientColor_android_startColor = 0;
			
			// aapt resource value: 8
			public const int GradientColor_android_startX = 8;
			
			// aapt resource value: 9
			public const int GradientColor_android_startY = 9;
			
			// aapt resource value: 6
			public const int GradientColor_android_tileMode = 6;
			
			// aapt resource value: 2
			public const int GradientColor_android_type = 2;
			
			// aapt resource value: { 0x010101a5,0x01010514 }
			public static int[] GradientColorItem = new int[] {
				16843173,
				16844052};
			
			// aapt resource value: 0
			public const int GradientColorItem_android_color = 0;
			
			// aapt resource value: 1
			public const int GradientColorItem_android_offset = 1;
			
			// aapt resource value: { 0x7f010000,0x7f010001,0x7f010002,0x7f010003,0x7f010004,0x7f010005,0x7f010006 }
			public static int[] GridLayout = new int[] {
				2130771968,
				2130771969,
				2130771970,
				2130771971,
				2130771972,
				2130771973,
				2130771974};
			
			// aapt resource value: 4
			public const int GridLayout_alignmentMode = 4;
			
			// aapt resource value: 2
			public const int GridLayout_columnCount = 2;
			
			// aapt resource value: 6
			public const int GridLayout_columnOrderPreserved = 6;
			
			// aapt resource value: 0
			public const int GridLayout_orientation = 0;
			
			// aapt resource value: 1
			public const int GridLayout_rowCount = 1;
			
			// aapt resource value: 5
			public const int GridLayout_rowOrderPreserved = 5;
			
			// aapt resource value: 3
			public const int GridLayout_useDefaultMargins = 3;
			
			// aapt resource value: { 0x010100f4,0x010100f5,0x010100f6,0x010100f7,0x010100f8,0x010100f9,0x010100fa,0x7f010007,0x7f010008,0x7f010009,0x7f01000a,0x7f01000b,0x7f01000c,0x7f01000d }
			public static int[] GridLayout_Layout = new int[] {
				16842996,
				16842997,
				16842998,
				16842999,
				16843000,
				16843001,
				16843002,
				2130771975,
				2130771976,
				2130771977,
				2130771978,
				2130771979,
				2130771980,
				2130771981};
			
			// aapt resource value: 1
			public const int GridLayout_Layout_android_layout_height = 1;
			
			// aapt resource value: 2
			public const int GridLayout_Layout_android_layout_margin = 2;
			
			// aapt resource value: 6
			public const int GridLayout_Layout_android_layout_marginBottom = 6;
			
			// aapt resource value: 3
			public const int GridLayout_Layout_android_layout_marginLeft = 3;
			
			// aapt resource value: 5
			public const int GridLayout_Layout_android_layout_marginRight = 5;
			
			// aapt resource value: 4
			public const int GridLayout_Layout_android_layout_marginTop = 4;
			
			// aapt resource value: 0
			public const int GridLayout_Layout_android_layout_width = 0;
			
			// aapt resource value: 10
			public const int GridLayout_Layout_layout_column = 10;
			
			// aapt resource value: 11
			public const int GridLayout_Layout_layout_columnSpan = 11;
			
			// aapt resource value: 12
			public const int GridLayout_Layout_layout_columnWeight = 12;
			
			// aapt resource value: 13
			public const int GridLayout_Layout_layout_gravity = 13;
			
			// aapt resource value: 7
			public const int GridLayout_Layout_layout_row = 7;
			
			// aapt resource value: 8
			public const int GridLayout_Layout_layout_rowSpan = 8;
			
			// aapt resource value: 9
			public const int GridLayout_Layout_layout_rowWeight = 9;
			
			// aapt resource value: { 0x7f010023,0x7f010024 }
			public static int[] Range = new int[] {
				2130772003,
				2130772004};
			
			// aapt resource value: 1
			public const int Range_max = 1;
			
			// aapt resource value: 0
			public const int Range_min = 0;
			
			// aapt resource value: { 0x7f010025,0x7f010026,0x7f010027,0x7f010028,0x7f010029,0x7f01002a,0x7f01002b,0x7f01002c,0x7f01002d,0x7f01002e }
			public static int[] Unit = new int[] {
				2130772005,
				2130772006,
				2130772007,
				2130772008,
				2130772009,
				2130772010,
				2130772011,
				2130772012,
				2130772013,
				2130772014};
			
			// aapt resource value: 2
			public const int Unit_angle = 2;
			
			// aapt resource value: 1
			public const int Unit_area = 1;
			
			// aapt resource value: 0
			public const int Unit_length = 0;
			
			// aapt resource value: 4
			public const int Unit_pressure = 4;
			
			// aapt resource value: 5
			public const int Unit_tempUnit = 5;
			
			// aapt resource value: 3
			public const int Unit_temperature = 3;
			
			// aapt resource value: 6
			public const int Unit_unit = 6;
			
			// aapt resource value: 7
			public const int Unit_unit_pressure = 7;
			
			// aapt resource value: 8
			public const int Unit_unit_type = 8;
			
			// aapt resource value: 9
			public const int Unit_utype = 9;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
