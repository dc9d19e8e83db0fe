#pragma warning disable 1591

namespace AlnoNo.Droid {
	
	
	/// <summary>Droid-side auto-generated resource representation</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		public partial class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int abc_action_bar_title_item = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int abc_action_bar_up_container = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int abc_action_menu_item_layout = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int abc_action_menu_layout = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int abc_action_mode_bar = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int abc_action_mode_close_item_material = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int abc_activity_chooser_view = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int abc_activity_chooser_view_list_item = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int abc_alert_dialog_button_bar_material = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int abc_alert_dialog_material = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int abc_alert_dialog_title_material = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int abc_cascading_menu_item_layout = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int abc_dialog_title_material = 2131427340;
			
			// aapt resource value: 0x7f0b000d
			public const int abc_expanded_menu_layout = 2131427341;
			
			// aapt resource value: 0x7f0b000e
			public const int abc_list_menu_item_checkbox = 2131427342;
			
			// aapt resource value: 0x7f0b000f
			public const int abc_list_menu_item_icon = 2131427343;
			
			// aapt resource value: 0x7f0b0010
			public const int abc_list_menu_item_layout = 2131427344;
			
			// aapt resource value: 0x7f0b0011
			public const int abc_list_menu_item_radio = 2131427345;
			
			// aapt resource value: 0x7f0b0012
			public const int abc_popup_menu_header_item_layout = 2131427346;
			
			// aapt resource value: 0x7f0b0013
			public const int abc_popup_menu_item_layout = 2131427347;
			
			// aapt resource value: 0x7f0b0014
			public const int abc_screen_content_include = 2131427348;
			
			// aapt resource value: 0x7f0b0015
			public const int abc_screen_simple = 2131427349;
			
			// aapt resource value: 0x7f0b0016
			public const int abc_screen_simple_overlay_action_mode = 2131427350;
			
			// aapt resource value: 0x7f0b0017
			public const int abc_screen_toolbar = 2131427351;
			
			// aapt resource value: 0x7f0b0018
			public const int abc_search_dropdown_item_icons_2line = 2131427352;
			
			// aapt resource value: 0x7f0b0019
			public const int abc_search_view = 2131427353;
			
			// aapt resource value: 0x7f0b001a
			public const int abc_select_dialog_material = 2131427354;
			
			// aapt resource value: 0x7f0b001b
			public const int abc_tooltip = 2131427355;
			
			// aapt resource value: 0x7f0b001c
			public const int about_fragment = 2131427356;
			
			// aapt resource value: 0x7f0b001d
			public const int about_listitem = 2131427357;
			
			// aapt resource value: 0x7f0b001e
			public const int browser_actions_context_menu_page = 2131427358;
			
			// aapt resource value: 0x7f0b001f
			public const int browser_actions_context_menu_row = 2131427359;
			
			// aapt resource value: 0x7f0b0020
			public const int clocktype_listitem = 2131427360;
			
			// aapt resource value: 0x7f0b0021
			public const int custom_dialog = 2131427361;
			
			// aapt resource value: 0x7f0b0022
			public const int datepicker_dialog = 2131427362;
			
			// aapt resource value: 0x7f0b0023
			public const int design_bottom_navigation_item = 2131427363;
			
			// aapt resource value: 0x7f0b0024
			public const int design_bottom_sheet_dialog = 2131427364;
			
			// aapt resource value: 0x7f0b0025
			public const int design_layout_snackbar = 2131427365;
			
			// aapt resource value: 0x7f0b0026
			public const int design_layout_snackbar_include = 2131427366;
			
			// aapt resource value: 0x7f0b0027
			public const int design_layout_tab_icon = 2131427367;
			
			// aapt resource value: 0x7f0b0028
			public const int design_layout_tab_text = 2131427368;
			
			// aapt resource value: 0x7f0b0029
			public const int design_menu_item_action_area = 2131427369;
			
			// aapt resource value: 0x7f0b002a
			public const int design_navigation_item = 2131427370;
			
			// aapt resource value: 0x7f0b002b
			public const int design_navigation_item_header = 2131427371;
			
			// aapt resource value: 0x7f0b002c
			public const int design_navigation_item_separator = 2131427372;
			
			// aapt resource value: 0x7f0b002d
			public const int design_navigation_item_subheader = 2131427373;
			
			// aapt resource value: 0x7f0b002e
			public const int design_navigation_menu = 2131427374;
			
			// aapt resource value: 0x7f0b002f
			public const int design_navigation_menu_item = 2131427375;
			
			// aapt resource value: 0x7f0b0030
			public const int design_text_input_end_icon = 2131427376;
			
			// aapt resource value: 0x7f0b0031
			public const int design_text_input_start_icon = 2131427377;
			
			// aapt resource value: 0x7f0b0034
			public const int devicesettings_device_fragment = 2131427380;
			
			// aapt resource value: 0x7f0b0035
			public const int devicesettings_device_listitem = 2131427381;
			
			// aapt resource value: 0x7f0b0033
			public const int devices_fragment = 2131427379;
			
			// aapt resource value: 0x7f0b0032
			public const int device_listitem = 2131427378;
			
			// aapt resource value: 0x7f0b0036
			public const int directcontrol_device_fragment = 2131427382;
			
			// aapt resource value: 0x7f0b0037
			public const int directcontrol_device_listitem = 2131427383;
			
			// aapt resource value: 0x7f0b0038
			public const int directcontrol_device_switch_listitem = 2131427384;
			
