#pragma warning disable 1591

namespace Brimeto.Ems {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Id {
			// aapt resource value: 0x7f040001
			public static int Log = 2130968577;
			
			// aapt resource value: 0x7f040002
			public static int Scroll = 2130968578;
			
			// aapt resource value: 0x7f040003
			public static int Tests = 2130968579;
			
			// aapt resource value: 0x7f040000
			public static int Title = 2130968576;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			// aapt resource value: 0x7f020000
			public static int Test = 2130837504;
			
			// aapt resource value: 0x7f020001
			public static int TestMain = 2130837505;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			// aapt resource value: 0x7f030003
			public static int ApplicationName = 2130903043;
			
			// aapt resource value: 0x7f030002
			public static int Hello = 2130903042;
			
			// aapt resource value: 0x7f030001
			public static int app_name = 2130903041;
			
			// aapt resource value: 0x7f030004
			public static int com_brimeto_empower_modulemanager_app_name = 2130903044;
			
			// aapt resource value: 0x7f030000
			public static int hello = 2130903040;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
