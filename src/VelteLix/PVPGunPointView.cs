using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds the gun point overlay: five fields and five names, in the same order.
	/// </summary>
	public class PVPGunPointView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIPanel GunPointPanel;	// Anchor - 2 Widget - 3 Panel - 3
		public UISprite GunPoint;	// Anchor - 3 UISprite - 1 Widget - 4
		public UIPanel AlertPanel;	// Anchor - 4 Widget - 5 Panel - 4
		public UILabel Message;	// Anchor - 5 UILabel - 1 Widget - 6

		public PVPGunPointView ( )
		{
			_nodeNames = "FillContainer" + "&" + "GunPointPanel" + "&" + "GunPoint" + "&" + "AlertPanel" + "&" + "Message";
			_windowName = "PVPGunPointView";
			init ();
		}
	}
}