			// aapt resource value: 0x7f0b0039
			public const int drawer_activity = 2131427385;
			
			// aapt resource value: 0x7f0b003a
			public const int edit_program_end_section = 2131427386;
			
			// aapt resource value: 0x7f0b003b
			public const int edit_program_exception_type_section = 2131427387;
			
			// aapt resource value: 0x7f0b003c
			public const int edit_program_fragment = 2131427388;
			
			// aapt resource value: 0x7f0b003d
			public const int edit_program_fragment_old = 2131427389;
			
			// aapt resource value: 0x7f0b003e
			public const int edit_program_start_section = 2131427390;
			
			// aapt resource value: 0x7f0b003f
			public const int edit_program_switch_movable_section = 2131427391;
			
			// aapt resource value: 0x7f0b0040
			public const int edit_program_switch_yearly_section = 2131427392;
			
			// aapt resource value: 0x7f0b0041
			public const int edit_program_week_off_section = 2131427393;
			
			// aapt resource value: 0x7f0b0042
			public const int edit_program_week_on_section = 2131427394;
			
			// aapt resource value: 0x7f0b0043
			public const int edit_project_fragment = 2131427395;
			
			// aapt resource value: 0x7f0b0044
			public const int edit_project_tabs = 2131427396;
			
			// aapt resource value: 0x7f0b0045
			public const int generic_headeritem = 2131427397;
			
			// aapt resource value: 0x7f0b0046
			public const int generic_picker_dialog = 2131427398;
			
			// aapt resource value: 0x7f0b0047
			public const int generic_picker_view = 2131427399;
			
			// aapt resource value: 0x7f0b004b
			public const int graphaware_fragment = 2131427403;
			
			// aapt resource value: 0x7f0b0048
			public const int graph_tabs = 2131427400;
			
			// aapt resource value: 0x7f0b0049
			public const int graph_week = 2131427401;
			
			// aapt resource value: 0x7f0b004a
			public const int graph_year = 2131427402;
			
			// aapt resource value: 0x7f0b004c
			public const int home_fragment = 2131427404;
			
			// aapt resource value: 0x7f0b004d
			public const int import_result_fragment = 2131427405;
			
			// aapt resource value: 0x7f0b004e
			public const int import_result_listitem = 2131427406;
			
			// aapt resource value: 0x7f0b004f
			public const int material_chip_input_combo = 2131427407;
			
			// aapt resource value: 0x7f0b0054
			public const int material_clockface_textview = 2131427412;
			
			// aapt resource value: 0x7f0b0055
			public const int material_clockface_view = 2131427413;
			
			// aapt resource value: 0x7f0b0050
			public const int material_clock_display = 2131427408;
			
			// aapt resource value: 0x7f0b0051
			public const int material_clock_display_divider = 2131427409;
			
			// aapt resource value: 0x7f0b0052
			public const int material_clock_period_toggle = 2131427410;
			
			// aapt resource value: 0x7f0b0053
			public const int material_clock_period_toggle_land = 2131427411;
			
			// aapt resource value: 0x7f0b0056
			public const int material_radial_view_group = 2131427414;
			
			// aapt resource value: 0x7f0b0057
			public const int material_textinput_timepicker = 2131427415;
			
			// aapt resource value: 0x7f0b005a
			public const int material_timepicker = 2131427418;
			
			// aapt resource value: 0x7f0b005b
			public const int material_timepicker_dialog = 2131427419;
			
			// aapt resource value: 0x7f0b005c
			public const int material_timepicker_textinput_display = 2131427420;
			
			// aapt resource value: 0x7f0b0058
			public const int material_time_chip = 2131427416;
			
			// aapt resource value: 0x7f0b0059
			public const int material_time_input = 2131427417;
			
			// aapt resource value: 0x7f0b005d
			public const int message_dialog = 2131427421;
			
			// aapt resource value: 0x7f0b005e
			public const int mtrl_alert_dialog = 2131427422;
			
			// aapt resource value: 0x7f0b005f
			public const int mtrl_alert_dialog_actions = 2131427423;
			
			// aapt resource value: 0x7f0b0060
			public const int mtrl_alert_dialog_title = 2131427424;
			
			// aapt resource value: 0x7f0b0061
			public const int mtrl_alert_select_dialog_item = 2131427425;
			
			// aapt resource value: 0x7f0b0062
			public const int mtrl_alert_select_dialog_multichoice = 2131427426;
			
			// aapt resource value: 0x7f0b0063
			public const int mtrl_alert_select_dialog_singlechoice = 2131427427;
			
			// aapt resource value: 0x7f0b0064
			public const int mtrl_calendar_day = 2131427428;
			
			// aapt resource value: 0x7f0b0066
			public const int mtrl_calendar_days_of_week = 2131427430;
			
			// aapt resource value: 0x7f0b0065
			public const int mtrl_calendar_day_of_week = 2131427429;
			
			// aapt resource value: 0x7f0b0067
			public const int mtrl_calendar_horizontal = 2131427431;
			
			// aapt resource value: 0x7f0b0068
			public const int mtrl_calendar_month = 2131427432;
			
			// aapt resource value: 0x7f0b006b
			public const int mtrl_calendar_months = 2131427435;
			
			// aapt resource value: 0x7f0b0069
			public const int mtrl_calendar_month_labeled = 2131427433;
			
