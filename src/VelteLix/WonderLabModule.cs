/*
 * Runs a lab window with three tabs (guns, defenses and gems) that share one scroll view, a detail
 * area and an element-picker panel. The window is a singleton created on first use. show() hides
 * the sub-panels, asks the server for the gun list and binds the button handlers. Replies come
 * back through the public refresh methods, which rebuild the scroll view and select the first or
 * the matching entry. The selected gun, part, upgrade grid, defense and ticked element levels live
 * in fields and are read when building the request beans for part queries, part or defense
 * strengthening and grid evolution. The experience to spend is worked out locally from element
 * counts and XML tables before each strengthen request goes out.
 */
namespace VelteLix {
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// 枪炮的核心操作界面
    /// </summary>
    public class WonderLabModule : ModuleInterfaceNGUI {
        /// <summary>
        /// Set the first time the instance getter is read, and reused on every later read.
        /// </summary>
        private static WonderLabModule _instance;
        /// <summary>
        /// The view built by initWindow, cast to its concrete type. Every panel, label and button
        /// is reached through it.
        /// </summary>
        private WonderLabView _root;
        /// <summary>
        /// A single scroll view over _root.Grid holds whichever list is showing. Every refresh
        /// method clears it before adding rows, so only one list is ever on screen.
        /// </summary>
        private NGUIScrollView _scrollView;
        //枪的列表
        private List<GunListItemBean> _gridBeanList;
        //枪炮部件列表
        private List<GunPartsListItemBean> _gridPartsBeanList;
        //枪炮进阶栅格列表
        private List<GunUpGridItemBean> _gridUpGrideBeanList;
        //防御装置列表
        private List<DefenseItemBean> _defenseBeanList;
        // 枪的bean列表
        private List<GunListBean> _gunsList;
        // 枪部件的bean列表
        private List<GunPartsBean> _gunPartsList;
        // 枪进阶栅格的bean列表
        private List<GunUpGridBean> _gunUpGridList;
        //防御装置bean列表
        private List<DefenseListBean> _defenseList;
        // 选择的枪项
        private GunListItemBean _selectedItemBean;
        // 选择的枪部件项
        private GunPartsListItemBean _selectedPastsItemBean;
        // 选择的枪进阶栅格项
        private GunUpGridItemBean _selectedUpGridItemBean;
        // 选择的防御装置项
        private DefenseItemBean _selectedDefItemBean;
        // 元素类型
        private List<GunEleListBean> _elementsList;
        // 元素类型
        private string _gunEleType = string.Empty;
        //员素单选状态
        private HashMap _selectedEleMap = new HashMap(null);
        
        #region 元素类型
        /// <summary>
        /// These values are copied into _gunEleType by updateCurrentEle and sent as gunEleType in
        /// the part-strengthen request.
        /// </summary>
        private string _Fire = "Fire";
        private string _Cartridge = "Cartridge"; 
        private string _ShotCamera = "ShotCamera";
        private string _GunPipe = "GunPipe";
        #endregion

        /// <summary>
        /// Handle type sent with part and defense queries. The button handlers set it to "upGrid",
        /// "strengthen" or "defQuery" just before each request.
        /// </summary>
        private string _clickType = string.Empty;
        /// <summary>
        /// Element type of the selected defense, sent with the defense element query. It is updated
        /// whenever a defense becomes the selection.
        /// </summary>
        private string _queryEleListType = string.Empty;
        // 枪部件类型
        private int _gunPartType = 1;

        public WonderLabModule() {
            // Building the window happens once, here. The singleton getter is the only caller in
            // this class.
            init();
        }

        /// <summary>
        /// Creates the module on first access, which loads its window; later reads return the same
        /// object.
        /// </summary>
        public static WonderLabModule instance {
            get {
                if (_instance == null) {
                    _instance = new WonderLabModule();
                }
                return _instance;
            }
        }

        private void init() {
            // Loads the WonderLabView window and puts it on the middle UI layer. It then creates
            // the four empty row lists and the scroll view, so later refresh and click handlers
            // can assume they exist. The gun tab starts out selected.
            initWindow("WonderLabView");
            _root = (WonderLabView)view;
            _root.layer = NUIInterface.MiddleLayer;
            animationShow = true;
            _gridBeanList = new List<GunListItemBean>();
            _gridPartsBeanList = new List<GunPartsListItemBean>();
            _gridUpGrideBeanList = new List<GunUpGridItemBean>();
            _defenseBeanList = new List<DefenseItemBean>();
            // The scroll view is bound to the view's grid once, and every list reuses it.
            _scrollView = new NGUIScrollView(_root.Grid, true);
            _root.GunButton.selected = true;
            _root.GemButton.selected = false;
            _root.DefenseTagButton.selected = false;
        }

        // 展现事件
        public void show(Dispatcher.Method method) {
            // Dispatcher-callback form of show. The argument is ignored and the normal show path
            // runs.
            show();
        }

