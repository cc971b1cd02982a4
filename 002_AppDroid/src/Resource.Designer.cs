#pragma warning disable 1591

namespace App.Droid {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        static Resource() {
            Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public static void UpdateIdValues() {
            global::SQLite.Net.Platform.XamarinAndroid.Resource.String.ApplicationName = global::App.Droid.Resource.String.ApplicationName;
            global::SQLite.Net.Platform.XamarinAndroid.Resource.String.Hello = global::App.Droid.Resource.String.Hello;
            global::SQLite.Net.Platform.XamarinAndroidN.Resource.String.ApplicationName = global::App.Droid.Resource.String.ApplicationName;
            global::SQLite.Net.Platform.XamarinAndroidN.Resource.String.Hello = global::App.Droid.Resource.String.Hello;
            global::Brimeto.Ems.Resource.Id.Log = global::App.Droid.Resource.Id.Log;
            global::Brimeto.Ems.Resource.Id.Scroll = global::App.Droid.Resource.Id.Scroll;
            global::Brimeto.Ems.Resource.Id.Tests = global::App.Droid.Resource.Id.Tests;
            global::Brimeto.Ems.Resource.Id.Title = global::App.Droid.Resource.Id.Title;
            global::Brimeto.Ems.Resource.Layout.Test = global::App.Droid.Resource.Layout.Test;
            global::Brimeto.Ems.Resource.Layout.TestMain = global::App.Droid.Resource.Layout.TestMain;
            global::Brimeto.Ems.Resource.String.ApplicationName = global::App.Droid.Resource.String.ApplicationName;
            global::Brimeto.Ems.Resource.String.Hello = global::App.Droid.Resource.String.Hello;
            global::Brimeto.Ems.Resource.String.app_name = global::App.Droid.Resource.String.app_name;
            global::Brimeto.Ems.Resource.String.com_brimeto_empower_modulemanager_app_name = global::App.Droid.Resource.String.com_brimeto_empower_modulemanager_app_name;
            global::Brimeto.Ems.Resource.String.hello = global::App.Droid.Resource.String.hello;
            global::Brimeto.ITRF.Android.Resource.String.ApplicationName = global::App.Droid.Resource.String.ApplicationName;
            global::Brimeto.ITRF.Android.Resource.String.Hello = global::App.Droid.Resource.String.Hello;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.alpha = global::App.Droid.Resource.Attribute.alpha;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.font = global::App.Droid.Resource.Attribute.font;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderAuthority = global::App.Droid.Resource.Attribute.fontProviderAuthority;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderCerts = global::App.Droid.Resource.Attribute.fontProviderCerts;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderFetchStrategy = global::App.Droid.Resource.Attribute.fontProviderFetchStrategy;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderFetchTimeout = global::App.Droid.Resource.Attribute.fontProviderFetchTimeout;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderPackage = global::App.Droid.Resource.Attribute.fontProviderPackage;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontProviderQuery = global::App.Droid.Resource.Attribute.fontProviderQuery;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontStyle = global::App.Droid.Resource.Attribute.fontStyle;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Attribute.fontWeight = global::App.Droid.Resource.Attribute.fontWeight;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.notification_action_color_filter = global::App.Droid.Resource.Color.notification_action_color_filter;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.notification_icon_bg_color = global::App.Droid.Resource.Color.notification_icon_bg_color;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.notification_material_background_media_default_color = global::App.Droid.Resource.Color.notification_material_background_media_default_color;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.primary_text_default_material_dark = global::App.Droid.Resource.Color.primary_text_default_material_dark;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.ripple_material_light = global::App.Droid.Resource.Color.ripple_material_light;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.secondary_text_default_material_dark = global::App.Droid.Resource.Color.secondary_text_default_material_dark;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Color.secondary_text_default_material_light = global::App.Droid.Resource.Color.secondary_text_default_material_light;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.compat_button_inset_horizontal_material = global::App.Droid.Resource.Dimension.compat_button_inset_horizontal_material;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.compat_button_inset_vertical_material = global::App.Droid.Resource.Dimension.compat_button_inset_vertical_material;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.compat_button_padding_horizontal_material = global::App.Droid.Resource.Dimension.compat_button_padding_horizontal_material;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.compat_button_padding_vertical_material = global::App.Droid.Resource.Dimension.compat_button_padding_vertical_material;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.compat_control_corner_material = global::App.Droid.Resource.Dimension.compat_control_corner_material;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_action_icon_size = global::App.Droid.Resource.Dimension.notification_action_icon_size;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_action_text_size = global::App.Droid.Resource.Dimension.notification_action_text_size;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_big_circle_margin = global::App.Droid.Resource.Dimension.notification_big_circle_margin;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_content_margin_start = global::App.Droid.Resource.Dimension.notification_content_margin_start;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_large_icon_height = global::App.Droid.Resource.Dimension.notification_large_icon_height;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_large_icon_width = global::App.Droid.Resource.Dimension.notification_large_icon_width;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_main_column_padding_top = global::App.Droid.Resource.Dimension.notification_main_column_padding_top;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_media_narrow_margin = global::App.Droid.Resource.Dimension.notification_media_narrow_margin;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_right_icon_size = global::App.Droid.Resource.Dimension.notification_right_icon_size;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_right_side_padding_top = global::App.Droid.Resource.Dimension.notification_right_side_padding_top;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_small_icon_background_padding = global::App.Droid.Resource.Dimension.notification_small_icon_background_padding;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_small_icon_size_as_large = global::App.Droid.Resource.Dimension.notification_small_icon_size_as_large;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_subtext_size = global::App.Droid.Resource.Dimension.notification_subtext_size;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_top_pad = global::App.Droid.Resource.Dimension.notification_top_pad;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Dimension.notification_top_pad_large_text = global::App.Droid.Resource.Dimension.notification_top_pad_large_text;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_action_background = global::App.Droid.Resource.Drawable.notification_action_background;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg = global::App.Droid.Resource.Drawable.notification_bg;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg_low = global::App.Droid.Resource.Drawable.notification_bg_low;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg_low_normal = global::App.Droid.Resource.Drawable.notification_bg_low_normal;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg_low_pressed = global::App.Droid.Resource.Drawable.notification_bg_low_pressed;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg_normal = global::App.Droid.Resource.Drawable.notification_bg_normal;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_bg_normal_pressed = global::App.Droid.Resource.Drawable.notification_bg_normal_pressed;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_icon_background = global::App.Droid.Resource.Drawable.notification_icon_background;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_template_icon_bg = global::App.Droid.Resource.Drawable.notification_template_icon_bg;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_template_icon_low_bg = global::App.Droid.Resource.Drawable.notification_template_icon_low_bg;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notification_tile_bg = global::App.Droid.Resource.Drawable.notification_tile_bg;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Drawable.notify_panel_notification_icon_bg = global::App.Droid.Resource.Drawable.notify_panel_notification_icon_bg;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.action0 = global::App.Droid.Resource.Id.action0;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.action_container = global::App.Droid.Resource.Id.action_container;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.action_divider = global::App.Droid.Resource.Id.action_divider;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.action_image = global::App.Droid.Resource.Id.action_image;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.action_text = global::App.Droid.Resource.Id.action_text;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.actions = global::App.Droid.Resource.Id.actions;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.add = global::App.Droid.Resource.Id.add;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.async = global::App.Droid.Resource.Id.async;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.blocking = global::App.Droid.Resource.Id.blocking;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.bottom = global::App.Droid.Resource.Id.bottom;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.cancel_action = global::App.Droid.Resource.Id.cancel_action;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.chronometer = global::App.Droid.Resource.Id.chronometer;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.end = global::App.Droid.Resource.Id.end;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.end_padder = global::App.Droid.Resource.Id.end_padder;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.forever = global::App.Droid.Resource.Id.forever;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.icon = global::App.Droid.Resource.Id.icon;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.icon_group = global::App.Droid.Resource.Id.icon_group;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.info = global::App.Droid.Resource.Id.info;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.italic = global::App.Droid.Resource.Id.italic;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.line1 = global::App.Droid.Resource.Id.line1;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.line3 = global::App.Droid.Resource.Id.line3;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.media_actions = global::App.Droid.Resource.Id.media_actions;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.none = global::App.Droid.Resource.Id.none;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.normal = global::App.Droid.Resource.Id.normal;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.notification_background = global::App.Droid.Resource.Id.notification_background;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.notification_main_column = global::App.Droid.Resource.Id.notification_main_column;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.notification_main_column_container = global::App.Droid.Resource.Id.notification_main_column_container;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.right_icon = global::App.Droid.Resource.Id.right_icon;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.right_side = global::App.Droid.Resource.Id.right_side;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.status_bar_latest_event_content = global::App.Droid.Resource.Id.status_bar_latest_event_content;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.tag_transition_group = global::App.Droid.Resource.Id.tag_transition_group;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.text = global::App.Droid.Resource.Id.text;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.text2 = global::App.Droid.Resource.Id.text2;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.time = global::App.Droid.Resource.Id.time;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.title = global::App.Droid.Resource.Id.title;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Id.top = global::App.Droid.Resource.Id.top;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Integer.cancel_button_image_alpha = global::App.Droid.Resource.Integer.cancel_button_image_alpha;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Integer.status_bar_notification_info_maxnum = global::App.Droid.Resource.Integer.status_bar_notification_info_maxnum;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_action = global::App.Droid.Resource.Layout.notification_action;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_action_tombstone = global::App.Droid.Resource.Layout.notification_action_tombstone;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_media_action = global::App.Droid.Resource.Layout.notification_media_action;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_media_cancel_action = global::App.Droid.Resource.Layout.notification_media_cancel_action;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_big_media = global::App.Droid.Resource.Layout.notification_template_big_media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_big_media_custom = global::App.Droid.Resource.Layout.notification_template_big_media_custom;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_big_media_narrow = global::App.Droid.Resource.Layout.notification_template_big_media_narrow;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_big_media_narrow_custom = global::App.Droid.Resource.Layout.notification_template_big_media_narrow_custom;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_custom_big = global::App.Droid.Resource.Layout.notification_template_custom_big;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_icon_group = global::App.Droid.Resource.Layout.notification_template_icon_group;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_lines_media = global::App.Droid.Resource.Layout.notification_template_lines_media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_media = global::App.Droid.Resource.Layout.notification_template_media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_media_custom = global::App.Droid.Resource.Layout.notification_template_media_custom;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_part_chronometer = global::App.Droid.Resource.Layout.notification_template_part_chronometer;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Layout.notification_template_part_time = global::App.Droid.Resource.Layout.notification_template_part_time;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.String.app_name = global::App.Droid.Resource.String.app_name;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.String.hello = global::App.Droid.Resource.String.hello;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.String.status_bar_notification_info_overflow = global::App.Droid.Resource.String.status_bar_notification_info_overflow;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Info = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Info;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Info_Media = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Info_Media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Line2 = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Line2;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Line2_Media = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Line2_Media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Media = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Time = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Time;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Time_Media = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Time_Media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Title = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Title;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.TextAppearance_Compat_Notification_Title_Media = global::App.Droid.Resource.Style.TextAppearance_Compat_Notification_Title_Media;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.Widget_Compat_NotificationActionContainer = global::App.Droid.Resource.Style.Widget_Compat_NotificationActionContainer;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Style.Widget_Compat_NotificationActionText = global::App.Droid.Resource.Style.Widget_Compat_NotificationActionText;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.ColorStateListItem = global::App.Droid.Resource.Styleable.ColorStateListItem;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.ColorStateListItem_alpha = global::App.Droid.Resource.Styleable.ColorStateListItem_alpha;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.ColorStateListItem_android_alpha = global::App.Droid.Resource.Styleable.ColorStateListItem_android_alpha;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.ColorStateListItem_android_color = global::App.Droid.Resource.Styleable.ColorStateListItem_android_color;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily = global::App.Droid.Resource.Styleable.FontFamily;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderAuthority = global::App.Droid.Resource.Styleable.FontFamily_fontProviderAuthority;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderCerts = global::App.Droid.Resource.Styleable.FontFamily_fontProviderCerts;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderFetchStrategy = global::App.Droid.Resource.Styleable.FontFamily_fontProviderFetchStrategy;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderFetchTimeout = global::App.Droid.Resource.Styleable.FontFamily_fontProviderFetchTimeout;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderPackage = global::App.Droid.Resource.Styleable.FontFamily_fontProviderPackage;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamily_fontProviderQuery = global::App.Droid.Resource.Styleable.FontFamily_fontProviderQuery;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont = global::App.Droid.Resource.Styleable.FontFamilyFont;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_android_font = global::App.Droid.Resource.Styleable.FontFamilyFont_android_font;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_android_fontStyle = global::App.Droid.Resource.Styleable.FontFamilyFont_android_fontStyle;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_android_fontWeight = global::App.Droid.Resource.Styleable.FontFamilyFont_android_fontWeight;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_font = global::App.Droid.Resource.Styleable.FontFamilyFont_font;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_fontStyle = global::App.Droid.Resource.Styleable.FontFamilyFont_fontStyle;
            global::Brimeto.Ssi.Components.Controller.Android.Resource.Styleable.FontFamilyFont_fontWeight = global::App.Droid.Resource.Styleable.FontFamilyFont_fontWeight;
            global::Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android.Resource.String.ApplicationName = global::App.Droid.Resource.String.ApplicationName;
            global::Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android.Resource.String.Hello = global::App.Droid.Resource.String.Hello;
            global::Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android.Resource.String.app_name = global::App.Droid.Resource.String.app_name;
            global::Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Android.Resource.String.hello = global::App.Droid.Resource.String.hello;
        }
        