			// aapt resource value: 0x7f0b006a
			public const int mtrl_calendar_month_navigation = 2131427434;
			
			// aapt resource value: 0x7f0b006c
			public const int mtrl_calendar_vertical = 2131427436;
			
			// aapt resource value: 0x7f0b006d
			public const int mtrl_calendar_year = 2131427437;
			
			// aapt resource value: 0x7f0b006e
			public const int mtrl_layout_snackbar = 2131427438;
			
			// aapt resource value: 0x7f0b006f
			public const int mtrl_layout_snackbar_include = 2131427439;
			
			// aapt resource value: 0x7f0b0070
			public const int mtrl_picker_actions = 2131427440;
			
			// aapt resource value: 0x7f0b0071
			public const int mtrl_picker_dialog = 2131427441;
			
			// aapt resource value: 0x7f0b0072
			public const int mtrl_picker_fullscreen = 2131427442;
			
			// aapt resource value: 0x7f0b0073
			public const int mtrl_picker_header_dialog = 2131427443;
			
			// aapt resource value: 0x7f0b0074
			public const int mtrl_picker_header_fullscreen = 2131427444;
			
			// aapt resource value: 0x7f0b0075
			public const int mtrl_picker_header_selection_text = 2131427445;
			
			// aapt resource value: 0x7f0b0076
			public const int mtrl_picker_header_title_text = 2131427446;
			
			// aapt resource value: 0x7f0b0077
			public const int mtrl_picker_header_toggle = 2131427447;
			
			// aapt resource value: 0x7f0b0078
			public const int mtrl_picker_text_input_date = 2131427448;
			
			// aapt resource value: 0x7f0b0079
			public const int mtrl_picker_text_input_date_range = 2131427449;
			
			// aapt resource value: 0x7f0b007a
			public const int new_project_activity = 2131427450;
			
			// aapt resource value: 0x7f0b007b
			public const int new_project_chooseclocktype_filter = 2131427451;
			
			// aapt resource value: 0x7f0b007c
			public const int new_project_chooseclocktype_fragment = 2131427452;
			
			// aapt resource value: 0x7f0b007d
			public const int notification_action = 2131427453;
			
			// aapt resource value: 0x7f0b007e
			public const int notification_action_tombstone = 2131427454;
			
			// aapt resource value: 0x7f0b007f
			public const int notification_media_action = 2131427455;
			
			// aapt resource value: 0x7f0b0080
			public const int notification_media_cancel_action = 2131427456;
			
			// aapt resource value: 0x7f0b0081
			public const int notification_template_big_media = 2131427457;
			
			// aapt resource value: 0x7f0b0082
			public const int notification_template_big_media_custom = 2131427458;
			
			// aapt resource value: 0x7f0b0083
			public const int notification_template_big_media_narrow = 2131427459;
			
			// aapt resource value: 0x7f0b0084
			public const int notification_template_big_media_narrow_custom = 2131427460;
			
			// aapt resource value: 0x7f0b0085
			public const int notification_template_custom_big = 2131427461;
			
			// aapt resource value: 0x7f0b0086
			public const int notification_template_icon_group = 2131427462;
			
			// aapt resource value: 0x7f0b0087
			public const int notification_template_lines_media = 2131427463;
			
			// aapt resource value: 0x7f0b0088
			public const int notification_template_media = 2131427464;
			
			// aapt resource value: 0x7f0b0089
			public const int notification_template_media_custom = 2131427465;
			
			// aapt resource value: 0x7f0b008a
			public const int notification_template_part_chronometer = 2131427466;
			
			// aapt resource value: 0x7f0b008b
			public const int notification_template_part_time = 2131427467;
			
			// aapt resource value: 0x7f0b008d
			public const int opensourcelicences_fragment = 2131427469;
			
			// aapt resource value: 0x7f0b008c
			public const int opensourcelicence_listitem = 2131427468;
			
			// aapt resource value: 0x7f0b008e
			public const int pdf_fragment = 2131427470;
			
			// aapt resource value: 0x7f0b008f
			public const int program_12months = 2131427471;
			
			// aapt resource value: 0x7f0b0090
			public const int program_7days = 2131427472;
			
			// aapt resource value: 0x7f0b0092
			public const int program_calendarvalues = 2131427474;
			
			// aapt resource value: 0x7f0b0091
			public const int program_calendar_listitem = 2131427473;
			
			// aapt resource value: 0x7f0b0093
			public const int program_exception_listitem = 2131427475;
			
			// aapt resource value: 0x7f0b0094
			public const int program_fromtotime = 2131427476;
			
			// aapt resource value: 0x7f0b0095
			public const int program_week_listitem = 2131427477;
			
			// aapt resource value: 0x7f0b009c
			public const int projects_fragment = 2131427484;
			
			// aapt resource value: 0x7f0b0096
			public const int project_channel_fragment = 2131427478;
			
			// aapt resource value: 0x7f0b0097
			public const int project_entername_fragment = 2131427479;
			
			// aapt resource value: 0x7f0b0098
			public const int project_entername_listitem_image = 2131427480;
			
			// aapt resource value: 0x7f0b0099
			public const int project_entername_listitem_input = 2131427481;
			
			// aapt resource value: 0x7f0b009a
			public const int project_entername_listitem_keyvalue = 2131427482;
			
			// aapt resource value: 0x7f0b009b
			public const int project_listitem = 2131427483;
			
			// aapt resource value: 0x7f0b009d
			public const int question_dialog = 2131427485;
			
