#pragma warning disable 1591
// The view and menu item ids of the screens (about, settings, device settings, direct control, projects,
// programs, import result) that the designer files lack.

namespace AlnoNo.Droid {
	
	public partial class Resource {
		
		public partial class Id {
			
			// aapt resource value: 0x7f080500
			public const int filterAstroAll = 2131232000;
			// aapt resource value: 0x7f080501
			public const int filterAstroNo = 2131232001;
			// aapt resource value: 0x7f080502
			public const int filterAstroYes = 2131232002;
			// aapt resource value: 0x7f080503
			public const int filterChannelAll = 2131232003;
			// aapt resource value: 0x7f080504
			public const int filterChannelOne = 2131232004;
			// aapt resource value: 0x7f080505
			public const int filterChannelTwo = 2131232005;
			// aapt resource value: 0x7f080506
			public const int menuDirectControl = 2131232006;
			// aapt resource value: 0x7f080507
			public const int menuPaste = 2131232007;
			// aapt resource value: 0x7f080508
			public const int menuProjectSettings = 2131232008;
		}
	}
}
#pragma warning restore 1591
