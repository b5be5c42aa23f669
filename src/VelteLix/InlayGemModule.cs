using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
	// Sets gems into the holes of a gun (InlayGemView). The lab's inlay query reply shows this
	// window and hands the gun, its open holes and gems, and the bag's gems to refreshInlayGem.
	// A hole click tries the next free gem in it; inlayGemHandler sends the holes (handler inlay)
	// or opens one more hole (openHole).
	public class InlayGemModule : ModuleInterfaceNGUI
	{
		private static InlayGemModule _instance;

		private static int _maxHole = 5;

		private InlayGemView _root;

		private GunListBean _gun;

		private int _gemHole;

		private List<GemListBean> _gemList = new List<GemListBean>();

		// The gems of each kind, kept apart because each kind raises another value of the gun.
		private List<GemListBean> _fireList = new List<GemListBean>();

		private List<GemListBean> _cartridgeList = new List<GemListBean>();

		private List<GemListBean> _shotList = new List<GemListBean>();

		private List<GemListBean> _pipeList = new List<GemListBean>();

		// The gem ID in each hole, as the server has it and as chosen now.
		private string[] _inlayList = new string[_maxHole];

		private string[] _chooseList = new string[_maxHole];

		public InlayGemModule()
		{
			init();
		}

		public static InlayGemModule instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new InlayGemModule();
				}
				return _instance;
			}
		}

		private void init()
		{
			initWindow("InlayGemView");
			_root = (InlayGemView)view;
			_root.layer = NUIInterface.MiddleLayer;
			_root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
			_root.addEvent(_root.InlayButton, Events.MOUSE_CLICK, inlayClick);
			_root.addEvent(_root.OpenButton, Events.MOUSE_CLICK, openClick);
			_root.addEvent(_root.CancleButton, Events.MOUSE_CLICK, cancelClick);
			_root.addEvent(_root.OneBG, Events.MOUSE_CLICK, holeOneClick);
			_root.addEvent(_root.TwoBG, Events.MOUSE_CLICK, holeTwoClick);
			_root.addEvent(_root.ThreeBG, Events.MOUSE_CLICK, holeThreeClick);
			_root.addEvent(_root.ThourBG, Events.MOUSE_CLICK, holeFourClick);
			_root.addEvent(_root.FiveBG, Events.MOUSE_CLICK, holeFiveClick);
			hide();
			// Set after the first hide, which then hides at once instead of sliding out.
			animationShow = true;
		}

		public override void show()
		{
			base.show();
			showInlay();
		}

		public void refreshInlayGem(InlayGemRecvBean recvBean)
		{
			if(recvBean == null)
			{
				return;
			}
			if(recvBean.gunListBean != null)
			{
				_gun = recvBean.gunListBean;
			}
			_gemHole = Mathf.Clamp(recvBean.gemHole, 0, _maxHole);
			_gemList.Clear();
			setGems(_fireList, recvBean.gemFireList);
			setGems(_cartridgeList, recvBean.gemCartridgeList);
			setGems(_shotList, recvBean.gemShotList);
			setGems(_pipeList, recvBean.gemPipeList);
			for(int i = 0; i < _maxHole; i++)
			{
				string id = recvBean.inlayGemList != null && i < recvBean.inlayGemList.Count ? StringUtil.chgSpace(recvBean.inlayGemList[i]) : string.Empty;
				_inlayList[i] = id;
				_chooseList[i] = id;
			}
			showInlay();
		}

		private void setGems(List<GemListBean> kindList, List<GemListBean> list)
		{
			kindList.Clear();
			if(list != null)
			{
				kindList.AddRange(list.FindAll(gem => gem != null));
			}
			_gemList.AddRange(kindList);
		}

		private GemListBean getGem(string id)
		{
			if(string.IsNullOrEmpty(id))
			{
				return null;
			}
			return _gemList.Find(gem => gem.ID == id);
		}

		private void showInlay()
		{
			UIPanel[] panels = new UIPanel[]{_root.LayUpOnePanel, _root.LayUpTwoPanel, _root.LayUpThreePanel, _root.LayUpThourPanel, _root.LayUpFivePanel};
			UISprite[] icons = new UISprite[]{_root.OneBG, _root.TwoBG, _root.ThreeBG, _root.ThourBG, _root.FiveBG};
			UILabel[] names = new UILabel[]{_root.LayUpOneLabel, _root.LayUpTwoLabel, _root.LayUpThreeLabel, _root.LayUpThourLabel, _root.LayUpFiveLabel};
			UILabel[] values = new UILabel[]{_root.LayUpOne, _root.LayUpTwo, _root.LayUpThree, _root.LayUpThour, _root.LayUpFive};
			int fire = _gun == null ? 0 : _gun.attack;
			int cartridge = _gun == null ? 0 : _gun.volume;
			int shot = _gun == null ? 0 : _gun.speed;
			int pipe = _gun == null ? 0 : _gun.accurate;
			int cost = 0;
			for(int i = 0; i < _maxHole; i++)
			{
				// Holes not opened yet stay hidden.
				if(i >= _gemHole)
				{
					GameObjectUtil.hide(panels[i].gameObject);
					continue;
				}
				GameObjectUtil.show(panels[i].gameObject);
				GemListBean gem = getGem(_chooseList[i]);
				icons[i].spriteName = gem == null ? string.Empty : gem.icon;
				names[i].text = gem == null ? "空" : StringUtil.chgSpace(gem.proName);
				values[i].text = gem == null ? string.Empty : "+" + gem.gemPropety;
				if(gem == null)
				{
					continue;
				}
				if(_chooseList[i] != _inlayList[i])
				{
					cost += gem.inlayMoney;
				}
				if(_fireList.Contains(gem))
				{
					fire += gem.gemPropety;
				}
				else if(_cartridgeList.Contains(gem))
				{
					cartridge += gem.gemPropety;
				}
				else if(_shotList.Contains(gem))
				{
					shot += gem.gemPropety;
				}
				else
				{
					pipe += gem.gemPropety;
				}
			}
			_root.Fire.text = fire + string.Empty;
			_root.Cartridge.text = cartridge + string.Empty;
			_root.Shot.text = shot + string.Empty;
			_root.Pipe.text = pipe + string.Empty;
			_root.FightPower.text = (fire + cartridge + shot + pipe) + string.Empty;
			_root.FuseExpend.text = cost + string.Empty;
			_root.InputTitle.label.text = _gun == null ? string.Empty : StringUtil.chgSpace(_gun.gunId);
			if(_gemHole >= _maxHole)
			{
				GameObjectUtil.hide(_root.OpenButton.gameObject);
			}
			else
			{
				GameObjectUtil.show(_root.OpenButton.gameObject);
			}
		}

		// The hole takes the next gem of the bag that is not set in a gun or chosen for another
		// hole; after the last one it is the gem the server has in it again.
		private void chooseGem(int hole)
		{
			if(hole >= _gemHole)
			{
				PushMessageModule.instance.alert("请先开启宝石孔");
				return;
			}
			List<GemListBean> free = _gemList.FindAll(gem => gem.isNope != 2 && gem.count > 0 && !chosenElsewhere(gem.ID, hole));
			// A gem in the hole that is not among the free ones (-1) starts the choice at the first.
			int index = free.IndexOf(getGem(_chooseList[hole]));
			_chooseList[hole] = index + 1 < free.Count ? free[index + 1].ID : _inlayList[hole];
			showInlay();
		}

		private bool chosenElsewhere(string id, int hole)
		{
			for(int i = 0; i < _maxHole; i++)
			{
				if(i != hole && _chooseList[i] == id)
				{
					return true;
				}
			}
			return false;
		}

		private void holeOneClick(Events evt)
		{
			chooseGem(0);
		}

		private void holeTwoClick(Events evt)
		{
			chooseGem(1);
		}

		private void holeThreeClick(Events evt)
		{
			chooseGem(2);
		}

		private void holeFourClick(Events evt)
		{
			chooseGem(3);
		}

		private void holeFiveClick(Events evt)
		{
			chooseGem(4);
		}

		private void sendInlay(string handler)
		{
			if(_gun == null)
			{
				return;
			}
			InlayGemSendBean bean = new InlayGemSendBean();
			bean.cmd = "inlayGemHandler";
			bean.handler = handler;
			bean.gunId = _gun.gunId;
			bean.inlayList = new List<string>(_chooseList);
			send(bean);
		}

		private void inlayClick(Events evt)
		{
			int cost = StringUtil.chgInt(_root.FuseExpend.text);
			if(cost > GameData.mainRole.goldMoney)
			{
				PushMessageModule.instance.alert("金币不足");
				return;
			}
			sendInlay("inlay");
		}

		private void openClick(Events evt)
		{
			if(_gemHole < _maxHole)
			{
				sendInlay("openHole");
			}
		}

		private void cancelClick(Events evt)
		{
			for(int i = 0; i < _maxHole; i++)
			{
				_chooseList[i] = _inlayList[i];
			}
			showInlay();
		}

		private void closeClick(Events evt)
		{
			hide();
			WonderLabModule.instance.show();
		}
	}
}