        // 展现
        public override void show() {
            base.show();
            // Every sub-panel is hidden first, so nothing from a previous visit shows until the
            // gun list reply fills the view.
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.EvolutionButton.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.hide(_root.DefensePanel.gameObject);
            GameObjectUtil.hide(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.hide(_root.PartPanel.gameObject);
            // 获取枪列表信息
            gunListReq();
            // Handlers are added each time the window is shown, after the gun list request has
            // been sent.
            _root.addEvent(_root.StrengthenButton, Events.MOUSE_CLICK, strengthenButtonClick);
            _root.addEvent(_root.GoBackButton, Events.MOUSE_CLICK, goBackButtonClick);
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
            _root.addEvent(_root.PartOneButton, Events.MOUSE_CLICK, partOneButtonClick);
            _root.addEvent(_root.PartTwoButton, Events.MOUSE_CLICK, partTwoButtonClick);
            _root.addEvent(_root.PartThreeButton, Events.MOUSE_CLICK, partThreeButtonClick);
            _root.addEvent(_root.PartStrengthenButton, Events.MOUSE_CLICK, partStrthButtonClick);
            _root.addEvent(_root.EvolutionButton, Events.MOUSE_CLICK, evolutionButtonClick);
            _root.addEvent(_root.UpEvolutionButton, Events.MOUSE_CLICK, upEvolutionClick);
            _root.addEvent(_root.UpGridGoBackButton, Events.MOUSE_CLICK, goBackButtonClick);
            // The three tab buttons react on mouse down, while every other button reacts on click.
            _root.addEvent(_root.DefenseTagButton, Events.MOUSE_DOWN, defenseTagClick);
            _root.addEvent(_root.GunButton, Events.MOUSE_DOWN, gunButtonClick);
            _root.addEvent(_root.DefenseButton, Events.MOUSE_CLICK, defButtonClick);
            _root.addEvent(_root.DefStrButton, Events.MOUSE_CLICK, defStreButtonClick);
            _root.addEvent(_root.GemButton, Events.MOUSE_DOWN, gemButtonClick);
            _root.addEvent(_root.InlayButton, Events.MOUSE_CLICK, inlayButtonClick);
        }

        /// <summary>
        /// 枪的列表请求
        /// </summary>
        private void gunListReq() {
            // Only the command name is set; no gun or type fields go with this request.
            WonderLabSendBean wonderLabSend = new WonderLabSendBean();
            wonderLabSend.cmd = "wonderLab_upload";
            send(wonderLabSend);
        }

        /// <summary>
        ///  枪部列表
        /// </summary>
        private void gunPartsListReq() {
            WonderLabSendBean wonderLabSend = new WonderLabSendBean();
            wonderLabSend.cmd = "gunParts_query";
            // Needs _selectedItemBean, which is set when a gun list is shown (first gun) or when a
            // gun row is clicked. _clickType decides whether the strengthen view or the
            // upgrade-grid view is asked for.
            wonderLabSend.gunId = _selectedItemBean.gunId;
            wonderLabSend.type = _clickType;
            send(wonderLabSend);
        }

        /// <summary>
        ///  防御装置元素列表
        /// </summary>
        private void defElesListReq() 
        {
            // Sends the handle type, the selected defense's element type and the current part type
            // in one request.
            DefHandleSendBean defHandleSend = new DefHandleSendBean();
            defHandleSend.cmd = "defenseHandle";
            defHandleSend.handleType = _clickType;
            defHandleSend.queryEleListType = _queryEleListType;
            defHandleSend.gunPartType = _gunPartType;
            // Logs the two strings that decide which element list the server is asked for.
            Debug.Log("_clickType:" + _clickType+"   _queryEleListType:"+_queryEleListType);
            send(defHandleSend);
        }

        // 一级芯片点击
        private void partOneButtonClick(Events evt) {
            // Toggles the tick for level-1 elements. Key 1 in _selectedEleMap holds the string
            // "true" or "false", which the strengthen handlers read to decide whether level-1
            // elements are spent. The tick-mark object is shown or hidden to match.
            if (_root.PartOneButton.selected) {
                _root.PartOneButton.selected = false;
                _selectedEleMap.put(1,"false");
                GameObjectUtil.hide(_root.PartOneGouXuan.gameObject);
            } else {
                _root.PartOneButton.selected = true;
                _selectedEleMap.put(1, "true"); 
                GameObjectUtil.show(_root.PartOneGouXuan.gameObject);
            }
        }

        // 二级芯片点击
        private void partTwoButtonClick(Events evt) {
            // Same toggle as partOneButtonClick, for level-2 elements under key 2.
            if (_root.PartTwoButton.selected) {
                _root.PartTwoButton.selected = false;
                _selectedEleMap.put(2, "false");
                GameObjectUtil.hide(_root.PartTwoGouXuan.gameObject);
            } else {
                _root.PartTwoButton.selected = true;
                _selectedEleMap.put(2, "true");
                GameObjectUtil.show(_root.PartTwoGouXuan.gameObject);
            }
        }

        // 三级芯片点击
        private void partThreeButtonClick(Events evt) {
            // Same toggle, for level-3 elements under key 3.
            if (_root.PartThreeButton.selected) {
                _root.PartThreeButton.selected = false;
                _selectedEleMap.put(3, "false");
                GameObjectUtil.hide(_root.PartThreeGouXuan.gameObject);
            } else {
                _root.PartThreeButton.selected = true;
                _selectedEleMap.put(3, "true");
                GameObjectUtil.show(_root.PartThreeGouXuan.gameObject);
            }
        }

        //防御装置强化
        private void defStreButtonClick(Events evt) 
        {
            // Without a selected defense, nothing is sent.
            if (_selectedDefItemBean == null) {
                return;
            }

            // isNope equal to 1 marks a defense that cannot level any further. The player gets an
            // alert and no request goes out.
            if (_selectedDefItemBean.isNope == 1) {
                PushMessageModule.instance.alert("该部件已到满级了~~~");
                return;
            }

            // If changeEletsInfo last received a null or empty list, there are no elements to
            // spend.
            if (_elementsList == null || _elementsList.Count == 0)
            {
                return;
            }

            // For each ticked level, handleMap keeps "level#experience" and selectedHandleMap
            // keeps "level#count", both under the same 1-based key. selecteStreMap collects only
            // the entries actually spent.
            HashMap handleMap = new HashMap(null);

            HashMap selectedHandleMap = new HashMap(null);

            HashMap selecteStreMap = new HashMap(null);

            GunEleListBean eleBean = null;

            DefItemsXMLBean defItemXMLBean = null;

            string xmlID = string.Empty;

            int totalExp = 0;

            int currentGunExp = 0;

            int singleExp = 0;

            // Experience still needed to reach the next level. For example, expNext 150 and exp 50
            // give 100.
            currentGunExp = _selectedDefItemBean.expNext - _selectedDefItemBean.exp;

            string itemStr = string.Empty;
            string itemStr2 = string.Empty;
            for (int i = 1; i <= _elementsList.Count; ++i)
            {
                xmlID = string.Empty;
                singleExp = 0;
                eleBean = _elementsList[i - 1];
                Debug.Log("_selectedEleMap:" + _selectedEleMap.count);
               // Only levels whose tick value is the string "true" count. Unticked levels and
               // levels that were never touched are skipped.
               if(_selectedEleMap.get(eleBean.gunEleLevel) == null || _selectedEleMap.get(eleBean.gunEleLevel).ToString() != "true")
               {
                   continue;
               }

               // Experience per element comes from the defense item table, keyed by the element
               // type followed by its level.
               xmlID = eleBean.gunEleType + eleBean.gunEleLevel;

               defItemXMLBean = (DefItemsXMLBean)GameData.defItemsXMLMap.get(xmlID);

               if (defItemXMLBean == null)
               {
                   // A missing table row stops the whole request, not just that level.
                   return;
               }

               // For example, table exp 10 with 3 elements gives 30, stored as "1#30" and "1#3"
               // for level 1.
               singleExp = defItemXMLBean.exp * eleBean.gunEleCount;

               totalExp += singleExp;

               itemStr = eleBean.gunEleLevel + "#" + singleExp;
               itemStr2 = eleBean.gunEleLevel + "#" + eleBean.gunEleCount;
               // Keys stay dense from 1 to n in _elementsList order, because each new key is the
               // current count plus one. The loops below walk exactly those keys.
               int count = handleMap.count + 1;
               handleMap.put(count, itemStr);
               selectedHandleMap.put(count, itemStr2);
            }

            int totalGunExp = 0;

            int levelChange = 0;

            string itemStrChange = string.Empty;

            string[] itemStrChangeArray = null;

            string itemStrChange2 = string.Empty;

            string[] itemStrChange2Array = null;

            // Here the whole selection fits within the remaining experience, so every entry is
            // spent. levelChange becomes 1 only when the entries exactly fill the remainder.
            if (totalExp <= currentGunExp)
            {
                for (int j = 1; j <= handleMap.count; ++j)
                {
                    selecteStreMap.put(j, selectedHandleMap.get(j));

                    itemStrChange = handleMap.get(j).ToString();

                    itemStrChangeArray = itemStrChange.Split('#');

                    // The amounts are summed back from the stored strings, so totalGunExp ends
                    // equal to totalExp in this branch.
                    totalGunExp += System.Convert.ToInt32(itemStrChangeArray[1]);
                }

                if (totalExp == currentGunExp)
                { 
                    levelChange = 1;
                }
            }
            else 
            {
                // Here the selection exceeds what is needed, so the level will change. Entries are
                // consumed in key order until the remainder is covered.
                levelChange = 1;

                for (int j = 1; j <= handleMap.count; ++j)
                {
                    itemStrChange = handleMap.get(j).ToString();

                    itemStrChangeArray = itemStrChange.Split('#');

                    singleExp = System.Convert.ToInt32(itemStrChangeArray[1]);

                    // An entry smaller than the remainder is spent whole. For example, a remainder
                    // of 100 and "1#30" leave 70, with 30 counted.
                    if (singleExp < currentGunExp)
                    {
                        selecteStreMap.put(j, selectedHandleMap.get(j));

                        currentGunExp -= singleExp;

                        totalGunExp += singleExp;
                    }
                    else
                    {
                        // The entry that reaches or passes the remainder is split by its
                        // per-element experience, and only enough elements to cover the remainder
                        // are counted, rounded up. With a remainder of 70 and "2#100" / "2#5":
                        // perExp is 20, 70/20 gives 3, and 60 < 70 raises it to 4. That adds 80,
                        // for 110 in total, while the entry's count string still goes out as
                        // "2#5".
                        itemStrChange2 = selectedHandleMap.get(j).ToString();

                        itemStrChange2Array = itemStrChange2.Split('#');

                        int perExp = singleExp / System.Convert.ToInt32(itemStrChange2Array[1]);

                        int perCount = currentGunExp / perExp;

                        if (perCount * perExp < currentGunExp)
                        {
                            perCount++;
                        }

                        totalGunExp += perCount * perExp;

                        selecteStreMap.put(j, selectedHandleMap.get(j));

                        // Entries after the splitting one never reach selecteStreMap and are not
                        // sent.
                        break;
                    }
                }
            }

            List<string> elementsCountList = new List<string>();

            // Flattens the spent entries, in key order, into the "level#count" strings the server
            // receives.
            for (int i = 1; i <= selecteStreMap.count; ++i)
            {
                elementsCountList.Add(selecteStreMap.get(i).ToString());
            }

            // No spent experience (for example, when no level was ticked) means no request.
            if (totalGunExp <= 0)
            {
                return;
            }
            // Sends the selected defense's ids, its type and element type, the spent experience,
            // the level flag and the counts. No money cost is worked out for defenses.
            DefStreSendBean defStreSendBean = new DefStreSendBean();
            defStreSendBean.cmd = "defense_stre";
            defStreSendBean.currentDefType = _selectedDefItemBean.ID;
            defStreSendBean.levelChange = levelChange;
            defStreSendBean.streExp = totalGunExp;
            defStreSendBean.defID = _selectedDefItemBean.defID;
            defStreSendBean.defType = _selectedDefItemBean.defType;
            defStreSendBean.eleCountList = elementsCountList;
            defStreSendBean.eleType = _selectedDefItemBean.eleType;            
            send(defStreSendBean);
        }

        //枪炮强化
        private void partStrthButtonClick(Events evt) {
            // Uses the same experience allocation as defStreButtonClick. The differences are that
            // it reads the selected part's experience and the gun item table, and it adds a money
            // cost from the level-up table.
            if (_elementsList == null || _elementsList.Count == 0) 
            {
                return;
            }

            HashMap handleMap = new HashMap(null);

            HashMap selectedHandleMap = new HashMap(null);

            HashMap selecteStreMap = new HashMap(null);

            GunEleListBean eleBean = null;

            GunItemsXMLBean xmlBean = null;

            string xmlID = string.Empty;

            int totalExp = 0;

            int currentGunExp = 0;

            int singleExp = 0;

            // Requires a selected part. For example, nextExp 200 and currentExp 120 leave 80 to
            // fill.
            currentGunExp = _selectedPastsItemBean.nextExp - _selectedPastsItemBean.currentExp;

            string itemStr = string.Empty;
            string itemStr2 = string.Empty;
            Debug.Log("_elementsList.Count:" + _elementsList.Count);
            for (int i = 1; i <= _elementsList.Count; ++i) 
            {
                xmlID = string.Empty;
                singleExp = 0;
                eleBean = _elementsList[i - 1];

                // Levels with no tick value are skipped before the "true" check below. The object
                // cast makes the empty test a reference comparison.
                if (_selectedEleMap.get(eleBean.gunEleLevel)==null||_selectedEleMap.get(eleBean.gunEleLevel)==(object)string.Empty)
                {
                    continue;
                }
                
                if (_selectedEleMap.get(eleBean.gunEleLevel).ToString() != "true")
                {
                    continue;
                }

                xmlID = eleBean.gunEleType + eleBean.gunEleLevel;

                // Per-element experience comes from the gun item table, keyed by the element type
                // plus its level.
                xmlBean = (GunItemsXMLBean)GameData.gunItemsXMLMap.get(xmlID);

                // A missing table row stops the whole request.
                if (xmlBean == null) {
                    return;
                }

                // For example, table exp 10 with count 3 gives 30, stored as "1#30" and "1#3".
                singleExp = xmlBean.exp * eleBean.gunEleCount;

                totalExp += singleExp;

                itemStr = eleBean.gunEleLevel + "#" + singleExp;
                itemStr2 = eleBean.gunEleLevel + "#" + eleBean.gunEleCount;
                int count = handleMap.count + 1;
                handleMap.put(count, itemStr);
                selectedHandleMap.put(count, itemStr2);
            }

            int totalGunExp = 0;

            int levelChange = 0;

            string itemStrChange = string.Empty;

            string[] itemStrChangeArray = null;

            string itemStrChange2 = string.Empty;

            string[] itemStrChange2Array = null;

            // Everything ticked fits: all entries are spent, and the level flag is set only when
            // they exactly fill the remainder.
            if (totalExp <= currentGunExp) 
            {
                for (int j = 1; j <= handleMap.count; ++j) 
                {
                    selecteStreMap.put(j, selectedHandleMap.get(j));
                
                    itemStrChange = handleMap.get(j).ToString();

                    itemStrChangeArray = itemStrChange.Split('#');
                
                    totalGunExp += System.Convert.ToInt32(itemStrChangeArray[1]);
                }

                if (totalExp == currentGunExp) 
                {
                    levelChange = 1;
                }
            } else 
            {
                // Overflow case. With a remainder of 80, "1#30" is spent whole, leaving 50.
                levelChange = 1;

                for (int j = 1; j <= handleMap.count; ++j) 
                {
                    itemStrChange = handleMap.get(j).ToString();

                    itemStrChangeArray = itemStrChange.Split('#');

                    singleExp = System.Convert.ToInt32(itemStrChangeArray[1]);

                    if(singleExp < currentGunExp)
                    {
                        selecteStreMap.put(j, selectedHandleMap.get(j));

                        currentGunExp -= singleExp;

                        totalGunExp += singleExp;
                    }
                    else 
                    {
                        itemStrChange2 = selectedHandleMap.get(j).ToString();

                        itemStrChange2Array = itemStrChange2.Split('#');

                        // Continuing that example with "3#120" / "3#2": perExp is 60, 50/60 gives
                        // 0, which rounds up to 1. That adds 60, for 90 in total.
                        int perExp = singleExp / System.Convert.ToInt32(itemStrChange2Array[1]);

                        int perCount = currentGunExp / perExp;

                        if (perCount * perExp < currentGunExp)
                        {
                            perCount++;
                        }

                        totalGunExp += perCount * perExp;

                        selecteStreMap.put(j, selectedHandleMap.get(j));

                        break;
                    }                    
                }
            }

            int moneyNeed = 0;

            string gunPartID = string.Empty;

            // The cost is looked up only when some entry will be spent. Otherwise it stays 0, and
            // the guard below stops the request.
            if (selecteStreMap.count > 0) 
            {
                // The level-up table key is the gun id with the part type and part level appended
                // as text. For example, type 2 and level 3 append "23".
                gunPartID = _selectedItemBean.gunId + _selectedPastsItemBean.gunPartType + _selectedPastsItemBean.gunPartLevel;

                GunLevelUpXMLBean levelUpXMLBean = (GunLevelUpXMLBean)GameData.gunLevelUpXMLMap.get(gunPartID);
            
                if (levelUpXMLBean == null) 
                {
                    return;
                }
                // The cost scales with the spent experience. For example, 90 experience with
                // factors 1.5 and 2 gives 270. The int cast drops any fraction.
                moneyNeed = (int)(totalGunExp * levelUpXMLBean.gunCharacter * levelUpXMLBean.money);
            }

            List<string> elementsCountList = new List<string>();

            for(int i = 1;i <= selecteStreMap.count;++i)
            {
                elementsCountList.Add(selecteStreMap.get(i).ToString());
            }

            // Stops when no part type has set an element type, or when there is no cost, no spent
            // entry or no spent experience.
            if (_gunEleType == null || _gunEleType == string.Empty) 
            {
                return;
            }
            else if (moneyNeed <= 0) 
            {
                return;
            }
            else if (elementsCountList == null || elementsCountList.Count <= 0) 
            {
                return;
            }
            else if (totalGunExp <= 0) 
            {
                return;
            }
            // Sends the gun, the part type and level, the element type, the cost, the spent
            // experience, the level flag and the counts.
            PartStreSendBean partStreSendBean = new PartStreSendBean();
            partStreSendBean.cmd = "gunParts_Stre";
            partStreSendBean.gunEleType = _gunEleType;
            partStreSendBean.money = moneyNeed;
            partStreSendBean.partsCountList = elementsCountList;
            partStreSendBean.gunAndPartsID = gunPartID;
            partStreSendBean.streExp = totalGunExp;
            partStreSendBean.levelChange = levelChange;
            partStreSendBean.gunId = _selectedItemBean.gunId;
            partStreSendBean.gunPartType = _selectedPastsItemBean.gunPartType;
            partStreSendBean.gunPartLevel = _selectedPastsItemBean.gunPartLevel;
            send(partStreSendBean);
        }

        //枪炮进阶
        private void upEvolutionClick(Events evt) {
            // Requires a selected grid item and a selected gun. The target table row is chosen in
            // one of three ways.
            string id = _selectedUpGridItemBean.ID;
            Debug.Log("id：" + id);
            GunUpGridXMLBean gunGridBean = null;
            int money = 0;
            int gunUpGrideType = 0;
            int gunStart = 0;
            string gunUpGridItemID = string.Empty;
            
            if (id == _selectedItemBean.gunId) 
            {
                // A grid item whose ID equals the gun id gets the suffix "11".
                gunUpGridItemID = id + "11";
            } else if (_selectedUpGridItemBean.isNope == 1) 
            {
                // isNope equal to 1 moves to the first star of the next grid type. For example,
                // type 2 gives the gun id plus "31".
                int tmpGunUpGrideType = _selectedUpGridItemBean.gunUpGrideType + 1;
                gunUpGridItemID = _selectedItemBean.gunId + tmpGunUpGrideType + "1";
            } else {
                // Otherwise it moves to the next star of the same type. For example, type 2 with
                // star 4 gives the gun id plus "25". Because the gun id is a string, each +
                // appends text.
                gunUpGridItemID = _selectedItemBean.gunId + _selectedUpGridItemBean.gunUpGrideType + (_selectedUpGridItemBean.gunStart + 1);
            }

            // A missing table row means no request.
            gunGridBean = (GunUpGridXMLBean)GameData.gunUpGridXMLMap.get(gunUpGridItemID);
            if (gunGridBean == null) 
            {
                return;
            }

            // The cost, type and star that are sent come from the table row, not from the list
            // item.
            money = gunGridBean.money;

            gunUpGrideType = gunGridBean.gunUpGrideType;

            gunStart = gunGridBean.gunStart;
            
            // A row without a positive cost is not sent.
            if (money <= 0)
            { 
                return;
            }
            GunUpGridSendBean gunUpGridSendBean = new GunUpGridSendBean();
            gunUpGridSendBean.cmd = "gunUpGrid";
            gunUpGridSendBean.id = id;
            gunUpGridSendBean.money = money;
            gunUpGridSendBean.gunUpGrideType = gunUpGrideType;
            gunUpGridSendBean.gunStart = gunStart;
            gunUpGridSendBean.gunId = _selectedItemBean.gunId;
            send(gunUpGridSendBean);
        }

        #region 枪炮进阶栅格

        /// <summary>
        /// 控制枪炮进阶栅格是否显示
        /// </summary>
        /// <param name='isOpenUpGrid'>
        /// Is open up grid.
        /// </param>
        public void refreshGunItemList(int isOpenUpGrid) 
        {
            // A value of 1 shows the evolution button; any other value hides it.
            if (isOpenUpGrid == 1)
            {
                GameObjectUtil.show(_root.EvolutionButton.gameObject);
            }
            else 
            {
                GameObjectUtil.hide(_root.EvolutionButton.gameObject);
            }
        }
        #endregion

        #region 枪的列表
        // 刷新物品列表
        public void refreshGunItemList(List<GunListBean> gunsList) {
            // A null or empty list keeps the current scroll contents; otherwise the whole view is
            // rebuilt.
            _gunsList = gunsList;
            GunListItemBean itemBean = null;
            GunListBean bean = null;
            if (_gunsList == null || _gunsList.Count <= 0) {
                return;
            }
            // clear() empties all four row lists and the scroll view, so click lookups only see
            // the rows built next.
            clear();
            for (int i = 0; i < _gunsList.Count; ++i) {
                bean = _gunsList[i];
                itemBean = createGunListItem();
                if (itemBean == null) {
                    continue;
                }
                // Each row's click goes to gridItemClick, which finds the row by its GameObject.
                _scrollView.addElement(itemBean.go);
                _root.addGoEvent(itemBean.go, Events.MOUSE_CLICK, gridItemClick);
                itemBean.Icon.alpha = 1;
                // The gun id is used as the sprite name, the label text and the stored id.
                itemBean.Icon.spriteName = bean.gunId;
                itemBean.Icon.MakePixelPerfect();
                itemBean.Name.text = bean.gunId;
                itemBean.gunId = bean.gunId;
                itemBean.attack = bean.attack;
                itemBean.speed = bean.speed;
                itemBean.volume = bean.volume;
                itemBean.accurate = bean.accurate;
                itemBean.effect = bean.effect;
                itemBean.startCount = bean.startCount;
                // 第一个默认选中
                if (i == 0) {
                    // The first gun becomes the selection, so the part, inlay and grid requests
                    // have a gun to refer to.
                    _selectedItemBean = itemBean;
                    changeGunInfo(itemBean);
                }
            }
        }
       
        /// <summary>
        /// creat装备列表项
        /// </summary>
        /// <returns>The equip list item.</returns>
        private GunListItemBean createGunListItem() {
            // Builds a pooled row and fills its parts in order. If a child is missing, it logs and
            // returns the partly filled bean, so the result is never null. The row is added to
            // _gridBeanList only when the pooled object exists.
            GunListItemBean itemBean = new GunListItemBean();
            itemBean.go = GamePool.instance.createGameObject("GunListItem");
            if (itemBean.go == null) {
                Debug.Log("go is null");
                return itemBean;
            }
            GameObjectUtil.show(itemBean.go);
            _gridBeanList.Add(itemBean);
            GameObject tmpGo1 = GameObjectUtil.findChild(itemBean.go, "BG");
            if (tmpGo1 == null) {
                Debug.Log("bg is null");
                return itemBean;
            }
            UISprite bgSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.BG = bgSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Icon");
            if (tmpGo1 == null) {
                Debug.Log("Icon is null");
                return itemBean;
            }
            UISprite iconSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.Icon = iconSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "LockIcon");
            if (tmpGo1 == null) {
                Debug.Log("LockIcon is null");
                return itemBean;
            }
            UISprite lockSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.LockIcon = lockSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Name");
            if (tmpGo1 == null) {
                Debug.Log("Name is null");
                return itemBean;
            }
            UILabel name_lbl = tmpGo1.GetComponent<UILabel>();
            itemBean.Name = name_lbl; 

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Level");
            if (tmpGo1 == null)
            {
                Debug.Log("Level is null");
                return itemBean;
            }
            UILabel level_lbl = tmpGo1.GetComponent<UILabel>();
            itemBean.Level = level_lbl;

            return itemBean;
        }