        public Resource() {
        }
        
        public class Animation {
            
            // aapt resource value: 0x7f040000
            public const int activity_slide_in_from_bottom = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int activity_slide_in_from_left = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int activity_slide_in_from_right = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int activity_slide_in_from_top = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int activity_slide_out_to_bottom = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int activity_slide_out_to_left = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int activity_slide_out_to_right = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int activity_slide_out_to_top = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int disappear = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int fragment_slide_in_from_bottom = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int fragment_slide_in_from_left = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int fragment_slide_in_from_right = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int fragment_slide_in_from_top = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int fragment_slide_out_to_bottom = 2130968589;
            
            // aapt resource value: 0x7f04000e
            public const int fragment_slide_out_to_left = 2130968590;
            
            // aapt resource value: 0x7f04000f
            public const int fragment_slide_out_to_right = 2130968591;
            
            // aapt resource value: 0x7f040010
            public const int fragment_slide_out_to_top = 2130968592;
            
            // aapt resource value: 0x7f040011
            public const int grow_from_bottom = 2130968593;
            
            // aapt resource value: 0x7f040012
            public const int grow_from_bottomleft_to_topright = 2130968594;
            
            // aapt resource value: 0x7f040013
            public const int grow_from_bottomright_to_topleft = 2130968595;
            
