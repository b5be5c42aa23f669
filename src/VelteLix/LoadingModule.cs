using UnityEngine;

namespace VelteLix
{
	// The loading screen: its top and bottom halves slide together over the screen, then the
	// complete method runs (usually to change scene under it); close slides them apart and hides
	// it. With autoClose it opens again by itself once the complete method has run.
	public class LoadingModule : ModuleInterfaceNGUI
	{
		private static LoadingModule _instance;

		private static float _moveTime = 0.3f;

		private LoadingView _root;

		private Dispatcher.Method _completeMethod;

		private object _data;

		private bool _autoClose;

		// Counts the opens, so a task left from an earlier open does nothing.
		private int _openCount;

		public LoadingModule()
		{
			init();
		}

		public static LoadingModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new LoadingModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("LoadingView");
			_root = (LoadingView)view;
			_root.layer = NUIInterface.TopLayer - 1;
			hide();
		}

		public void open(object data, Dispatcher.Method completeMethod, bool autoClose = false)
		{
			_data = data;
			_completeMethod = completeMethod;
			_autoClose = autoClose;
			_openCount++;

			showNoSetCamera();
			moveHalves(0f, false);
			moveHalves(_moveTime, true);

			Events param = new Events();
			param.data.put("openCount", _openCount);
			BatchManager.instance.addTask(param, closedComplete, _moveTime + 0.05f);
		}

		public void close()
		{
			if(!isShow)
			{
				return;
			}
			moveHalves(_moveTime, false);

			Events param = new Events();
			param.data.put("openCount", _openCount);
			BatchManager.instance.addTask(param, openedComplete, _moveTime + 0.05f);
		}

		// Slides the halves to the middle (closed) or one screen height away (open).
		private void moveHalves(float time, bool closed)
		{
			float y = closed ? 0f : GameConstants.normalScreenH;
			moveTo(_root.TopContainer, y, time);
			moveTo(_root.BottomContainer, -y, time);
		}

		private void moveTo(GameObject go, float y, float time)
		{
			if(go == null)
			{
				return;
			}
			Vector3 pos = go.transform.localPosition;
			pos.x = 0f;
			pos.y = y;
			if(time <= 0f)
			{
				go.transform.localPosition = pos;
				return;
			}
			TweenPosition.Begin(go, time, pos);
		}

		private void closedComplete(Events evt)
		{
			if((int)evt.data.get("openCount") != _openCount)
			{
				return;
			}
			Dispatcher.Method method = _completeMethod;
			_completeMethod = null;
			if(method != null)
			{
				Events completeEvt = new Events();
				completeEvt.type = Events.COMPLETE;
				completeEvt.data.put("data", _data);
				method(completeEvt);
			}
			if(_autoClose)
			{
				close();
			}
		}

		private void openedComplete(Events evt)
		{
			// A newer open keeps the screen up.
			if((int)evt.data.get("openCount") != _openCount)
			{
				return;
			}
			hide();
		}
	}
}