        private void gridItemClick(Events evt) {
            // Clicks without data are ignored.
            if (evt == null || evt.data == null) {
                return;
            }
            // The clicked GameObject is read from evt.data under "go" and matched against the rows
            // built by the last refresh.
            GameObject go = (GameObject)evt.data.get("go");
            GunListItemBean itemBean = null;
            for (int i = 0; i < _gridBeanList.Count; ++i) {
                itemBean = _gridBeanList[i];
                if (itemBean == null) {
                    continue;
                }
                if (itemBean.go == go) {
                    break;
                }
            }
            if (itemBean == null) {
                return;
            }
            // Selecting a gun also switches the panels back to the gun view.
            changeGunInfo(itemBean);
        }
        #endregion

        #region 枪的部件列表
        public void refreshItems(List<GunPartsBean> gunPartsList, int gunPartType) 
        {
            // The part type is set first, so the rebuild auto-selects the part of that type.
            _gunPartType = gunPartType;
            refreshGunPartsItemList(gunPartsList);
        }

        /// <summary>
        /// 刷新枪的部件列表
        /// </summary>
        public void refreshGunPartsItemList(List<GunPartsBean> gunPartsList)
        {
            // A null or empty list leaves the scroll view as it was.
            _gunPartsList = gunPartsList;
            GunPartsListItemBean itemBean = null;
            GunPartsBean bean = null;
            if (_gunPartsList == null || _gunPartsList.Count <= 0)
            {
                return;
            }
            // Clearing here also returns the earlier part rows to the pool.
            clear();
            for (int i = 0; i < _gunPartsList.Count; ++i)
            {
                bean = _gunPartsList[i];
                itemBean = createGunPartsListItem();
                if (itemBean == null)
                {
                    continue;
                }
                _scrollView.addElement(itemBean.go);
                // Clicks on part rows go to gridPartsItemClick.
                _root.addGoEvent(itemBean.go, Events.MOUSE_CLICK, gridPartsItemClick);
                itemBean.Name.text = bean.gunPartName;
                itemBean.gunPartName = bean.gunPartName;
                itemBean.gunPartType = bean.gunPartType;
                itemBean.gunPartLevel = bean.gunPartLevel;
                itemBean.currentExp = bean.currentExp;
                itemBean.nextExp = bean.nextExp;
                itemBean.currentPro = bean.currentPro;
                itemBean.effect = bean.effect;
                itemBean.nextLevelPro = bean.nextLevelPro;
                // 当前部件类型的项默认选中
                if(_gunPartType == itemBean.gunPartType)
                {
                    // Every row whose type equals _gunPartType becomes the selection and loads
                    // that type's elements. If more than one row matches, the last one wins.
                    _selectedPastsItemBean = itemBean;
                    
                    changeGunPastsInfo(itemBean);

                    List<GunEleListBean> elementsList = null;

                    elementsList = updateCurrentEle(_gunPartType);

                    changeEletsInfo(elementsList);
                }
            }
        }

