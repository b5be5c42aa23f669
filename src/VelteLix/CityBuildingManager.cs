/*
 * Runs the city building and defence editing menus. It fills a scroll view with goods kinds, then
 * with the goods of a chosen kind, and turns scene taps into placing a new building or into
 * standing and removing defence soldiers. A click on the ShiBing kind goes through showDefence,
 * and other kinds go through showGoodsList. A goods click either arms placement through
 * addBuildingToScene or forwards to the road and walkable editors. Placement waits for the next
 * ground tap in putNewBuildingToScene, opens the confirm window, and newBuildingConfrimClick then
 * queues an ADD status task or removes the building and queues REMOVE. setRootView must run before
 * any menu is shown, because it creates the scroll view and the item lists that every list method
 * uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using VelteLix;
namespace VelteLix
{
    /// <summary>
    /// Dispatches events as an EventDispatcher and keeps one shared instance, created on first
    /// access to instance.
    /// </summary>
    public class CityBuildingManager : EventDispatcher
    {

        /// <summary>
        /// City view whose panels, info labels and Grid this class shows, hides and fills; set by
        /// setRootView.
        /// </summary>
        private CityView _root;
        /// <summary>
        /// True while building goods or placement are active; touchClick places a building only
        /// while this and _needPutNewBuilding are both set.
        /// </summary>
        private bool _showBuildingMenu;
        /// <summary>
        /// True while the defence soldier list is active; touchClick then routes taps to soldier
        /// placement or removal.
        /// </summary>
        private bool _showDefenceMenu;
        /// <summary>
        /// True while the first-level kinds list is shown; isEditing is false then, and
        /// buildingBackButtonClick closes the whole panel instead of going back.
        /// </summary>
        private bool _showAllKindsMenu;
        /// <summary>
        /// Kind entries merged from BuildingModule and ShiBingModule, re-sorted by goodsIndex each
        /// time the kinds list is built.
        /// </summary>
        private List<ShopGoodsKindBean> _buildingList;

        /// <summary>
        /// Defence list entries. The first is the goodsID "0" empty entry, and on each soldier
        /// entry price holds the count still free to place, not a cost.
        /// </summary>
        private List<ShopGoodsListBean> _shiBingGoodsList;
        /// <summary>
        /// Stand entries for placed defence soldiers. After showDefence it is the same object as
        /// mainRole.defenceShiBingList, so adds and removes here change game data directly.
        /// </summary>
        private List<ShiBingBean> _standShiBingList;

        /// <summary>
        /// Goods entry last clicked in the item list; putSoliderToPoint reads its level and
        /// decrements its price.
        /// </summary>
        private ShopGoodsListBean _selectGoodsListBean;

        /// <summary>
        /// Scroll view over the root Grid, holding either kind items or goods items at a time.
        /// </summary>
        private NGUIScrollView _scrollView;
        /// <summary>
        /// Kind items added to the scroll view, kept so clearList can remove them and detach
        /// kindItemClick.
        /// </summary>
        private List<GameObject> _kindGoList;
        /// <summary>
        /// Goods items added to the scroll view; removeSoliderFromPoint also walks them to find the
        /// entry of a removed soldier.
        /// </summary>
        private List<GameObject> _itemGoList;
        /// <summary>
        /// Icon sprite of the selected item, dimmed while selected and restored when the selection
        /// moves or the list clears.
        /// </summary>
        private UISprite _selectSprite;

        /// <summary>
        /// Price label of the selected goods item, rewritten as soldiers are placed from it.
        /// </summary>
        private UILabel _selectPriceLabel;
        /// <summary>
        /// Selected list item; kindItemClick ignores a second click on the same one.
        /// </summary>
        private GameObject _selectGo;
        /// <summary>
        /// Building already placed in the scene and awaiting confirmation; null before placement
        /// and after a confirm or refusal.
        /// </summary>
        private GameObject _newAddBuildingGo;
        /// <summary>
        /// Goods chosen for placement; its kind is checked on tap and its price and kind again on
        /// confirm.
        /// </summary>
        private ShopGoodsListBean _newAddGoodsListBean;
        /// <summary>
        /// Set when a goods click arms placement and cleared once a building is put down, so only
        /// one ground tap places a building.
        /// </summary>
        private bool _needPutNewBuilding;

        public CityBuildingManager()
        {
            init();
        }
        private static CityBuildingManager _instance = null;
        /// <summary>
        /// Creates the shared instance on first read and returns the same one afterwards.
        /// </summary>
        public static CityBuildingManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CityBuildingManager();
                }
                return _instance;
            }
        }

        private void init() { }

        /// <summary>
        /// Must be called before showBuidling or showDefence: it builds the scroll view on the
        /// view's Grid and creates the kind, item and stand lists that later methods index without
        /// null checks.
        /// </summary>
        public void setRootView(CityView view)
        {
            _root = view;
            _scrollView = new NGUIScrollView(_root.Grid, true);

            _kindGoList = new List<GameObject>();
            _itemGoList = new List<GameObject>();

            _standShiBingList = new List<ShiBingBean>();
        }

        /// <summary>
        /// True only while a goods list (building or defence) is open. For example, right after
        /// showBuidling the kinds list is shown and this is false; after a kind click it becomes
        /// true.
        /// </summary>
        public bool isEditing
        {
            get
            {
                if (!_showAllKindsMenu &&
                    (_showBuildingMenu ||
                    _showDefenceMenu))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Works as a two-step back. From a goods list it rebuilds the kinds list and returns
        /// false. From the kinds list it hides both building panels, restores the system menu and
        /// top container, resets pending placement and all three menu flags, clears the items, and
        /// returns true.
        /// </summary>
        public bool buildingBackButtonClick()
        {
            if (!_showAllKindsMenu)
            {
                showKindsList();
                return false;
            }
            else
            {

                GameObjectUtil.hideUI(_root.BuildingPanel.gameObject);
                GameObjectUtil.hideUI(_root.BuildingInfoPanel.gameObject);
                GameObjectUtil.showUI(_root.SystemMenuPanel.gameObject);
                GameObjectUtil.showUI(_root.TopContainer.gameObject);


                // Pending placement is reset so a later ground tap cannot place a building after
                // the menu is closed.
                _needPutNewBuilding = false;
                _newAddBuildingGo = null;
                _newAddGoodsListBean = null;

                _showAllKindsMenu = false;
                _showDefenceMenu = false;
                _showBuildingMenu = false;


                // Runs after the flags are reset, so the scroll view is emptied while no menu is
                // marked as open.
                clearList();
            }
            return true;
        }

        /// <summary>
        /// Handles a scene tap. Taps that hit the GUI are ignored. In building mode with placement
        /// armed, the tap places the building. In defence mode, with an entry selected, the first
        /// hit object decides the action: a Floor object stands a soldier there, and a role object
        /// (name containing "R_") that is not a tower is removed when the empty entry is selected;
        /// otherwise an alert is shown.
        /// </summary>
        public void touchClick(Events evt)
        {
            // The event is expected to carry the tapped world position as a Vector3 under
            // "worldPos".
            Vector3 worldPos = (Vector3)evt.data.get("worldPos");

            if (TouchControl.instance.hitGUI())
            {
                return;
            }



            if (_showBuildingMenu && _needPutNewBuilding)
            {
                putNewBuildingToScene(worldPos);
            }
            else if (_showDefenceMenu)
            {
                GameObject[] gos = TouchControl.instance.getHitGameObjectList();
                if (gos != null && _selectGoodsListBean != null)
                {
                    // Only the first hit object is examined, even when several were hit.
                    GameObject go = gos[0];
                    if (go == null)
                    {
                        return;
                    }
                    if (go.name.IndexOf("Floor") >= 0)
                    {
                        putSoliderToPoint(0,_selectGoodsListBean.goodsID, worldPos);
                    }
                    else if (go.name.IndexOf("R_") >= 0)
                    {
                        Role role = GameUtil.getRole(go);
                        if (role != null && !role.tower.isTower)
                        {
                            // "0" is the empty entry that showDefence puts first in the list; only
                            // it removes soldiers.
                            if (_selectGoodsListBean.goodsID == "0")
                            {
                                removeSoliderFromPoint(role);
                            }
                            else
                            {
                                PushMessageModule.instance.alert("点击下面的<空>可以删除士兵");
                            }
                        }
                    }
                }
            }

        }



        /// <summary>
        /// Resets the item selection, restoring the selected icon to full alpha, and removes every
        /// kind and goods item from the scroll view. If the confirm window is still open, it
        /// refuses the pending building by calling newBuildingConfrimClick with "N", so that
        /// building is taken out of the scene.
        /// </summary>
        private void clearList()
        {
            if (_selectSprite != null)
            {
                _selectSprite.alpha = 1;
                _selectSprite = null;
            }
            if (_selectGo != null)
            {
                _selectGo = null;
            }
            _selectGoodsListBean = null;
            _selectPriceLabel = null;
            GameObject kindGo;
            if (_kindGoList != null)
            {
                for (int i = 0; i < _kindGoList.Count; i++)
                {
                    kindGo = _kindGoList[i];
                    if (kindGo == null)
                    {
                        continue;
                    }
                    // Kind items get kindItemClick attached in showKindsList, so it is detached
                    // here before the item is removed.
                    _root.removeGoEvent(kindGo, Events.MOUSE_CLICK, kindItemClick);
                    _scrollView.removeElement(kindGo);
                }
                _kindGoList.Clear();
            }
            if (_itemGoList != null)
            {
                for (int i = 0; i < _itemGoList.Count; i++)
                {
                    kindGo = _itemGoList[i];
                    if (kindGo == null)
                    {
                        continue;
                    }

                    _scrollView.removeElement(kindGo);
                }
                _itemGoList.Clear();
            }
            if (PushConfirmModule.instance.isShow)
            {
                // A synthetic click event with select "N" follows the same path as the user
                // pressing No in the confirm window.
                Events evt=new Events();
                evt.type=Events.MOUSE_CLICK;
                evt.data.put("select", "N");
                newBuildingConfrimClick(evt);
            }
        }
        /// <summary>
        /// Sends the stand list to the server first, while it is still the mainRole list, then
        /// frees the Role of each placed soldier. The entries stay in mainRole's list with their
        /// role nulled; only this class's reference is dropped.
        /// </summary>
        private void clearSoliderList()
        {
            sendStandToServer();
            if (_standShiBingList != null && _standShiBingList.Count > 0)
            {
                ShiBingBean shiBingBean;
                for (int i = 0; i < _standShiBingList.Count; i++)
                {
                    shiBingBean = _standShiBingList[i];
                    if (shiBingBean == null)
                    {
                        continue;
                    }
                    if (shiBingBean.role != null)
                    {
                        shiBingBean.role.free();
                        shiBingBean.role = null;
                    }
                }
            }
            _standShiBingList = null;
        }
        /// <summary>
        /// Camera set for defence editing: zoom is turned off and moving stays on.
        /// </summary>
        private void showSoliderCameraModule()
        {
            TouchControl.instance.setZoomEnabled(false);
            TouchControl.instance.setMoveEnable(true);
            TouchControl.instance.setMinDistance(false);
        }
        /// <summary>
        /// Camera set for building editing: zoom and moving are both on.
        /// </summary>
        private void showBuidlingCameraModule()
        {
            TouchControl.instance.setZoomEnabled(true);
            TouchControl.instance.setMoveEnable(true);
            TouchControl.instance.setMaxDistance(false);
        }
        /// <summary>
        /// Fills an item's ItemName, ItemIcon, Price and LockIcon children in that order and stops
        /// at the first missing child or component, leaving the later fields untouched. The empty
        /// entry "0" hides its icon with alpha 0. A price of 0 or less, or the empty entry, blanks
        /// the price: price 3 shows "3", and price 0 shows nothing.
        /// </summary>
        private void setItemInfo(GameObject itemGo, string goodsID, string goodsName, string iconName, int price, bool showLock)
        {
            if (itemGo == null)
            {
                return;
            }
            GameObject _itemGo = GameObjectUtil.findChild(itemGo, "ItemName");
            if (_itemGo == null)
            {
                return;
            }
            UILabel label = _itemGo.GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }
            label.text = goodsName;

            _itemGo = GameObjectUtil.findChild(itemGo, "ItemIcon");
            if (_itemGo == null)
            {
                return;
            }
            UISprite sprite = _itemGo.GetComponent<UISprite>();
            if (sprite == null)
            {
                return;
            }
            if (goodsID == "0")
            {
                sprite.alpha = 0;
            }
            else
            {
                sprite.alpha = 1;
                sprite.spriteName = iconName;
                sprite.MakePixelPerfect();
            }

            _itemGo = GameObjectUtil.findChild(itemGo, "Price");
            if (_itemGo == null)
            {
                return;
            }
            label = _itemGo.GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }
            label.text = price + "";
            if (goodsID == "0" || price <= 0)
            {
                label.text = string.Empty;
            }

            _itemGo = GameObjectUtil.findChild(itemGo, "LockIcon");
            if (_itemGo == null)
            {
                return;
            }
            sprite = _itemGo.GetComponent<UISprite>();
            if (sprite == null)
            {
                return;
            }
            if (showLock)
            {
                GameObjectUtil.show(sprite.gameObject);
            }
            else
            {
                GameObjectUtil.hide(sprite.gameObject);
            }
        }

        /// <summary>
        /// Builds the defence list from mainRole.shiBingList. The list starts with the empty entry,
        /// then adds one entry per soldier type that has shop data, and its price is the free
        /// count, count minus defenceCount. For example, count 5 with defenceCount 2 shows 3. It
        /// then respawns a Role for every stand entry, and creates and stores an empty defence list
        /// on mainRole when there is none.
        /// </summary>
        public void showDefence()
        {
            _showAllKindsMenu = false;

            // clearSoliderList runs before reloading, so the previous stand list is sent and its
            // roles are freed before new ones are spawned.
            clearList();
            clearSoliderList();
            showSoliderCameraModule();

            if (_shiBingGoodsList != null)
            {
                _shiBingGoodsList.Clear();
                _shiBingGoodsList = null;
            }
            // A fresh list is made on every call, so free counts always start from the current
            // mainRole data.
            _shiBingGoodsList = new List<ShopGoodsListBean>();

            // The empty entry has price 0 and goodsID "0", so setItemInfo shows it with no icon
            // and no price.
            ShopGoodsListBean goodsListBean = new ShopGoodsListBean();
            goodsListBean.goodsID = "0";
            goodsListBean.price = 0;
            goodsListBean.goodsName = "空";
            goodsListBean.level = 1;
            goodsListBean.isShowInShop = true;
            _shiBingGoodsList.Add(goodsListBean);


            ShopGoodsListBean shopGoodsListBean;
            ShiBingBean shiBingBean;

            Role role;
            List<ShiBingBean> list = GameData.mainRole.shiBingList;
            // Logs the count, or 0 when the list is null.
            Debug.Log("shiBingList.count:" + (list != null ? list.Count : 0));
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    shiBingBean = list[i];
                    if (shiBingBean == null)
                    {
                        continue;
                    }
                    // Soldier types missing from shopGoodsListXMLMap are left out of the list and
                    // cannot be placed.
                    shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(shiBingBean.gunGoodsID);
                    if (shopGoodsListBean == null)
                    {
                        continue;
                    }
                    goodsListBean = new ShopGoodsListBean();
                    goodsListBean.goodsID = shiBingBean.gunGoodsID;
                    goodsListBean.price = shiBingBean.count - shiBingBean.defenceCount;
                    goodsListBean.goodsName = shopGoodsListBean.goodsName;
                    goodsListBean.level = shiBingBean.level;
                    goodsListBean.isShowInShop = true;
                    _shiBingGoodsList.Add(goodsListBean);
                    Debug.Log("count:" + shiBingBean.count + " defenceCount:" + shiBingBean.defenceCount);
                }
            }


            // Keeps a reference to mainRole's own list, which is what lets sendStandToServer
            // accept it later.
            _standShiBingList = GameData.mainRole.defenceShiBingList;
            if (_standShiBingList != null)
            {
                for (int i = 0; i < _standShiBingList.Count; i++)
                {
                    shiBingBean = _standShiBingList[i];
                    if (shiBingBean == null)
                    {
                        continue;
                    }
                    // Any Role from an earlier display is freed first, so each stand entry has at
                    // most one live Role.
                    if (shiBingBean.role != null)
                    {
                        shiBingBean.role.free();
                        shiBingBean.role = null;
                    }
                    shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(shiBingBean.gunGoodsID);
                    if (shopGoodsListBean == null)
                    {
                        continue;
                    }

                    // Built the same way as in putSoliderToPoint, in the defence group and
                    // followSoldier sub group, at stored x and ground z, with y 0.
                    role = new Role(shopGoodsListBean.libName, null, null, false);
                    role.data.put("goodsID", shiBingBean.gunGoodsID);
                    role.groupName = GameConstants.defence;
                    role.subGroupName = GameConstants.followSoldier;
                    role.sprite.position = new Vector3(shiBingBean.x, 0, shiBingBean.y);
                    role.sprite.show();
                    role.start();

                    shiBingBean.role = role;
                }
            }
            else
            {
                // The new list is stored on mainRole as well, so the two references stay the same
                // object.
                _standShiBingList = new List<ShiBingBean>();
                GameData.mainRole.defenceShiBingList = _standShiBingList;
            }

            PushMessageModule.instance.alert("点击士兵后点击箭头放置防御士兵");

            showGoodsList("defence", _shiBingGoodsList);
        }



        /// <summary>
        /// Opens the building panels, hides the system menu and top container, and enters the
        /// kinds-list state. It merges the BuildingModule and ShiBingModule kind lists, so soldiers
        /// show as one more kind, and refreshes the leave-building count when CityModule is shown.
        /// </summary>
        public void showBuidling()
        {
            GameObjectUtil.showUI(_root.BuildingPanel.gameObject);
            GameObjectUtil.showUI(_root.BuildingInfoPanel.gameObject);

            GameObjectUtil.hideUI(_root.SystemMenuPanel.gameObject);
            GameObjectUtil.hideUI(_root.TopContainer.gameObject);

            _showAllKindsMenu = true;
            _showDefenceMenu = false;
            _showBuildingMenu = true;
            List<ShopGoodsKindBean> list = new List<ShopGoodsKindBean>();
            list.AddRange(ShopXMLManager.instance.getModuleList(ShopXMLManager.BuildingModule));
            list.AddRange(ShopXMLManager.instance.getModuleList(ShopXMLManager.ShiBingModule));
            _buildingList = list;
            if (CityModule.instance.isShow)
            {
                CityModule.instance.refreshLeaveBuildingCount();
            }

            showKindsList();

        }

        /// <summary>
        /// Shows the first-level kinds. It stops both the road and the walkable editors, clears
        /// items and soldiers (which sends the stand list), switches to the building camera, then
        /// adds one BuildingKindItem per kind. XiTong kinds are skipped when
        /// GameConstants.isPublish is set.
        /// </summary>
        private void showKindsList()
        {
            ShopGoodsKindBean goodsKindBean = null;

            GameObject buildElement;
            GameObject _itemGo;
            UILabel label;
            UISprite sprite;
            SaveData save = null;

            _showAllKindsMenu = true;

            GameObjectUtil.hideUI(_root.BuildingInfoPanel.gameObject);

            CityWalkableManager.instance.stopEditor();
            CityTouchRoadManager.instance.stopEditor();


            clearList();
            clearSoliderList();
            showBuidlingCameraModule();

            // OrderBy is a stable sort, so kinds with equal goodsIndex keep their merged order,
            // BuildingModule kinds before ShiBingModule kinds.
            _buildingList = _buildingList.OrderBy(ShopGoodsKindBean => ShopGoodsKindBean.goodsIndex).ToList();
            for (int i = 0; i < _buildingList.Count; i++)
            {
                goodsKindBean = _buildingList[i];
                if (goodsKindBean == null)
                {
                    continue;
                }

                if (goodsKindBean.goodsKind == "XiTong" && GameConstants.isPublish)
                {
                    continue;
                }
                buildElement = _scrollView.addElement("BuildingKindItem");
                if (buildElement == null)
                {
                    continue;
                }

                Vector3 worldPos = buildElement.transform.localPosition;
                worldPos.z = -3;
                buildElement.transform.localPosition = worldPos;


                // The kind bean is stored on the item's SaveData so that kindItemClick can read it
                // back from the clicked object.
                save = buildElement.GetComponent<SaveData>();
                save.data.put("ShopGoodsKindBean", goodsKindBean);

                //set name
                _itemGo = GameObjectUtil.findChild(buildElement, "ItemName");
                if (_itemGo == null)
                {
                    continue;
                }
                label = _itemGo.GetComponent<UILabel>();
                if (label == null)
                {
                    continue;
                }
                _itemGo = GameObjectUtil.findChild(buildElement, "ItemIcon");
                if (_itemGo == null)
                {
                    continue;
                }
                sprite = _itemGo.GetComponent<UISprite>();
                if (sprite == null)
                {
                    continue;
                }
                label.text = goodsKindBean.goodsName;
                sprite.spriteName = goodsKindBean.icon;
                sprite.MakePixelPerfect();



                _kindGoList.Add(buildElement);
                _root.addGoEvent(buildElement, Events.MOUSE_CLICK, kindItemClick);
            }
            // The scroll view is refreshed once, after all items are added.
            _scrollView.refresh();
        }

        /// <summary>
        /// Opens the goods list for a clicked kind; a repeated click on the current item does
        /// nothing. The ShiBing kind switches to defence mode through showDefence. Any other kind
        /// switches to building mode and lists that kind's goods from ShopXMLManager.
        /// </summary>
        private void kindItemClick(Events evt)
        {
            GameObject _go = (GameObject)evt.data.get("go");
            if (_go == null)
            {
                return;
            }
            if (_go == _selectGo)
            {
                return;
            }
            _selectGo = _go;
            GameObjectUtil.hideUI(_root.BuildingInfoPanel.gameObject);

            GameObject _itemGo;
            ShopGoodsKindBean goodsKindBean;
            UILabel label;
            UISprite sprite;
            SaveData save = _go.GetComponent<SaveData>();
            if (save == null)
            {
                return;
            }
            goodsKindBean = (ShopGoodsKindBean)save.data.get("ShopGoodsKindBean");
            if (goodsKindBean == null)
            {
                return;
            }

            _itemGo = GameObjectUtil.findChild(_go, "ItemName");
            if (_itemGo == null)
            {
                return;
            }
            label = _itemGo.GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }

            _itemGo = GameObjectUtil.findChild(_go, "ItemIcon");
            if (_itemGo == null)
            {
                return;
            }
            sprite = _itemGo.GetComponent<UISprite>();
            if (sprite == null)
            {
                return;
            }
            if (_selectSprite != null)
            {
                _selectSprite.alpha = 1;
            }
            _selectSprite = sprite;
            // Dimmed here, but both branches below go through clearList, which restores this icon
            // to full alpha and resets _selectGo while the kind items are replaced.
            _selectSprite.alpha = 0.6f;



            if (goodsKindBean.goodsKind == "ShiBing")
            {
                _showDefenceMenu = true;
                _showBuildingMenu = false;

                showDefence();
            }
            else
            {
                _showDefenceMenu = false;
                _showBuildingMenu = true;

                List<ShopGoodsListBean> list = ShopXMLManager.instance.getGoodsList(goodsKindBean.goodsKind);
                showGoodsList(goodsKindBean.goodsKind, list);
            }
            // The editors start after the list is shown, because showKindsList stops them whenever
            // the user goes back to the kinds.
            if (goodsKindBean.goodsKind == "SceneWalkable")
            {
                CityWalkableManager.instance.startEditor();
            }
            else if (goodsKindBean.goodsKind == "EditorRoad")
            {
                CityTouchRoadManager.instance.startEditor();
            }
        }

        /// <summary>
        /// Replaces the scroll view items with one BuildingItem per entry whose isShowInShop is
        /// true. It stores each bean on the item's SaveData and attaches goodsItemClick. A null
        /// list leaves the view empty. The kind argument does not change what is listed.
        /// </summary>
        private void showGoodsList(string kind, List<ShopGoodsListBean> goodsList)
        {
            ShopGoodsListBean goodsListBean = null;

            GameObject buildingGo;
            SaveData save = null;
            _showAllKindsMenu = false;


            clearList();

            if (goodsList == null)
            {
                return;
            }

            for (int i = 0; i < goodsList.Count; i++)
            {
                goodsListBean = goodsList[i];
                if (goodsListBean == null)
                {
                    continue;
                }

                if (!goodsListBean.isShowInShop)
                {
                    continue;
                }


                buildingGo = _scrollView.addElement("BuildingItem");
                if (buildingGo == null)
                {
                    continue;
                }

                Vector3 worldPos = buildingGo.transform.localPosition;
                worldPos.z = -3;
                buildingGo.transform.localPosition = worldPos;

                save = buildingGo.GetComponent<SaveData>();
                save.data.put("ShopGoodsListBean", goodsListBean);


                // A player level of 0 or less is written back to mainRole as 1 before comparing.
                // For example, level 0 against needLevel 1 becomes level 1, and no lock is shown.
                GameData.mainRole.level = GameData.mainRole.level <= 0 ? 1 : GameData.mainRole.level;
                bool showLock;
                if (GameData.mainRole.level < goodsListBean.needLevel)
                {
                    showLock = true;
                }
                else
                {
                    showLock = false;
                }
                setItemInfo(buildingGo,
                    goodsListBean.goodsID,
                    goodsListBean.goodsName,
                    goodsListBean.icon,
                    goodsListBean.price,
                    showLock);



                _itemGoList.Add(buildingGo);
                _root.addGoEvent(buildingGo, Events.MOUSE_CLICK, goodsItemClick);
            }
            _scrollView.refresh();
        }
        /// <summary>
        /// Handles a click on a goods item. It restores the previously selected icon, hidden for
        /// the empty entry and full otherwise, and records the new selection. A locked entry, or a
        /// building kind at its limit, refuses any pending building. Otherwise building goods arm
        /// placement, editor goods run their sub kind action, and defence mode only shows a hint.
        /// </summary>
        private void goodsItemClick(Events evt)
        {
            GameObject _go = (GameObject)evt.data.get("go");
            if (_go == null)
            {
                return;
            }
            if (_selectSprite != null)
            {
                if (_selectGoodsListBean.goodsID == "0")
                {
                    _selectSprite.alpha = 0;
                }
                else
                {
                    _selectSprite.alpha = 1;
                }
            }
            GameObject _itemGo;
            ShopGoodsListBean goodsListBean;
            //查找选择的
            UILabel label;
            UISprite sprite;
            UILabel priceLabel;
            SaveData save = _go.GetComponent<SaveData>();
            if (save == null)
            {
                return;
            }
            goodsListBean = (ShopGoodsListBean)save.data.get("ShopGoodsListBean");
            if (goodsListBean == null)
            {
                return;
            }
            // The selection is recorded before the lock check, so a locked entry still becomes the
            // selected one.
            _selectGoodsListBean = goodsListBean;
            _selectGo = _go;
            if (goodsListBean.needLevel > GameData.mainRole.level)
            {
                GameObjectUtil.hide(_root.BuildingInfoPanel.gameObject);
                evt = new Events();
                evt.type = Events.MOUSE_CLICK;
                evt.data.put("select", "N");
                // Refusing through newBuildingConfrimClick removes any unconfirmed building left
                // from a previous choice.
                newBuildingConfrimClick(evt);
                return;
            }

            _itemGo = GameObjectUtil.findChild(_go, "ItemName");
            if (_itemGo == null)
            {
                return;
            }
            label = _itemGo.GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }

            _itemGo = GameObjectUtil.findChild(_go, "ItemIcon");
            if (_itemGo == null)
            {
                return;
            }
            sprite = _itemGo.GetComponent<UISprite>();
            if (sprite == null)
            {
                return;
            }

            _itemGo = GameObjectUtil.findChild(_go, "Price");
            if (_itemGo == null)
            {
                return;
            }
            priceLabel = _itemGo.GetComponent<UILabel>();
            if (priceLabel == null)
            {
                return;
            }


            _selectSprite = sprite;
            _selectPriceLabel = priceLabel;
            // The empty entry keeps its icon hidden rather than dimmed.
            if (_selectGoodsListBean.goodsID == "0")
            {
                _selectSprite.alpha = 0;
            }
            else
            {
                _selectSprite.alpha = 0.6f;
            }

            if (_showBuildingMenu)
            {
                _showAllKindsMenu = false;
                // checkIsBuildingOver is skipped for XiTong and the two editor kinds, so those can
                // always be chosen.
                if (CitySceneManager.instance.checkIsBuildingOver(goodsListBean.goodsKind) &&
                    goodsListBean.goodsKind != "XiTong" &&
                    goodsListBean.goodsKind != "EditorRoad" &&
                    goodsListBean.goodsKind != "SceneWalkable")
                {
                    PushMessageModule.instance.alert("提升等级可以建设更多");
                    GameObjectUtil.hide(_root.BuildingInfoPanel.gameObject);

                    evt = new Events();
                    evt.type = Events.MOUSE_CLICK;
                    evt.data.put("select", "N");
                    newBuildingConfrimClick(evt);

                    return;
                }
                // Ordinary goods arm placement; EditorRoad and SceneWalkable goods run the action
                // named by goodsSubKind, and a sub kind not listed here runs nothing.
                if (goodsListBean.goodsKind != "EditorRoad" &&
                    goodsListBean.goodsKind != "SceneWalkable")
                {
                    addBuildingToScene(goodsListBean);
                }
                else if (goodsListBean.goodsSubKind == "DelRoad")
                {
                    delRoad();
                }
                else if (goodsListBean.goodsSubKind == "AddRoad")
                {
                    addRoad(); 
                }
                else if (goodsListBean.goodsSubKind == "CancelRoad")
                {
                    cancelRoad();
                }
                else if (goodsListBean.goodsSubKind == "AddNoWalkable")
                {
                    addNoWalkable();
                }
                else if (goodsListBean.goodsSubKind == "AddWalkable")
                {
                    addWalkable();
                }
                else if (goodsListBean.goodsSubKind == "AddBridge")
                {
                    addBridge();
                }
                else if (goodsListBean.goodsSubKind == "SaveWalkable")
                {
                    saveWalkable();
                }
                else if (goodsListBean.goodsSubKind == "CancelWalkable")
                {
                    cancelWalkable();
                }

                // The info panel is shown with a blank first line and no first icon for every
                // building goods click that gets this far, editor actions included.
                GameObjectUtil.show(_root.BuildingInfoPanel.gameObject);
                _root.ItemInfo1.text = string.Empty;
                GameObjectUtil.hide(_root.ItemInfoIcon1.gameObject);
            }
            else if (_showDefenceMenu)
            {
                if (_selectGoodsListBean.goodsID != "0")
                {
                    PushMessageModule.instance.alert("点击箭头放置防御士兵");
                }
                else
                {
                    PushMessageModule.instance.alert("点击士兵取消防御");
                }
            }


        }


        /// <summary>
        /// Opens the confirm window for the placed building and listens for CONFIRM_SELECT, which
        /// arrives in newBuildingConfrimClick.
        /// </summary>
        public void showNewConfirmView()
        {
            PushConfirmModule.instance.openWindow(string.Empty, _newAddBuildingGo);
            PushConfirmModule.instance.addEventListener(Events.CONFIRM_SELECT, newBuildingConfrimClick);
        }

        /// <summary>
        /// Arms placement for the chosen goods. An unconfirmed building from an earlier choice is
        /// first removed from the scene with a REMOVE status task queued. The new object is only
        /// created on the next ground tap.
        /// </summary>
        private void addBuildingToScene(ShopGoodsListBean goodsListBean)
        {

            if (_newAddBuildingGo != null)
            {
                CitySceneManager.instance.removeGameObject(_newAddBuildingGo);
                CitySceneManager.instance.addSendStatusTask(_newAddBuildingGo, ServerEditorBean.REMOVE);
                _newAddBuildingGo = null;
                _newAddGoodsListBean = null;
            }

            _needPutNewBuilding = true;
            _newAddBuildingGo = null;
            _newAddGoodsListBean = goodsListBean;

            PushMessageModule.instance.alert("点击地面放置建筑");
        }

        /// <summary>
        /// Places the armed building at a tapped point. ZhangAi goods must land on a road cell
        /// (nonzero road value), and every other kind must land off roads. For example, a
        /// non-ZhangAi building on a road cell is refused with an alert. The cells must also accept
        /// it through canAddToCells.
        /// </summary>
        private void putNewBuildingToScene(Vector3 worldPos)
        {
            Debug.Log("putNewBuildingToScene, worldPos:" + worldPos+ " _needPutNewBuilding:" + _needPutNewBuilding);
            GameObject go;
            int hitValue = CityTouchRoadManager.instance.getRoadValue(worldPos);
            string goodsKind = _newAddGoodsListBean.goodsKind;
            if (hitValue != 0 && goodsKind != CitySceneManager.ZhangAi)
            {
                PushMessageModule.instance.alert("不能放到路上");
                return;
            }

            if (hitValue == 0 && goodsKind == CitySceneManager.ZhangAi)
            {
                PushMessageModule.instance.alert("必须放置障碍到道路上");
                return;
            }

            if (!CitySceneManager.instance.canAddToCells(worldPos))
            {
                PushMessageModule.instance.alert("不能放置建筑");
                return;
            }
            showNewConfirmView();

            go = CitySceneManager.instance.addGameObject(
                string.Empty,
                _newAddGoodsListBean.goodsID,
                _newAddGoodsListBean.libName,
                worldPos,
                0);
            // Clearing _needPutNewBuilding stops further taps from placing a second copy while the
            // confirm window is open.
            _newAddBuildingGo = go;
            _needPutNewBuilding = false;

        }


        /// <summary>
        /// Resolves the confirm window, which is closed first on every path. The choice is forced
        /// to "N" when no goods are pending or the player's goldMoney is below the price. For
        /// example, 80 gold against a price of 100 shows an alert and refuses. A "Y" queues an ADD
        /// status task for the placed building. A refusal removes it, queues REMOVE and frees the
        /// shown cells.
        /// </summary>
        private void newBuildingConfrimClick(Events evt)
        {

            string select = evt.data.get("select") as string;
            // The raw choice is passed through StringUtil.chgSpace before it is compared with "Y".
            string proSelect = StringUtil.chgSpace(select);
            int leaveGoldMoney = GameData.mainRole.goldMoney;

            PushConfirmModule.instance.closeWindow();
            if (_newAddGoodsListBean == null)
            {
                proSelect = "N";
            }
            else if (leaveGoldMoney < _newAddGoodsListBean.price)
            {
                PushMessageModule.instance.alert("金币不足");
                proSelect = "N";
            }
            if (proSelect == "Y")
            {

                // Checked again at confirm time, since the limit may have been reached after the
                // item was picked. In that case the placed building is removed as on a refusal.
                if (CitySceneManager.instance.checkIsBuildingOver(_newAddGoodsListBean.goodsKind) &&
                    _newAddGoodsListBean.goodsKind != "XiTong")
                {
                    PushMessageModule.instance.alert("提升等级可以建设更多");
                    if (_newAddBuildingGo != null)
                    {
                        CitySceneManager.instance.removeGameObject(_newAddBuildingGo);
                        CitySceneManager.instance.addSendStatusTask(_newAddBuildingGo, ServerEditorBean.REMOVE);
                        CellDisplay.instance.freeCells();
                        _newAddBuildingGo = null;
                    }
                    return;
                }
                if (CityModule.instance.isShow)
                {
                    CityModule.instance.refreshLeaveBuildingCount();
                }
                // The building stays in the scene and the server is told to add it; dropping the
                // reference ends its pending state.
                CitySceneManager.instance.addSendStatusTask(_newAddBuildingGo, ServerEditorBean.ADD);
                _newAddBuildingGo = null;

            }
            else if (_newAddBuildingGo != null)
            {
                CitySceneManager.instance.removeGameObject(_newAddBuildingGo);
                CitySceneManager.instance.addSendStatusTask(_newAddBuildingGo, ServerEditorBean.REMOVE);
                CellDisplay.instance.freeCells();
                _newAddBuildingGo = null;

            }
        }

        /// <summary>
        /// The building awaiting confirmation, or null when none is pending.
        /// </summary>
        public GameObject newBuildingGo
        {
            get { return _newAddBuildingGo; }
        }

        /// <summary>
        /// Removes a placed defence soldier. The goods item with the role's goodsID gets its free
        /// count raised by one, defenceCount on mainRole is recomputed, and the item is redrawn
        /// unlocked. For example, count 5 with 2 free becomes 3 free and defenceCount 2. The role
        /// is then freed and its stand entry removed.
        /// </summary>
        private void removeSoliderFromPoint(Role role)
        {
            ShopGoodsListBean goodsListBean;
            ShiBingBean shiBingBean;
            GameObject _itemGo;
            SaveData save;
            string goodsID = role.data.get("goodsID") as string;
            if (goodsID != null && goodsID != string.Empty)
            {
                for (int i = 0; i < _itemGoList.Count; i++)
                {
                    _itemGo = _itemGoList[i];
                    if (_itemGo == null)
                    {
                        continue;
                    }
                    save = _itemGo.GetComponent<SaveData>();
                    if (save == null)
                    {
                        continue;
                    }
                    goodsListBean = (ShopGoodsListBean)save.data.get("ShopGoodsListBean");
                    if (goodsListBean == null)
                    {
                        continue;
                    }
                    if (goodsListBean.goodsID == goodsID)
                    {
                        goodsListBean.price++;
                        updateSoliderCount(goodsListBean.goodsID, goodsListBean.price);

                        setItemInfo(_itemGo, goodsListBean.goodsID, goodsListBean.goodsName,
                            goodsListBean.icon, goodsListBean.price,
                            false);
                    }
                }
            }
            for (int i = 0; i < _standShiBingList.Count; i++)
            {
                shiBingBean = _standShiBingList[i];
                if (shiBingBean == null)
                {
                    continue;
                }
                if (shiBingBean.role != null
                    && shiBingBean.role == role)
                {
                    shiBingBean.role.free();
                    shiBingBean.role = null;

                    _standShiBingList.Remove(shiBingBean);
                    // Stepping the index back after Remove keeps the next entry from being skipped
                    // once the list shifts down.
                    i--;
                }
            }
        }

        /// <summary>
        /// Sets defenceCount to count minus waitCount for each mainRole soldier entry with this
        /// gunGoodsID, where waitCount is the free count. For example, count 5 with 3 waiting gives
        /// defenceCount 2.
        /// </summary>
        private void updateSoliderCount(string gunGoodsID, int waitCount)
        {
            ShiBingBean shiBingBean;
            List<ShiBingBean> list = GameData.mainRole.shiBingList;
            for (int i = 0; i < list.Count; i++)
            {
                shiBingBean = list[i];
                if (shiBingBean == null)
                {
                    continue;
                }
                if (shiBingBean.gunGoodsID == gunGoodsID)
                {
                    shiBingBean.defenceCount = shiBingBean.count - waitCount;
                }
            }
        }

        /// <summary>
        /// Stands one soldier of the given type at a world point. When any power crystal exists,
        /// the point must lie within powerCrystalRange of at least one in the XZ plane; with no
        /// crystals there is no range check. The selected entry's free count is decremented, and
        /// placement is refused when it is already 0. A stand entry and a live Role are then added.
        /// </summary>
        private void putSoliderToPoint(int id,string gunGoodsID, Vector3 worldPos)
        {
            Debug.Log("putSoliderToPoint : " + gunGoodsID + " worldPos:" + worldPos + " id:" + id);
            if (gunGoodsID == string.Empty)
            {
                Debug.Log("have a null value! gunGoodsID:" + gunGoodsID);
                return;
            }


            Role role;
            List<Role> list = SceneManager.instance.powerCrystalList;
            if (list != null&&list.Count>0)
            {
                bool flag = false;
                Vector3 tWorldPos;
                for (int i = 0; i < list.Count; i++)
                {
                    role = list[i];
                    if (role == null || role.sprite == null)
                    {
                        continue;
                    }
                    tWorldPos = role.sprite.position;
                    if (MathUtil.distanceXZ(tWorldPos, worldPos)
                        < GameConstants.powerCrystalRange)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    Debug.Log("no in powerCrystal range");
                    PushMessageModule.instance.alert("士兵只能放在能量水晶的周围");
                    return;
                }
            }


            ShopGoodsListBean shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(gunGoodsID);
            if (shopGoodsListBean == null)
            {
                Debug.Log("goodsListBean is null, gunGoodsID:" + gunGoodsID);
                return;
            }
            if (id == 0)
            {
                // An id of 0 is replaced by the current time in milliseconds modulo 10000000, so
                // it falls between 0 and 9999999. For example, 1234567890123 gives 7890123.
                id = (int)(TimeUtil.currentTimeMillis() % 10000000);
            }


            int price = 0;
            int level = 1;
            if (_selectGoodsListBean != null)
            {
                price = _selectGoodsListBean.price;
                level = _selectGoodsListBean.level;
                if (price <= 0)
                {
                    PushMessageModule.instance.alert("没有足够的士兵");
                    return;
                }

                // Uses the selected entry's free count; for example 3 becomes 2, and the price
                // label then shows "2".
                price--;
                _selectGoodsListBean.price = price;
                if (_selectPriceLabel != null)
                {
                    _selectPriceLabel.text = "" + price;
                }

            }

            ShiBingBean shiBingBean = new ShiBingBean();
            shiBingBean.id = id;
            shiBingBean.standMapID = string.Empty;
            shiBingBean.count = 1;
            shiBingBean.level = level;
            shiBingBean.x = worldPos.x;
            // The stand entry's y holds the world z, matching showDefence, which rebuilds the
            // position as (x, 0, y).
            shiBingBean.y = worldPos.z;
            shiBingBean.gunGoodsID = gunGoodsID;
            _standShiBingList.Add(shiBingBean);

            // Writes the new free count back to mainRole, so defenceCount grows by one for this
            // type.
            updateSoliderCount(_selectGoodsListBean.goodsID, price);

            role = new Role(shopGoodsListBean.libName, null, null, false);
            role.data.put("goodsID", shiBingBean.gunGoodsID);
            role.groupName = GameConstants.defence;
            role.subGroupName = GameConstants.followSoldier;
            role.sprite.position = worldPos;
            role.sprite.show();
            role.start();

            shiBingBean.role = role;
        }
        /// <summary>
        /// Sends every stand entry to the server as six strings: id, standMapID, level, x, y
        /// (ground z) and gunGoodsID. Only the player's own list, which showDefence takes from
        /// mainRole, is sent, even when empty, so clearing the last soldier reaches the server.
        /// </summary>
        public void sendStandToServer()
        {
            ShiBingBean shiBingBean;

            List<string[]> list = null;
            string[] arr = null;
            if (_standShiBingList == null || _standShiBingList != GameData.mainRole.defenceShiBingList)
            {
                return;
            }
            list = new List<string[]>();
            for (int i = 0; i < _standShiBingList.Count; i++)
            {
                shiBingBean = _standShiBingList[i];
                if (shiBingBean == null)
                {
                    continue;
                }
                arr = new string[6];
                arr[0] = shiBingBean.id + "";
                arr[1] = shiBingBean.standMapID;
                arr[2] = shiBingBean.level + "";
                arr[3] = shiBingBean.x + "";
                arr[4] = shiBingBean.y + "";
                arr[5] = shiBingBean.gunGoodsID;
                list.Add(arr);
            }
            SaveDefenceSoliderSendBean sendBean = new SaveDefenceSoliderSendBean();
            sendBean.cmd = "save_defence_solider";
            // The per-soldier string arrays are packed by StringUtil.listArrayTolistString before
            // the bean goes out on the shared socket.
            sendBean.defenceShiBingList = StringUtil.listArrayTolistString(list);
            GameData.socket.send(sendBean);
        }


        /// <summary>
        /// These forwarders carry out the goodsSubKind actions chosen in goodsItemClick on the road
        /// editor singleton.
        /// </summary>
        private void cancelRoad()
        {
            CityTouchRoadManager.instance.cancelRoad();
        }
        private void delRoad()
        {
            CityTouchRoadManager.instance.delRoad();
        }
        private void addRoad()
        {
            CityTouchRoadManager.instance.addRoad();
        }
        /// <summary>
        /// These forwarders carry out goodsItemClick's walkable and bridge actions on the walkable
        /// editor singleton, which kindItemClick starts for the SceneWalkable kind.
        /// </summary>
        private void addNoWalkable()
        {
            CityWalkableManager.instance.addNoWalkable();
        }
        private void addWalkable()
        {
            CityWalkableManager.instance.addWalkable();
        }
        private void addBridge()
        {
            CityWalkableManager.instance.addBridge();
        }
        private void saveWalkable()
        {
            CityWalkableManager.instance.saveWalkable();
        }
        private void cancelWalkable()
        {
            CityWalkableManager.instance.cancelWalkable();
        }
    }
}
