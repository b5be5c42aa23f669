using UnityEngine;

namespace VelteLix
{
	// The menu that pops up over a selected city building: level up, more information (or the
	// building's own action, such as "士兵") and, in edit mode, remove. A button raises SELECT with
	// "button" ("level_up", "more_info" or "delete") and "data", the building.
	public class PushLevelUpModule : ModuleInterfaceNGUI
	{
		private static PushLevelUpModule _instance;

		private PushLevelUpView _root;

		private GameObject _targetGo;

		public PushLevelUpModule()
		{
			init();
		}

		public static PushLevelUpModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new PushLevelUpModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("PushLevelUpView");
			_root = (PushLevelUpView)view;
			_root.layer = NUIInterface.MiddleLayer + 1;
			_root.addEvent(_root.LevelUpButton, Events.MOUSE_CLICK, levelUpClick);
			_root.addEvent(_root.MoreInfoButton, Events.MOUSE_CLICK, moreInfoClick);
			_root.addEvent(_root.DeleteButton, Events.MOUSE_CLICK, deleteClick);
			hide();
		}

		public void openWindow(string goodsID, string title, GameObject go, string moreInfoText, bool isEditorModule)
		{
			_targetGo = go;
			showNoSetCamera();
			_root.AlertLabel.text = StringUtil.chgSpace(title);
			moreInfoText = StringUtil.chgSpace(moreInfoText);
			_root.MoreInfoLabel.text = moreInfoText == string.Empty ? "信息" : moreInfoText;

			ShopGoodsListBean goods = GameUtil.getGoodsListBean(goodsID);
			if(goods != null && goods.canLevelUp)
			{
				GameObjectUtil.show(_root.LevelUpButton.gameObject);
			}
			else
			{
				GameObjectUtil.hide(_root.LevelUpButton.gameObject);
			}
			// Only edit mode removes buildings, and the system buildings stay.
			if(isEditorModule && (goods == null || goods.goodsKind != "XiTong"))
			{
				GameObjectUtil.show(_root.DeleteButton.gameObject);
			}
			else
			{
				GameObjectUtil.hide(_root.DeleteButton.gameObject);
			}
		}

		public void closeWindow()
		{
			if(isShow)
			{
				hide();
			}
			_targetGo = null;
		}

		private void levelUpClick(Events evt)
		{
			select("level_up");
		}

		private void moreInfoClick(Events evt)
		{
			select("more_info");
		}

		private void deleteClick(Events evt)
		{
			select("delete");
		}

		private void select(string button)
		{
			Events evt = new Events();
			evt.type = Events.SELECT;
			evt.data.put("button", button);
			evt.data.put("data", _targetGo);
			dispatch(evt);
		}
	}
}
