/*
 * Holds the nested Style resource class, whose ids are refreshed on first use.
 */
namespace BrazilianFootball.Droid {
	public partial class Resource {
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
