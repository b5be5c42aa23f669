using UnityEngine;

namespace VelteLix
{
	// The red haze over the screen when the main role is hit: play shows it at full strength and
	// fades it out.
	public class XueYunModule : ModuleInterfaceNGUI
	{
		private static XueYunModule _instance;

		private static float _fadeTime = 0.5f;

		private XueYunView _root;

		// Counts the plays, so only the fade of the last one hides the window.
		private int _playCount;

		public XueYunModule()
		{
			init();
		}

		public static XueYunModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new XueYunModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("XueYunView");
			_root = (XueYunView)view;
			_root.layer = NUIInterface.BottomLayer;
			hide();
		}

		public void play()
		{
			_playCount++;
			showNoSetCamera();
			_root.XueYun.alpha = 1f;
			TweenAlpha.Begin(_root.XueYun.gameObject, _fadeTime, 0f);
			Events param = new Events();
			param.data.put("playCount", _playCount);
			BatchManager.instance.addTask(param, fadeComplete, _fadeTime);
		}

		private void fadeComplete(Events evt)
		{
			if((int)evt.data.get("playCount") != _playCount)
			{
				return;
			}
			hide();
		}
	}
}
