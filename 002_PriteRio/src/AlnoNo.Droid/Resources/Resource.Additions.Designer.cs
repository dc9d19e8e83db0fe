#pragma warning disable 1591
// The resources the designer files lack, and the names under which the code reads designer resources.

namespace AlnoNo.Droid {
	
	public partial class Resource {
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f030000
			public const int state_movable = 2130903040;
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f050000
			public const int accentColor = 2131034112;
			// aapt resource value: 0x7f050001
			public const int colorAccent = 2131034113;
			// aapt resource value: 0x7f050002
			public const int graphOffBackgroundColor = 2131034114;
			// aapt resource value: 0x7f050003
			public const int mainColor19 = 2131034115;
			// aapt resource value: 0x7f050004
			public const int widgets_grayNormal = 2131034116;
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f060000
			public const int activity_project_fab_menu_move_distance = 2131099648;
			// aapt resource value: 0x7f060001
			public const int common_fab_menu_gap = 2131099649;
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f0700fb
			public const int horizontal_divider = 2131165435;
			// aapt resource value: 0x7f0700fc
			public const int ic_arrow_left = 2131165436;
			// aapt resource value: 0x7f0700fd
			public const int icon_64_ic_horloge_autres = 2131165437;
			// aapt resource value: 0x7f070101
			public const int icon_64_ic_horloge_miniinterrupteur = 2131165441;
			// aapt resource value: 0x7f070104
			public const int icon_96_ic_horloge_ampoule = 2131165444;
			// aapt resource value: 0x7f070105
			public const int icon_96_ic_horloge_autres = 2131165445;
			// aapt resource value: 0x7f070109
			public const int icon_96_ic_horloge_miniinterrupteur = 2131165449;
			// aapt resource value: 0x7f07010c
			public const int time_background = 2131165452;
			// aapt resource value: 0x7f07010d
			public const int widget_toggle_checkedmarker = 2131165453;
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f080300
			public const int acceptMenuItem = 2131231488;
			// aapt resource value: 0x7f080301
			public const int action_copy = 2131231489;
			// aapt resource value: 0x7f080302
			public const int action_share = 2131231490;
			// aapt resource value: 0x7f080303
			public const int action_trash = 2131231491;
			// aapt resource value: 0x7f080304
			public const int actionsCheckbox = 2131231492;
			// aapt resource value: 0x7f080305
			public const int actionsFrame = 2131231493;
			// aapt resource value: 0x7f080068
			public const int astro = 2131230824;
			// aapt resource value: 0x7f080306
			public const int button_devices = 2131231494;
			// aapt resource value: 0x7f080307
			public const int button_direct_control = 2131231495;
			// aapt resource value: 0x7f080308
			public const int button_projects = 2131231496;
			// aapt resource value: 0x7f080309
			public const int checkbox_actions = 2131231497;
			// aapt resource value: 0x7f08030a
			public const int clockTypeImageView = 2131231498;
			// aapt resource value: 0x7f08030b
			public const int clockTypeTextView = 2131231499;
			// aapt resource value: 0x7f0800a6
			public const int date = 2131230886;
			// aapt resource value: 0x7f08030c
			public const int date_picker = 2131231500;
			// aapt resource value: 0x7f08030d
			public const int dayInfoItemYearMonth10View = 2131231501;
			// aapt resource value: 0x7f08030e
			public const int dayInfoItemYearMonth11View = 2131231502;
			// aapt resource value: 0x7f08030f
			public const int dayInfoItemYearMonth12View = 2131231503;
			// aapt resource value: 0x7f080310
			public const int dayInfoItemYearMonth1View = 2131231504;
			// aapt resource value: 0x7f080311
			public const int dayInfoItemYearMonth2View = 2131231505;
			// aapt resource value: 0x7f080312
			public const int dayInfoItemYearMonth3View = 2131231506;
			// aapt resource value: 0x7f080313
			public const int dayInfoItemYearMonth4View = 2131231507;
			// aapt resource value: 0x7f080314
			public const int dayInfoItemYearMonth5View = 2131231508;
			// aapt resource value: 0x7f080315
			public const int dayInfoItemYearMonth6View = 2131231509;
			// aapt resource value: 0x7f080316
			public const int dayInfoItemYearMonth7View = 2131231510;
			// aapt resource value: 0x7f080317
			public const int dayInfoItemYearMonth8View = 2131231511;
			// aapt resource value: 0x7f080318
			public const int dayInfoItemYearMonth9View = 2131231512;
			// aapt resource value: 0x7f080319
			public const int deleteAction = 2131231513;
			// aapt resource value: 0x7f08031a
			public const int detailLayout = 2131231514;
			// aapt resource value: 0x7f08031b
			public const int device_name = 2131231515;
			// aapt resource value: 0x7f08031c
			public const int device_type_image = 2131231516;
			// aapt resource value: 0x7f08031d
			public const int device_type_name = 2131231517;
			// aapt resource value: 0x7f08031e
			public const int Drawer = 2131231518;
			// aapt resource value: 0x7f08031f
			public const int empty_view = 2131231519;
			// aapt resource value: 0x7f080320
			public const int empty_view_text = 2131231520;
			// aapt resource value: 0x7f080321
			public const int empty_view_title = 2131231521;
			// aapt resource value: 0x7f080322
			public const int emptyView = 2131231522;
			// aapt resource value: 0x7f080323
			public const int fab = 2131231523;
			// aapt resource value: 0x7f080324
			public const int fabFrame = 2131231524;
			// aapt resource value: 0x7f080325
			public const int fabNewElement = 2131231525;
			// aapt resource value: 0x7f080326
			public const int fragmentSettingsFindLocationMap = 2131231526;
			
