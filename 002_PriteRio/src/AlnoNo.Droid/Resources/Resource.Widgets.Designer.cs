#pragma warning disable 1591
// The view ids of the dialogs (custom_dialog, question_dialog, message_dialog, updown_load_dialog,
// sortby_dialog, timepicker_dialog) and of the project_entername_listitem_* rows.

namespace AlnoNo.Droid {
	
	public partial class Resource {
		
		public partial class Id {
			
			// aapt resource value: 0x7f080400
			public const int custom_dialog_content = 2131231744;
			// aapt resource value: 0x7f080401
			public const int custom_dialog_negative = 2131231745;
			// aapt resource value: 0x7f080402
			public const int custom_dialog_positive = 2131231746;
			// aapt resource value: 0x7f080403
			public const int message_dialog_input = 2131231747;
			// aapt resource value: 0x7f080404
			public const int message_dialog_message = 2131231748;
			// aapt resource value: 0x7f080405
			public const int message_dialog_second_input = 2131231749;
			// aapt resource value: 0x7f080406
			public const int message_dialog_second_message = 2131231750;
			// aapt resource value: 0x7f080407
			public const int project_entername_image = 2131231751;
			// aapt resource value: 0x7f080408
			public const int project_entername_input = 2131231752;
			// aapt resource value: 0x7f080409
			public const int project_entername_input_layout = 2131231753;
			// aapt resource value: 0x7f08040a
			public const int project_entername_key = 2131231754;
			// aapt resource value: 0x7f08040b
			public const int project_entername_value = 2131231755;
			// aapt resource value: 0x7f08040c
			public const int question_dialog_askagain = 2131231756;
			// aapt resource value: 0x7f08040d
			public const int question_dialog_question = 2131231757;
			// aapt resource value: 0x7f08040e
			public const int sortby_dialog_asc = 2131231758;
			// aapt resource value: 0x7f08040f
			public const int sortby_dialog_clocktype = 2131231759;
			// aapt resource value: 0x7f080410
			public const int sortby_dialog_date = 2131231760;
			// aapt resource value: 0x7f080411
			public const int sortby_dialog_desc = 2131231761;
			// aapt resource value: 0x7f080412
			public const int sortby_dialog_name = 2131231762;
			// aapt resource value: 0x7f080413
			public const int timepicker_dialog_hours = 2131231763;
			// aapt resource value: 0x7f080414
			public const int timepicker_dialog_minutes = 2131231764;
			// aapt resource value: 0x7f080415
			public const int timepicker_dialog_seconds = 2131231765;
			// aapt resource value: 0x7f080416
			public const int updown_load_dialog_message = 2131231766;
			// aapt resource value: 0x7f080417
			public const int updown_load_dialog_progress = 2131231767;
		}
	}
}
#pragma warning restore 1591
