using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds only the fill container and a button labeled GoHome.
	/// </summary>
	public class PlazaView : NUIInterface // Widget - 1
	{
		public UIPanel FillContainer;	// Anchor - 1 Widget - 2 Panel - 2
		public UIImageButton GoHomeButton;	// Anchor - 2 UIImageButton - 1 UIButton - 1 Widget - 3

		public PlazaView ( )
		{
			_nodeNames = "FillContainer" + "&" + "GoHomeButton";
			_windowName = "PlazaView";
			init ();
		}
	}
}