			// aapt resource value: 0x7f08038d
			public const int fragment_container = 2131231629;
			
			// aapt resource value: 0x7f08038e
			public const int MenuAbout = 2131231630;
			
			// aapt resource value: 0x7f08038f
			public const int MenuAppSettings = 2131231631;
			
			// aapt resource value: 0x7f080390
			public const int MenuHelp = 2131231632;
			// aapt resource value: 0x7f080327
			public const int frame_actions = 2131231527;
			// aapt resource value: 0x7f080328
			public const int framePicker1 = 2131231528;
			// aapt resource value: 0x7f080329
			public const int framePicker2 = 2131231529;
			// aapt resource value: 0x7f08032a
			public const int framePicker3 = 2131231530;
			// aapt resource value: 0x7f08032b
			public const int framePicker4 = 2131231531;
			// aapt resource value: 0x7f0800fd
			public const int friday = 2131230973;
			// aapt resource value: 0x7f08032c
			public const int graph_view = 2131231532;
			// aapt resource value: 0x7f08032d
			public const int imageLayout = 2131231533;
			public const int item_channel_program_header = settingHeaderName;
			// aapt resource value: 0x7f08032f
			public const int item_project_channel_week_program_actions_checkbox = 2131231535;
			// aapt resource value: 0x7f080330
			public const int item_project_channel_week_program_actions_frame = 2131231536;
			// aapt resource value: 0x7f080331
			public const int item_project_channel_week_program_contents = 2131231537;
			// aapt resource value: 0x7f080332
			public const int item_project_channel_week_program_friday = 2131231538;
			// aapt resource value: 0x7f080333
			public const int item_project_channel_week_program_monday = 2131231539;
			// aapt resource value: 0x7f080334
			public const int item_project_channel_week_program_saturday = 2131231540;
			// aapt resource value: 0x7f080335
			public const int item_project_channel_week_program_select_checkbox = 2131231541;
			// aapt resource value: 0x7f080336
			public const int item_project_channel_week_program_select_frame = 2131231542;
			// aapt resource value: 0x7f080337
			public const int item_project_channel_week_program_sunday = 2131231543;
			// aapt resource value: 0x7f080338
			public const int item_project_channel_week_program_switch_off_hour_min = 2131231544;
			// aapt resource value: 0x7f080339
			public const int item_project_channel_week_program_switch_off_second = 2131231545;
			// aapt resource value: 0x7f08033a
			public const int item_project_channel_week_program_switch_on_hour_min = 2131231546;
			// aapt resource value: 0x7f08033b
			public const int item_project_channel_week_program_switch_on_second = 2131231547;
			// aapt resource value: 0x7f08033c
			public const int item_project_channel_week_program_thursday = 2131231548;
			// aapt resource value: 0x7f08033d
			public const int item_project_channel_week_program_tuesday = 2131231549;
			// aapt resource value: 0x7f08033e
			public const int item_project_channel_week_program_wednesday = 2131231550;
			// aapt resource value: 0x7f08033f
			public const int item_project_channel_week_weekday_range = 2131231551;
			// aapt resource value: 0x7f08012d
			public const int label = 2131231021;
			// aapt resource value: 0x7f080135
			public const int light_and_time = 2131231029;
			// aapt resource value: 0x7f080136
			public const int light_only = 2131231030;
			// aapt resource value: 0x7f080340
			public const int list = 2131231552;
			// aapt resource value: 0x7f080341
			public const int MenuCommands = 2131231553;
			// aapt resource value: 0x7f080342
			public const int menuDelete = 2131231554;
			// aapt resource value: 0x7f080343
			public const int MenuDevices = 2131231555;
			// aapt resource value: 0x7f080344
			public const int menuDuplicate = 2131231556;
			// aapt resource value: 0x7f080345
			public const int MenuHome = 2131231557;
			// aapt resource value: 0x7f080346
			public const int menuLibraryImport = 2131231558;
			// aapt resource value: 0x7f080347
			public const int menuLibrarySearch = 2131231559;
			// aapt resource value: 0x7f080348
			public const int menuLibrarySort = 2131231560;
			// aapt resource value: 0x7f080349
			public const int MenuPrograms = 2131231561;
			// aapt resource value: 0x7f08034a
			public const int MenuProjects = 2131231562;
			// aapt resource value: 0x7f08034b
			public const int MenuRemoteControl = 2131231563;
			// aapt resource value: 0x7f08034c
			public const int menuRename = 2131231564;
			// aapt resource value: 0x7f08034d
			public const int menuSelect = 2131231565;
			// aapt resource value: 0x7f08034e
			public const int menuShare = 2131231566;
			// aapt resource value: 0x7f08034f
			public const int menuSyncProjects = 2131231567;
			// aapt resource value: 0x7f080350
			public const int menuUpload = 2131231568;
			// aapt resource value: 0x7f080351
			public const int MenuWeekSimulation = 2131231569;
			// aapt resource value: 0x7f08015d
			public const int monday = 2131231069;
			// aapt resource value: 0x7f080352
			public const int name = 2131231570;
			// aapt resource value: 0x7f080353
			public const int nameTextView = 2131231571;
			// aapt resource value: 0x7f080354
			public const int NavigationView = 2131231572;
			// aapt resource value: 0x7f080355
			public const int numberPicker1 = 2131231573;
			// aapt resource value: 0x7f080356
			public const int numberPicker2 = 2131231574;
			// aapt resource value: 0x7f080357
			public const int numberPicker3 = 2131231575;
			// aapt resource value: 0x7f080358
			public const int numberPicker4 = 2131231576;
			// aapt resource value: 0x7f080359
			public const int numberPickerBox = 2131231577;
			// aapt resource value: 0x7f08035a
			public const int onDurationValueView = 2131231578;
			// aapt resource value: 0x7f08035b
			public const int PdfView = 2131231579;
			// aapt resource value: 0x7f08035c
			public const int programItemMovableImage = 2131231580;
			// aapt resource value: 0x7f08035d
			public const int programItemProgTypeView = 2131231581;
			// aapt resource value: 0x7f08035e
			public const int programItemYearLabel = 2131231582;
			// aapt resource value: 0x7f08035f
			public const int programItemYearlyImage = 2131231583;
			// aapt resource value: 0x7f080360
			public const int programItemYearMonthsView = 2131231584;
			// aapt resource value: 0x7f080361
			public const int project_channel_program_list_fab = 2131231585;
			// aapt resource value: 0x7f080362
			public const int project_channel_program_list_fab_background = 2131231586;
			// aapt resource value: 0x7f080363
			public const int project_channel_program_list_fab_new_layout = 2131231587;
			// aapt resource value: 0x7f080364
			public const int project_channel_program_list_fab_new_layout2 = 2131231588;
			// aapt resource value: 0x7f080365
			public const int project_channel_program_list_fab_new_layout3 = 2131231589;
			// aapt resource value: 0x7f080366
			public const int project_channel_program_list_recyclerview = 2131231590;
			// aapt resource value: 0x7f080367
			public const int project_channel_week_program_actions_copy = 2131231591;
			// aapt resource value: 0x7f080368
			public const int project_channel_week_program_actions_delete = 2131231592;
			// aapt resource value: 0x7f080369
			public const int project_channel_week_program_actions_move = 2131231593;
			// aapt resource value: 0x7f08036a
			public const int project_channel_week_program_actions_multi_select = 2131231594;
			// aapt resource value: 0x7f08036b
			public const int project_program_section_ex_type_individual = 2131231595;
			// aapt resource value: 0x7f08036c
			public const int project_program_section_ex_type_prog_off = 2131231596;
			// aapt resource value: 0x7f08036d
			public const int project_program_section_ex_type_prog_on = 2131231597;
			// aapt resource value: 0x7f08036e
			public const int project_program_section_switch = 2131231598;
			// aapt resource value: 0x7f08036f
			public const int projectChannelFragmentViewPager = 2131231599;
			// aapt resource value: 0x7f080370
			public const int projectEnterNameFragmentRecyclerView = 2131231600;
			// aapt resource value: 0x7f080371
			public const int recyclerView = 2131231601;
			// aapt resource value: 0x7f080372
			public const int refresh_layout = 2131231602;
			// aapt resource value: 0x7f080373
			public const int restore = 2131231603;
			// aapt resource value: 0x7f0801c4
			public const int saturday = 2131231172;
			// aapt resource value: 0x7f080374
			public const int selectableCheckBox = 2131231604;
			// aapt resource value: 0x7f080375
			public const int selectableFrame = 2131231605;
			// aapt resource value: 0x7f080376
			public const int settingFindLocationAccept = 2131231606;
			// aapt resource value: 0x7f080377
			public const int settingFindLocationSearch = 2131231607;
			// aapt resource value: 0x7f080378
			public const int settingHeaderName = 2131231608;
			// aapt resource value: 0x7f080379
			public const int settingName = 2131231609;
			// aapt resource value: 0x7f08037a
			public const int settingOn = 2131231610;
			// aapt resource value: 0x7f08037b
			public const int settingsOptionCheckBox = 2131231611;
			// aapt resource value: 0x7f08037c
			public const int settingsOptionFrame = 2131231612;
			// aapt resource value: 0x7f08037d
			public const int SettingsRecyclerView = 2131231613;
			// aapt resource value: 0x7f08037e
			public const int settingValue = 2131231614;
			// aapt resource value: 0x7f08020b
			public const int sunday = 2131231243;
			// aapt resource value: 0x7f08037f
			public const int switchingCyclesValueView = 2131231615;
			// aapt resource value: 0x7f080380
			public const int tabLayoutTab1TextView = 2131231616;
			// aapt resource value: 0x7f080381
			public const int tabLayoutTab2TextView = 2131231617;
			// aapt resource value: 0x7f080382
			public const int textSettingsFindLocationCity = 2131231618;
			// aapt resource value: 0x7f080383
			public const int textViewHeader1 = 2131231619;
			// aapt resource value: 0x7f080384
			public const int textViewHeader2 = 2131231620;
			// aapt resource value: 0x7f080385
			public const int textViewHeader3 = 2131231621;
			// aapt resource value: 0x7f080386
			public const int textViewHeader4 = 2131231622;
			// aapt resource value: 0x7f080259
			public const int thursday = 2131231321;
			// aapt resource value: 0x7f08025c
			public const int time = 2131231324;
			// aapt resource value: 0x7f080387
			public const int time_picker_three = 2131231623;
			// aapt resource value: 0x7f08025d
			public const int time_toggle = 2131231325;
			// aapt resource value: 0x7f080262
			public const int toggle_group = 2131231330;
			// aapt resource value: 0x7f080388
			public const int Toolbar = 2131231624;
			// aapt resource value: 0x7f080271
			public const int tuesday = 2131231345;
			// aapt resource value: 0x7f080389
			public const int updatedTextView = 2131231625;
			// aapt resource value: 0x7f080284
			public const int wednesday = 2131231364;
			// aapt resource value: 0x7f08038a
			public const int widget_toggle_image = 2131231626;
			// aapt resource value: 0x7f08038b
			public const int widget_toggle_marker = 2131231627;
			// aapt resource value: 0x7f08038c
			public const int widget_toggle_text = 2131231628;
		}
		
