/*
 * Runs the shop screen as a lazily created singleton that moves through three levels: top-level
 * kinds, then up to eight sub-kinds, then a grid of goods with an info panel. Clicking a top-level
 * kind fills the sub-kind slots and auto-selects the first one. That builds a pooled grid of item
 * cells, and clicking a cell previews the outfit or weapon on a 3D role and enables buying.
 * Purchases go through a confirm dialog and a socket "buy" command. Closing the shop sends the
 * previewed outfit held in _roleBean as a "dress" command.
 */
using VelteLix;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelteLix
{
    public class ShopModule:ModuleInterfaceNGUI
    {
        /// <summary>
        /// Created on first access of instance; it is never reset here.
        /// </summary>
        private static ShopModule _instance;

        private ShopView _root;

        /// <summary>
        /// The eight fixed sub-kind slot objects; sub-kind i of _kindList is always drawn into slot
        /// i.
        /// </summary>
        private List<GameObject> _kindDisplayList;

        /// <summary>
        /// Sub-kinds of the current top-level kind, indexed in step with _kindDisplayList.
        /// </summary>
        private List<ShopGoodsKindBean> _kindList;

        /// <summary>
        /// Pooled grid cells, reused across sub-kinds; entry i is paired with entry i of the goods
        /// list being shown.
        /// </summary>
        private List<ShopDisplayItemBean> _itemGoList;

        private Role _role;

        /// <summary>
        /// Highlighted grid cell, whose icon is dimmed to 0.6 alpha; every path that clears it
        /// restores alpha 1.
        /// </summary>
        private ShopDisplayItemBean _selectDisplayItemBean;

        /// <summary>
        /// Goods entry that buyClick and alertBuyEvent act on; null once the info panel is closed.
        /// </summary>
        private ShopGoodsListBean _selectGoodsListBean;

        /// <summary>
        /// Top-level kind derived from the clicked object's name; empty means the all-kinds panel
        /// is showing, which backClick relies on.
        /// </summary>
        private string _allKindsName = string.Empty;

        /// <summary>
        /// Goods kind last listed, reused by buyGoodsSuccess to rebuild the same grid and sent as
        /// subKind in the buy command.
        /// </summary>
        private string _subKindsName = string.Empty;

        /// <summary>
        /// Callback run by backClick when leaving from the top level; hide() clears it.
        /// </summary>
        private Dispatcher.Method _backMethod;

        /// <summary>
        /// Sub-kind icon currently dimmed to mark the selection.
        /// </summary>
        private UISprite _selectKindSprite;

        /// <summary>
        /// Working copy of the main role's outfit; previews change this copy, and hide() sends it
        /// to the server.
        /// </summary>
        private OtherUserBean _roleBean;

        public ShopModule()
        {
            init();
        }

        /// <summary>
        /// Builds the module and its window on first use, so the first access pays the window load.
        /// </summary>
        public static ShopModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShopModule();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Loads the view and places it one layer above the bottom layer.
        /// </summary>
        private void init()
        {
            initWindow("ShopView");
            _root = view as ShopView;
            _root.layer = NUIInterface.BottomLayer + 1;
            animationShow = true;
            _itemGoList = new List<ShopDisplayItemBean>();
            _kindDisplayList = new List<GameObject>();
            // Order matters: slot index equals sub-kind index in showSubKinds and itemKindClick.
            _kindDisplayList.Add(_root.KindItem1);
            _kindDisplayList.Add(_root.KindItem2);
            _kindDisplayList.Add(_root.KindItem3);
            _kindDisplayList.Add(_root.KindItem4);
            _kindDisplayList.Add(_root.KindItem5);
            _kindDisplayList.Add(_root.KindItem6);
            _kindDisplayList.Add(_root.KindItem7);
            _kindDisplayList.Add(_root.KindItem8);
        }

        /// <summary>
        /// Stores the exit callback before showing; the parameterless show() leaves any earlier
        /// callback in place.
        /// </summary>
        public void show(Dispatcher.Method method)
        {
            _backMethod = method;
            show();
        }

        /// <summary>
        /// Resets to the all-kinds panel, binds the button handlers, copies the main role's current
        /// outfit and builds the preview role.
        /// </summary>
        public override void show()
        {
            base.show();

            GameObjectUtil.hide(_root.ItemInfoPanel.gameObject);
            GameObjectUtil.hide(_root.GoodsListPanel.gameObject);
            GameObjectUtil.hide(_root.GoodsKindsListPanel.gameObject);
            GameObjectUtil.show(_root.AllKindPanel.gameObject);
            // These bindings are undone in hide(); show and hide are expected to alternate so
            // handlers are not bound twice.
            _root.addEvent(_root.InfoBackButton, Events.MOUSE_CLICK, infoBackClick);
            _root.addEvent(_root.BackButton, Events.MOUSE_CLICK, backClick);
            _root.addEvent(_root.SilverBuyButton, Events.MOUSE_CLICK, buyClick);
            _root.addGoEvent(_root.LingJianKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.addGoEvent(_root.FuZhuangKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.addGoEvent(_root.DaoJuKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.addGoEvent(_root.WuQiKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.addGoEvent(_root.BaoShiKindItem, Events.MOUSE_CLICK, allKindClick);

            _root.UserName.text = GameData.mainRole.screenName + "";
            _root.SilverCount.text = GameData.mainRole.goldMoney + "";
            _root.GoldCount.text = GameData.mainRole.diamondMoney + "";
            // A fresh copy on every show, so previews from an earlier visit do not carry over.
            _roleBean = new OtherUserBean();
            _roleBean.copyMainRole();
            showAllKinds();
            showRole();
            
        }

        /// <summary>
        /// Tears down in this order: unbind handlers, return grid cells to the pool, free the
        /// preview role, then send the outfit.
        /// </summary>
        public override void hide()
        {
            base.hide();
            _root.removeEvent(_root.InfoBackButton, Events.MOUSE_CLICK,infoBackClick);
            _root.removeEvent(_root.BackButton, Events.MOUSE_CLICK, backClick);
            _root.removeEvent(_root.SilverBuyButton, Events.MOUSE_CLICK, buyClick);
            _root.removeGoEvent(_root.LingJianKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.removeGoEvent(_root.FuZhuangKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.removeGoEvent(_root.DaoJuKindItem, Events.MOUSE_CLICK, allKindClick);
            _root.removeGoEvent(_root.WuQiKindItem, Events.MOUSE_CLICK, allKindClick);
            // Restores the selected icon's alpha and returns every cell to the pool, so the next
            // visit rebuilds the grid.
            clearList();
            if (_role != null)
            {
                _role.free();
                _role = null;
            }
            _backMethod = null;
            // The nine slots go in the same order as the changeSkin parameters: hat, hair, glass,
            // face, beard, top, trousers, shoes, gun.
            int i = 0;
            string[] array = new string[9];
            array[i++] = _roleBean.hat;
            array[i++] = _roleBean.hair;
            array[i++] = _roleBean.glass;
            array[i++] = _roleBean.face;
            array[i++] = _roleBean.beard;
            array[i++] = _roleBean.top;
            array[i++] = _roleBean.trousers;
            array[i++] = _roleBean.shoes;
            array[i++] = _roleBean.gun;
            DressSendBean send = new DressSendBean();
            send.cmd = "dress";
            send.array = StringUtil.stringArrayToList(array);
            // Sends whatever _roleBean holds, including items that were only previewed.
            GameData.socket.send(send);
        }

        /// <summary>
        /// Checks funds locally, then opens a confirm dialog; the purchase itself is sent only
        /// after the player confirms.
        /// </summary>
        private void buyClick(Events evt)
        {
            if (_selectGoodsListBean == null)
            {
                return;
            }

            int price = _selectGoodsListBean.price;
            // Price is compared with goldMoney, the value shown in SilverCount.
            if (price > GameData.mainRole.goldMoney)
            {
                PushMessageModule.instance.alert("没有足够的金币");
                return;
            }
            // When the bag already holds the item, the confirm text also shows the owned count.
            int count = BagModule.instance.getItemCount(_selectGoodsListBean.goodsID);
            string text = string.Empty;
            if (count > 0)
            {
                text = "当前已购买" + count;
            }

            AlertModule.instance.confirm("您确定购买" + _selectGoodsListBean.goodsName + "?\n" + text, null);
            // The listener stays registered until alertBuyEvent removes it, so each confirm
            // produces one handling.
            AlertModule.instance.addEventListener(Events.ALERT_EVENT, alertBuyEvent);
        }

        /// <summary>
        /// Refreshes both currency labels from mainRole, adds the goods to the bag, and then
        /// rebuilds the grid so the owned counts and flags update.
        /// </summary>
        public void buyGoodsSuccess(string allKind, string subKind, string goodsID)
        {
            _root.GoldCount.text = GameData.mainRole.diamondMoney + "";
            _root.SilverCount.text = GameData.mainRole.goldMoney + "";
            BagModule.instance.putItem(allKind, subKind, goodsID);

            // The grid is rebuilt from _subKindsName; the info panel is redrawn only if it is
            // still open with a selection.
            showGoodsList(_subKindsName);
            if (_root.ItemInfoPanel.gameObject.activeSelf && _selectGoodsListBean!=null)
            {
                showItemInfo(_selectGoodsListBean);
            }
        }

        /// <summary>
        /// Runs once per confirm dialog; only the "Y" button sends the buy command.
        /// </summary>
        private void alertBuyEvent(Events evt)
        {
            // Unregistered first, so an early return below cannot leave the handler attached.
            AlertModule.instance.removeEventListener(Events.ALERT_EVENT, alertBuyEvent);
            if (evt == null)
            {
                return;
            }
            string button = evt.data.get("button") as string;
            if(button!="Y")
            {
                return;
            }
            UnityEngine.Debug.Log("shop buy~~");
            BuySendBean send = new BuySendBean();
            send.cmd = "buy";
            // Kind names come from the current navigation state rather than the goods entry; the
            // goods fields come from the entry selected when the dialog closed.
            send.allKind = _allKindsName;
            send.subKind = _subKindsName;
            send.goodsID = _selectGoodsListBean.goodsID;
            send.info = _selectGoodsListBean.info;
            send.partsCount = _selectGoodsListBean.partsCount;
            GameData.socket.send(send);
        }

        /// <summary>
        /// Returns to the top-level panel and clears _allKindsName, which marks that no kind is
        /// open.
        /// </summary>
        private void showAllKinds()
        {
            GameObjectUtil.hide(_root.ItemInfoPanel.gameObject);
            GameObjectUtil.hide(_root.GoodsListPanel.gameObject);
            GameObjectUtil.hide(_root.GoodsKindsListPanel.gameObject);
            GameObjectUtil.show(_root.AllKindPanel.gameObject);
            _allKindsName = string.Empty;
        }

        /// <summary>
        /// Ignores events without data or without a GameObject in "go".
        /// </summary>
        private void allKindClick(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            GameObject go = evt.data.get("go") as GameObject;
            if (go == null)
            {
                return;
            }

            // The kind name is the object name without "KindItem"; for example, "WuQiKindItem"
            // gives "WuQi", which showItemInfo compares against.
            string kindName = go.name.Replace("KindItem", string.Empty);
            _allKindsName = kindName;
            showSubKinds(_allKindsName);
        }

        /// <summary>
        /// Goes back one level: from inside a kind to the kind panel, and otherwise it runs the
        /// callback and closes the shop.
        /// </summary>
        private void backClick(Events evt)
        {
            if (_allKindsName != string.Empty)
            {
                showAllKinds();
                _allKindsName = string.Empty;
                return;
            }

            // The callback receives null as its argument.
            if (_backMethod != null)
            {
                _backMethod(null);
            }
            hide();

        }

        /// <summary>
        /// Clears the selection, fades the info panel out over 0.4s and hides it after 0.5s.
        /// </summary>
        private void infoBackClick(Events evt)
        {
            // Alpha is reset to 1 first so the fade always starts from fully visible.
            _root.ItemInfoPanel.alpha = 1.0f;
            if (_selectDisplayItemBean != null)
            {
                _selectDisplayItemBean.Icon.alpha = 1.0f;
                _selectDisplayItemBean = null;
            }

            if (_selectGoodsListBean != null)
            {
                _selectGoodsListBean = null;
            }
            TweenAlpha.Begin(_root.ItemInfoPanel.gameObject, 0.4f, 0.0f);
            // The 0.5s delay is longer than the 0.4s tween, so the panel is hidden only after it
            // has faded.
            BatchManager.instance.addTask(null, infoBackComplete, 0.5f);
        }

        private void infoBackComplete(Events evt)
        {
            GameObjectUtil.hide(_root.ItemInfoPanel.gameObject);
        }

        /// <summary>
        /// Hides all eight slots and then shows one slot for each non-null sub-kind, setting its
        /// icon and name; a null entry leaves its slot hidden.
        /// </summary>
        private void showSubKinds(string kindName)
        {
            GameObjectUtil.hide(_root.ItemInfoPanel.gameObject);
            GameObjectUtil.hide(_root.GoodsListPanel.gameObject);
            GameObjectUtil.show(_root.GoodsKindsListPanel.gameObject);
            GameObjectUtil.hide(_root.AllKindPanel.gameObject);
            // Slots are hidden first so a kind with fewer sub-kinds does not leave stale slots
            // from the previous kind.
            for(int i=0;i<_kindDisplayList.Count;i++)
            {
                GameObject kindItem = _kindDisplayList[i];
                GameObjectUtil.hide(kindItem);
            }

            Debug.Log("kindName:" + kindName);
            _kindList = ShopXMLManager.instance.getModuleList(kindName);
            Debug.Log("_kindList:" + _kindList.Count);

            for(int i=0;i<_kindList.Count;i++)
            {
                ShopGoodsKindBean bean = _kindList[i];
                if (bean == null)
                {
                    continue;
                }
                // Slot i is chosen by position in _kindList, so at most eight sub-kinds can be
                // shown.
                GameObject kindItem = _kindDisplayList[i];
                GameObjectUtil.show(kindItem);
                _root.addGoEvent(kindItem, Events.MOUSE_CLICK, itemKindClick);
                GameObject GO = GameObjectUtil.findChild(kindItem, "Icon");
                if (GO == null)
                {
                    continue;
                }
                UISprite sprit = GO.GetComponent<UISprite>();
                if (sprit == null)
                {
                    continue;
                }
                sprit.spriteName = bean.icon;
                sprit.MakePixelPerfect();
                GameObject NameGo = GameObjectUtil.findChild(kindItem, "Name");
                if (NameGo == null)
                {
                    continue;
                }
                UILabel label = NameGo.GetComponent<UILabel>();
                if (label == null)
                {
                    continue;
                }
                label.text = bean.goodsName;
            }

            //进入子类界面，默认点击第一个
            if (_kindList != null && _kindList.Count > 0)
            {
                // Simulates a click on slot 0 so the first sub-kind's goods appear at once.
                Events evt = new Events();
                evt.data.put("go", _kindDisplayList[0]);
                itemKindClick(evt);
            }
        }

        /// <summary>
        /// Builds the 3D preview body for the main role's gender and dresses it in _roleBean's
        /// outfit.
        /// </summary>
        private void showRole()
        {
            bool isMale = false;
            string roleKind = GameData.mainRole.roleKind;
            // A roleKind containing "Female" selects the female body; any other value selects the
            // male body.
            if (roleKind.IndexOf("Female") >= 0)
            {
                isMale = false;
            }
            else
            {
                isMale = true;
            }
            if (_role != null)
            {
                _role.free();
                _role = null;
            }

            string selectProfession = string.Empty;
            if (isMale)
            {
                selectProfession = "Male";
            }
            else
            {
                selectProfession = "Female";
            }

            string spriteKind = "RS_" + selectProfession + "Body";
            // These are the fixed local Y offset (-200) and uniform scale (350) for the preview
            // model.
            float scale = -200;
            float scale2 = 350;
            // With no XML entry for "RS_MaleBody"/"RS_FemaleBody", no role is created and _role
            // stays null.
            RoleXMLBean xml = (RoleXMLBean)GameData.roleXMLMap.get(spriteKind);
            if (xml == null)
            {
                return;
            }
            _role = new Role(spriteKind, GameData.MainUICameraContainer, null, false);
            _role.groupName = GameConstants.defence;
            _role.changeAniLinkName(selectProfession);
            _role.sprite.show();
            this._role.sprite.unityGO.transform.localRotation  = Quaternion.Euler(new Vector3(0, 0, 0));
            _role.sprite.unityGO.transform.localPosition = new Vector3(0, scale, 0);
            _role.sprite.unityGO.transform.localScale = new Vector3(scale2, scale2, scale2);

            _role.start();

            // The initial outfit is the copy taken in show().
            changeSkin(_roleBean.hat, _roleBean.hair, _roleBean.glass, _roleBean.face, _roleBean.beard,
                _roleBean.top, _roleBean.trousers, _roleBean.shoes, _roleBean.gun);
        }

        /// <summary>
        /// Expects _role to have been created by showRole.
        /// </summary>
        private void changeSkin(string hat,string hair, string glass, string face, string beard,
                string top, string trousers, string shoes, string gun)
        {
            _role.characterCustomize(hat, hair, glass, face, beard, top, trousers, shoes, gun);

            // Swaps the body shader and moves the model to the screen render layer, after
            // customizing, so the new parts are included.
            GameUtil.changeBodyShader(_role.sprite.unityGO, "Game/Building Single");
            GameObjectUtil.changeLayer(_role.sprite.unityGO, GameConstants.screenRenderLayer);
        }

        /// <summary>
        /// Looks up which slot was clicked by reference, moves the dimmed highlight to its icon and
        /// lists that sub-kind's goods.
        /// </summary>
        private void itemKindClick(Events evt)
        {
            if (evt == null)
            {
                return;
            }
            GameObject go = evt.data.get("go") as GameObject;
            if (go == null)
            {
                return;
            }
            int index = -1;
            // A GameObject that is not one of the eight slots is ignored.
            for(int i=0;i<_kindDisplayList.Count;i++)
            {
                if (_kindDisplayList[i] == go)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                return;
            }

            // Restores the previous selection to full alpha before dimming the new one.
            if (_selectKindSprite != null)
            {
                _selectKindSprite.alpha = 1.0f;
                _selectKindSprite = null;
            }
            GameObject GO = GameObjectUtil.findChild(go, "Icon");
            if (GO == null)
            {
                return;
            }
            UISprite sprit = GO.GetComponent<UISprite>();
            if (sprit == null)
            {
                return;
            }
            _selectKindSprite = sprit;
            _selectKindSprite.alpha = 0.6f;
            // The same index is used into _kindList because slots and sub-kinds share positions.
            ShopGoodsKindBean kindBean = _kindList[index];
            showGoodsList(kindBean);
        }

        /// <summary>
        /// Switches to the goods grid panel and then lists by the sub-kind's goodsKind.
        /// </summary>
        private void showGoodsList(ShopGoodsKindBean kindBean)
        {
            GameObjectUtil.hide(_root.ItemInfoPanel.gameObject);
            GameObjectUtil.show(_root.GoodsListPanel.gameObject);
            GameObjectUtil.hide(_root.AllKindPanel.gameObject);
            showGoodsList(kindBean.goodsKind);
        }

        /// <summary>
        /// Restores the selected cell's alpha, unbinds each cell's click and returns its object to
        /// the pool, then empties the list.
        /// </summary>
        private void clearList()
        {
            if (_selectDisplayItemBean != null)
            {
                _selectDisplayItemBean.Icon.alpha = 1.0f;
                _selectDisplayItemBean = null;
            }

            if (_itemGoList != null)
            {
                ShopDisplayItemBean bean;
                for (int i = 0; i < _itemGoList.Count; i++)
                {
                    bean = _itemGoList[i];
                    if (bean == null)
                    {
                        continue;
                    }
                    _root.removeGoEvent(bean.root, Events.MOUSE_CLICK, goodsItemClick);
                    gcShopItemBean(bean);
                }
                _itemGoList.Clear();
            }
        }

        /// <summary>
        /// Lays out the shop-visible goods of a kind in a three-column grid, reusing pooled cells
        /// and creating new ones when there are not enough.
        /// </summary>
        private void showGoodsList(string kind)
        {
            ShopGoodsListBean goodsListBean = null;
            bool isMale = false;

            // 是装逼模块，如果性别和当前性别不符，需要过滤
            bool isAppearanceFilter = false;
            _subKindsName = kind;
            // Only the HuaZhuang and FuZhuang kinds are filtered by gender.
            if(_allKindsName == "HuaZhuang" || _allKindsName == "FuZhuang")
            {
                isAppearanceFilter = true;
            }

            string roleKind = GameData.mainRole.roleKind;
            if (roleKind.IndexOf("Female") >= 0)
            {
                isMale = false;
            }
            else
            {
                isMale = true;
            }

            // 1个道具icon占的格子space是56
            Vector3 pos = Vector3.zero;
            float startX = 3f;
            float startY = 0;
            // Up to three sub-kinds start the grid at Y 45; more start it at Y -13.
            if(_kindList.Count <= 3)
            {
                startY = 45;
            }
            else
            {
                startY = -13f;
            }

            bool isBuy = false;
            ShopDisplayItemBean bean;
            // Every existing cell is hidden and detached first; cells not reached below stay
            // hidden.
            for (int i = 0; i < _itemGoList.Count; i++)
            {
                bean = _itemGoList[i];
                if (bean == null)
                {
                    continue;
                }
                GameObjectUtil.hide(bean.root);
                bean.goodsListBean = null;
            }
            int index = 0;
            // The loop index i picks the cell, while index counts only the goods actually shown
            // and picks the grid position.
            List<ShopGoodsListBean> goodsList = ShopXMLManager.instance.getGoodsList(kind);
            Debug.Log("goodsList:" + goodsList.Count);
            for(int i=0;i<goodsList.Count;i++)
            {
                goodsListBean = goodsList[i];
                if (goodsListBean == null)
                {
                    continue;
                }

                // 判断是否首页展示
                if (!goodsListBean.isShowInShop)
                {
                    continue;
                }

                string goodsId = goodsListBean.goodsID;

                if(isAppearanceFilter)
                {
                    // A male role skips IDs containing "FF" and a female role skips IDs containing
                    // "FM".
                    if ((isMale && goodsId.IndexOf("FF")>=0) ||
                        (!isMale && goodsId.IndexOf("FM") >=0 ))
                    {
                        continue;
                    }
                }

                if (_selectDisplayItemBean != null)
                {
                    _selectDisplayItemBean.Icon.alpha = 1.0f;
                    _selectDisplayItemBean = null;
                }
                isBuy = BagModule.instance.contains(goodsListBean.goodsID);
                // For example, index 4 with startY -13 gives x = 3 + 1*56 = 59 and y = -13 - 1*55
                // = -68.
                pos.x = startX +  index % 3 * 56;
                pos.y = startY - index / 3 * 55;
                // A new cell is created only when no cell exists yet at position i.
                if (_itemGoList.Count < i + 1)
                {
                    bean = createShopItemBean();
                    _itemGoList.Add(bean);
                }
                else
                {
                    bean = _itemGoList[i];
                }

                if (bean == null)
                {
                    Debug.Log("displayItemBean is null");
                    continue;
                }

                // The cell keeps its goods entry so goodsItemClick can find it later.
                bean.goodsListBean = goodsListBean;
                GameObjectUtil.show(bean.root);
                bean.root.transform.localPosition = pos; 
                // Owned goods show their bag count; others show an empty label.
                if (bean.Count != null)
                {
                    if (isBuy)
                    {
                        bean.Count.text = string.Empty + BagModule.instance.getItemCount(bean.goodsListBean.goodsID);
                    }
                    else
                    {
                        bean.Count.text = string.Empty;
                    }
                }
                if (bean.Icon != null)
                {
                    bean.Icon.spriteName = goodsListBean.icon;
                    bean.Icon.MakePixelPerfect();
                }

                // Owned goods show the "Right" flag sprite; others have their flag hidden.
                if(bean.FlagIcon != null)
                {
                    if(isBuy)
                    {
                        bean.FlagIcon.spriteName = "Right";
                        bean.FlagIcon.MakePixelPerfect();
                    }
                    else
                    {
                        GameObjectUtil.hide(bean.FlagIcon.gameObject);
                    }
                }

                if (bean.DarkBG != null)
                {
                    GameObjectUtil.hide(bean.DarkBG.gameObject);
                }
                // The click handler is added again on each rebuild; clearList removes it when the
                // shop closes.
                _root.addGoEvent(bean.root, Events.MOUSE_CLICK, goodsItemClick);
                index++;
            }


        }

        /// <summary>
        /// Maps the clicked root object back to its cell, dims its icon and makes its goods entry
        /// the current purchase target.
        /// </summary>
        private void goodsItemClick(Events evt)
        {
            GameObject go = evt.data.get("go") as GameObject;
            if (go == null)
            {
                Debug.Log("go is null");
                return;
            }
            ShopDisplayItemBean displayItemBean = null;
            ShopDisplayItemBean bean;
            for(int i=0;i<_itemGoList.Count;i++)
            {
                bean = _itemGoList[i];
                if (bean == null)
                {
                    continue;
                }
                if (bean.root == go)
                {
                    displayItemBean = bean;
                    break;
                }
            }
            if (displayItemBean == null)
            {
                Debug.Log("displayItemBean is null");
                return;
            }

            if (_selectDisplayItemBean != null)
            {
                _selectDisplayItemBean.Icon.alpha = 1.0f;
                _selectDisplayItemBean = null;
            }

            _selectDisplayItemBean = displayItemBean;
            _selectDisplayItemBean.Icon.alpha = 0.6f;
            // buyClick and alertBuyEvent read this field.
            _selectGoodsListBean = _selectDisplayItemBean.goodsListBean;

            showItemInfo(_selectGoodsListBean);
        }

        /// <summary>
        /// Applies the preview to _roleBean and the model, then fills the info panel and decides
        /// whether the buy button is shown.
        /// </summary>
        private void showItemInfo(ShopGoodsListBean goodsListBean)
        {
            if (goodsListBean == null)
            {
                Debug.Log("goodsListBean is null");
                return;
            }

            string subKind;
            bool isAppearance = false;
            bool isWuQi = false;

            // 先根据服装、武器类型，设置预览图对人物换装
            if(_allKindsName == "HuaZhuang" || _allKindsName == "FuZhuang")
            {
                isAppearance = true;
                // The first character of goodsKind is dropped and the rest is lowercased, so
                // goodsKind needs at least one character; a remainder of "Hat" matches "hat".
                subKind = goodsListBean.goodsKind.Substring(1).ToLower();

                if (subKind == "hat")
                {
                    _roleBean.hat = goodsListBean.goodsID;
                }
                if (subKind == "hair")
                {
                    _roleBean.hair = goodsListBean.goodsID;
                }
                if (subKind == "glass")
                {
                    _roleBean.glass = goodsListBean.goodsID;
                }
                if (subKind == "face")
                {
                    _roleBean.face = goodsListBean.goodsID;
                }
                if (subKind == "beard")
                {
                    _roleBean.beard = goodsListBean.goodsID;
                }
                if (subKind == "top")
                {
                    _roleBean.top = goodsListBean.goodsID;
                }
                if (subKind == "trousers")
                {
                    _roleBean.trousers = goodsListBean.goodsID;
                }
                if (subKind == "shoes")
                {
                    _roleBean.shoes = goodsListBean.goodsID;
                }

                // A subKind matching none of the eight names leaves the outfit unchanged, but the
                // model is still redrawn.
                changeSkin(_roleBean.hat, _roleBean.hair, _roleBean.glass, _roleBean.face, _roleBean.beard,
                _roleBean.top, _roleBean.trousers, _roleBean.shoes, _roleBean.gun);
            }
            else if (_allKindsName == "WuQi")
            {
                isWuQi = true;
                // 设置角色换龙剑
                 _roleBean.gun = goodsListBean.goodsID;

                changeSkin(_roleBean.hat, _roleBean.hair, _roleBean.glass, _roleBean.face, _roleBean.beard,
                _roleBean.top, _roleBean.trousers, _roleBean.shoes, _roleBean.gun);
            }
            else if (_allKindsName == "DaoJu")
            {
            }

            // Fades the panel in only if it is hidden or partly faded; an open panel just has its
            // text updated.
            if(_root.ItemInfoPanel.alpha<1 || !_root.ItemInfoPanel.gameObject.activeSelf)
            {
                GameObjectUtil.show(_root.ItemInfoPanel.gameObject);
                _root.ItemInfoPanel.alpha = 0.0f;
                TweenAlpha.Begin(_root.ItemInfoPanel.gameObject, 0.4f, 1f);
            }

            _root.ItemName.text = goodsListBean.goodsName + "";
            _root.ItemInfo.text = goodsListBean.info + "";
            _root.ItemPrice.text = goodsListBean.price + "";
            _root.GoodIcon.spriteName = goodsListBean.icon;
            _root.GoodIcon.MakePixelPerfect();
            int count = BagModule.instance.getItemCount(goodsListBean.goodsID);
            if (count > 0)
            {
                _root.BuyFlagLabel.text = "已购" + count;
            }
            else
            {
                _root.BuyFlagLabel.text = string.Empty;
            }

            // Owned outfit and weapon goods hide the buy button and price; other kinds keep the
            // button, so they can be bought again.
            bool isBuy = BagModule.instance.contains(goodsListBean.goodsID);
            if (isBuy && (isAppearance || isWuQi))
            {
                GameObjectUtil.hide(_root.SilverBuyButton.gameObject);
                _root.ItemPrice.text = string.Empty;
            }
            else
            {
                GameObjectUtil.show(_root.SilverBuyButton.gameObject);
            }
        }

        /// <summary>
        /// Takes a "ShopItem" object from the pool, places it under the grid panel and caches its
        /// child widgets by name; it returns null if the pool yields nothing.
        /// </summary>
        private ShopDisplayItemBean createShopItemBean()
        {
            GameObject root = GamePool.instance.createGameObject("ShopItem");
            if (root == null)
            {
                return null;
            }
            GameObjectUtil.show(root);
            root.transform.parent = _root.GoodsListPanel.transform;
            // Scale is reset after reparenting so the cell is not stretched by the parent's scale.
            root.transform.localScale = Vector3.one;
            GameObject GO = null;
            ShopDisplayItemBean bean = new ShopDisplayItemBean();
            bean.root = root;
            // A missing child leaves its field null, and showGoodsList checks each one before use.
            GO = GameObjectUtil.findChild(root, "DarkBG");
            if (GO != null)
            {
                bean.DarkBG = GO.GetComponent<UISprite>();
            }
            GO = GameObjectUtil.findChild(root, "Icon");
            if (GO != null)
            {
                bean.Icon = GO.GetComponent<UISprite>();
            }

            GO = GameObjectUtil.findChild(root, "ItemBG");
            if (GO != null)
            {
                bean.ItemBG = GO.GetComponent<UISprite>();
            }

            GO = GameObjectUtil.findChild(root, "FlagIcon");
            if (GO != null)
            {
                bean.FlagIcon = GO.GetComponent<UISprite>();
            }

            GO = GameObjectUtil.findChild(root, "Count");
            if (GO != null)
            {
                bean.Count = GO.GetComponent<UILabel>();
            }
            return bean;
        }

        /// <summary>
        /// Drops the widget and goods references and hands the root object back to the pool.
        /// </summary>
        private void gcShopItemBean(ShopDisplayItemBean bean)
        {
            if (bean == null)
            {
                return;
            }
            bean.DarkBG = null;
            bean.Icon = null;
            bean.ItemBG = null;
            bean.FlagIcon = null;
            bean.Count = null;
            bean.goodsListBean = null;
            GamePool.instance.gcGameObject(bean.root);
        }
    }

    /// <summary>
    /// One grid cell: its pooled root, its cached widgets and the goods entry it currently shows,
    /// which is null while the cell is hidden.
    /// </summary>
    public class ShopDisplayItemBean
    {
        public ShopGoodsListBean goodsListBean;
        public GameObject root;
        public UISprite DarkBG;
        public UISprite Icon;
        public UISprite ItemBG;
        public UISprite FlagIcon;
        public UILabel Count;
    }
}