			// aapt resource value: 0x7f0b009e
			public const int search_view = 2131427486;
			
			// aapt resource value: 0x7f0b009f
			public const int select_dialog_item_material = 2131427487;
			
			// aapt resource value: 0x7f0b00a0
			public const int select_dialog_multichoice_material = 2131427488;
			
			// aapt resource value: 0x7f0b00a1
			public const int select_dialog_singlechoice_material = 2131427489;
			
			// aapt resource value: 0x7f0b00a2
			public const int settings_customcity_listitem = 2131427490;
			
			// aapt resource value: 0x7f0b00a3
			public const int settings_defaultcity_listitem = 2131427491;
			
			// aapt resource value: 0x7f0b00a4
			public const int settings_findlocation_fragment = 2131427492;
			
			// aapt resource value: 0x7f0b00a5
			public const int settings_fragment = 2131427493;
			
			// aapt resource value: 0x7f0b00a6
			public const int settings_listitem = 2131427494;
			
			// aapt resource value: 0x7f0b00a7
			public const int settings_switch_listitem = 2131427495;
			
			// aapt resource value: 0x7f0b00a8
			public const int sortby_dialog = 2131427496;
			
			// aapt resource value: 0x7f0b00a9
			public const int support_simple_spinner_dropdown_item = 2131427497;
			
			// aapt resource value: 0x7f0b00aa
			public const int test_action_chip = 2131427498;
			
			// aapt resource value: 0x7f0b00ab
			public const int test_chip_zero_corner_radius = 2131427499;
			
			// aapt resource value: 0x7f0b00ac
			public const int test_design_checkbox = 2131427500;
			
			// aapt resource value: 0x7f0b00ad
			public const int test_design_radiobutton = 2131427501;
			
			// aapt resource value: 0x7f0b00ae
			public const int test_reflow_chipgroup = 2131427502;
			
			// aapt resource value: 0x7f0b00af
			public const int test_toolbar = 2131427503;
			
			// aapt resource value: 0x7f0b00b0
			public const int test_toolbar_custom_background = 2131427504;
			
			// aapt resource value: 0x7f0b00b1
			public const int test_toolbar_elevation = 2131427505;
			
			// aapt resource value: 0x7f0b00b2
			public const int test_toolbar_surface = 2131427506;
			
			// aapt resource value: 0x7f0b00b7
			public const int text_view_without_line_height = 2131427511;
			
			// aapt resource value: 0x7f0b00b3
			public const int text_view_with_line_height_from_appearance = 2131427507;
			
			// aapt resource value: 0x7f0b00b4
			public const int text_view_with_line_height_from_layout = 2131427508;
			
			// aapt resource value: 0x7f0b00b5
			public const int text_view_with_line_height_from_style = 2131427509;
			
			// aapt resource value: 0x7f0b00b6
			public const int text_view_with_theme_line_height = 2131427510;
			
			// aapt resource value: 0x7f0b00b8
			public const int timepicker_dialog = 2131427512;
			
			// aapt resource value: 0x7f0b00b9
			public const int updown_load_dialog = 2131427513;
			
			// aapt resource value: 0x7f0b00ba
			public const int view_circularimagetoggle = 2131427514;
			
			// aapt resource value: 0x7f0b00bb
			public const int view_circulartexttoggle = 2131427515;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			
			// aapt resource value: 0x7f0e0000
			public const int devices_actions_popup_menu = 2131492864;
			
			// aapt resource value: 0x7f0e0001
			public const int direct_control_menu = 2131492865;
			
			// aapt resource value: 0x7f0e0002
			public const int drawer_menu = 2131492866;
			
			// aapt resource value: 0x7f0e0003
			public const int edit_project_menu = 2131492867;
			
			// aapt resource value: 0x7f0e0004
			public const int main_menu = 2131492868;
			
			// aapt resource value: 0x7f0e0005
			public const int multiselect_menu = 2131492869;
			
			// aapt resource value: 0x7f0e0006
			public const int new_project_entername_menu = 2131492870;
			
			// aapt resource value: 0x7f0e0007
			public const int program_actions_popup_menu = 2131492871;
			
			// aapt resource value: 0x7f0e0008
			public const int program_menu = 2131492872;
			
			// aapt resource value: 0x7f0e0009
			public const int projects_actions_popup_menu = 2131492873;
			
			// aapt resource value: 0x7f0e000a
			public const int projects_menu = 2131492874;
			
			// aapt resource value: 0x7f0e000b
			public const int settings_addlocation_menu = 2131492875;
			
			// aapt resource value: 0x7f0e000c
			public const int settings_customcity_actions_popup_menu = 2131492876;
			