        /// <summary>
        /// creat装备列表项
        /// </summary>
        /// <returns>The equip list item.</returns>
        private GunPartsListItemBean createGunPartsListItem()
        {
            GunPartsListItemBean itemBean = new GunPartsListItemBean();
            // Same pattern as createGunListItem, for part rows with only a background and a name.
            itemBean.go = GamePool.instance.createGameObject("GunPartsListItem");
            if (itemBean.go == null)
            {
                Debug.Log("go is null");
                return itemBean;
            }
            GameObjectUtil.show(itemBean.go);
            _gridPartsBeanList.Add(itemBean);
            GameObject tmpGo1 = GameObjectUtil.findChild(itemBean.go, "BG");
            if (tmpGo1 == null)
            {
                Debug.Log("bg is null");
                return itemBean;
            }
            UISprite bgSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.BG = bgSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Name");
            if (tmpGo1 == null)
            {
                Debug.Log("Name is null");
                return itemBean;
            }
            UILabel name_lbl = tmpGo1.GetComponent<UILabel>();
            itemBean.Name = name_lbl;
            return itemBean;
        }

        /// <summary>
        /// Hands each part row's GameObject back to GamePool before emptying the list. Inside
        /// clear(), only this list is handed back this way.
        /// </summary>
        private void cleraPartsBeanList() {
            if (_gridPartsBeanList == null || _gridPartsBeanList.Count == 0) {
                return;
            }
            GunPartsListItemBean itemBean;
            for (int i = 0; i < _gridPartsBeanList.Count; ++i) {
                itemBean = _gridPartsBeanList[i];
                if (itemBean == null) {
                    continue;
                }
                GamePool.instance.gcGameObject(itemBean.go);
            }
            _gridPartsBeanList.Clear();
        }

