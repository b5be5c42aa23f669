/*
 * Declares UI window classes; each sets its window name and an &-separated list of child node
 * names, then calls init. Public fields carry the same names as those nodes.
 */
using UnityEngine;

namespace VelteLix{
	public class DownLoadPackgePanel:MonoUIInterface {  // panel 

		public DownLoadPackgePanel( ) {  
			_nodeNames = "";
			_windowName = "DownLoadPackgePanel";
			init();
		}
	}

	public class FunctionPanelParent:MonoUIInterface {  // panel 
		
		public FunctionPanelParent( ) {  
			_nodeNames = "";
			_windowName = "FunctionPanelParent";
			init();
		}
	}

	public class OutPanel:MonoUIInterface {  // panel 
		
		public OutPanel( ) {  
			_nodeNames = "";
			_windowName = "OutPanel";
			init();
		}
	}

	public class ShopMonoView:MonoUIInterface {
		
		public UIPanel FillContainer;
		public UISprite XueYun;

		public ShopMonoView() {  
			// Two node names joined by &, matching the two public fields.
			_nodeNames = "FillContainer&XueYun";
			_windowName = "ShopMonoView";
			init();
		}
	}

	public class ShopTaskPanel:MonoUIInterface {  
		
		public GameObject PanelInternal;

		public ShopTaskPanel() {  
			_nodeNames = "PanelInternal";
			_windowName = "ShopTaskPanel";
			init();
		}
	}
}
