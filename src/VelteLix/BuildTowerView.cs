using UnityEngine;

namespace VelteLix
{
	// The tower-building window that TowerFightBuildTowerModule opens by name.
	public class BuildTowerView : NUIInterface
	{
		public UIPanel FillContainer;

		public BuildTowerView()
		{
			_nodeNames = "FillContainer";
			_windowName = "BuildTowerView";
			init();
		}
	}
}