        /// <summary>
        /// Grids the items click.
        /// </summary>
        /// <param name='evt'>
        /// Evt.
        /// </param>
        private void gridPartsItemClick(Events evt) {
            // Clicks without data are ignored.
            if (evt == null || evt.data == null) {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            GunPartsListItemBean itemBean = null;
            for (int i = 0; i < _gridPartsBeanList.Count; ++i)
            {
                itemBean = _gridPartsBeanList[i];
                if (itemBean == null)
                {
                    continue;
                }
                if (itemBean.go == go)
                {
                    break;
                }
            }
            if (itemBean == null)
            {
                return;
            }
            // Clicking a part shows its info and makes its type current. It then reloads the
            // element picker, which drops earlier ticks.
            changeGunPastsInfo(itemBean);

            _gunPartType = itemBean.gunPartType;

            List<GunEleListBean> elementsList = null;

            elementsList = updateCurrentEle(itemBean.gunPartType);

            changeEletsInfo(elementsList);
        }
        #endregion

        /// <summary>
        /// 枪部的改变刷新元素框
        /// </summary>
        /// <returns>The current ele.</returns>
        /// <param name='gunPartType'>
        /// Gun part type.
        /// </param>
        private List<GunEleListBean> updateCurrentEle(int gunPartType)
        {
            // Maps the part type to the role's element list and element name: 1 is Fire, 2 is
            // GunPipe, 3 is ShotCamera and 4 is Cartridge. Any other type returns null and leaves
            // _gunEleType unchanged.
            List<GunEleListBean> elementsList = null;
            if (gunPartType == 1)
            {
                elementsList = GameData.mainRole.fireEleList;
                _gunEleType = _Fire;
            }
            else if (gunPartType == 2)
            {
                elementsList = GameData.mainRole.gunPipeEleList;
                _gunEleType = _GunPipe;
            }
            else if (gunPartType == 3)
            {
                elementsList = GameData.mainRole.shotCameraEleList;
                _gunEleType = _ShotCamera;
            }
            else if (gunPartType == 4)
            {
                elementsList = GameData.mainRole.cartridgeEleList;
                _gunEleType = _Cartridge;
            }
            return elementsList;
        }

        /// <summary>
        /// 枪炮升级刷新栅格
        /// </summary>
        /// <returns>
        /// The gun ups the grid item.
        /// </returns>
        private GunUpGridItemBean createGunUpGridItem() 
        {
            // Same pattern as the other row builders, for upgrade-grid rows with a background,
            // name and lock icon.
            GunUpGridItemBean itemBean = new GunUpGridItemBean();

            itemBean.go = GamePool.instance.createGameObject("GunUpGridListItem");
            if (itemBean.go == null)
            {
                Debug.Log("go is null");
                return itemBean;
            }
            GameObjectUtil.show(itemBean.go);
            _gridUpGrideBeanList.Add(itemBean);

            GameObject tmpGo1 = GameObjectUtil.findChild(itemBean.go, "BG");
            if (tmpGo1 == null)
            {
                Debug.Log("bg is null");
                return itemBean;
            }
            UISprite bgSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.BG = bgSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Name");
            if (tmpGo1 == null)
            {
                Debug.Log("Name is null");
                return itemBean;
            }
            UILabel name_lbl = tmpGo1.GetComponent<UILabel>();
            itemBean.Name = name_lbl;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "LockIcon");
            if (tmpGo1 == null)
            {
                Debug.Log("LockIcon is null");
                return itemBean;
            }
            UISprite lockSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.LockIcon = lockSprite;

            return itemBean;
        }
        #region
        //刷新元素界面
        private void changeEletsInfo(List<GunEleListBean> elementsList)
        {
            // Resets the picker: all three level buttons are hidden and their counts set to "0".
            GameObjectUtil.hide(_root.PartTwoButton.gameObject);
            GameObjectUtil.hide(_root.PartOneButton.gameObject);
            GameObjectUtil.hide(_root.PartThreeButton.gameObject);
            _root.PartOneCount.text = "0";
            _root.PartTwoCount.text = "0";
            _root.PartThreeCount.text = "0";
            // On empty input, _elementsList is left empty as well.
            _elementsList = elementsList;
            // A new tick map is made on each refresh, so ticks from an earlier part or defense
            // never carry over. All buttons are unselected to match.
            _selectedEleMap = new HashMap(null);
            _root.PartOneButton.selected = false;
            _root.PartTwoButton.selected = false;
            _root.PartThreeButton.selected = false;
            if (elementsList == null || elementsList.Count == 0) 
            {
                return;
            }
            GunEleListBean eleBean = null;
            for (int i = 0; i < elementsList.Count; ++i)
            {
                eleBean = elementsList[i];
                // Only levels 1 to 3 with a positive count get a visible button and count. If a
                // level appears twice, the later entry's count is shown.
                if(eleBean.gunEleCount > 0 && eleBean.gunEleLevel == 1)
                {
                   GameObjectUtil.show(_root.PartOneButton.gameObject);
                    _root.PartOneCount.text = eleBean.gunEleCount.ToString();
                    
                }else if(eleBean.gunEleCount > 0 && eleBean.gunEleLevel == 2)
                {
                  GameObjectUtil.show(_root.PartTwoButton.gameObject);
                    _root.PartTwoCount.text = eleBean.gunEleCount.ToString();
                    
                }else if(eleBean.gunEleCount > 0 && eleBean.gunEleLevel == 3)
                {
                   GameObjectUtil.show(_root.PartThreeButton.gameObject);
                    _root.PartThreeCount.text = eleBean.gunEleCount.ToString();
                    
                }
            }
            // Tick marks are hidden to match the cleared map and the unselected buttons.
            GameObjectUtil.hide(_root.PartOneGouXuan.gameObject);
            GameObjectUtil.hide(_root.PartTwoGouXuan.gameObject);
            GameObjectUtil.hide(_root.PartThreeGouXuan.gameObject);
        }
        #endregion