            // aapt resource value: 0x7f040014
            public const int grow_from_top = 2130968596;
            
            // aapt resource value: 0x7f040015
            public const int grow_from_topleft_to_bottomright = 2130968597;
            
            // aapt resource value: 0x7f040016
            public const int grow_from_topright_to_bottomleft = 2130968598;
            
            // aapt resource value: 0x7f040017
            public const int pump_bottom = 2130968599;
            
            // aapt resource value: 0x7f040018
            public const int pump_top = 2130968600;
            
            // aapt resource value: 0x7f040019
            public const int rail = 2130968601;
            
            // aapt resource value: 0x7f04001a
            public const int shrink_from_bottom = 2130968602;
            
            // aapt resource value: 0x7f04001b
            public const int shrink_from_bottomleft_to_topright = 2130968603;
            
            // aapt resource value: 0x7f04001c
            public const int shrink_from_bottomright_to_topleft = 2130968604;
            
            // aapt resource value: 0x7f04001d
            public const int shrink_from_top = 2130968605;
            
            // aapt resource value: 0x7f04001e
            public const int shrink_from_topleft_to_bottomright = 2130968606;
            
            // aapt resource value: 0x7f04001f
            public const int shrink_from_topright_to_bottomleft = 2130968607;
            
            static Animation() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Animation() {
            }
        }
        