		public partial class Layout {
			
			public const int DeviceItem = device_listitem;
			public const int Devices = devices_fragment;
			public const int Home = home_fragment;
			public const int ImportActivity = new_project_activity;
			public const int Main = drawer_activity;
			public const int NewProject = new_project_activity;
			public const int Pdf = pdf_fragment;
			public const int Settings = settings_fragment;
			public const int dialog_picker_date = datepicker_dialog;
			public const int dialog_picker_three = generic_picker_dialog;
			public const int fragment_project_channel = project_channel_fragment;
			public const int fragment_project_channel_program_graph = graph_year;
			public const int fragment_project_enter_name = project_entername_fragment;
			public const int fragment_settings_findlocation = settings_findlocation_fragment;
			public const int frame_projects = projects_fragment;
			public const int item_channel_program_header = generic_headeritem;
			public const int item_project_channel_exception_program = program_exception_listitem;
			public const int item_project_channel_week_program = program_week_listitem;
			public const int item_project_channel_year_program = program_calendar_listitem;
			public const int layout_number_picker = generic_picker_view;
			public const int layout_settings_customcity_item = settings_customcity_listitem;
			public const int layout_settings_findlocationbygps_item = settings_defaultcity_listitem;
			public const int layout_settings_header = generic_headeritem;
			public const int layout_settings_item = settings_listitem;
			public const int layout_settings_onoff_item = settings_switch_listitem;
			public const int list_item_project = project_listitem;
			public const int view_program_exception = edit_program_end_section;
			public const int view_program_exception_calendar = edit_program_exception_type_section;
			public const int view_program_start_date = edit_program_switch_yearly_section;
			public const int view_program_switch_days_off = edit_program_week_off_section;
			public const int view_program_switch_days_on = edit_program_week_on_section;
			public const int widget_CircularImageToggle = view_circularimagetoggle;
			public const int widget_CircularTextToggle = view_circulartexttoggle;