        /// <summary>
        /// 刷新枪的进阶栅格列表
        /// </summary>
        public void refreshGunUpGridItemList(List<GunUpGridBean> gunUpGridList)
        {
            // A null or empty list leaves the scroll view as it was.
            _gunUpGridList = gunUpGridList;
            GunUpGridItemBean itemBean = null;
            GunUpGridBean bean = null;
            if (_gunUpGridList == null || _gunUpGridList.Count <= 0)
            {
                return;
            }
            clear();
            for (int i = 0; i < _gunUpGridList.Count; ++i)
            {
                bean = _gunUpGridList[i];
                itemBean = createGunUpGridItem();
                if (itemBean == null)
                {
                    continue;
                }
                _scrollView.addElement(itemBean.go);
                // Clicks on grid rows go to upGridItemClick.
                _root.addGoEvent(itemBean.go, Events.MOUSE_CLICK, upGridItemClick);
                itemBean.Name.text = bean.gunUpGrideName;
                itemBean.ID = bean.ID;
                itemBean.gunUpGrideType = bean.gunUpGrideType;
                itemBean.gunStart = bean.gunStart;
                itemBean.gunUpGrideName = bean.gunUpGrideName;
                itemBean.attackName = bean.attackName;
                itemBean.attackPropety = bean.attackPropety;
                itemBean.speedName = bean.speedName;
                itemBean.speedPropety = bean.speedPropety;
                itemBean.accurateName = bean.accurateName;
                itemBean.accuratePropety = bean.accuratePropety;
                itemBean.volumeName = bean.volumeName;
                itemBean.volumePropety = bean.volumePropety;
                itemBean.effect = bean.effect;
                itemBean.money = bean.money;
                itemBean.isNope = bean.isNope;
                // 第一个默认选中
                if (i == 0)
                {
                    // The first grid row is selected, because upEvolutionClick reads the selected
                    // grid row.
                    _selectedUpGridItemBean = itemBean;
                    changeGunUpGideInfo(itemBean);
                }
            }
        }

