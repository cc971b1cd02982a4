#pragma warning disable 1591

// The library resource class of this assembly. Only the members that the app's designer
// (002_AppDroid/src/Resource.Designer.cs) sets from its own ids; the app assigns every value.

namespace Brimeto.Ssi.Components.Controller.Android {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			public static int alpha;
			
			public static int font;
			
			public static int fontProviderAuthority;
			
			public static int fontProviderCerts;
			
			public static int fontProviderFetchStrategy;
			
			public static int fontProviderFetchTimeout;
			
			public static int fontProviderPackage;
			
			public static int fontProviderQuery;
			
			public static int fontStyle;
			
			public static int fontWeight;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			public static int notification_action_color_filter;
			
			public static int notification_icon_bg_color;
			
			public static int notification_material_background_media_default_color;
			
			public static int primary_text_default_material_dark;
			
			public static int ripple_material_light;
			
			public static int secondary_text_default_material_dark;
			
			public static int secondary_text_default_material_light;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public static int compat_button_inset_horizontal_material;
			
			public static int compat_button_inset_vertical_material;
			
			public static int compat_button_padding_horizontal_material;
			
			public static int compat_button_padding_vertical_material;
			
			public static int compat_control_corner_material;
			
			public static int notification_action_icon_size;
			
			public static int notification_action_text_size;
			
			public static int notification_big_circle_margin;
			
			public static int notification_content_margin_start;
			
			public static int notification_large_icon_height;
			
			public static int notification_large_icon_width;
			
			public static int notification_main_column_padding_top;
			
			public static int notification_media_narrow_margin;
			
			public static int notification_right_icon_size;
			
			public static int notification_right_side_padding_top;
			
			public static int notification_small_icon_background_padding;
			
			public static int notification_small_icon_size_as_large;
			
			public static int notification_subtext_size;
			
			public static int notification_top_pad;
			
			public static int notification_top_pad_large_text;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public static int notification_action_background;
			
			public static int notification_bg;
			
			public static int notification_bg_low;
			
			public static int notification_bg_low_normal;
			
			public static int notification_bg_low_pressed;
			
			public static int notification_bg_normal;
			
			public static int notification_bg_normal_pressed;
			
			public static int notification_icon_background;
			
			public static int notification_template_icon_bg;
			
			public static int notification_template_icon_low_bg;
			
			public static int notification_tile_bg;
			
			public static int notify_panel_notification_icon_bg;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public static int action0;
			
			public static int action_container;
			
			public static int action_divider;
			
			public static int action_image;
			
			public static int action_text;
			
			public static int actions;
			
			public static int add;
			
			public static int async;
			
			public static int blocking;
			
			public static int bottom;
			
			public static int cancel_action;
			
			public static int chronometer;
			
			public static int end;
			
			public static int end_padder;
			
			public static int forever;
			
			public static int icon;
			
			public static int icon_group;
			
			public static int info;
			
			public static int italic;
			
			public static int line1;
			
			public static int line3;
			
			public static int media_actions;
			
			public static int none;
			
			public static int normal;
			
			public static int notification_background;
			
			public static int notification_main_column;
			
			public static int notification_main_column_container;
			
			public static int right_icon;
			
			public static int right_side;
			
			public static int status_bar_latest_event_content;
			
			public static int tag_transition_group;
			
			public static int text;
			
			public static int text2;
			
			public static int time;
			
			public static int title;
			
			public static int top;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public static int cancel_button_image_alpha;
			
			public static int status_bar_notification_info_maxnum;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			public static int notification_action;
			
			public static int notification_action_tombstone;
			
			public static int notification_media_action;
			
			public static int notification_media_cancel_action;
			
			public static int notification_template_big_media;
			
			public static int notification_template_big_media_custom;
			
			public static int notification_template_big_media_narrow;
			
			public static int notification_template_big_media_narrow_custom;
			
			public static int notification_template_custom_big;
			
			public static int notification_template_icon_group;
			
			public static int notification_template_lines_media;
			
			public static int notification_template_media;
			
			public static int notification_template_media_custom;
			
			public static int notification_template_part_chronometer;
			
			public static int notification_template_part_time;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public static int app_name;
			
			public static int hello;
			
			public static int status_bar_notification_info_overflow;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public static int TextAppearance_Compat_Notification;
			
			public static int TextAppearance_Compat_Notification_Info;
			
			public static int TextAppearance_Compat_Notification_Info_Media;
			
			public static int TextAppearance_Compat_Notification_Line2;
			
			public static int TextAppearance_Compat_Notification_Line2_Media;
			
			public static int TextAppearance_Compat_Notification_Media;
			
			public static int TextAppearance_Compat_Notification_Time;
			
			public static int TextAppearance_Compat_Notification_Time_Media;
			
			public static int TextAppearance_Compat_Notification_Title;
			
			public static int TextAppearance_Compat_Notification_Title_Media;
			
			public static int Widget_Compat_NotificationActionContainer;
			
			public static int Widget_Compat_NotificationActionText;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] ColorStateListItem;
			
			public static int ColorStateListItem_alpha;
			
			public static int ColorStateListItem_android_alpha;
			
			public static int ColorStateListItem_android_color;
			
			public static int[] FontFamily;
			
			public static int[] FontFamilyFont;
			
			public static int FontFamilyFont_android_font;
			
			public static int FontFamilyFont_android_fontStyle;
			
			public static int FontFamilyFont_android_fontWeight;
			
			public static int FontFamilyFont_font;
			
			public static int FontFamilyFont_fontStyle;
			
			public static int FontFamilyFont_fontWeight;
			
			public static int FontFamily_fontProviderAuthority;
			
			public static int FontFamily_fontProviderCerts;
			
			public static int FontFamily_fontProviderFetchStrategy;
			
			public static int FontFamily_fontProviderFetchTimeout;
			
			public static int FontFamily_fontProviderPackage;
			
			public static int FontFamily_fontProviderQuery;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