			// aapt resource value: 0x7f0b00bc
			public const int fragment_project_channel_list = 2131427516;
		}
		
		public partial class Menu {
			
			public const int device = devices_actions_popup_menu;
			public const int fragment_project_enter_name = new_project_entername_menu;
			public const int menu_project_channel_week_program_actions = program_actions_popup_menu;
			public const int menu_project_list_item = projects_actions_popup_menu;
			public const int menu_project_program_list_multi = multiselect_menu;
			public const int menu_projects = projects_menu;
			public const int menu_projects_mult_select = multiselect_menu;
			public const int menu_settings_cityoptions = settings_customcity_actions_popup_menu;
			public const int menu_settings_findlocation = settings_findlocation_menu;
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0c0001
			public const int ic_exception_notholiday = 2131492865;
			// aapt resource value: 0x7f0c0002
			public const int ic_exception_notinprogram = 2131492866;
			// aapt resource value: 0x7f0c0003
			public const int ic_exception_notone = 2131492867;
		}
		
		public partial class String {
			
			public const int Devices = devices;
			public const int DrawerLayoutDescriptionCloseDrawer = drawer_close;
			public const int DrawerLayoutDescriptionOpenDrawer = drawer_open;
			public const int DrawerTitle = app_name;
			public const int EmptyViewBluetoothNoPermissionDescription = devices_no_permission;
			public const int EmptyViewBluetoothOffDescription = devices_no_bluetooth;
			public const int EmptyViewDescription = devices_empty;
			public const int Home = home;
			public const int MessageExpertModeSettingsOnly = message_settingOnlyAvailableInExpertMode;
			public const int Ok = ok;
			public const int ProjectEnterNameSubtitle = enter_name;
			public const int ProjectNew = new_project;
			public const int ProjectUpload = action_upload;
			public const int SettingsHeaderCustomCity = settingLocationsCustom;
			public const int SettingsHeaderFindLocationByGPS = settingFindLocation;
			public const int SettingsHeaderLocationUsed = settingLocation;
			public const int SettingsTextCustomCitiesHint1 = settingLocationsCustomNone;
			public const int SettingsTextCustomCitiesHint2 = settingLocationsCustomUseButton;
			public const int SettingsTextSearchHint = search_location;
			public const int SucceedCompleted = message_uploadsucceed;
			public const int TitleExpertMode = settingExpertMode;
			public const int bluetooth_scan_error_bonding = message_connectionpairingrefused;
			public const int bluetooth_scan_pairing_message = message_connectionpairing;
			public const int common_cancel = cancel;
			public const int common_delete = action_delete;
			public const int common_dialog_message_channel_progaram_delete = programs_delete_multiple;
			public const int common_dialog_message_single_channel_program_delete = programs_delete_single;
			public const int common_dialog_title_delete = action_delete;
			public const int common_selected_items_count = action_title_selected;
			public const int day_friday = friday_abbr;
			public const int day_monday = monday_abbr;
			public const int day_saturday = saturday_abbr;
			public const int day_sunday = sunday_abbr;
			public const int day_thursday = thursday_abbr;
			public const int day_tuesday = tuesday_abbr;
			public const int day_wednesday = wednesday_abbr;
			public const int delete = action_delete;
			public const int dialog_delete_program_message = programs_delete_single;
			public const int edit_project_title_edit_calendar_program = edit_program_calendar;
			public const int edit_project_title_edit_exception_program = edit_program_exception;
			public const int edit_project_title_edit_week_program = edit_program_week;
			public const int edit_project_title_new_calendar_program = new_program_calendar;
			public const int edit_project_title_new_exception_program = new_program_exception;
			public const int edit_project_title_new_week_program = new_program_week;
			public const int project_channel_program_header_calendar = programs_calendar;
			public const int project_channel_program_header_exception = programs_exception;
			public const int project_channel_program_header_week = programs_week;
			public const int project_clock_astro = settingAstro;
			public const int project_clock_available = yes;
			public const int project_clock_channel_count = channels;
			public const int project_clock_exceptions = program_exception;
			public const int project_clock_lux = switch_light;
			public const int project_clock_not_available = no;
			public const int project_clock_standard = program_calendar;
			public const int project_clock_type = clock_type;
			public const int project_clock_week = program_week;
			public const int project_name_empty = message_projectNameCannotBeEmpty;
			public const int project_name_too_similar = message_projectNameAlreadyExists;
			public const int str_cancel = cancel;
			public const int str_confirm_delete = action_delete;
			public const int str_connect = device_settings;
			public const int str_delete_number_project_question = projects_delete_multiple;
			public const int str_delete_one_project_question = projects_delete_single;
			public const int str_my_projects = projects;
			public const int str_offline_mode_selected_count = action_title_selected;
			public const int str_ok = ok;
			public const int str_projects_sort_by_title = action_sort_by;
			public const int str_share = action_share;
			public const int str_share_number_projects = share_with_multiple;
			public const int title_program = tab_list;
			public const int unknown_project_name = unknown;