        #region
        /// <summary>
        /// 改变枪的信息展示栏
        /// </summary>
        /// <param name='itemBean'>
        /// Item bean.
        /// </param>
        private void changeGunInfo(GunListItemBean itemBean)
        {
            // Makes the gun current and fills its stat labels. It then switches to the gun view,
            // hiding the defense, upgrade-grid, strengthen and part panels.
            _selectedItemBean = itemBean;
            _root.Attack.text = itemBean.attack.ToString();
            _root.Speed.text = itemBean.speed.ToString();
            _root.Volume.text = itemBean.volume.ToString();
            _root.Accurate.text = itemBean.accurate.ToString();
            _root.Effect.text = itemBean.effect;
            GameObjectUtil.hide(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.hide(_root.DefensePanel.gameObject);
            GameObjectUtil.show(_root.GunPanel.gameObject);
            GameObjectUtil.show(_root.BottomPanel.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.PartPanel.gameObject);
        }

        /// <summary>
        /// 改变枪部件的信息展示栏
        /// </summary>
        /// <param name='itemBean'>
        /// Item bean.
        /// </param>
        private void changeGunPastsInfo(GunPartsListItemBean itemBean)
        {
            // Makes the part current for partStrthButtonClick and fills its level, experience and
            // gain labels. The strengthen and part panels replace the gun and defense panels.
            _selectedPastsItemBean = null;
            _selectedPastsItemBean = itemBean;
            _root.PartLevel.text = itemBean.gunPartLevel.ToString();
            _root.ExperiencePart.text = itemBean.currentExp.ToString();
            _root.Gain.text = itemBean.currentPro.ToString();
            _root.NextGain.text = itemBean.nextLevelPro.ToString();
            GameObjectUtil.hide(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.hide(_root.DefensePanel.gameObject);
            GameObjectUtil.hide(_root.GunPanel.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.show(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.show(_root.PartPanel.gameObject);
            GameObjectUtil.show(_root.BottomPanel.gameObject);
        }

        /// <summary>
        /// 改变枪炮进阶栅格展示栏
        /// </summary>
        /// <param name='itemBean'>
        /// Item bean.
        /// </param>
        private void changeGunUpGideInfo(GunUpGridItemBean itemBean)
        {
            // Makes the grid row current and fills the upgrade labels. It shares the Effect label
            // with the gun view.
            _selectedUpGridItemBean = itemBean;
            _root.UpAttack.text = itemBean.attackPropety.ToString();
            _root.UpSpeed.text = itemBean.speedPropety.ToString();
            _root.UpVolume.text = itemBean.volumePropety.ToString();
            _root.UpAccurate.text = itemBean.accuratePropety.ToString();
            _root.Effect.text = itemBean.effect;
            GameObjectUtil.hide(_root.GunPanel.gameObject);
            GameObjectUtil.show(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.show(_root.BottomPanel.gameObject);
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.hide(_root.DefensePanel.gameObject);
            GameObjectUtil.hide(_root.PartPanel.gameObject);
        }


        private void upGridItemClick(Events evt)
        {
            // Clicks without data are ignored.
            if (evt == null || evt.data == null)
            {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            GunUpGridItemBean itemBean = null;
            for (int i = 0; i < _gridUpGrideBeanList.Count; ++i)
            {
                itemBean = _gridUpGrideBeanList[i];
                if (itemBean == null)
                {
                    continue;
                }
                if (itemBean.go == go)
                {
                    break;
                }
            }
            if (itemBean == null)
            {
                return;
            }
            // The matched row becomes the selection used by upEvolutionClick.
            changeGunUpGideInfo(itemBean);
        }
        #endregion


        #region
        /// <summary>
        /// Changes the skin.
        /// </summary>
        private void changeSkin() {
            // Takes a pooled "SS_Gun" object, changes its shader and moves it onto the screen
            // render layer.
            GameObject obj = GamePool.instance.createGameObject("SS_Gun");
            GameUtil.changeBodyShader(obj, "Game/Building Single");
            GameObjectUtil.changeLayer(obj, GameConstants.screenRenderLayer);
        }
        #endregion

        #region
        // 枪的按钮点击
        private void gunButtonClick(Events evt)
        {
            // Switching tabs rebuilds the list from the role's cached gun list without a server
            // request.
            _root.GunButton.selected = true;
            _root.GemButton.selected = false;
            _root.DefenseTagButton.selected = false;
            refreshGunItemList(GameData.mainRole.gunsList);
        }

        // 防御塔的按钮点击
        private void defenseTagClick(Events evt)
        {
            // Rebuilds from the role's cached defense list, which selects the first defense.
            _root.GunButton.selected = false;
            _root.GemButton.selected = false;
            _root.DefenseTagButton.selected = true;
            refreshDefenseItemList(GameData.mainRole.defenseList);
            
        }
        #endregion

        #region
        /// <summary>
        /// 更新防御装置列表
        /// </summary>
        /// <param name='defenseList'>
        /// Defense list.
        /// 
        /// </param>
        public void refreshDefenseItemList(List<DefenseListBean> defenseList) 
        {
            // A null or empty list leaves the scroll view as it was.
            _defenseList = defenseList;
            DefenseItemBean itemBean = null;
            DefenseListBean bean = null;
            DefLevelUpXMLBean levelupBean = null;
            if (_defenseList == null || _defenseList.Count <= 0)
            {
                return;
            }
            clear();
            for (int i = 0; i < _defenseList.Count; ++i)
            {
                bean = _defenseList[i];
                itemBean = createDefenseItem();
                if (itemBean == null)
                {
                    continue;
                }
                _scrollView.addElement(itemBean.go);
                _root.addGoEvent(itemBean.go, Events.MOUSE_CLICK, defenseItemClick);
                // The icon and lock come from the defense level-up table, keyed by the defense ID.
                // If the row is missing, the entry stays in the view but no data is copied into
                // it.
                levelupBean = (DefLevelUpXMLBean)GameData.defLevelUpXMLLMap.get(bean.ID);
                if (levelupBean == null) 
                {
                    continue;
                }
                itemBean.DefenseIcon.alpha = 1;
                itemBean.DefenseIcon.spriteName = levelupBean.icon;
                itemBean.DefenseIcon.MakePixelPerfect();

                // The lock icon is hidden when the unlock level is at or below the role level. For
                // example, openClass 10 at role level 10 hides it.
                if (levelupBean.openClass < GameData.mainRole.level||levelupBean.openClass == GameData.mainRole.level)
                {
                    Debug.Log("3:");
                    GameObjectUtil.hide(itemBean.LockIcon.gameObject);
                }

                itemBean.Name.text = bean.defName;
                itemBean.ID = bean.ID;
                itemBean.defID = bean.defID;
                itemBean.defName = bean.defName;
                itemBean.defType = bean.defType;
                itemBean.defPartName = bean.defPartName;
                itemBean.defLevel = bean.defLevel;
                itemBean.exp = bean.exp;
                itemBean.expNext = bean.expNext;
                itemBean.propetyName = bean.propetyName;
                itemBean.propety = bean.propety;
                itemBean.propetyNext = bean.propetyNext;
                itemBean.openClass = bean.openClass;
                itemBean.eleType = bean.eleType;
                itemBean.isNope = bean.isNope;
                // 第一个默认选中
                if (i == 0)
                {
                    // The first defense becomes the selection, and its element type is stored for
                    // defElesListReq.
                    _queryEleListType = itemBean.eleType;
                    _selectedDefItemBean = itemBean;
                    changeDefenseInfo(itemBean);
                }
            }
        }

        /// <summary>
        /// creat装备列表项
        /// </summary>
        /// <returns>The equip list item.</returns>
        private DefenseItemBean createDefenseItem()
        {
            DefenseItemBean itemBean = new DefenseItemBean();
            // Same pattern as the other row builders, adding a lock icon and a defense icon.
            itemBean.go = GamePool.instance.createGameObject("DefenseGridListItem");
            if (itemBean.go == null)
            {
                Debug.Log("go is null");
                return itemBean;
            }
            GameObjectUtil.show(itemBean.go);
            _defenseBeanList.Add(itemBean);
            GameObject tmpGo1 = GameObjectUtil.findChild(itemBean.go, "BG");
            if (tmpGo1 == null)
            {
                Debug.Log("bg is null");
                return itemBean;
            }
            UISprite bgSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.BG = bgSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "Name");
            if (tmpGo1 == null)
            {
                Debug.Log("Name is null");
                return itemBean;
            }
            UILabel name_lbl = tmpGo1.GetComponent<UILabel>();
            itemBean.Name = name_lbl;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "LockIcon");
            if (tmpGo1 == null)
            {
                Debug.Log("LockIcon is null");
                return itemBean;
            }
            UISprite lockSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.LockIcon = lockSprite;

            tmpGo1 = GameObjectUtil.findChild(itemBean.go, "DefenseIcon");
            if (tmpGo1 == null)
            {
                Debug.Log("DefenseIcon is null");
                return itemBean;
            }
            UISprite defenseSprite = tmpGo1.GetComponent<UISprite>();
            itemBean.DefenseIcon = defenseSprite;

            return itemBean;
        }

        public void changeDefenseInfoTwo(DefenseListBean defenseListBean)
        {
            // Updates only the strengthen-side labels from a list bean. The selection and the
            // panels stay as they are.
            _root.DefLevel.text = defenseListBean.defLevel.ToString();
            _root.DefExp.text = defenseListBean.exp.ToString();
            _root.DefGainLabel.text = defenseListBean.defPartName.ToString() + ":";
            _root.DefGain.text = "+"+defenseListBean.propety.ToString();
            _root.NextDefGain.text = "+"+defenseListBean.propetyNext.ToString();
        }

        /// <summary>
        /// 改变防御装置
        /// </summary>
        /// <param name='itemBean'>
        /// Item bean.
        /// </param>
        private void changeDefenseInfo(DefenseItemBean itemBean)
        {
             // Keeps the selection and element type that defButtonClick and defStreButtonClick
             // read. It then switches to the defense panel.
             _queryEleListType = itemBean.eleType;
            _selectedDefItemBean = itemBean;
            _root.DefenseLabel.text = itemBean.defPartName.ToString()+":";
            _root.Defense.text = "+" + itemBean.propety.ToString();
            _root.DefLevel.text = itemBean.defLevel.ToString();
            _root.DefExp.text = itemBean.exp.ToString();
            _root.DefGainLabel.text = itemBean.defPartName.ToString() + ":";
            _root.DefGain.text = "+"+itemBean.propety.ToString();
            _root.NextDefGain.text = "+"+itemBean.propetyNext.ToString();
            GameObjectUtil.hide(_root.GunPanel.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.show(_root.DefensePanel.gameObject);
            GameObjectUtil.show(_root.BottomPanel.gameObject);
            GameObjectUtil.hide(_root.PartPanel.gameObject);
        }

        public void defStreViewShow(List<GunEleListBean> elementsList)
        {
            // Switches to the defense strengthen panel plus the shared element picker, then loads
            // the given elements, which resets all ticks.
            GameObjectUtil.hide(_root.GunPanel.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.BottomPanel.gameObject);
            GameObjectUtil.hide(_root.DefensePanel.gameObject);
            GameObjectUtil.show(_root.DefenseStrePanel.gameObject);
            GameObjectUtil.show(_root.PartPanel.gameObject);
            changeEletsInfo(elementsList);
        }


        private void defenseItemClick(Events evt) {
            // Clicks without data are ignored.
            if (evt == null || evt.data == null) {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            DefenseItemBean itemBean = null;
            for (int i = 0; i < _defenseBeanList.Count; ++i) {
                itemBean = _defenseBeanList[i];
                if (itemBean == null) {
                    continue;
                }
                if (itemBean.go == go) {
                    break;
                }
            }
            if (itemBean == null) {
                return;
            }
            // Makes the matched defense current and switches to its panel.
            changeDefenseInfo(itemBean);
        }
        #endregion

        #region
        private void closeClick(Events evt) {
            Debug.Log("close");
            // Uses the overridden hide, which also unbinds some handlers.
            hide();
        }


        #endregion
        
        /// <summary>
        /// 清空各部件下的列表
        /// </summary>
        private void clear() {
            // Returns part rows to the pool, empties the other row lists and clears the scroll
            // view. It runs before every list rebuild.
            cleraPartsBeanList();
            _gridBeanList.Clear();
            _gridUpGrideBeanList.Clear();
            _defenseBeanList.Clear();
            _scrollView.clear();
        }

        #region
        // 枪炮进阶栅格
        private void evolutionButtonClick(Events evt) {
            // Same part query as strengthening, but with "upGrid" as the handle type.
            _clickType = "upGrid";
            gunPartsListReq();
        }
        #endregion

        #region
        private void strengthenButtonClick(Events evt) {
            // Asks for the selected gun's parts in strengthen mode.
            _clickType = "strengthen";
            gunPartsListReq();
        }
        #endregion

        #region
        // 强化防御装置
        private void defButtonClick(Events evt) 
        {
            // _clickType is set before the checks, so it stays "defQuery" even when no request is
            // sent.
            _clickType = "defQuery";

            // Requires a selected defense, which refreshDefenseItemList or a row click provides.
            string id = _selectedDefItemBean.ID;

            DefLevelUpXMLBean levelupBean = null;

            levelupBean = (DefLevelUpXMLBean)GameData.defLevelUpXMLLMap.get(id);

            if (levelupBean == null) {
                return;
            }

            // A role level below the unlock level shows an alert and sends nothing; equal levels
            // pass.
            if (levelupBean.openClass > GameData.mainRole.level) {
                PushMessageModule.instance.alert("对不起，您还未到开启等级，不能强化~~");
                return;
            }

            defElesListReq();
        }
        #endregion

        #region
        private void goBackButtonClick(Events evt) 
        {
            // The panels are switched here as well, because refreshGunItemList returns early on an
            // empty list without calling changeGunInfo.
            refreshGunItemList(GameData.mainRole.gunsList);
            GameObjectUtil.hide(_root.GunStrengthenPanel.gameObject);
            GameObjectUtil.hide(_root.GunUpGridPanel.gameObject);
            GameObjectUtil.show(_root.GunPanel.gameObject);
        }
        #endregion

        #region
        //点击宝石按钮
        private void gemButtonClick(Events evt) {
            // Marks the gem tab and sends a gem query.
            _root.GunButton.selected = false;
            _root.GemButton.selected = true;
            _root.DefenseTagButton.selected = false;
            GemSendBean gemSendBean = new GemSendBean();
            gemSendBean.cmd = "gemHandler";
            gemSendBean.handler = "query";
            send(gemSendBean);
        }

        //宝石界面
        public void gemViewShow()
        {
            // Hides this window before opening the gem module.
            hide();
            GemModule.instance.show();
        }
        
        #endregion
        public void inlayGemViewShow()
        {
            // Hides this window before opening the inlay module.
            hide();
            InlayGemModule.instance.show();
        }

        private void inlayButtonClick(Events evt) 
        {
            // Needs a selected gun; only its id goes with the inlay query.
            InlayGemSendBean gemSendBean = new InlayGemSendBean();
            gemSendBean.cmd = "inlayGemHandler";
            gemSendBean.handler = "query";
            gemSendBean.gunId = _selectedItemBean.gunId;
            send(gemSendBean);
        }

        public override void hide() {
            // Closes the window, then unbinds the strengthen, back and close handlers added in
            // show().
            base.hide();
            _root.removeEvent(_root.StrengthenButton, Events.MOUSE_CLICK, strengthenButtonClick);
            _root.removeEvent(_root.GoBackButton, Events.MOUSE_CLICK, goBackButtonClick);
            _root.removeEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
        }

    }
}
