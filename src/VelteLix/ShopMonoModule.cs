using UnityEngine;

namespace VelteLix{
	public class ShopMonoModule:MonoModuleInterface {  

		private Events _event = new Events();
		private AlertView _root;
		public UILabel label;

		public ShopMonoModule () {
		}
		
		/// <summary>
		/// Unity calls Start before the first frame, which builds the ShopMonoView window.
		/// </summary>
		private void Start() {
			init();
		}
		
		private void init () {
			initWindow("ShopMonoView");
		}

		public override void show()
		{
			base.show();
			_event.data.put("button","N");
			dispatch(_event);

		}

		public override void hide()
		{
			base.hide ();
		}
		
	}
}
