using System;
using System.Resources;

namespace JobFitness
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public class Resource
    {
        static Resource()
        {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public static void UpdateIdValues()
        {
            global::Lib.Resource.String.ApplicationName = global::JobFitness.Resource.String.ApplicationName;
            global::Lib.Resource.String.Hello = global::JobFitness.Resource.String.Hello;
        }
        
        public class Attribute
        {
            
            public const int confirm_logout = 2130771980;
            
            public const int done_button_background = 2130771974;
            
            public const int done_button_text = 2130771972;
            
            public const int extra_fields = 2130771969;
            
            public const int fetch_user_info = 2130771981;
            
            public const int is_cropped = 2130771985;
            
            public const int login_text = 2130771982;
            
            public const int logout_text = 2130771983;
            
            public const int multi_select = 2130771975;
            
            public const int preset_size = 2130771984;
            
            public const int radius_in_meters = 2130771976;
            
            public const int results_limit = 2130771977;
            
            public const int search_text = 2130771978;
            
            public const int show_pictures = 2130771968;
            
            public const int show_search_box = 2130771979;
            
            public const int show_title_bar = 2130771970;
            
            public const int title_bar_background = 2130771973;
            
            public const int title_text = 2130771971;
            
            static Attribute()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute()
            {
            }
        }
        
        public class Color
        {
            
            public const int colour_background = 2131099655;
            
            public const int com_facebook_blue = 2131099648;
            
            public const int com_facebook_loginview_text_color = 2131099652;
            
            public const int com_facebook_usersettingsfragment_connected_shadow_color = 2131099650;
            
            public const int com_facebook_usersettingsfragment_connected_text_color = 2131099649;
            
            public const int com_facebook_usersettingsfragment_not_connected_text_color = 2131099651;
            
            public const int dark_grey = 2131099658;
            
            public const int dark_text_colour = 2131099657;
            
            public const int light_text_colour = 2131099656;
            
            public const int standard_purple = 2131099653;
            
            public const int standard_purple_light = 2131099654;

            public const int title_background = 2131099659;
            
            static Color()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color()
            {
            }
        }
        
        public class Dimension
        {
            
            public const int body_part_button_text_size = 2131165198;
            
            public const int centered_button_text_size = 2131165197;
            
            public const int com_facebook_loginview_height = 2131165191;
            
            public const int com_facebook_loginview_padding_bottom = 2131165189;
            
            public const int com_facebook_loginview_padding_left = 2131165186;
            
            public const int com_facebook_loginview_padding_right = 2131165187;
            
            public const int com_facebook_loginview_padding_top = 2131165188;
            
            public const int com_facebook_loginview_text_size = 2131165192;
            
            public const int com_facebook_loginview_width = 2131165190;
            
            public const int com_facebook_profilepictureview_preset_size_large = 2131165195;
            
            public const int com_facebook_profilepictureview_preset_size_normal = 2131165194;
            
            public const int com_facebook_profilepictureview_preset_size_small = 2131165193;
            
            public const int com_facebook_usersettingsfragment_profile_picture_height = 2131165185;
            
            public const int com_facebook_usersettingsfragment_profile_picture_width = 2131165184;
            
            public const int exercise_cell_subtitle_size = 2131165200;
            
            public const int exercise_cell_title_size = 2131165199;
            
            public const int large_title_size = 2131165196;
            
            public const int quote_text_size = 2131165201;
            
            public const int standard_dialogue_button_text_size = 2131165204;
            
            public const int standard_dialogue_message_text_size = 2131165203;
            
            public const int standard_dialogue_title_text_size = 2131165202;
            
            static Dimension()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension()
            {
            }
        }
        
        public class Drawable
        {
            
            public const int bg_dialogue = 2130837504;
            
            public const int bg_list = 2130837505;
            
            public const int bg_list_selector = 2130837506;
            
            public const int bg_list_touched = 2130837507;
            
            public const int bg_loader = 2130837508;
            
            public const int bg_people = 2130837509;
            
            public const int bg_waitformovie = 2130837510;
            
            public const int btn_boost = 2130837511;
            
            public const int btn_boost_selector = 2130837512;
            
            public const int btn_boost_touched = 2130837513;
            
            public const int btn_cirkel = 2130837514;
            
            public const int btn_cirkel_left = 2130837515;
            
            public const int btn_cirkel_left_selector = 2130837516;
            
            public const int btn_cirkel_left_touched = 2130837517;
            
            public const int btn_cirkel_right = 2130837518;
            
            public const int btn_cirkel_right_selector = 2130837519;
            
            public const int btn_cirkel_right_touched = 2130837520;
            
            public const int btn_cirkel_selector = 2130837521;
            
            public const int btn_cirkel_touched = 2130837522;
            
            public const int btn_dialogue_neutral = 2130837523;
            
            public const int btn_dialogue_neutral_selector = 2130837524;
            
            public const int btn_dialogue_neutral_touched = 2130837525;
            
            public const int btn_dialogue_positive = 2130837526;
            
            public const int btn_dialogue_positive_selector = 2130837527;
            
            public const int btn_dialogue_positive_touched = 2130837528;
            
            public const int btn_facebook = 2130837529;
            
            public const int btn_facebook_selector = 2130837530;
            
            public const int btn_facebook_touched = 2130837531;
            
            public const int btn_favorite = 2130837532;
            
            public const int btn_favorite_selected = 2130837533;
            
            public const int btn_favourite_star_selector = 2130837534;
            
            public const int btn_goodlaugh = 2130837535;
            
            public const int btn_goodlaugh_selector = 2130837536;
            
            public const int btn_goodlaugh_touched = 2130837537;
            
            public const int btn_grey = 2130837538;
            
            public const int btn_grey_inverse_selector = 2130837539;
            
            public const int btn_grey_selector = 2130837540;
            
            public const int btn_grey_touched = 2130837541;
            
            public const int btn_main = 2130837542;
            
            public const int btn_main_selector = 2130837543;
            
            public const int btn_main_touched = 2130837544;
            
            public const int com_facebook_button_check = 2130837545;
            
            public const int com_facebook_button_check_off = 2130837546;
            
            public const int com_facebook_button_check_on = 2130837547;
            
            public const int com_facebook_button_grey_focused = 2130837548;
            
            public const int com_facebook_button_grey_normal = 2130837549;
            
            public const int com_facebook_button_grey_pressed = 2130837550;
            
            public const int com_facebook_close = 2130837551;
            
            public const int com_facebook_icon = 2130837552;
            
            public const int com_facebook_list_divider = 2130837553;
            
            public const int com_facebook_list_section_header_background = 2130837554;
            
            public const int com_facebook_loginbutton_blue = 2130837555;
            
            public const int com_facebook_loginbutton_blue_focused = 2130837556;
            
            public const int com_facebook_loginbutton_blue_normal = 2130837557;
            
            public const int com_facebook_loginbutton_blue_pressed = 2130837558;
            
            public const int com_facebook_loginbutton_silver = 2130837559;
            
            public const int com_facebook_logo = 2130837560;
            
            public const int com_facebook_picker_item_background = 2130837561;
            
            public const int com_facebook_picker_list_focused = 2130837562;
            
            public const int com_facebook_picker_list_longpressed = 2130837563;
            
            public const int com_facebook_picker_list_pressed = 2130837564;
            
            public const int com_facebook_picker_list_selector = 2130837565;
            
            public const int com_facebook_picker_list_selector_background_transition = 2130837566;
            
            public const int com_facebook_picker_list_selector_disabled = 2130837567;
            
            public const int com_facebook_picker_top_button = 2130837568;
            
            public const int com_facebook_place_default_icon = 2130837569;
            
            public const int com_facebook_profile_default_icon = 2130837570;
            
            public const int com_facebook_profile_picture_blank_portrait = 2130837571;
            
            public const int com_facebook_profile_picture_blank_square = 2130837572;
            
            public const int com_facebook_top_background = 2130837573;
            
            public const int com_facebook_top_button = 2130837574;
            
            public const int com_facebook_usersettingsfragment_background_gradient = 2130837575;
            
            public const int girl_brain = 2130837594;

            public const int girl_full_body = 2130837595;

            public const int girl_heart = 2130837596;

            public const int girl_legs = 2130837597;

            public const int girl_middle = 2130837598;

            public const int girl_pilates = 2130837599;

            public const int girl_up_right = 2130837600;

            public const int girl_yoga = 2130837601;

            public const int icon = 2130837576;
            
            public const int icon_back = 2130837577;
            
            public const int icon_biceps = 2130837578;
            
            public const int icon_hand = 2130837579;
            
            public const int icon_knee = 2130837580;
            
            public const int icon_lowerback = 2130837581;
            
            public const int icon_neck = 2130837582;
            
            public const int icon_shoulder = 2130837583;
            
            public const int icon_triceps = 2130837584;
            
            public const int paper_brown = 2130837585;
            
            public const int paper_clip = 2130837586;
            
            public const int paper_green = 2130837587;
            
            public const int paper_paper = 2130837588;
            
            public const int paper_white = 2130837589;
            
            public const int paper_yellow = 2130837590;
            
            public const int pressed_background_stylingactionbar = 2130837591;
            
            public const int pressed_not_background_stylingactionbar = 2130837592;
            
            public const int selectable_background_stylingactionbar = 2130837593;
            
            static Drawable()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable()
            {
            }
        }
        
        public class Id
        {
            
            public const int btn_about_app_activity = 2130968580;
            
            public const int btn_body_part_activity_all = 2130968589;
            
            public const int btn_body_part_knee = 2130968583;
            
            public const int btn_body_part_lower_arm = 2130968582;
            
            public const int btn_body_part_lower_back = 2130968588;
            
            public const int btn_body_part_neck = 2130968586;
            
            public const int btn_body_part_shoulder = 2130968585;
            
            public const int btn_body_part_upper_arm = 2130968581;
            
            public const int btn_body_part_upper_back = 2130968587;
            
            public const int btn_body_part_wrist = 2130968584;
            
            public const int btn_boost_main_get = 2130968591;
            
            public const int btn_boost_main_video = 2130968592;
            
            public const int btn_custom_dialog_neutral = 2130968619;
            
            public const int btn_custom_dialog_positive = 2130968620;
            
            public const int btn_exercise_detail_facebook = 2130968625;
            
            public const int btn_exercise_detail_favourite = 2130968624;
            
            public const int btn_exercise_list_add = 2130968634;
            
            public const int btn_reminders_activity_daily_reminder = 2130968639;
            
            public const int btn_reminders_activity_no_reminders = 2130968638;
            
            public const int btn_welcome_activity_start = 2130968641;
            
            public const int btn_welcome_activity_start_and_skip = 2130968642;
            
            public const int com_facebook_login_activity_progress_bar = 2130968598;
            
            public const int com_facebook_picker_activity_circle = 2130968597;
            
            public const int com_facebook_picker_checkbox = 2130968600;
            
            public const int com_facebook_picker_checkbox_stub = 2130968604;
            
            public const int com_facebook_picker_divider = 2130968608;
            
            public const int com_facebook_picker_done_button = 2130968607;
            
            public const int com_facebook_picker_image = 2130968601;
            
            public const int com_facebook_picker_list_section_header = 2130968605;
            
            public const int com_facebook_picker_list_view = 2130968596;
            
            public const int com_facebook_picker_profile_pic_stub = 2130968602;
            
            public const int com_facebook_picker_row_activity_circle = 2130968599;
            
            public const int com_facebook_picker_title = 2130968603;
            
            public const int com_facebook_picker_title_bar = 2130968610;
            
            public const int com_facebook_picker_title_bar_stub = 2130968609;
            
            public const int com_facebook_picker_top_bar = 2130968606;
            
            public const int com_facebook_placepickerfragment_search_box_stub = 2130968611;
            
            public const int com_facebook_usersettingsfragment_login_button = 2130968616;
            
            public const int com_facebook_usersettingsfragment_logo_image = 2130968614;
            
            public const int com_facebook_usersettingsfragment_profile_name = 2130968615;
            
            public const int image_exercise_cell_body_part = 2130968631;
            
            public const int img_boost_video_loading = 2130968594;
            
            public const int img_exercise_detail_loading = 2130968627;
            
            public const int large = 2130968578;
            
            public const int layout_get_boost_paper = 2130968635;
            
            public const int list_exercises = 2130968630;
            
            public const int menu_about_app = 2130968647;
            
            public const int menu_energy_boost = 2130968644;
            
            public const int menu_favourites = 2130968645;
            
            public const int menu_notifications = 2130968646;
            
            public const int menu_prevent_damages = 2130968643;
            
            public const int normal = 2130968577;
            
            public const int picker_subtitle = 2130968613;
            
            public const int search_box = 2130968612;
            
            public const int small = 2130968576;
            
            public const int spinner_custom_progress_dialog = 2130968623;
            
            public const int txt_about_app_activity_blob = 2130968579;
            
            public const int txt_boost_main_subtitle = 2130968590;
            
            public const int txt_boost_video_description = 2130968595;
            
            public const int txt_custom_dialog_message = 2130968618;
            
            public const int txt_custom_dialog_title = 2130968617;
            
            public const int txt_custom_progress_dialog_message = 2130968622;
            
            public const int txt_custom_progress_dialog_title = 2130968621;
            
            public const int txt_exercise_cell_subtitle = 2130968633;
            
            public const int txt_exercise_cell_title = 2130968632;
            
            public const int txt_exercise_detail_description = 2130968629;
            
            public const int txt_exercise_detail_title = 2130968628;
            
            public const int txt_get_boost_quote = 2130968636;
            
            public const int txt_reminders_activity_blob = 2130968637;
            
            public const int txt_welcome_activity_blob = 2130968640;
            
            public const int youtube_boost_video = 2130968593;
            
            public const int youtube_exercise_detail = 2130968626;
            
            static Id()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id()
            {
            }
        }
        
        public class Layout
        {
            
            public const int about_app_activity = 2130903040;
            
            public const int body_part_activity = 2130903041;
            
            public const int boost_main_activity = 2130903042;
            
            public const int boost_video_activity = 2130903043;
            
            public const int com_facebook_friendpickerfragment = 2130903044;
            
            public const int com_facebook_login_activity_layout = 2130903045;
            
            public const int com_facebook_picker_activity_circle_row = 2130903046;
            
            public const int com_facebook_picker_checkbox = 2130903047;
            
            public const int com_facebook_picker_image = 2130903048;
            
            public const int com_facebook_picker_list_row = 2130903049;
            
            public const int com_facebook_picker_list_section_header = 2130903050;
            
            public const int com_facebook_picker_search_box = 2130903051;
            
            public const int com_facebook_picker_title_bar = 2130903052;
            
            public const int com_facebook_picker_title_bar_stub = 2130903053;
            
            public const int com_facebook_placepickerfragment = 2130903054;
            
            public const int com_facebook_placepickerfragment_list_row = 2130903055;
            
            public const int com_facebook_usersettingsfragment = 2130903056;
            
            public const int custom_dialog = 2130903057;
            
            public const int custom_progress_dialog = 2130903058;
            
            public const int exercise_detail_activity = 2130903059;
            
            public const int exercise_list_activity = 2130903060;
            
            public const int exercise_list_cell = 2130903061;
            
            public const int exercise_list_footer = 2130903062;
            
            public const int get_boost_activity = 2130903063;
            
            public const int reminders_activity = 2130903064;
            
            public const int welcome_activity = 2130903065;
            
            static Layout()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout()
            {
            }
        }
        
        public class Menu
        {
            
            public const int about_app_menu = 2131296256;
            
            public const int body_part_menu = 2131296257;
            
            public const int boost_main_menu = 2131296258;
            
            public const int boost_video_menu = 2131296259;
            
            public const int exercise_detail_menu = 2131296260;
            
            public const int exercise_list_menu = 2131296261;
            
            public const int favourite_exercise_list_menu = 2131296262;
            
            public const int get_boost_menu = 2131296263;
            
            public const int reminders_menu = 2131296264;
            
            static Menu()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu()
            {
            }
        }
        
        public class String
        {
            
            public const int ApplicationName = 2131034138;
            
            public const int Hello = 2131034137;
            
            public const int com_facebook_choose_friends = 2131034127;
            
            public const int com_facebook_dialogloginactivity_ok_button = 2131034112;
            
            public const int com_facebook_internet_permission_error_message = 2131034131;
            
            public const int com_facebook_internet_permission_error_title = 2131034130;
            
            public const int com_facebook_loading = 2131034129;
            
            public const int com_facebook_loginview_cancel_action = 2131034118;
            
            public const int com_facebook_loginview_log_in_button = 2131034114;
            
            public const int com_facebook_loginview_log_out_action = 2131034117;
            
            public const int com_facebook_loginview_log_out_button = 2131034113;
            
            public const int com_facebook_loginview_logged_in_as = 2131034115;
            
            public const int com_facebook_loginview_logged_in_using_facebook = 2131034116;
            
            public const int com_facebook_logo_content_description = 2131034119;
            
            public const int com_facebook_nearby = 2131034128;
            
            public const int com_facebook_picker_done_button_text = 2131034126;
            
            public const int com_facebook_placepicker_subtitle_catetory_only_format = 2131034124;
            
            public const int com_facebook_placepicker_subtitle_format = 2131034123;
            
            public const int com_facebook_placepicker_subtitle_were_here_only_format = 2131034125;
            
            public const int com_facebook_requesterror_password_changed = 2131034134;
            
            public const int com_facebook_requesterror_permissions = 2131034136;
            
            public const int com_facebook_requesterror_reconnect = 2131034135;
            
            public const int com_facebook_requesterror_relogin = 2131034133;
            
            public const int com_facebook_requesterror_web_login = 2131034132;
            
            public const int com_facebook_usersettingsfragment_log_in_button = 2131034120;
            
            public const int com_facebook_usersettingsfragment_logged_in = 2131034121;
            
            public const int com_facebook_usersettingsfragment_not_logged_in = 2131034122;
            
            static String()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String()
            {
            }
        }
        
        public class Style
        {
            
            public const int AppTheme = 2131230731;
            
            public const int BodyPartLeftButton = 2131230727;
            
            public const int BodyPartRightButton = 2131230728;
            
            public const int CenteredLargeButton = 2131230726;
            
            public const int CustomActionBar = 2131230732;
            
            public const int CustomDialogTheme = 2131230729;
            
            public const int DropDownListView = 2131230734;
            
            public const int FillWidthFillHeight = 2131230725;
            
            public const int FillWidthWrapHeight = 2131230723;
            
            public const int PopupMenu = 2131230733;
            
            public const int Theme_Splash = 2131230730;
            
            public const int Theme_stylingactionbar_widget = 2131230735;
            
            public const int WrapWidthFillHeight = 2131230722;
            
            public const int WrapWidthWrapHeight = 2131230724;
            
            public const int com_facebook_loginview_default_style = 2131230720;
            
            public const int com_facebook_loginview_silver_style = 2131230721;
            
            static Style()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style()
            {
            }
        }
        
        public class Styleable
        {
            
            public static int[] com_facebook_friend_picker_fragment = new int[] {
                    2130771975};
            
            // aapt resource value: 0
            public const int com_facebook_friend_picker_fragment_multi_select = 0;
            
            public static int[] com_facebook_login_view = new int[] {
                    2130771980,
                    2130771981,
                    2130771982,
                    2130771983};
            
            // aapt resource value: 0
            public const int com_facebook_login_view_confirm_logout = 0;
            
            // aapt resource value: 1
            public const int com_facebook_login_view_fetch_user_info = 1;
            
            // aapt resource value: 2
            public const int com_facebook_login_view_login_text = 2;
            
            // aapt resource value: 3
            public const int com_facebook_login_view_logout_text = 3;
            
            public static int[] com_facebook_picker_fragment = new int[] {
                    2130771968,
                    2130771969,
                    2130771970,
                    2130771971,
                    2130771972,
                    2130771973,
                    2130771974};
            
            // aapt resource value: 6
            public const int com_facebook_picker_fragment_done_button_background = 6;
            
            // aapt resource value: 4
            public const int com_facebook_picker_fragment_done_button_text = 4;
            
            // aapt resource value: 1
            public const int com_facebook_picker_fragment_extra_fields = 1;
            
            // aapt resource value: 0
            public const int com_facebook_picker_fragment_show_pictures = 0;
            
            // aapt resource value: 2
            public const int com_facebook_picker_fragment_show_title_bar = 2;
            
            // aapt resource value: 5
            public const int com_facebook_picker_fragment_title_bar_background = 5;
            
            // aapt resource value: 3
            public const int com_facebook_picker_fragment_title_text = 3;
            
            public static int[] com_facebook_place_picker_fragment = new int[] {
                    2130771976,
                    2130771977,
                    2130771978,
                    2130771979};
            
            // aapt resource value: 0
            public const int com_facebook_place_picker_fragment_radius_in_meters = 0;
            
            // aapt resource value: 1
            public const int com_facebook_place_picker_fragment_results_limit = 1;
            
            // aapt resource value: 2
            public const int com_facebook_place_picker_fragment_search_text = 2;
            
            // aapt resource value: 3
            public const int com_facebook_place_picker_fragment_show_search_box = 3;
            
            public static int[] com_facebook_profile_picture_view = new int[] {
                    2130771984,
                    2130771985};
            
            // aapt resource value: 1
            public const int com_facebook_profile_picture_view_is_cropped = 1;
            
            // aapt resource value: 0
            public const int com_facebook_profile_picture_view_preset_size = 0;
            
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
