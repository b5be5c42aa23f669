using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// Composes gems (ComposeGemView): up to five gems of one kind and level go into the slots and
	// make one gem of the next level. The lab's gem query reply shows this window and hands the
	// gems to refreshGemList; the compose order is cpeGem, answered as a gem reply with
	// copeSucc and the new gem's icon.
	public class GemModule : ModuleInterfaceNGUI
	{
		private static GemModule _instance;

		private static int _maxMaterial = 5;

		private ComposeGemView _root;

		private List<GemListBean> _gemList = new List<GemListBean>();

		private GemListBean _selectGem;

		private int _materialCount;

		public GemModule()
		{
			init();
		}

		public static GemModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new GemModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("ComposeGemView");
			_root = (ComposeGemView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.ComposeButton, Events.MOUSE_CLICK, composeClick);
			_root.addEvent(_root.CancelButton, Events.MOUSE_CLICK, cancelClick);
			_root.addEvent(_root.OneBG, Events.MOUSE_CLICK, slotClick);
			_root.addEvent(_root.TwoBG, Events.MOUSE_CLICK, slotClick);
			_root.addEvent(_root.ThreeBG, Events.MOUSE_CLICK, slotClick);
			_root.addEvent(_root.ThourBG, Events.MOUSE_CLICK, slotClick);
			_root.addEvent(_root.FiveBG, Events.MOUSE_CLICK, slotClick);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			_root.SixBG.spriteName = string.Empty;
			clearMaterial();
		}

		public void refreshGemList(GemHandleRecvBean recvBean)
		{
			if(recvBean == null)
			{
				return;
			}
			_gemList.Clear();
			addGems(recvBean.gemFireList);
			addGems(recvBean.gemCartridgeList);
			addGems(recvBean.gemShotList);
			addGems(recvBean.gemPipeList);
			string copeSucc = StringUtil.chgSpace(recvBean.copeSucc);
			if(copeSucc != string.Empty)
			{
				if(copeSucc == "Y")
				{
					_root.SixBG.spriteName = StringUtil.chgSpace(recvBean.copeIcon);
					PushMessageModule.instance.alert("合成成功");
				}
				else
				{
					_root.SixBG.spriteName = string.Empty;
					PushMessageModule.instance.alert("合成失败");
				}
			}
			clearMaterial();
		}

		private void addGems(List<GemListBean> list)
		{
			if(list == null)
			{
				return;
			}
			for(int i = 0; i < list.Count; i++)
			{
				// Only gems in the bag, not set in a gun, can be composed.
				if(list[i] != null && list[i].count > 0 && list[i].isNope != 2)
				{
					_gemList.Add(list[i]);
				}
			}
		}

		// A slot click puts the next gem that has two or more in the bag into the slots, as many
		// as there are, five at most.
		private void slotClick(Events evt)
		{
			List<GemListBean> candidates = _gemList.FindAll(gem => gem.count >= 2);
			if(candidates.Count == 0)
			{
				PushMessageModule.instance.alert("没有可合成的宝石");
				return;
			}
			int index = _selectGem == null ? 0 : (candidates.IndexOf(_selectGem) + 1) % candidates.Count;
			_selectGem = candidates[index];
			_materialCount = Mathf.Min(_selectGem.count, _maxMaterial);
			showMaterial();
		}

		private void clearMaterial()
		{
			_selectGem = null;
			_materialCount = 0;
			showMaterial();
		}

		private void showMaterial()
		{
			UISprite[] slots = new UISprite[]{_root.OneBG, _root.TwoBG, _root.ThreeBG, _root.ThourBG, _root.FiveBG};
			for(int i = 0; i < slots.Length; i++)
			{
				slots[i].spriteName = i < _materialCount ? _selectGem.icon : string.Empty;
			}
			if(_selectGem == null)
			{
				_root.InputTitle.label.text = string.Empty;
				_root.ValueLabel.text = "0/" + _maxMaterial;
				_root.FuseExpend.text = "0";
				return;
			}
			_root.InputTitle.label.text = StringUtil.chgSpace(_selectGem.baoShi) + " " + _selectGem.baoShiLevel + "级";
			_root.ValueLabel.text = _materialCount + "/" + _maxMaterial;
			_root.FuseExpend.text = _selectGem.inlayMoney * _materialCount + string.Empty;
		}

		private void composeClick(Events evt)
		{
			if(_selectGem == null || _materialCount < 2)
			{
				PushMessageModule.instance.alert("请放入宝石");
				return;
			}
			if(GameData.mainRole.goldMoney < _selectGem.inlayMoney * _materialCount)
			{
				PushMessageModule.instance.alert("金币不足");
				return;
			}
			CpeGemSendBean bean = new CpeGemSendBean();
			bean.cmd = "cpeGem";
			bean.gemType = _selectGem.gemID;
			bean.gemNumber = _materialCount + string.Empty;
			bean.gemLevel = _selectGem.baoShiLevel + string.Empty;
			bean.gemCopeList = new List<string>();
			for(int i = 0; i < _materialCount; i++)
			{
				bean.gemCopeList.Add(_selectGem.ID);
			}
			send(bean);
		}

		private void cancelClick(Events evt)
		{
			clearMaterial();
		}

		private void closeClick(Events evt)
		{
			hide();
			WonderLabModule.instance.show();
		}
	}
}
