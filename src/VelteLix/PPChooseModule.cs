/*
 * Drives the pre-fight selection window, where the player fills up to five soldier slots and five
 * skill slots and then sends the choice to the server. show() copies the role's saved slots into
 * two slot maps, builds the soldier and skill lists, and fills the scroll view for the current
 * tab. A trough click picks a slot only if the role's level unlocks it, and a later row click
 * writes that row's ID into the picked slot and its icon onto the slot sprite. The tab string
 * _selectSheet decides which map, lock count and lookup table each step uses, and fightingClick
 * packs both maps into one send bean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix {
    public class PPChooseModule : ModuleInterfaceNGUI {
        /// <summary>
        /// Building the singleton also loads and wires the window, so the view exists from the
        /// first use of instance.
        /// </summary>
        public PPChooseModule() {
            init();
        }

        private static PPChooseModule _instance;
        /// <summary>
        /// Created lazily on first access; every caller shares this one window and its slot maps.
        /// </summary>
        public static PPChooseModule instance {
            get {
                if(_instance == null) {
                    _instance = new PPChooseModule();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Typed view whose sprites, labels and buttons the methods below read and write.
        /// </summary>
        private FightBeforeChooseView _root;
        //滑动容器
        private NGUIScrollView _scrollView;
        /// <summary>
        /// Current tab, either soldierSheet or skillSheet; initLock, initTrough, initChooseIcon and
        /// the trough clicks all branch on this exact string, so it must be set before they run.
        /// </summary>
        private string _selectSheet = "soldierSheet";
        /// <summary>
        /// Pooled soldier rows now in the scroll view; gridItemClick searches it and
        /// cleraPartsBeanList returns its objects to the pool.
        /// </summary>
        private List<ChooseSoldierItemBean> _gridBeanList;
        /// <summary>
        /// Pooled skill rows now in the scroll view; skillGridItemClick searches it and
        /// cleraSkillPartsBeanList returns its objects to the pool.
        /// </summary>
        private List<ChooseSkillItemBean> _gridSkillBeanList;
        /// <summary>
        /// Soldiers offered on the soldier tab, built by initShiBingList.
        /// </summary>
        private List<ShiBingBean> _shiBingList;
        /// <summary>
        /// One bean per skill tied to an owned hero, either the owned bean or a level-0
        /// placeholder, built by heroSkillQuery.
        /// </summary>
        private List<FightSkillBean> _fightSkillList;
        private List<SkillXMLBean> _skillXMLBeanList;
        /// <summary>
        /// Skill name to owned FightSkillBean, rebuilt by heroSkillQuery and read by fightingClick
        /// to send the real level.
        /// </summary>
        private HashMap _fightSkillMap;
        /// <summary>
        /// Slot number 1 to 5 mapped to the soldier goods ID placed there.
        /// </summary>
        private HashMap _soldierMap;
        /// <summary>
        /// Slot number 1 to 5 mapped to the skill name placed there.
        /// </summary>
        private HashMap _skillMap;
        /// <summary>
        /// Picked slot, 1 to 5, or 0 when none is picked; row clicks are refused while it is 0.
        /// </summary>
        private int _selectTrough = 0;
        /// <summary>
        /// Sprite name used for a slot whose ID has no entry in the lookup table.
        /// </summary>
        private string _systemUrl = "empty";

        private void init() {
            // The window must be loaded before view is cast and its grid handed to the scroll
            // view.
            this.initWindow("FightBeforeChooseView");
            this._root = (FightBeforeChooseView)this.view;

            this._root.layer = NUIInterface.MiddleLayer;
            this.animationShow = true;
            // Maps and lists are made once here and kept across show and hide, so slot choices
            // persist while the singleton lives.
            _soldierMap = new HashMap();
            _skillMap = new HashMap();
            _gridBeanList = new List<ChooseSoldierItemBean>();
            _gridSkillBeanList = new List<ChooseSkillItemBean>();
            _scrollView = new NGUIScrollView(_root.Grid, true);
            // Start on the soldier tab to match the _selectSheet default.
            _root.SkillSheet.selected = false;
            _root.SoldierSheet.selected = true;
        }

        /// <summary>
        /// The method argument is not used; this only opens the window.
        /// </summary>
        public void show(Dispatcher.Method method) {
            this.show();
        }

        public override void show() {
            base.show();
            this._root.addEvent(this._root.CloseButton, Events.MOUSE_CLICK, this.closeClick);
            this._root.addEvent(this._root.TroughOneBG, Events.MOUSE_CLICK, this.troughOneClick);
            this._root.addEvent(this._root.TroughTwoBG, Events.MOUSE_CLICK, this.troughTwoClick);
            this._root.addEvent(this._root.TroughThreeBG, Events.MOUSE_CLICK, this.troughThreeClick);
            this._root.addEvent(this._root.TroughFourBG, Events.MOUSE_CLICK, this.troughFourClick);
            this._root.addEvent(this._root.TroughFiveBG, Events.MOUSE_CLICK, this.troughFiveClick);
            this._root.addEvent(this._root.FightingButton, Events.MOUSE_CLICK, this.fightingClick);
            this._root.addEvent(this._root.SkillSheet, Events.MOUSE_DOWN, this.skillSheetClick);
            this._root.addEvent(this._root.SoldierSheet, Events.MOUSE_DOWN, this.soldierSheetClick);
            // Reset to the soldier tab so the lock, slot and list steps below use soldier data.
            this._selectSheet = "soldierSheet";
            // initMap must run before initTrough, which draws each slot icon from the map.
            initMap();
            initTrough();
            initLock();
            // Run even though the soldier tab is shown, so _fightSkillMap is ready when
            // fightingClick looks up skill levels.
            heroSkillQuery();
            // refreshSoldierList iterates _shiBingList, so it must be built first.
            initShiBingList();
            refreshSoldierList();
        }

        /// <summary>
        /// Shows all five lock overlays, then hides the first N, where N is the unlock count for
        /// the role's level on the current tab. Example: a level row with soldierTrough 3 on the
        /// soldier tab hides locks one to three and leaves four and five shown. A count of 0 or
        /// above 5 hides none; with no row for the level the method returns before touching the
        /// overlays.
        /// </summary>
        private void initLock() {
            int troughCount = 0;
            MainRoleLevelUpXMLBean mainRoleLevelUpXMLBean = null;
            mainRoleLevelUpXMLBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get(GameData.mainRole.level.ToString());
            if(mainRoleLevelUpXMLBean == null) return;
            if(_selectSheet == "soldierSheet") {
                troughCount = mainRoleLevelUpXMLBean.soldierTrough;
            }
            else if(_selectSheet == "skillSheet") {
                troughCount = mainRoleLevelUpXMLBean.skillTrough;
            }

            // Showing every lock first clears what the other tab left hidden before the switch
            // hides the unlocked ones.
            GameObjectUtil.show(this._root.LockOneBG.gameObject);
            GameObjectUtil.show(this._root.LockTwoBG.gameObject);
            GameObjectUtil.show(this._root.LockThreeBG.gameObject);
            GameObjectUtil.show(this._root.LockFourBG.gameObject);
            GameObjectUtil.show(this._root.LockFiveBG.gameObject);
         
            switch(troughCount) {
                case 1:
                    GameObjectUtil.hide(this._root.LockOneBG.gameObject);
                    break;
                case 2:
                    GameObjectUtil.hide(this._root.LockOneBG.gameObject);
                    GameObjectUtil.hide(this._root.LockTwoBG.gameObject);
                    break;
                case 3:
                    GameObjectUtil.hide(this._root.LockOneBG.gameObject);
                    GameObjectUtil.hide(this._root.LockTwoBG.gameObject);
                    GameObjectUtil.hide(this._root.LockThreeBG.gameObject);
                    break;
                case 4:
                    GameObjectUtil.hide(this._root.LockOneBG.gameObject);
                    GameObjectUtil.hide(this._root.LockTwoBG.gameObject);
                    GameObjectUtil.hide(this._root.LockThreeBG.gameObject);
                    GameObjectUtil.hide(this._root.LockFourBG.gameObject);
                    break;
                case 5:
                    GameObjectUtil.hide(this._root.LockOneBG.gameObject);
                    GameObjectUtil.hide(this._root.LockTwoBG.gameObject);
                    GameObjectUtil.hide(this._root.LockThreeBG.gameObject);
                    GameObjectUtil.hide(this._root.LockFourBG.gameObject);
                    GameObjectUtil.hide(this._root.LockFiveBG.gameObject);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the role's saved slots into the slot maps under 1-based keys, so list index 0
        /// becomes slot 1. A null or empty list adds nothing and leaves whatever the map already
        /// holds. Soldier entries are stored as they are; skill entries store only the skill name.
        /// </summary>
        private void initMap() {
            if(GameData.mainRole.soldierTrough != null && GameData.mainRole.soldierTrough.Count > 0) {
                for(int i = 1; i <= GameData.mainRole.soldierTrough.Count; i++) {
                    _soldierMap.put(i, GameData.mainRole.soldierTrough[i-1]);
                }
            }
            if(GameData.mainRole.skillTrough != null && GameData.mainRole.skillTrough.Count > 0) {
                for(int i = 1; i <= GameData.mainRole.skillTrough.Count; i++) {
                    // Only the name is kept, which is also what row clicks store and fightingClick
                    // looks up.
                    _skillMap.put(i, GameData.mainRole.skillTrough[i-1].skillName);
                }
            }
        }

        private void skillSheetClick(Events evt) {
            _root.SkillSheet.selected = true;
            _root.SoldierSheet.selected = false;
            _selectSheet = "skillSheet";
            initLock();
            initTrough();
            heroSkillQuery();
            refreshSkillList();
        }

        private void soldierSheetClick(Events evt) {
            _root.SkillSheet.selected = false;
            _root.SoldierSheet.selected = true;
            _selectSheet = "soldierSheet";
            initLock();
            initTrough();
            refreshSoldierList();
        }

        private void initTrough() {
            // Switching tab or reopening forgets the picked slot, so a row click needs a fresh
            // trough click.
            _selectTrough = 0;
            HashMap hashMap = null;
            if(_selectSheet == "soldierSheet") {
                hashMap = _soldierMap;
            }
            else if(_selectSheet == "skillSheet") {
                hashMap = _skillMap;
            }
         
            // Covers slots 1 to 5, matching the five trough sprites.
            for(int i = 1; i < 6; i++) {
                string goodsID = "1";
                // A slot with no stored entry uses the ID "1" for the icon lookup; if that ID is
                // not in the table the slot shows _systemUrl.
                if(hashMap.get(i) != null && hashMap.get(i) != string.Empty) {
                    goodsID = hashMap.get(i).ToString();
                }
                initChooseIcon(i,goodsID);
            }
        }

        /// <summary>
        /// Resolves goodsID to a sprite name through the shop table on the soldier tab or the skill
        /// table on the skill tab, then sets it on the trough sprite for index. An ID missing from
        /// the table leaves _systemUrl; an index outside 1 to 5 changes nothing.
        /// </summary>
        private void initChooseIcon(int index, string goodsID) {
            SkillXMLBean skillXMLBean = null;
            ShopGoodsListBean shopGoodsListBean = null;
            string url = _systemUrl;//系统图片
            if(_selectSheet == "soldierSheet") {
                shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(goodsID);
                if(shopGoodsListBean != null) {
                    url = shopGoodsListBean.icon;
                }
            }
            else if(_selectSheet == "skillSheet") {
                skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(goodsID);
                if(skillXMLBean != null) {
                    url = skillXMLBean.icon;
                }
            }

            switch(index) {
                case 1:
                    this._root.TroughOneBG.spriteName = url;
                    break;
                case 2:
                    this._root.TroughTwoBG.spriteName = url;
                    break;
                case 3:
                    this._root.TroughThreeBG.spriteName = url;
                    break;
                case 4:
                    this._root.TroughFourBG.spriteName = url;
                    break;
                case 5:
                    this._root.TroughFiveBG.spriteName = url;
                    break;
            }
        }

        /// <summary>
        /// Builds the soldier tab list from the shop's ShiBing goods in shop order, keeping only
        /// goods marked isShowInShop. Owned soldiers are indexed by gunGoodsID first, so a shown
        /// good the role owns uses its owned bean and any other gets a placeholder with id 0, level
        /// 1 and count 0. An owned soldier whose good is not shown in the shop does not appear.
        /// </summary>
        private void initShiBingList() {
            HashMap hashMap = new HashMap();
            List<ShiBingBean> shiBingList = null;
            List<ShiBingBean> retList = null;
            ShiBingBean shiBingBean = null;
            ShopGoodsListBean shopGoodsListBean = null;
            List<ShopGoodsListBean> shopGoodsList = ShopXMLManager.instance.getGoodsList("ShiBing");
            shiBingList = GameData.mainRole.shiBingList;//已拥有的
            for(int i = 0; i < shiBingList.Count; i++) {
                shiBingBean = shiBingList[i];
                // Null entries in the owned list are skipped rather than indexed.
                if(shiBingBean == null) {
                    continue;
                }
                hashMap.put(shiBingBean.gunGoodsID, shiBingBean);
            }

            retList = new List<ShiBingBean>();
            for(int i = 0; i < shopGoodsList.Count; i++) {
                shopGoodsListBean = shopGoodsList[i];
                if(shopGoodsListBean == null) {
                    continue;
                }
                if(!shopGoodsListBean.isShowInShop) {
                    continue;
                }
                shiBingBean = (ShiBingBean)hashMap.get(shopGoodsListBean.goodsID);
                if(shiBingBean == null) {
                    shiBingBean = new ShiBingBean();
                    shiBingBean.id = 0;
                    shiBingBean.gunGoodsID = shopGoodsListBean.goodsID;
                    shiBingBean.level = 1;
                    shiBingBean.count = 0;
                }
                retList.Add(shiBingBean);
            }
            _shiBingList = retList;
        }

        
        /// <summary>
        /// Rebuilds the skill tab data: the skills in GameConstants.allSkillArray that exist in the
        /// skill table and whose heroKind matches a hero the role has, each paired with the owned
        /// FightSkillBean of that name or a level-0 placeholder.
        /// </summary>
        private void heroSkillQuery() {
            HashMap hashMap = new HashMap();
            HeroBean heroBean;//已有的英雄
            _skillXMLBeanList = new List<SkillXMLBean>();
            FightSkillBean fightSkillBean = null;
            SkillXMLBean skillXMLBean = null;
            _fightSkillMap = new HashMap();


            List<FightSkillBean> fightSkillList = null;
            List<FightSkillBean> retList = null;
            // With no heroes, or when none of the listed skills is in the table, the method
            // returns with _fightSkillMap and _skillXMLBeanList empty and _fightSkillList left as
            // it was before the call.
            if(GameData.mainRole.heroList == null || GameData.mainRole.heroList.Count == 0) {
                return;
            }
            SkillXMLBean xmlBean = null;
            List<SkillXMLBean> allSkillXMLList = new List<SkillXMLBean>();
            for(int i = 0; i < GameConstants.allSkillArray.Length; i++) {
                xmlBean = (SkillXMLBean)GameData.skillXMLMap.get(GameConstants.allSkillArray[i]);
                if(xmlBean == null) {
                    continue;
                }
                allSkillXMLList.Add(xmlBean);
            }
            if(allSkillXMLList.Count == 0) {
                return;
            }
            //xml技能和英雄关联
            for(int i = 0; i < GameData.mainRole.heroList.Count; i++) {
                heroBean = GameData.mainRole.heroList[i];
                // Each hero is compared against every skill, so one hero kind can bring in more
                // than one skill.
                for(int j = 0; j < allSkillXMLList.Count; j++) {
                    if(allSkillXMLList[j].heroKind == heroBean.heroKind) {
                        hashMap.put(heroBean.heroKind, allSkillXMLList[j]);
                        _skillXMLBeanList.Add(allSkillXMLList[j]);
                    }

                }
            }

            //拥有的
            fightSkillList = GameData.mainRole.fightSkillList;
            // A null owned list means every listed skill gets a placeholder.
            if(fightSkillList != null) {
                for(int i = 0; i < fightSkillList.Count; i++) {
                    fightSkillBean = fightSkillList[i];
                    if(fightSkillBean == null) {
                        continue;
                    }
                    _fightSkillMap.put(fightSkillBean.skillName, fightSkillBean);
                }
            }

            //所有的
            retList = new List<FightSkillBean>();
            for(int i = 0; i < _skillXMLBeanList.Count; i++) {
                skillXMLBean = _skillXMLBeanList[i];
                if(skillXMLBean == null) {
                    continue;
                }
                fightSkillBean = (FightSkillBean)_fightSkillMap.get(skillXMLBean.skillName);
                // An unowned skill gets level 0, which the skill list shows in its Count label.
                if(fightSkillBean == null) {
                    fightSkillBean = new FightSkillBean();
                    fightSkillBean.skillName = skillXMLBean.skillName;
                    fightSkillBean.level = 0;
                }
                retList.Add(fightSkillBean);
            }
            _fightSkillList = retList;
        }

        /// <summary>
        /// Returns the current rows to the pool, then adds one row per soldier in _shiBingList
        /// whose goods ID is in the shop table, showing icon, name and count, which is 0 for a
        /// soldier not owned. Each row keeps its goods ID so gridItemClick can tell which soldier
        /// was chosen.
        /// </summary>
        public void refreshSoldierList() {
            ChooseSoldierItemBean gridListItemBean = null;
            ShiBingBean shiBingBean = null;
            ShopGoodsListBean shopGoodsListBean = null;

            clear();
            for(int i = 0; i < _shiBingList.Count; i++) {
                shiBingBean = _shiBingList[i];
                if(shiBingBean == null) {
                    continue;
                }
                shopGoodsListBean = (ShopGoodsListBean)GameData.shopGoodsListXMLMap.get(shiBingBean.gunGoodsID);
                if(shopGoodsListBean == null) {
                    continue;
                }
                gridListItemBean = createGunListItem();
                if(gridListItemBean == null) {
                    continue;
                }
                _scrollView.addElement(gridListItemBean.go);

                gridListItemBean.Icon.alpha = 1;
                gridListItemBean.Icon.spriteName = shopGoodsListBean.icon;
                gridListItemBean.Icon.MakePixelPerfect();
                gridListItemBean.Count.text = "" + shiBingBean.count;
                gridListItemBean.Name.text = shopGoodsListBean.goodsName;
                gridListItemBean.goodsID = shopGoodsListBean.goodsID;
                // The handler is attached per row object; gridItemClick finds the row by comparing
                // the clicked object.
                this._root.addGoEvent(gridListItemBean.go, Events.MOUSE_CLICK, this.gridItemClick);
            }
        }

        /// <summary>
        /// Same flow as refreshSoldierList for the skill tab: rows come from _fightSkillList, the
        /// icon from the skill table, the Count label shows the skill level, and both name and
        /// goodsID are the skill name, which is what _skillMap stores.
        /// </summary>
        public void refreshSkillList() {
            ChooseSkillItemBean gridListItemBean = null;
            FightSkillBean fightSkillBean = null;
            SkillXMLBean skillXMLBean = null;

            clear();
            // Nothing to show when heroSkillQuery has never produced a list; the old rows are
            // already cleared by then.
            if(_fightSkillList == null) return;
            for(int i = 0; i < _fightSkillList.Count; i++) {
                fightSkillBean = _fightSkillList[i];
                if(fightSkillBean == null) {
                    continue;
                }
                skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(fightSkillBean.skillName);
                if(skillXMLBean == null) {
                    continue;
                }
                gridListItemBean = createSkillListItem();
                if(gridListItemBean == null) {
                    continue;
                }
                _scrollView.addElement(gridListItemBean.go);

                gridListItemBean.Icon.alpha = 1;
                gridListItemBean.Icon.spriteName = skillXMLBean.icon;
                gridListItemBean.Icon.MakePixelPerfect();
                gridListItemBean.Count.text = "" + fightSkillBean.level;
                gridListItemBean.Name.text = fightSkillBean.skillName;
                gridListItemBean.goodsID = fightSkillBean.skillName;
                this._root.addGoEvent(gridListItemBean.go, Events.MOUSE_CLICK, this.skillGridItemClick);
            }
        }

        /// <summary>
        /// Takes a ChooseItem object from the pool and wires its BG, Icon, Name and Count children
        /// into a new bean. The bean is recorded in _gridBeanList right after a successful spawn,
        /// so clear() returns the object to the pool even if wiring stops early. A missing child is
        /// logged and the bean comes back with that field and each later one left null. The result
        /// is never null.
        /// </summary>
        private ChooseSoldierItemBean createGunListItem() {
            ChooseSoldierItemBean gridListItemBean = new ChooseSoldierItemBean();
            gridListItemBean.go = GamePool.instance.createGameObject("ChooseItem");
            // When the pool yields nothing the bean is returned unregistered with go null.
            if(gridListItemBean.go == null) {
                Debug.Log("go is null");
                return gridListItemBean;
            }
            GameObjectUtil.show(gridListItemBean.go);
            _gridBeanList.Add(gridListItemBean);
            GameObject go = null;
            UISprite sprite = null;
            UILabel label = null;

            go = GameObjectUtil.findChild(gridListItemBean.go, "BG");
            if(go == null) {
                Debug.Log("bg is null");
                return gridListItemBean;
            }
            sprite = go.GetComponent<UISprite>();
            gridListItemBean.BG = sprite;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Icon");
            if(go == null) {
                Debug.Log("Icon is null");
                return gridListItemBean;
            }
            sprite = go.GetComponent<UISprite>();
            gridListItemBean.Icon = sprite;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Name");
            if(go == null) {
                Debug.Log("Name is null");
                return gridListItemBean;
            }
            label = go.GetComponent<UILabel>();
            gridListItemBean.Name = label;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Count");
            if(go == null) {
                Debug.Log("Count is null");
                return gridListItemBean;
            }
            label = go.GetComponent<UILabel>();
            gridListItemBean.Count = label;

            return gridListItemBean;
        }

        /// <summary>
        /// Twin of createGunListItem for the ChooseSkillItem object, tracked in _gridSkillBeanList.
        /// </summary>
        private ChooseSkillItemBean createSkillListItem() {
            ChooseSkillItemBean gridListItemBean = new ChooseSkillItemBean();
            gridListItemBean.go = GamePool.instance.createGameObject("ChooseSkillItem");
            if(gridListItemBean.go == null) {
                Debug.Log("go is null");
                return gridListItemBean;
            }
            GameObjectUtil.show(gridListItemBean.go);
            _gridSkillBeanList.Add(gridListItemBean);
            GameObject go = null;
            UISprite sprite = null;
            UILabel label = null;

            go = GameObjectUtil.findChild(gridListItemBean.go, "BG");
            if(go == null) {
                Debug.Log("bg is null");
                return gridListItemBean;
            }
            sprite = go.GetComponent<UISprite>();
            gridListItemBean.BG = sprite;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Icon");
            if(go == null) {
                Debug.Log("Icon is null");
                return gridListItemBean;
            }
            sprite = go.GetComponent<UISprite>();
            gridListItemBean.Icon = sprite;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Name");
            if(go == null) {
                Debug.Log("Name is null");
                return gridListItemBean;
            }
            label = go.GetComponent<UILabel>();
            gridListItemBean.Name = label;

            go = GameObjectUtil.findChild(gridListItemBean.go, "Count");
            if(go == null) {
                Debug.Log("Count is null");
                return gridListItemBean;
            }
            label = go.GetComponent<UILabel>();
            gridListItemBean.Count = label;

            return gridListItemBean;
        }

        /// <summary>
        /// Handles a click on a soldier row: matches evt.data's go against the tracked rows, then,
        /// if a slot is picked and the row's goods ID is in no slot yet, shows the row's icon in
        /// that slot and stores the ID under the slot number.
        /// </summary>
        private void gridItemClick(Events evt) {
            if(evt == null || evt.data == null) {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            ChooseSoldierItemBean gridListItemBean = null;
            // The loop stops at the first row whose go is the clicked object, leaving
            // gridListItemBean on that row.
            for(int i = 0; i < _gridBeanList.Count; i++) {
                gridListItemBean = _gridBeanList[i];
                if(gridListItemBean == null) {
                    continue;
                }
                if(gridListItemBean.go == go) {
                    break;
                }
            }
            if(gridListItemBean == null) {
                return;
            }
            // No slot picked yet, or the last pick was locked: alert the player and change
            // nothing.
            if(_selectTrough == 0) {
                PushMessageModule.instance.alert("请先选择安放槽");
                Debug.Log("请先选择安放槽");
                return;
            }
            // Every slot, the picked one included, is checked, so a soldier can sit in only one
            // slot; object.Equals compares the string values. Example: with slot 2 holding an ID,
            // choosing that ID for slot 4 is refused.
            ArrayList keys = _soldierMap.getKeyList();
            if(keys != null && keys.Count > 0) {
                for(int i = 0; i < keys.Count; i++) {
                    if(object.Equals(gridListItemBean.goodsID, _soldierMap.get(keys[i]))) {
                        PushMessageModule.instance.alert("已存在该士兵");
                        Debug.Log("已存在该士兵");
                        return;
                    }
                }
            }
            // The sprite shows the choice right away; the map entry is what fightingClick later
            // sends.
            changeTroughPic(gridListItemBean.Icon.spriteName);
            _soldierMap.put(_selectTrough,gridListItemBean.goodsID);
      
        }

        /// <summary>
        /// Skill-tab twin of gridItemClick, using _skillMap and skill names in place of _soldierMap
        /// and goods IDs.
        /// </summary>
        private void skillGridItemClick(Events evt) {
            if(evt == null || evt.data == null) {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            ChooseSkillItemBean gridListItemBean = null;
            for(int i = 0; i < _gridSkillBeanList.Count; i++) {
                gridListItemBean = _gridSkillBeanList[i];
                if(gridListItemBean == null) {
                    continue;
                }
                if(gridListItemBean.go == go) {
                    break;
                }
            }
            if(gridListItemBean == null) {
                return;
            }
            if(_selectTrough == 0) {
                PushMessageModule.instance.alert("请先选择安放槽");
                Debug.Log("请先选择安放槽");
                return;
            }
            ArrayList keys = _skillMap.getKeyList();
            if(keys != null && keys.Count > 0) {
                for(int i = 0; i < keys.Count; i++) {
                    if(object.Equals(gridListItemBean.goodsID, _skillMap.get(keys[i]))) {
                        PushMessageModule.instance.alert("已存在该技能");
                        Debug.Log("已存在该技能");
                        return;
                    }
                }
            }
            changeTroughPic(gridListItemBean.Icon.spriteName);
            _skillMap.put(_selectTrough, gridListItemBean.goodsID);
        }

        /// <summary>
        /// Clears both row kinds whatever the tab, so switching tab removes the other tab's rows
        /// before new ones are added.
        /// </summary>
        private void clear() {
            cleraPartsBeanList();
            cleraSkillPartsBeanList();
            _scrollView.clear();
        }

        /// <summary>
        /// Returns each soldier row's object to GamePool and empties the list; a null or empty list
        /// is left alone.
        /// </summary>
        private void cleraPartsBeanList() {
            if(_gridBeanList == null || _gridBeanList.Count == 0) {
                return;
            }
            ChooseSoldierItemBean gridListItemBean = null;
            for(int i = 0; i < _gridBeanList.Count; i++) {
                gridListItemBean = _gridBeanList[i];
                if(gridListItemBean == null) {
                    continue;
                }
                GamePool.instance.gcGameObject(gridListItemBean.go);
            }
            _gridBeanList.Clear();
        }

        /// <summary>
        /// Same as cleraPartsBeanList for the skill rows.
        /// </summary>
        private void cleraSkillPartsBeanList() {
            if(_gridSkillBeanList == null || _gridSkillBeanList.Count == 0) {
                return;
            }
            ChooseSkillItemBean gridListItemBean = null;
            for(int i = 0; i < _gridSkillBeanList.Count; i++) {
                gridListItemBean = _gridSkillBeanList[i];
                if(gridListItemBean == null) {
                    continue;
                }
                GamePool.instance.gcGameObject(gridListItemBean.go);
            }
            _gridSkillBeanList.Clear();
        }

        /// <summary>
        /// Closing only hides the window; slot maps and lists stay for the next show.
        /// </summary>
        void closeClick(Events evt) {
            this.hide();
        }

        /// <summary>
        /// Sets all five slot frames to the GameConstants.kuang sprite.
        /// </summary>
        private void initFrame() {
            this._root.TroughOneFrame.spriteName = GameConstants.kuang;
            this._root.TroughTwoFrame.spriteName = GameConstants.kuang;
            this._root.TroughThreeFrame.spriteName = GameConstants.kuang;
            this._root.TroughFourFrame.spriteName = GameConstants.kuang;
            this._root.TroughFiveFrame.spriteName = GameConstants.kuang;
        }

        /// <summary>
        /// Picks slot 1 if the role's level unlocks it on the current tab, then moves the
        /// TroughFrame highlight to the clicked object. The other four trough handlers differ only
        /// in the slot number.
        /// </summary>
        void troughOneClick(Events evt) {
                      
            // Set before the check because the check reads it; a failed check puts it back to 0 so
            // row clicks are refused.
            _selectTrough = 1;
            bool b = false;
            if(_selectSheet == "skillSheet") {
                b = checkSkillTrough(_selectTrough);
            }
            else {
                b = checkTrough(_selectTrough);
            }
            if(!b) {
                _selectTrough = 0;
                PushMessageModule.instance.alert("未解锁");
                Debug.Log("未解锁");
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            if(go == null) {
                return;
            }
            sysBottomBGPosition(go.transform.localPosition.x, go.transform.localPosition.y);
        }

        /// <summary>
        /// Slot 2 version of troughOneClick.
        /// </summary>
        void troughTwoClick(Events evt) {
                           
            _selectTrough = 2;
            bool b = false;
            if(_selectSheet == "skillSheet") {
                b = checkSkillTrough(_selectTrough);
            }
            else {
                b = checkTrough(_selectTrough);
            }
            if(!b) {
                _selectTrough = 0;
                PushMessageModule.instance.alert("未解锁");
                Debug.Log("未解锁");
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            if(go == null) {
                return;
            }
            sysBottomBGPosition(go.transform.localPosition.x, go.transform.localPosition.y);
        }

        /// <summary>
        /// Slot 3 version of troughOneClick.
        /// </summary>
        void troughThreeClick(Events evt) {
                       
            _selectTrough = 3;
            bool b = false;
            if(_selectSheet == "skillSheet") {
                b = checkSkillTrough(_selectTrough);
            }
            else {
                b = checkTrough(_selectTrough);
            }
            if(!b) {
                _selectTrough = 0;
                PushMessageModule.instance.alert("未解锁");
                Debug.Log("未解锁");
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            if(go == null) {
                return;
            }
            sysBottomBGPosition(go.transform.localPosition.x, go.transform.localPosition.y);
        }

        /// <summary>
        /// Slot 4 version of troughOneClick.
        /// </summary>
        void troughFourClick(Events evt) {
                      
            _selectTrough = 4;
            bool b = false;
            if(_selectSheet == "skillSheet") {
                b = checkSkillTrough(_selectTrough);
            }
            else {
                b = checkTrough(_selectTrough);
            }
            if(!b) {
                _selectTrough = 0;
                PushMessageModule.instance.alert("未解锁");
                Debug.Log("未解锁");
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            if(go == null) {
                return;
            }
            sysBottomBGPosition(go.transform.localPosition.x, go.transform.localPosition.y);
        }

        /// <summary>
        /// Slot 5 version of troughOneClick.
        /// </summary>
        void troughFiveClick(Events evt) {
                        
            _selectTrough = 5;
            bool b = false;
            if(_selectSheet == "skillSheet") {
                b = checkSkillTrough(_selectTrough);
            }
            else {
                b = checkTrough(_selectTrough);
            }
            if(!b) {
                _selectTrough = 0;
                PushMessageModule.instance.alert("未解锁");
                Debug.Log("未解锁");
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            if(go == null) {
                return;
            }
            sysBottomBGPosition(go.transform.localPosition.x, go.transform.localPosition.y);
        }

        /// <summary>
        /// Moves the shared highlight frame to the given local x and y, with z set to 0.
        /// </summary>
        private void sysBottomBGPosition(float x, float y) {
            this._root.TroughFrame.transform.localPosition = new Vector3(x, y, 0);
        }       

        /// <summary>
        /// Sends the chosen slots: soldier goods IDs in the order of the slot map's key list, and
        /// skills as name and level pairs converted by StringUtil.listArrayTolistString. A skill's
        /// level comes from _fightSkillMap, so an owned skill sends its real level and any other
        /// sends 0. The window is hidden before the bean is sent.
        /// </summary>
        void fightingClick(Events evt) {
            List<string> soldierTrough = new List<string>();
            ArrayList keys = _soldierMap.getKeyList();
            if(keys != null && keys.Count > 0) {
                for(int i =0;i<keys.Count;i++){
                    soldierTrough.Add(_soldierMap.get(keys[i]).ToString());
                }        
            }
            List<string[]> list = new List<string[]>();
            string[] skillStr = null;

            List<FightSkillBean> skillTrough = new List<FightSkillBean>();
            ArrayList keys2 = _skillMap.getKeyList();
            FightSkillBean fightSkillBean = null;
            if(keys2 != null && keys2.Count > 0) {
                for(int i = 0; i < keys2.Count; i++) {
                    // Slots with no skill value are skipped.
                    if(_skillMap.get(keys2[i]) == null) {
                        continue;
                    }
                    fightSkillBean = (FightSkillBean)_fightSkillMap.get(_skillMap.get(keys2[i]));
                    if(fightSkillBean == null) {
                        fightSkillBean = new FightSkillBean();
                        fightSkillBean.skillName = _skillMap.get(keys2[i]).ToString();
                        fightSkillBean.level = 0;
                    }
                    skillTrough.Add(fightSkillBean);

                    skillStr = new string[2];
                    skillStr[0] = fightSkillBean.skillName;
                    skillStr[1] = fightSkillBean.level.ToString();
                    list.Add(skillStr);
                }
            }

            hide();
            FightChooseSendBean fightChooseSendBean = new FightChooseSendBean();
            fightChooseSendBean.cmd = "fightChoose";
            fightChooseSendBean.soldierTrough = soldierTrough;
            fightChooseSendBean.skillTrough = StringUtil.listArrayTolistString(list);
            this.send(fightChooseSendBean);
        }

        /// <summary>
        /// True when troughIndex is within the soldier slot count for the role's level. Example: a
        /// row with soldierTrough 2 allows slots 1 and 2 and refuses 3. With no row for the level
        /// every slot is refused.
        /// </summary>
        private bool checkTrough(int troughIndex) {
            MainRoleLevelUpXMLBean mainRoleLevelUpXMLBean = null;
            mainRoleLevelUpXMLBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get(GameData.mainRole.level.ToString());
            if(mainRoleLevelUpXMLBean == null) return false;
            if(troughIndex <= mainRoleLevelUpXMLBean.soldierTrough) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test against the row's skillTrough count, used on the skill tab.
        /// </summary>
        private bool checkSkillTrough(int troughIndex) {
            MainRoleLevelUpXMLBean mainRoleLevelUpXMLBean = null;
            mainRoleLevelUpXMLBean = (MainRoleLevelUpXMLBean)GameData.mainRoleLevelUpXMLMap.get(GameData.mainRole.level.ToString());
            if(mainRoleLevelUpXMLBean == null) return false;
            if(troughIndex <= mainRoleLevelUpXMLBean.skillTrough) {
                return true;
            }
            return false;
        }

        /// <summary>
        ///选择装备时更新对应的框里的底图
        /// </summary>
        private void changeTroughPic( string picUrl) {
            // With _selectTrough 0 no sprite changes; both row click handlers only reach this
            // after checking it is non-zero.
            switch(this._selectTrough) {
                case 1:
                    this._root.TroughOneBG.spriteName = picUrl;
                    break;
                case 2:
                    this._root.TroughTwoBG.spriteName = picUrl;
                    break;
                case 3:
                    this._root.TroughThreeBG.spriteName = picUrl;
                    break;
                case 4:
                    this._root.TroughFourBG.spriteName = picUrl;
                    break;
                case 5:
                    this._root.TroughFiveBG.spriteName = picUrl;
                    break;
            }
        }

        /// <summary>
        /// Adds nothing to the base hide.
        /// </summary>
        public override void hide() {
            base.hide();
        }
        
    }
}
