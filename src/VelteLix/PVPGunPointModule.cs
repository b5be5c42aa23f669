using UnityEngine;

namespace VelteLix
{
	// The crosshair of the first-person gun view: the camera managers place it where the aim ray
	// ends, colour it red over an enemy, and show short messages under it.
	public class PVPGunPointModule : ModuleInterfaceNGUI
	{
		private static PVPGunPointModule _instance;

		private static float _alertTime = 1.5f;

		private PVPGunPointView _root;

		private int _alertCount;

		public PVPGunPointModule()
		{
			init();
		}

		public static PVPGunPointModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PVPGunPointModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PVPGunPointView");
			_root = (PVPGunPointView)view;
			_root.layer = NUIInterface.BottomLayer + 1;
			hide();
		}

		public override void show()
		{
			base.showNoSetCamera();
			GameObjectUtil.hide(_root.AlertPanel.gameObject);
		}

		// pos is in UI coordinates (GameUtil.screenToUI); the crosshair keeps its depth.
		public void setGunPointPosition(Vector3 pos)
		{
			pos.z = _root.GunPoint.transform.localPosition.z;
			_root.GunPoint.transform.localPosition = pos;
		}

		public void changeColor(Color color)
		{
			_root.GunPoint.color = color;
		}

		public void alert(string message)
		{
			_alertCount++;
			_root.Message.text = message;
			GameObjectUtil.show(_root.AlertPanel.gameObject);
			Events param = new Events();
			param.data.put("alertCount", _alertCount);
			BatchManager.instance.addTask(param, alertComplete, _alertTime);
		}

		private void alertComplete(Events evt)
		{
			if((int)evt.data.get("alertCount") != _alertCount)
			{
				return;
			}
			GameObjectUtil.hide(_root.AlertPanel.gameObject);
		}
	}
}
