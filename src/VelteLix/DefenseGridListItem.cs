using UnityEngine;

namespace VelteLix
{
	/// <summary>
	/// Binds one row of a defense list: background, icon, lock icon and name label, in that order.
	/// </summary>
	public class DefenseGridListItem : NUIInterface // Widget - 1
	{
		public UISlicedSprite BG;	// Anchor - 1 UISlicedSprite - 1 Widget - 2
		public UISlicedSprite DefenseIcon;	// Anchor - 2 UISlicedSprite - 2 Widget - 3
		public UISprite LockIcon;	// Anchor - 3 UISprite - 1 Widget - 4
		public UILabel Name;	// Anchor - 4 UILabel - 1 Widget - 5

		public DefenseGridListItem ( )
		{
			_nodeNames = "BG" + "&" + "DefenseIcon" + "&" + "LockIcon" + "&" + "Name";
			_windowName = "DefenseGridListItem";
			init ();
		}
	}
}