        public class Array {
            
            // aapt resource value: 0x7f0d0000
            public const int province_item = 2131558400;
            
            static Array() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Array() {
            }
        }
        
        public class Attribute {
            
            // aapt resource value: 0x7f010004
            public const int alignmentMode = 2130771972;
            
            // aapt resource value: 0x7f010017
            public const int alpha = 2130771991;
            
            // aapt resource value: 0x7f010027
            public const int angle = 2130772007;
            
            // aapt resource value: 0x7f010026
            public const int area = 2130772006;
            
            // aapt resource value: 0x7f010002
            public const int columnCount = 2130771970;
            
            // aapt resource value: 0x7f010006
            public const int columnOrderPreserved = 2130771974;
            
            // aapt resource value: 0x7f01000e
            public const int coordinatorLayoutStyle = 2130771982;
            
            // aapt resource value: 0x7f01001f
            public const int font = 2130771999;
            
            // aapt resource value: 0x7f010018
            public const int fontProviderAuthority = 2130771992;
            
            // aapt resource value: 0x7f01001b
            public const int fontProviderCerts = 2130771995;
            
            // aapt resource value: 0x7f01001c
            public const int fontProviderFetchStrategy = 2130771996;
            
            // aapt resource value: 0x7f01001d
            public const int fontProviderFetchTimeout = 2130771997;
            
            // aapt resource value: 0x7f010019
            public const int fontProviderPackage = 2130771993;
            
            // aapt resource value: 0x7f01001a
            public const int fontProviderQuery = 2130771994;
            
            // aapt resource value: 0x7f01001e
            public const int fontStyle = 2130771998;
            
            // aapt resource value: 0x7f010021
            public const int fontVariationSettings = 2130772001;
            
            // aapt resource value: 0x7f010020
            public const int fontWeight = 2130772000;
            
            // aapt resource value: 0x7f01000f
            public const int keylines = 2130771983;
            
            // aapt resource value: 0x7f010012
            public const int layout_anchor = 2130771986;
            
            // aapt resource value: 0x7f010014
            public const int layout_anchorGravity = 2130771988;
            
            // aapt resource value: 0x7f010011
            public const int layout_behavior = 2130771985;
            
            // aapt resource value: 0x7f01000a
            public const int layout_column = 2130771978;
            
            // aapt resource value: 0x7f01000b
            public const int layout_columnSpan = 2130771979;
            
            // aapt resource value: 0x7f01000c
            public const int layout_columnWeight = 2130771980;
            
            // aapt resource value: 0x7f010016
            public const int layout_dodgeInsetEdges = 2130771990;
            
            // aapt resource value: 0x7f01000d
            public const int layout_gravity = 2130771981;
            
            // aapt resource value: 0x7f010015
            public const int layout_insetEdge = 2130771989;
            
            // aapt resource value: 0x7f010013
            public const int layout_keyline = 2130771987;
            
            // aapt resource value: 0x7f010007
            public const int layout_row = 2130771975;
            
            // aapt resource value: 0x7f010008
            public const int layout_rowSpan = 2130771976;
            
            // aapt resource value: 0x7f010009
            public const int layout_rowWeight = 2130771977;
            
            // aapt resource value: 0x7f010025
            public const int length = 2130772005;
            
            // aapt resource value: 0x7f010024
            public const int max = 2130772004;
            
            // aapt resource value: 0x7f010023
            public const int min = 2130772003;
            
            // aapt resource value: 0x7f010000
            public const int orientation = 2130771968;
            
            // aapt resource value: 0x7f010029
            public const int pressure = 2130772009;
            
            // aapt resource value: 0x7f010001
            public const int rowCount = 2130771969;
            
            // aapt resource value: 0x7f010005
            public const int rowOrderPreserved = 2130771973;
            
            // aapt resource value: 0x7f010010
            public const int statusBarBackground = 2130771984;
            
            // aapt resource value: 0x7f01002a
            public const int tempUnit = 2130772010;
            
            // aapt resource value: 0x7f010028
            public const int temperature = 2130772008;
            
            // aapt resource value: 0x7f010022
            public const int ttcIndex = 2130772002;
            
            // aapt resource value: 0x7f01002b
            public const int unit = 2130772011;
            
            // aapt resource value: 0x7f01002c
            public const int unit_pressure = 2130772012;
            
            // aapt resource value: 0x7f01002d
            public const int unit_type = 2130772013;
            