			// aapt resource value: 0x7f0e000d
			public const int settings_findlocation_menu = 2131492877;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0c0000
			public const int ic_launcher = 2131558400;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public partial class Plurals {
			
			// aapt resource value: 0x7f0f0000
			public const int mtrl_badge_content_description = 2131623936;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public partial class String
		{
			public const int abc_action_bar_home_description = 2131689475;

			public const int abc_action_bar_up_description = 2131689476;

			public const int abc_action_menu_overflow_description = 2131689477;

			public const int abc_action_mode_done = 2131689478;

			public const int abc_activity_chooser_view_see_all = 2131689479;

			public const int abc_activitychooserview_choose_application = 2131689480;

			public const int abc_capital_off = 2131689481;

			public const int abc_capital_on = 2131689482;

			public const int abc_menu_alt_shortcut_label = 2131689483;

			public const int abc_menu_ctrl_shortcut_label = 2131689484;

			public const int abc_menu_delete_shortcut_label = 2131689485;

			public const int abc_menu_enter_shortcut_label = 2131689486;

			public const int abc_menu_function_shortcut_label = 2131689487;

			public const int abc_menu_meta_shortcut_label = 2131689488;

			public const int abc_menu_shift_shortcut_label = 2131689489;

			public const int abc_menu_space_shortcut_label = 2131689490;

			public const int abc_menu_sym_shortcut_label = 2131689491;

			public const int abc_prepend_shortcut_label = 2131689492;

			public const int abc_search_hint = 2131689493;

			public const int abc_searchview_description_clear = 2131689494;

			public const int abc_searchview_description_query = 2131689495;

			public const int abc_searchview_description_search = 2131689496;

			public const int abc_searchview_description_submit = 2131689497;

			public const int abc_searchview_description_voice = 2131689498;

			public const int abc_shareactionprovider_share_with = 2131689499;

			public const int abc_shareactionprovider_share_with_application = 2131689500;

			public const int abc_toolbar_collapse_description = 2131689501;

			public const int about = 2131689502;

			public const int about_builddate = 2131689503;

			public const int about_name = 2131689504;

			public const int about_name_brand_rex = 2131689505;

			public const int about_opensourcelicences = 2131689506;

			public const int about_version = 2131689507;

			public const int action_accept = 2131689508;

			public const int action_add = 2131689509;

			public const int action_copy = 2131689510;

			public const int action_delete = 2131689511;

			public const int action_duplicate = 2131689512;

			public const int action_edit = 2131689513;

			public const int action_help = 2131689514;

			public const int action_import = 2131689515;

			public const int action_move_up_down = 2131689516;

			public const int action_paste = 2131689517;

			public const int action_refresh = 2131689518;

			public const int action_rename = 2131689519;

			public const int action_restore = 2131689520;

			public const int action_search = 2131689521;

			public const int action_select_multiple = 2131689522;

			public const int action_share = 2131689523;

			public const int action_sort_by = 2131689524;

			public const int action_sync_documents = 2131689525;

			public const int action_title_selected = 2131689526;

			public const int action_upload = 2131689527;

			public const int app_font = 2131689528;

			public const int app_name = 2131689529;

			public const int app_settings = 2131689530;

			public const int appbar_scrolling_view_behavior = 2131689531;

			public const int april_abbr = 2131689532;

			public const int ask_again = 2131689533;

			public const int astro = 2131689534;

			public const int august_abbr = 2131689535;

			public const int bottom_sheet_behavior = 2131689536;

			public const int bottomsheet_action_expand_halfway = 2131689537;

			public const int cancel = 2131689538;

			public const int channel = 2131689539;

			public const int channels = 2131689540;

			public const int character_counter_content_description = 2131689541;

			public const int character_counter_overflowed_content_description = 2131689542;

			public const int character_counter_pattern = 2131689543;

			public const int chip_text = 2131689544;

			public const int choose_clock_type = 2131689545;

			public const int clear_text_end_icon_content_description = 2131689546;

			public const int clock_type = 2131689547;

			public const int common_google_play_services_enable_button = 2131689548;

			public const int common_google_play_services_enable_text = 2131689549;

			public const int common_google_play_services_enable_title = 2131689550;

			public const int common_google_play_services_install_button = 2131689551;

			public const int common_google_play_services_install_text = 2131689552;

			public const int common_google_play_services_install_title = 2131689553;

			public const int common_google_play_services_notification_ticker = 2131689554;

			public const int common_google_play_services_unknown_issue = 2131689555;

			public const int common_google_play_services_unsupported_text = 2131689556;

			public const int common_google_play_services_update_button = 2131689557;

			public const int common_google_play_services_update_text = 2131689558;

			public const int common_google_play_services_update_title = 2131689559;

			public const int common_google_play_services_updating_text = 2131689560;

			public const int common_google_play_services_wear_update_text = 2131689561;

			public const int common_open_on_phone = 2131689562;

			public const int common_signin_button_text = 2131689563;

			public const int common_signin_button_text_long = 2131689564;

			public const int controlTypeFunctionDelta = 2131689565;

			public const int controlTypeFunctionDeltaDelay = 2131689566;

			public const int controlTypeFunctionExtra = 2131689567;

			public const int controlTypeFunctionOff = 2131689568;

			public const int copy_toast_msg = 2131689569;

			public const int day = 2131689570;

			public const int december_abbr = 2131689571;

			public const int device_restore_bluetooth = 2131689572;

			public const int device_restore_bluetooth_message = 2131689573;

			public const int device_restore_bluetooth_message_fail = 2131689574;

			public const int device_restore_bluetooth_message_invalid = 2131689575;

			public const int device_restore_bluetooth_message_succeed = 2131689576;

			public const int device_restore_bluetooth_message_used = 2131689577;

			public const int device_restore_bluetooth_message_warn = 2131689578;

			public const int device_settings = 2131689579;

			public const int devices = 2131689580;

			public const int devices_empty = 2131689581;

			public const int devices_no_bluetooth = 2131689582;

			public const int devices_no_permission = 2131689583;

			public const int devicesettings_datetime = 2131689584;

			public const int devicesettings_datetime_howto_current = 2131689585;

			public const int devicesettings_datetime_howto_custom = 2131689586;

			public const int devicesettings_datetime_howto_message = 2131689587;

			public const int devicesettings_description = 2131689588;

			public const int devicesettings_description_none = 2131689589;

			public const int devicesettings_enter_description_message = 2131689590;

			public const int devicesettings_enter_name_message = 2131689591;

			public const int devicesettings_enter_password_message = 2131689592;

			public const int devicesettings_extended_pb_button = 2131689593;

			public const int devicesettings_extended_pb_disable = 2131689594;

			public const int devicesettings_extended_pb_enable = 2131689595;

			public const int devicesettings_extended_pb_extra = 2131689596;

			public const int devicesettings_extended_pb_none = 2131689597;

			public const int devicesettings_extended_pb_onehourtest = 2131689598;

			public const int devicesettings_function = 2131689599;

			public const int devicesettings_function_channelstate = 2131689600;

			public const int devicesettings_function_testactive = 2131689601;

			public const int devicesettings_name = 2131689602;

			public const int devicesettings_password = 2131689603;

			public const int devicesettings_password_changed_message = 2131689604;

			public const int devicesettings_password_changed_title = 2131689605;

			public const int devicesettings_password_invalid = 2131689606;

			public const int devicesettings_password_missmatch = 2131689607;

			public const int devicesettings_password_repeat_message = 2131689608;

			public const int dimmer = 2131689609;

			public const int direct_control = 2131689610;

			public const int directcontrol_active = 2131689611;

			public const int directcontrol_auto = 2131689612;

			public const int directcontrol_disable = 2131689613;

			public const int directcontrol_enable = 2131689614;

			public const int directcontrol_extra = 2131689615;

			public const int directcontrol_functionchannel1 = 2131689616;

			public const int directcontrol_functionchannel2 = 2131689617;

			public const int directcontrol_passive = 2131689618;

			public const int directcontrol_test = 2131689619;

			public const int drawer_close = 2131689620;

			public const int drawer_open = 2131689621;

			public const int edit_program_calendar = 2131689622;

			public const int edit_program_exception = 2131689623;

			public const int edit_program_week = 2131689624;

			public const int enter_name = 2131689625;

			public const int error_icon_content_description = 2131689626;

			public const int error_title = 2131689627;

			public const int exposed_dropdown_menu_content_description = 2131689628;

			public const int fab_transformation_scrim_behavior = 2131689629;

			public const int fab_transformation_sheet_behavior = 2131689630;

			public const int fallback_menu_item_copy_link = 2131689631;

			public const int fallback_menu_item_open_in_browser = 2131689632;

			public const int fallback_menu_item_share_link = 2131689633;

			public const int february_abbr = 2131689634;

			public const int filter_all = 2131689635;

			public const int filter_astro = 2131689636;

			public const int filter_channel = 2131689637;

			public const int filter_no = 2131689638;

			public const int filter_yes = 2131689639;

			public const int friday_abbr = 2131689640;

			public const int help = 2131689641;

			public const int hh = 2131689642;

			public const int hide_bottom_view_on_scroll_behavior = 2131689643;

			public const int holidayProgramTypeSteadyOff = 2131689644;

			public const int holidayProgramTypeSteadyOn = 2131689645;

			public const int home = 2131689646;

			public const int icon_content_description = 2131689647;

			public const int import_result = 2131689648;

			public const int import_result_errors = 2131689649;

			public const int import_selection_title = 2131689650;

			public const int imprint = 2131689651;

			public const int Individual = 2131689472;

			public const int item_view_role_description = 2131689652;

			public const int january_abbr = 2131689653;

			public const int july_abbr = 2131689654;

			public const int june_abbr = 2131689655;

			public const int licenceagreement = 2131689656;

			public const int march_abbr = 2131689657;

			public const int material_clock_display_divider = 2131689658;

			public const int material_clock_toggle_content_description = 2131689659;

			public const int material_hour_selection = 2131689660;

			public const int material_hour_suffix = 2131689661;

			public const int material_minute_selection = 2131689662;

			public const int material_minute_suffix = 2131689663;

			public const int material_slider_range_end = 2131689664;

			public const int material_slider_range_start = 2131689665;

			public const int material_timepicker_am = 2131689666;

			public const int material_timepicker_clock_mode_description = 2131689667;

			public const int material_timepicker_hour = 2131689668;

			public const int material_timepicker_minute = 2131689669;

			public const int material_timepicker_pm = 2131689670;

			public const int material_timepicker_select_time = 2131689671;

			public const int material_timepicker_text_input_mode_description = 2131689672;

			public const int may_abbr = 2131689673;

			public const int message_connection_loss = 2131689674;

			public const int message_connectiondiscoveryerror = 2131689675;

			public const int message_connectionpairing = 2131689676;

			public const int message_connectionpairingrefused = 2131689677;

			public const int message_connectionrefused = 2131689678;

			public const int message_connectiontimeout = 2131689679;

			public const int message_connectionunexpectederror = 2131689680;

			public const int message_differentNumberOfOnAndOffDays = 2131689681;

			public const int message_exactswitchingtimers = 2131689682;

			public const int message_failedtoloadresource = 2131689683;

			public const int message_importprotocolerror = 2131689684;

			public const int message_importtimeout = 2131689685;

			public const int message_importunexpectederror = 2131689686;

			public const int message_invalidCombinationOfSwitchingTypes = 2131689687;

			public const int message_keynotavailableprotocolerror = 2131689688;

			public const int message_keynotemptyprotocolerror = 2131689689;

			public const int message_keytimeoutprotocolerror = 2131689690;

			public const int message_noOnDayDefined = 2131689691;

			public const int message_onAndOffTimesAreTheSame = 2131689692;

			public const int message_periodMinimum = 2131689693;

			public const int message_projectNameAlreadyExists = 2131689694;

			public const int message_projectNameCannotBeEmpty = 2131689695;

			public const int message_pulseChangedToRangeMinusOneSecond = 2131689696;

			public const int message_pulseTimeRange = 2131689697;

			public const int message_settingOnlyAvailableInExpertMode = 2131689698;

			public const int message_settingstimeout = 2131689699;

			public const int message_settingsunexpectederror = 2131689700;

			public const int message_startDateIsAfterEndDate = 2131689701;

			public const int message_switchoffmustbegreater = 2131689702;

			public const int message_uploadprotocolerror = 2131689703;

			public const int message_uploadsucceed = 2131689704;

			public const int message_uploadtimeout = 2131689705;

			public const int message_uploadunexpectederror = 2131689706;

			public const int mm = 2131689707;

			public const int monday_abbr = 2131689708;

			public const int month = 2131689709;

			public const int mtrl_badge_numberless_content_description = 2131689710;

			public const int mtrl_chip_close_icon_content_description = 2131689711;

			public const int mtrl_exceed_max_badge_number_content_description = 2131689712;

			public const int mtrl_exceed_max_badge_number_suffix = 2131689713;

			public const int mtrl_picker_a11y_next_month = 2131689714;

			public const int mtrl_picker_a11y_prev_month = 2131689715;

			public const int mtrl_picker_announce_current_selection = 2131689716;

			public const int mtrl_picker_cancel = 2131689717;

			public const int mtrl_picker_confirm = 2131689718;

			public const int mtrl_picker_date_header_selected = 2131689719;

			public const int mtrl_picker_date_header_title = 2131689720;

			public const int mtrl_picker_date_header_unselected = 2131689721;

			public const int mtrl_picker_day_of_week_column_header = 2131689722;

			public const int mtrl_picker_invalid_format = 2131689723;

			public const int mtrl_picker_invalid_format_example = 2131689724;

			public const int mtrl_picker_invalid_format_use = 2131689725;

			public const int mtrl_picker_invalid_range = 2131689726;

			public const int mtrl_picker_navigate_to_year_description = 2131689727;

			public const int mtrl_picker_out_of_range = 2131689728;

			public const int mtrl_picker_range_header_only_end_selected = 2131689729;

			public const int mtrl_picker_range_header_only_start_selected = 2131689730;

			public const int mtrl_picker_range_header_selected = 2131689731;

			public const int mtrl_picker_range_header_title = 2131689732;

			public const int mtrl_picker_range_header_unselected = 2131689733;

			public const int mtrl_picker_save = 2131689734;

			public const int mtrl_picker_text_input_date_hint = 2131689735;

			public const int mtrl_picker_text_input_date_range_end_hint = 2131689736;

			public const int mtrl_picker_text_input_date_range_start_hint = 2131689737;

			public const int mtrl_picker_text_input_day_abbr = 2131689738;

			public const int mtrl_picker_text_input_month_abbr = 2131689739;

			public const int mtrl_picker_text_input_year_abbr = 2131689740;

			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131689741;

			public const int mtrl_picker_toggle_to_day_selection = 2131689742;

			public const int mtrl_picker_toggle_to_text_input_mode = 2131689743;

			public const int mtrl_picker_toggle_to_year_selection = 2131689744;

			public const int new_program_calendar = 2131689745;

			public const int new_program_exception = 2131689746;

			public const int new_program_movable = 2131689747;

			public const int new_program_type = 2131689748;

			public const int new_program_validFrom = 2131689749;

			public const int new_program_validTo = 2131689750;

			public const int new_program_week = 2131689751;

			public const int new_program_yearly = 2131689752;

			public const int new_project = 2131689753;

			public const int no = 2131689754;

			public const int november_abbr = 2131689755;

			public const int october_abbr = 2131689756;

			public const int ok = 2131689757;

			public const int on_duration = 2131689758;

			public const int options = 2131689759;

			public const int password_toggle_content_description = 2131689760;

			public const int path_password_eye = 2131689761;

			public const int path_password_eye_mask_strike_through = 2131689762;

			public const int path_password_eye_mask_visible = 2131689763;

			public const int path_password_strike_through = 2131689764;

			public const int privacypolicy = 2131689765;

			public const int ProgOff = 2131689473;

			public const int ProgOn = 2131689474;

			public const int program_calendar = 2131689766;

			public const int program_exception = 2131689767;

			public const int program_week = 2131689768;

			public const int programs_calendar = 2131689769;

			public const int programs_copy_multiple = 2131689770;

			public const int programs_copy_single = 2131689771;

			public const int programs_delete_multiple = 2131689772;

			public const int programs_delete_single = 2131689773;

			public const int programs_empty = 2131689774;

			public const int programs_exception = 2131689775;

			public const int programs_full = 2131689776;

			public const int programs_paste_from_clipboard = 2131689777;

			public const int programs_paste_notok = 2131689778;

			public const int programs_paste_ok = 2131689779;

			public const int programs_week = 2131689780;

			public const int project_name = 2131689781;

			public const int projects = 2131689782;

			public const int projects_delete_multiple = 2131689783;

			public const int projects_delete_single = 2131689784;

			public const int projects_empty = 2131689785;

			public const int restore = 2131689786;

			public const int saturday_abbr = 2131689787;

			public const int search_location = 2131689788;

			public const int search_menu_title = 2131689789;

			public const int select_switch_off_time = 2131689790;

			public const int select_switch_on_time = 2131689791;

			public const int september_abbr = 2131689792;

			public const int settingAngle = 2131689793;

			public const int settingAskBeforePastePrograms = 2131689794;

			public const int settingAstro = 2131689795;

			public const int settingAstroLatitude = 2131689796;

			public const int settingAstroLongitude = 2131689797;

			public const int settingAstroTimeZone = 2131689798;

			public const int settingChangementOfChannelExit = 2131689799;

			public const int settingChannel1 = 2131689800;

			public const int settingChannel2 = 2131689801;

			public const int settingControlInput = 2131689802;

			public const int settingControlInputDelay = 2131689803;

			public const int settingControlInputFunction = 2131689804;

			public const int settingCorrection = 2131689805;

			public const int settingCyclicSwitching = 2131689806;

			public const int settingCyclicSwitchingChannel1 = 2131689807;

			public const int settingCyclicSwitchingChannel2 = 2131689808;

			public const int settingCyclicSwitchingMode = 2131689809;

			public const int settingCyclicSwitchingPeriod = 2131689810;

			public const int settingCyclicSwitchingPulse = 2131689811;

			public const int settingDefaultLocation = 2131689812;

			public const int settingDegress = 2131689813;

			public const int settingDelay = 2131689814;

			public const int settingEarly = 2131689815;

			public const int settingEastWest = 2131689816;

			public const int settingExpertMode = 2131689817;

			public const int settingFindLocation = 2131689818;

			public const int settingHolidayFromDate = 2131689819;

			public const int settingHolidayMode = 2131689820;

			public const int settingHolidayPeriod = 2131689821;

			public const int settingHolidayProgram = 2131689822;

			public const int settingHolidayToDate = 2131689823;

			public const int settingHours = 2131689824;

			public const int settingLate = 2131689825;

			public const int settingLocation = 2131689826;

			public const int settingLocationsCustom = 2131689827;

			public const int settingLocationsCustomNone = 2131689828;

			public const int settingLocationsCustomUseButton = 2131689829;

			public const int settingLocationsStandard = 2131689830;

			public const int settingLx = 2131689831;

			public const int settingMinutes = 2131689832;

			public const int settingNorthSouth = 2131689833;

			public const int settingOffset = 2131689834;

			public const int settingOffsetType = 2131689835;

			public const int settingPlusMinus = 2131689836;

			public const int settingRandom = 2131689837;

			public const int settingSeconds = 2131689838;

			public const int settingSummerTime = 2131689839;

			public const int settingSummerTimeFromDate = 2131689840;

			public const int settingSummerTimeToDate = 2131689841;

			public const int settingSummerTimeType = 2131689842;

			public const int settingSummerTimeYear = 2131689843;

			public const int settingSunrise = 2131689844;

			public const int settingSunset = 2131689845;

			public const int settingSynchronization = 2131689846;

			public const int settingThreshold = 2131689847;

			public const int settingThresholdSwitchOff = 2131689848;

			public const int settingThresholdSwitchOn = 2131689849;

			public const int settingTime = 2131689850;

			public const int settingValueActive = 2131689851;

			public const int settingValueDaily = 2131689852;

			public const int settingValueNone = 2131689853;

			public const int settingValueOff = 2131689854;

			public const int settingValueOn = 2131689855;

			public const int settingValuePassive = 2131689856;

			public const int settingValueWeekly = 2131689857;

			public const int settings = 2131689858;

			public const int settingsAbbrEast = 2131689859;

			public const int settingsAbbrNorth = 2131689860;

			public const int settingsAbbrSouth = 2131689861;

			public const int settingsAbbrWest = 2131689862;

			public const int share_with_multiple = 2131689863;

			public const int share_with_single = 2131689864;

			public const int sortby_clocktype = 2131689865;

			public const int sortby_date = 2131689866;

			public const int sortby_name = 2131689867;

			public const int sortorder_asc = 2131689868;

			public const int sortorder_desc = 2131689869;

			public const int ss = 2131689870;

			public const int status_bar_notification_info_overflow = 2131689871;

			public const int summerTimeTypeEurope = 2131689872;

			public const int summerTimeTypeNone = 2131689873;

			public const int summerTimeTypeSpecial = 2131689874;

			public const int summerTimeTypeUSA = 2131689875;

			public const int sunday_abbr = 2131689876;

			public const int switch_astro = 2131689877;

			public const int switch_light = 2131689878;

			public const int switch_lighttime = 2131689879;

			public const int switch_off = 2131689880;

			public const int switch_on = 2131689881;

			public const int switch_time = 2131689882;

			public const int switching_cycles = 2131689883;

			public const int tab_details = 2131689884;

			public const int tab_graph = 2131689885;

			public const int tab_list = 2131689886;

			public const int thursday_abbr = 2131689887;

			public const int tuesday_abbr = 2131689888;

			public const int unknown = 2131689889;

			public const int wednesday_abbr = 2131689890;

			public const int yes = 2131689891;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
