/*
 * Defines a panel window that sets its window name, then calls init.
 */
using UnityEngine;

namespace VelteLix
{
	public class DailyTaskPanel : NUIInterface
	{

		public DailyTaskPanel ( )
		{
			_nodeNames = "";
			_windowName = "DailyTaskPanel";
			init ();
		}
	}
}