            // aapt resource value: 0x7f010003
            public const int useDefaultMargins = 2130771971;
            
            // aapt resource value: 0x7f01002e
            public const int utype = 2130772014;
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public class Color {
            
            // aapt resource value: 0x7f0900d4
            public const int Black = 2131296468;
            
            // aapt resource value: 0x7f0900d5
            public const int Brown = 2131296469;
            
            // aapt resource value: 0x7f0900d6
            public const int DarkOrange = 2131296470;
            
            // aapt resource value: 0x7f0900d7
            public const int DarkRed = 2131296471;
            
            // aapt resource value: 0x7f0900d8
            public const int DeepPink = 2131296472;
            
            // aapt resource value: 0x7f0900d9
            public const int DimGray = 2131296473;
            
            // aapt resource value: 0x7f0900da
            public const int Indigo = 2131296474;
            
            // aapt resource value: 0x7f0900db
            public const int Red = 2131296475;
            
            // aapt resource value: 0x7f0900dc
            public const int YellowGreen = 2131296476;
            
            // aapt resource value: 0x7f090099
            public const int actionbar_background = 2131296409;
            
            // aapt resource value: 0x7f09009a
            public const int actionbar_text = 2131296410;
            
            // aapt resource value: 0x7f09009b
            public const int actionbar_view = 2131296411;
            
            // aapt resource value: 0x7f090033
            public const int aliceblue = 2131296307;
            
            // aapt resource value: 0x7f090029
            public const int antiquewhite = 2131296297;
            
            // aapt resource value: 0x7f090089
            public const int aqua = 2131296393;
            
            // aapt resource value: 0x7f09006a
            public const int aquamarine = 2131296362;
            
            // aapt resource value: 0x7f090031
            public const int azure = 2131296305;
            
            // aapt resource value: 0x7f0900dd
            public const int background_item_job = 2131296477;
            
            // aapt resource value: 0x7f0900de
            public const int background_item_job1 = 2131296478;
            
            // aapt resource value: 0x7f0900ca
            public const int base_color = 2131296458;
            
            // aapt resource value: 0x7f0900cb
            public const int base_color_light = 2131296459;
            
            // aapt resource value: 0x7f0900cc
            public const int base_color_translucent = 2131296460;
            
            // aapt resource value: 0x7f0900be
            public const int beidou = 2131296446;
            
            // aapt resource value: 0x7f0900bf
            public const int beidou_light = 2131296447;
            
            // aapt resource value: 0x7f09002e
            public const int beige = 2131296302;
            
            // aapt resource value: 0x7f090014
            public const int bisque = 2131296276;
            
            // aapt resource value: 0x7f090098
            public const int black = 2131296408;
            
            // aapt resource value: 0x7f090012
            public const int blanchedalmond = 2131296274;
            
            // aapt resource value: 0x7f090094
            public const int blue = 2131296404;
            
            // aapt resource value: 0x7f090062
            public const int blueviolet = 2131296354;
            
            // aapt resource value: 0x7f090057
            public const int brown = 2131296343;
            
            // aapt resource value: 0x7f09003b
            public const int burlywood = 2131296315;
            
            // aapt resource value: 0x7f0900d2
            public const int button_text = 2131296466;
            
            // aapt resource value: 0x7f090078
            public const int cadetblue = 2131296376;
            
            // aapt resource value: 0x7f09006b
            public const int chartreuse = 2131296363;
            
            // aapt resource value: 0x7f090046
            public const int chocolate = 2131296326;
            
            // aapt resource value: 0x7f09001e
            public const int coral = 2131296286;
            
            // aapt resource value: 0x7f090077
            public const int cornflowerblue = 2131296375;
            
            // aapt resource value: 0x7f09000e
            public const int cornsilk = 2131296270;
            
            // aapt resource value: 0x7f09003e
            public const int crimson = 2131296318;
            
            // aapt resource value: 0x7f0900df
            public const int customTextColor = 2131296479;
            
            // aapt resource value: 0x7f09008a
            public const int cyan = 2131296394;
            
            // aapt resource value: 0x7f090096
            public const int darkblue = 2131296406;
            
            // aapt resource value: 0x7f090090
            public const int darkcyan = 2131296400;
            
            // aapt resource value: 0x7f09004e
            public const int darkgoldenrod = 2131296334;
            
            // aapt resource value: 0x7f090055
            public const int darkgray = 2131296341;
            
            // aapt resource value: 0x7f090093
            public const int darkgreen = 2131296403;
            
            // aapt resource value: 0x7f090056
            public const int darkgrey = 2131296342;
            
            // aapt resource value: 0x7f09004b
            public const int darkkhaki = 2131296331;
            
            // aapt resource value: 0x7f090060
            public const int darkmagenta = 2131296352;
            
            // aapt resource value: 0x7f090079
            public const int darkolivegreen = 2131296377;
            
            // aapt resource value: 0x7f09001d
            public const int darkorange = 2131296285;
            
            // aapt resource value: 0x7f090059
            public const int darkorchid = 2131296345;
            
            // aapt resource value: 0x7f090061
            public const int darkred = 2131296353;
            
            // aapt resource value: 0x7f090038
            public const int darksalmon = 2131296312;
            
            // aapt resource value: 0x7f09005e
            public const int darkseagreen = 2131296350;
            
            // aapt resource value: 0x7f09007c
            public const int darkslateblue = 2131296380;
            
            // aapt resource value: 0x7f090082
            public const int darkslategray = 2131296386;
            
            // aapt resource value: 0x7f090083
            public const int darkslategrey = 2131296387;
            
            // aapt resource value: 0x7f09008e
            public const int darkturquoise = 2131296398;
            
            // aapt resource value: 0x7f09005b
            public const int darkviolet = 2131296347;
            
            // aapt resource value: 0x7f090022
            public const int deeppink = 2131296290;
            
            // aapt resource value: 0x7f09008f
            public const int deepskyblue = 2131296399;
            
            // aapt resource value: 0x7f0900b1
            public const int dialog_button_text = 2131296433;
            
            // aapt resource value: 0x7f090074
            public const int dimgray = 2131296372;
            
            // aapt resource value: 0x7f090075
            public const int dimgrey = 2131296373;
            
            // aapt resource value: 0x7f090087
            public const int dodgerblue = 2131296391;
            
            // aapt resource value: 0x7f09004f
            public const int firebrick = 2131296335;
            
            // aapt resource value: 0x7f09000c
            public const int floralwhite = 2131296268;
            
            // aapt resource value: 0x7f090085
            public const int forestgreen = 2131296389;
            
            // aapt resource value: 0x7f090023
            public const int fuchsia = 2131296291;
            
            // aapt resource value: 0x7f09003d
            public const int gainsboro = 2131296317;
            
            // aapt resource value: 0x7f0900c0
            public const int galileo = 2131296448;
            
            // aapt resource value: 0x7f0900c1
            public const int galileo_light = 2131296449;
            
            // aapt resource value: 0x7f09002b
            public const int ghostwhite = 2131296299;
            
            // aapt resource value: 0x7f0900bc
            public const int glonass = 2131296444;
            
            // aapt resource value: 0x7f0900bd
            public const int glonass_light = 2131296445;
            
            // aapt resource value: 0x7f090018
            public const int gold = 2131296280;
            
            // aapt resource value: 0x7f090040
            public const int goldenrod = 2131296320;
            
            // aapt resource value: 0x7f0900ba
            public const int gps = 2131296442;
            
            // aapt resource value: 0x7f0900bb
            public const int gps_light = 2131296443;
            
            // aapt resource value: 0x7f090065
            public const int gray = 2131296357;
            
            // aapt resource value: 0x7f090092
            public const int green = 2131296402;
            
            // aapt resource value: 0x7f0900c9
            public const int green_translucent = 2131296457;
            
            // aapt resource value: 0x7f090053
            public const int greenyellow = 2131296339;
            
            // aapt resource value: 0x7f090066
            public const int grey = 2131296358;
            
            // aapt resource value: 0x7f090032
            public const int honeydew = 2131296306;
            
            // aapt resource value: 0x7f09001f
            public const int hotpink = 2131296287;
            
            // aapt resource value: 0x7f090048
            public const int indianred = 2131296328;
            
            // aapt resource value: 0x7f09007a
            public const int indigo = 2131296378;
            
            // aapt resource value: 0x7f0900ae
            public const int input = 2131296430;
            
            // aapt resource value: 0x7f0900c4
            public const int irnss = 2131296452;
            
            // aapt resource value: 0x7f0900c5
            public const int irnss_light = 2131296453;
            
            // aapt resource value: 0x7f090008
            public const int ivory = 2131296264;
            
            // aapt resource value: 0x7f090034
            public const int khaki = 2131296308;
            
            // aapt resource value: 0x7f090039
            public const int lavender = 2131296313;
            
            // aapt resource value: 0x7f090010
            public const int lavenderblush = 2131296272;
            
            // aapt resource value: 0x7f09006c
            public const int lawngreen = 2131296364;
            
            // aapt resource value: 0x7f0900d0
            public const int layout_row = 2131296464;
            
            // aapt resource value: 0x7f0900d1
            public const int layout_row_group = 2131296465;
            
            // aapt resource value: 0x7f09000d
            public const int lemonchiffon = 2131296269;
            
            // aapt resource value: 0x7f090054
            public const int lightblue = 2131296340;
            
            // aapt resource value: 0x7f090035
            public const int lightcoral = 2131296309;
            
            // aapt resource value: 0x7f09003a
            public const int lightcyan = 2131296314;
            
            // aapt resource value: 0x7f090027
            public const int lightgoldenrodyellow = 2131296295;
            
            // aapt resource value: 0x7f090043
            public const int lightgray = 2131296323;
            
            // aapt resource value: 0x7f09005d
            public const int lightgreen = 2131296349;
            
            // aapt resource value: 0x7f090044
            public const int lightgrey = 2131296324;
            
            // aapt resource value: 0x7f09001a
            public const int lightpink = 2131296282;
            
            // aapt resource value: 0x7f09001c
            public const int lightsalmon = 2131296284;
            
            // aapt resource value: 0x7f090086
            public const int lightseagreen = 2131296390;
            
            // aapt resource value: 0x7f090063
            public const int lightskyblue = 2131296355;
            
            // aapt resource value: 0x7f09006e
            public const int lightslategray = 2131296366;
            
            // aapt resource value: 0x7f09006f
            public const int lightslategrey = 2131296367;
            
            // aapt resource value: 0x7f090051
            public const int lightsteelblue = 2131296337;
            
            // aapt resource value: 0x7f090009
            public const int lightyellow = 2131296265;
            
            // aapt resource value: 0x7f09008c
            public const int lime = 2131296396;
            
            // aapt resource value: 0x7f090081
            public const int limegreen = 2131296385;
            
            // aapt resource value: 0x7f090028
            public const int linen = 2131296296;
            
            // aapt resource value: 0x7f090024
            public const int magenta = 2131296292;
            
            // aapt resource value: 0x7f0900cd
            public const int main_background = 2131296461;
            
            // aapt resource value: 0x7f0900cf
            public const int main_background_end = 2131296463;
            
            // aapt resource value: 0x7f0900ce
            public const int main_background_start = 2131296462;
            
            // aapt resource value: 0x7f09009e
            public const int main_grid_button_background = 2131296414;
            
            // aapt resource value: 0x7f09009c
            public const int main_grid_stroke = 2131296412;
            
            // aapt resource value: 0x7f09009d
            public const int main_list_divider = 2131296413;
            
            // aapt resource value: 0x7f090069
            public const int maroon = 2131296361;
            
            // aapt resource value: 0x7f090076
            public const int mediumaquamarine = 2131296374;
            
            // aapt resource value: 0x7f090095
            public const int mediumblue = 2131296405;
            
            // aapt resource value: 0x7f09004d
            public const int mediumorchid = 2131296333;
            
            // aapt resource value: 0x7f09005c
            public const int mediumpurple = 2131296348;
            
            // aapt resource value: 0x7f090080
            public const int mediumseagreen = 2131296384;
            
            // aapt resource value: 0x7f09006d
            public const int mediumslateblue = 2131296365;
            
            // aapt resource value: 0x7f09008d
            public const int mediumspringgreen = 2131296397;
            
            // aapt resource value: 0x7f09007b
            public const int mediumturquoise = 2131296379;
            
            // aapt resource value: 0x7f090049
            public const int mediumvioletred = 2131296329;
            
            // aapt resource value: 0x7f090088
            public const int midnightblue = 2131296392;
            
            // aapt resource value: 0x7f09002c
            public const int mintcream = 2131296300;
            
            // aapt resource value: 0x7f090013
            public const int mistyrose = 2131296275;
            
            // aapt resource value: 0x7f090015
            public const int moccasin = 2131296277;
            
            // aapt resource value: 0x7f090016
            public const int navajowhite = 2131296278;
            
            // aapt resource value: 0x7f090097
            public const int navy = 2131296407;
            
            // aapt resource value: 0x7f090003
            public const int notification_action_color_filter = 2131296259;
            
            // aapt resource value: 0x7f090004
            public const int notification_icon_bg_color = 2131296260;
            
            // aapt resource value: 0x7f090000
            public const int notification_material_background_media_default_color = 2131296256;
            
            // aapt resource value: 0x7f090026
            public const int oldlace = 2131296294;
            
            // aapt resource value: 0x7f090067
            public const int olive = 2131296359;
            
            // aapt resource value: 0x7f090072
            public const int olivedrab = 2131296370;
            
            // aapt resource value: 0x7f09001b
            public const int orange = 2131296283;
            
            // aapt resource value: 0x7f090021
            public const int orangered = 2131296289;
            
            // aapt resource value: 0x7f090041
            public const int orchid = 2131296321;
            
            // aapt resource value: 0x7f090036
            public const int palegoldenrod = 2131296310;
            
            // aapt resource value: 0x7f09005a
            public const int palegreen = 2131296346;
            
            // aapt resource value: 0x7f090052
            public const int paleturquoise = 2131296338;
            
            // aapt resource value: 0x7f09003f
            public const int palevioletred = 2131296319;
            
            // aapt resource value: 0x7f090011
            public const int papayawhip = 2131296273;
            
            // aapt resource value: 0x7f090017
            public const int peachpuff = 2131296279;
            
            // aapt resource value: 0x7f090047
            public const int peru = 2131296327;
            
            // aapt resource value: 0x7f090019
            public const int pink = 2131296281;
            
            // aapt resource value: 0x7f09003c
            public const int plum = 2131296316;
            
            // aapt resource value: 0x7f0900b6
            public const int point_detail_stroke = 2131296438;
            
            // aapt resource value: 0x7f090050
            public const int powderblue = 2131296336;
            
            // aapt resource value: 0x7f090001
            public const int primary_text_default_material_dark = 2131296257;
            
            // aapt resource value: 0x7f090068
            public const int purple = 2131296360;
            
            // aapt resource value: 0x7f0900c2
            public const int qzss = 2131296450;
            
            // aapt resource value: 0x7f0900c3
            public const int qzss_light = 2131296451;
            
            // aapt resource value: 0x7f090025
            public const int red = 2131296293;
            
            // aapt resource value: 0x7f0900c8
            public const int red_translucent = 2131296456;
            
            // aapt resource value: 0x7f090005
            public const int ripple_material_light = 2131296261;
            
            // aapt resource value: 0x7f09004c
            public const int rosybrown = 2131296332;
            
            // aapt resource value: 0x7f09007e
            public const int royalblue = 2131296382;
            
            // aapt resource value: 0x7f09005f
            public const int saddlebrown = 2131296351;
            
            // aapt resource value: 0x7f09002a
            public const int salmon = 2131296298;
            
            // aapt resource value: 0x7f090030
            public const int sandybrown = 2131296304;
            
            // aapt resource value: 0x7f0900c6
            public const int sbas = 2131296454;
            
            // aapt resource value: 0x7f0900c7
            public const int sbas_light = 2131296455;
            
            // aapt resource value: 0x7f090084
            public const int seagreen = 2131296388;
            
            // aapt resource value: 0x7f09000f
            public const int seashell = 2131296271;
            
            // aapt resource value: 0x7f090002
            public const int secondary_text_default_material_dark = 2131296258;
            
            // aapt resource value: 0x7f090006
            public const int secondary_text_default_material_light = 2131296262;
            
            // aapt resource value: 0x7f090058
            public const int sienna = 2131296344;
            
            // aapt resource value: 0x7f09004a
            public const int silver = 2131296330;
            
            // aapt resource value: 0x7f090064
            public const int skyblue = 2131296356;
            
            // aapt resource value: 0x7f090073
            public const int slateblue = 2131296371;
            
            // aapt resource value: 0x7f090070
            public const int slategray = 2131296368;
            
            // aapt resource value: 0x7f090071
            public const int slategrey = 2131296369;
            
            // aapt resource value: 0x7f0900b3
            public const int slide_cursor_background = 2131296435;
            
            // aapt resource value: 0x7f0900b2
            public const int slide_tab_background = 2131296434;
            
            // aapt resource value: 0x7f0900b4
            public const int slide_under_line_background = 2131296436;
            
            // aapt resource value: 0x7f0900b5
            public const int slide_upper_line_background = 2131296437;
            
            // aapt resource value: 0x7f09000b
            public const int snow = 2131296267;
            
            // aapt resource value: 0x7f0900af
            public const int spinner = 2131296431;
            
            // aapt resource value: 0x7f0900b0
            public const int spinner_drop_down = 2131296432;
            
            // aapt resource value: 0x7f09008b
            public const int springgreen = 2131296395;
            
            // aapt resource value: 0x7f09007d
            public const int steelblue = 2131296381;
            
            // aapt resource value: 0x7f090045
            public const int tan = 2131296325;
            
            // aapt resource value: 0x7f090091
            public const int teal = 2131296401;
            
            // aapt resource value: 0x7f0900ac
            public const int textview = 2131296428;
            
            // aapt resource value: 0x7f0900d3
            public const int textview_group = 2131296467;
            
            // aapt resource value: 0x7f0900ad
            public const int textview_map = 2131296429;
            
            // aapt resource value: 0x7f090042
            public const int thistle = 2131296322;
            
            // aapt resource value: 0x7f090020
            public const int tomato = 2131296288;
            
            // aapt resource value: 0x7f09009f
            public const int transparent_00_percent = 2131296415;
            
            // aapt resource value: 0x7f0900a5
            public const int transparent_00_percent_white = 2131296421;
            
            // aapt resource value: 0x7f0900a0
            public const int transparent_05_percent = 2131296416;
            
            // aapt resource value: 0x7f0900a6
            public const int transparent_05_percent_white = 2131296422;
            
            // aapt resource value: 0x7f0900a1
            public const int transparent_10_percent = 2131296417;
            
            // aapt resource value: 0x7f0900a7
            public const int transparent_10_percent_white = 2131296423;
            
            // aapt resource value: 0x7f0900a2
            public const int transparent_20_percent = 2131296418;
            
            // aapt resource value: 0x7f0900a3
            public const int transparent_25_percent = 2131296419;
            
            // aapt resource value: 0x7f0900a8
            public const int transparent_25_percent_white = 2131296424;
            
            // aapt resource value: 0x7f0900a9
            public const int transparent_40_percent_white = 2131296425;
            
            // aapt resource value: 0x7f0900a4
            public const int transparent_60_percent = 2131296420;
            
            // aapt resource value: 0x7f0900aa
            public const int transparent_60_percent_white = 2131296426;
            
            // aapt resource value: 0x7f0900ab
            public const int transparent_90_percent_white = 2131296427;
            
            // aapt resource value: 0x7f09007f
            public const int turquoise = 2131296383;
            
            // aapt resource value: 0x7f0900b9
            public const int view_activated = 2131296441;
            
            // aapt resource value: 0x7f0900b8
            public const int view_default = 2131296440;
            
            // aapt resource value: 0x7f0900b7
            public const int view_pressed = 2131296439;
            
            // aapt resource value: 0x7f090037
            public const int violet = 2131296311;
            
            // aapt resource value: 0x7f09002f
            public const int wheat = 2131296303;
            
            // aapt resource value: 0x7f090007
            public const int white = 2131296263;
            
            // aapt resource value: 0x7f09002d
            public const int whitesmoke = 2131296301;
            
            // aapt resource value: 0x7f09000a
            public const int yellow = 2131296266;
            
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
    }
}
#pragma warning restore 1591