			// aapt resource value: 0x7f0f01a4
			public const int BluetoothDownloading = 2131689892;
			// aapt resource value: 0x7f0f01a5
			public const int SettingsHeaderAdvanced = 2131689893;
			// aapt resource value: 0x7f0f01a6
			public const int SettingsHeaderBasic = 2131689894;
			// aapt resource value: 0x7f0f01a7
			public const int SettingsTextSearchResults = 2131689895;
			// aapt resource value: 0x7f0f01a8
			public const int TitleSimpleMode = 2131689896;
			// aapt resource value: 0x7f0f01a9
			public const int common_toast_device_setting_enabled = 2131689897;
			// aapt resource value: 0x7f0f01aa
			public const int common_toast_program_off_enabled = 2131689898;
			// aapt resource value: 0x7f0f01ab
			public const int common_toast_program_on_enabled = 2131689899;
			// aapt resource value: 0x7f0f01ac
			public const int period_active = 2131689900;
			// aapt resource value: 0x7f0f01ad
			public const int controlTypeFunctionUnknown = 2131689901;
			
			// aapt resource value: 0x7f0f01ae
			public const int devicesettings_extended_pb_detectauto = 2131689902;
			
			// aapt resource value: 0x7f0f01af
			public const int devicesettings_extended_pb_detectbrightness = 2131689903;
			
			// aapt resource value: 0x7f0f01b0
			public const int devicesettings_extended_pb_detectmotion = 2131689904;
			
			// aapt resource value: 0x7f0f01b1
			public const int devicesettings_extended_pb_manualcontrol = 2131689905;
			
			// aapt resource value: 0x7f0f01b2
			public const int directcontrol__30minutepercycle = 2131689906;
			
			// aapt resource value: 0x7f0f01b3
			public const int directcontrol_forceon = 2131689907;
			
			// aapt resource value: 0x7f0f01b4
			public const int directcontrol_twicepercycle = 2131689908;
			
			// aapt resource value: 0x7f0f01b5
			public const int holidayProgramTypeAstro = 2131689909;
			
			// aapt resource value: 0x7f0f01b6
			public const int message_projectAlreadyExists = 2131689910;
			
			// aapt resource value: 0x7f0f01b7
			public const int message_settingsprotocolerror = 2131689911;
			
			// aapt resource value: 0x7f0f01b8
			public const int settingValueUnknown = 2131689912;
			
			// aapt resource value: 0x7f0f01b9
			public const int summerTimeTypeUserDefined = 2131689913;
			
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f110000
			public const int AlphaTheme = 2131820544;
			// aapt resource value: 0x7f110001
			public const int Theme_AppCompat_Light = 2131820545;
		}
		
		public partial class Styleable {
			
			// aapt resource value: { 0x01010119, 0x7F030001 }
			public static int[] CircularImageToggle = new int[] { 16843033, 2130903041 };
			// aapt resource value: 0
			public const int CircularImageToggle_android_src = 0;
			// aapt resource value: 1
			public const int CircularImageToggle_disabled_color = 1;
			// aapt resource value: { 0x01010095, 0x01010098, 0x0101014F }
			public static int[] CircularTextToggle = new int[] { 16842901, 16842904, 16843087 };
			// aapt resource value: 2
			public const int CircularTextToggle_android_text = 2;
			// aapt resource value: 1
			public const int CircularTextToggle_android_textColor = 1;
			// aapt resource value: 0
			public const int CircularTextToggle_android_textSize = 0;
			// aapt resource value: { 0x7F030002, 0x7F030003, 0x7F030004, 0x7F030005, 0x7F030006 }
			public static int[] HorizontalRangeLineView = new int[] { 2130903042, 2130903043, 2130903044, 2130903045, 2130903046 };
			// aapt resource value: 0
			public const int HorizontalRangeLineView_disabledColor = 0;
			// aapt resource value: 1
			public const int HorizontalRangeLineView_hasSeparators = 1;
			// aapt resource value: 2
			public const int HorizontalRangeLineView_hightlightColor = 2;
			// aapt resource value: 3
			public const int HorizontalRangeLineView_separatorColor = 3;
			// aapt resource value: 4
			public const int HorizontalRangeLineView_separatorWidth = 4;
		}
	}
}
#pragma warning restore 1591
