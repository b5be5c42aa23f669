/*
 * Drives the hero-skill window. show wires the four buttons and sends a query. The server
 * callbacks set the skill to select and rerun one refresh path: it updates the currency labels,
 * collects the main role's learned skills, picks the team heroes' skill configs with learned ones
 * first, and rebuilds the scroll list. The item named by _initSkillName, or the one the player
 * clicks, becomes _skillListItemBean. That item fills the property panel and decides which of
 * open, level-up or next-stage is shown. Each button asks for confirmation, then sends a
 * skillHandler request carrying that item's name and level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dispatcher = VelteLix.Dispatcher;
using Events = VelteLix.Events;

namespace VelteLix
{
    //武将技模块
    public class HeroSkillModule : ModuleInterfaceNGUI
    {
        /// <summary>
        /// Single shared instance, created on the first read of instance.
        /// </summary>
        private static HeroSkillModule _instance;
        private HeroSkillView _root;
        //滚动容器
        private NGUIScrollView _scrollView;
        /// <summary>
        /// Item beans currently in the scroll list. createGunListItem fills it, and
        /// cleraPartsBeanList empties it after returning their objects to GamePool.
        /// </summary>
        private List<SkillListItemBean> _gridBeanList;
        /// <summary>
        /// Skill configs to display, rebuilt by heroSkillQuery on each refresh: learned skills
        /// first, then locked ones.
        /// </summary>
        private List<SkillXMLBean> _skillXMLBeanList;
        /// <summary>
        /// Names of skills the main role has learned. Membership here decides whether an item is
        /// treated as locked or unlocked.
        /// </summary>
        private List<string> _skillNameList;
        /// <summary>
        /// Name of the skill to select when the list is rebuilt. It is set by the callbacks and by
        /// clicks, and addSkill defaults it to the first learned skill while it is empty.
        /// </summary>
        private string _initSkillName = string.Empty;
        /// <summary>
        /// Maps each learned skill name to its level. The value is read back with Convert.ToInt32
        /// when an item's level is shown.
        /// </summary>
        private HashMap _skillNameLevelMap;
        /// <summary>
        /// The selected item. The open, level-up and next-stage actions read its name and level.
        /// </summary>
        private SkillListItemBean _skillListItemBean;

        /// <summary>
        /// Calls init, so the view, lists and scroll container exist before show or any callback
        /// runs.
        /// </summary>
        public HeroSkillModule()
        {
            init();
        }

        public static HeroSkillModule instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HeroSkillModule();
                }
                return _instance;
            }
        }

        private void init()
        {
            initWindow("HeroSkillView");
            _root = (HeroSkillView)view;
            _root.layer = NUIInterface.MiddleLayer;
            animationShow = true;
            _gridBeanList = new List<SkillListItemBean>();
            _skillNameList = new List<string>();
            _skillNameLevelMap = new HashMap();
            // The scroll container is bound to the view's Grid, so items added in
            // refreshSkillItemList appear there.
            _scrollView = new NGUIScrollView(_root.Grid, true);

        }

        /// <summary>
        /// The dispatcher method argument is ignored; this just opens the window.
        /// </summary>
        public void show(Dispatcher.Method method)
        {
            show();
        }

        public override void show()
        {
            base.show();
            _root.addEvent(_root.CloseButton, Events.MOUSE_CLICK, closeClick);
            _root.addEvent(_root.OpenButton, Events.MOUSE_CLICK, openSkillClick);
            _root.addEvent(_root.LevelUpButton, Events.MOUSE_CLICK, levelUpClick);
            _root.addEvent(_root.NextStageButton, Events.MOUSE_CLICK, nextStageClick);
            // The list is not filled here. It is filled when the query's reply reaches
            // skillQueryBackMethod.
            skillReq();
        }

        /// <summary>
        /// A plain query carries only cmd and handler, with no skill name or level.
        /// </summary>
        private void skillReq()
        {
            SkillSendBean skillSendBean = new SkillSendBean();
            skillSendBean.cmd = "skillHandler";
            skillSendBean.handler = "query";
            send(skillSendBean);
        }

        //技能查询的回调方法
        public void skillQueryBackMethod()
        {
            // Order matters. addSkill must fill the name list and level map before heroSkillQuery
            // splits skills into learned and locked, and refreshSkillItemList reads all three.
            _root.Diamond.text = GameData.mainRole.diamondMoney.ToString();
            _root.Gold.text = GameData.mainRole.goldMoney.ToString();
            _root.Honour.text = GameData.mainRole.gloryMoney.ToString();
            addSkill();
            heroSkillQuery();
            // _skillXMLBeanList is non-null here because heroSkillQuery creates it before any of
            // its early returns.
            Debug.Log("count:" + _skillXMLBeanList.Count);
            refreshSkillItemList(_skillXMLBeanList);
        }

        //开启技能的回调方法
        public void openSkillBackMethod(string skillName)
        {
            // Setting the name before the shared refresh makes the newly opened skill the selected
            // item once the list is rebuilt.
            _initSkillName = skillName;
            skillQueryBackMethod();
        }

        //进级技能的回调方法
        public void levelUpBackMethod(string skillName)
        {
            // Same as after opening: the levelled skill stays selected and its new level is shown.
            _initSkillName = skillName;
            skillQueryBackMethod();
        }

        //公共回调技能的回调方法
        public void commonBackMethod(string skillName)
        {
            _initSkillName = skillName;
            skillQueryBackMethod();
        }

        //添加已学到的技能
        private void addSkill()
        {
            // With no learned skills, the name list, the level map and _initSkillName are all left
            // as they were.
            if (GameData.mainRole.fightSkillList == null || GameData.mainRole.fightSkillList.Count == 0)
            {
                return;
            }

            // Each learned skill adds its name to the list and its level under its name in the
            // map, for refreshSkillItemList to read.
            for (int i = 0; i < GameData.mainRole.fightSkillList.Count; i++)
            {
                _skillNameList.Add(GameData.mainRole.fightSkillList[i].skillName);
                _skillNameLevelMap.put(GameData.mainRole.fightSkillList[i].skillName, GameData.mainRole.fightSkillList[i].level);
            }

            // Falls back to the first learned skill only when no callback or click chose one.
            // After levelUpBackMethod, for example, the levelled skill stays selected.
            if (_initSkillName == string.Empty)
            {
                _initSkillName = GameData.mainRole.fightSkillList[0].skillName;
            }
        }

        //队伍里的所有武将技能
        private void heroSkillQuery()
        {
            HashMap heroKindSkillMap = new HashMap();
            HeroBean heroBean = null;
            // Reset before the early returns, so an empty hero list or an empty config gives an
            // empty display list rather than the previous one.
            _skillXMLBeanList = new List<SkillXMLBean>();
            if (GameData.mainRole.heroList == null || GameData.mainRole.heroList.Count == 0)
            {
                return;
            }

            ArrayList keyList = GameData.skillXMLMap.getKeyList();
            if (keyList != null && keyList.Count > 0)
            {
                for (int i = 0; i < keyList.Count; i++)
                {
                    Debug.Log("keyList" + keyList[i]);
                }
            }

            SkillXMLBean skillXMLBean = null;
            List<SkillXMLBean> allSkillList = new List<SkillXMLBean>();
            // Each name in GameConstants.allSkillArray is looked up in skillXMLMap, and names with
            // no config entry are skipped.
            for (int i = 0; i < GameConstants.allSkillArray.Length; i++)
            {
                Debug.Log("GameConstants.allSkillArray[i]:" + GameConstants.allSkillArray[i]);
                skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(GameConstants.allSkillArray[i]);
                if (skillXMLBean == null)
                {
                    continue;
                }
                allSkillList.Add(skillXMLBean);
            }
            Debug.Log("skillXMLBeanList.Count:" + allSkillList.Count);
            if (allSkillList.Count == 0)
            {
                return;
            }

            List<SkillXMLBean> lockSkillList = new List<SkillXMLBean>();
            // For each team hero, every config whose heroKind matches is sorted. Learned skills go
            // straight into the display list, and others into lockSkillList, which is appended
            // after the loop. For example, if heroes A and B each have one skill and only B's is
            // learned, the result is [B's skill, A's skill].
            for (int i = 0; i < GameData.mainRole.heroList.Count; i++)
            {
                heroBean = GameData.mainRole.heroList[i];
                for (int j = 0; j < allSkillList.Count; j++)
                {
                    if (allSkillList[j].heroKind == heroBean.heroKind)
                    {
                        heroKindSkillMap.put(heroBean.heroKind, allSkillList[j]);
                        if (_skillNameList.Contains(allSkillList[j].skillName))
                        {
                            _skillXMLBeanList.Add(allSkillList[j]);
                        }
                        else
                        {
                            lockSkillList.Add(allSkillList[j]);
                        }
                    }
                }
            }

            for (int i = 0; i < lockSkillList.Count; i++)
            {
                _skillXMLBeanList.Add(lockSkillList[i]);
            }
        }

        //武将技展示界面
        public void refreshSkillItemList(List<SkillXMLBean> skillXMLBeanList)
        {
            SkillListItemBean bean = null;
            SkillXMLBean xmlBean = null;
            // Returns the old items to the pool before building new ones, so repeated callbacks do
            // not stack items in the scroll view.
            clear();
            int skillLevel = 1;
            for (int i = 0; i < skillXMLBeanList.Count; i++)
            {
                // The level resets to 1 for each item, so locked skills always display as level 1.
                skillLevel = 1;
                xmlBean = skillXMLBeanList[i];
                bean = createGunListItem();
                if (bean == null)
                {
                    continue;
                }
                _scrollView.addElement(bean.go);
                _root.addGoEvent(bean.go, Events.MOUSE_CLICK, gridItemClick);
                // A learned skill hides its lock icon and takes its level from the map. The open
                // button is hidden as soon as any learned skill is listed; gridItemClick shows it
                // again when a locked item is clicked.
                if (_skillNameList.Contains(xmlBean.skillName))
                {
                    GameObjectUtil.hide(bean.LockIcon.gameObject);
                    skillLevel = System.Convert.ToInt32(_skillNameLevelMap.get(xmlBean.skillName));
                    GameObjectUtil.hide(_root.OpenButton.gameObject);
                }

                // The label is the number followed by the 级 suffix, for example 3级.
                bean.Level.text = skillLevel.ToString() + "级";
                bean.Name.text = xmlBean.skillName;
                bean.skillName = xmlBean.skillName;
                bean.level = skillLevel;
                Debug.Log("skillXMLBean.icon:" + xmlBean.icon);
                bean.Icon.alpha = 1;
                bean.Icon.spriteName = xmlBean.icon;
                bean.Icon.MakePixelPerfect();
                // setSkillInfoValue returns null when the base skill or the level row is missing
                // from config. bean then keeps the item itself, so the lines after it never work on null.
                bean = setSkillInfoValue(xmlBean, bean, skillLevel) ?? bean;
                // Only the item named by _initSkillName becomes selected and fills the panel. If
                // no item matches, _skillListItemBean keeps its previous value.
                if (_initSkillName == xmlBean.skillName)
                {
                    _skillListItemBean = bean;
                    if (_skillNameList.Contains(xmlBean.skillName))
                    {
                        // A learned skill whose level is a multiple of skillNextStageCount shows
                        // next-stage instead of level-up. If the count were 10, levels 10 and 20
                        // would get next-stage and level 11 would get level-up.
                        if (skillLevel % GameConstants.skillNextStageCount == 0)
                        {
                            GameObjectUtil.hide(_root.LevelUpButton.gameObject);
                            GameObjectUtil.show(_root.NextStageButton.gameObject);
                        }
                        else
                        {
                            GameObjectUtil.show(_root.LevelUpButton.gameObject);
                            GameObjectUtil.hide(_root.NextStageButton.gameObject);
                        }
                    }
                    // Clears all five property rows before setUIValue refills only as many rows as
                    // this item has values.
                    initSkillProUI();
                    setUIValue(bean);
                }
            }
        }

        /// <summary>
        /// Takes a SkillListItem object from GamePool and looks up its BG, Icon, LockIcon, Name and
        /// Level children in that order. At the first missing child it logs and returns the bean
        /// with the later fields unset.
        /// </summary>
        private SkillListItemBean createGunListItem()
        {
            SkillListItemBean bean = new SkillListItemBean();
            GameObject go = GamePool.instance.createGameObject("SkillListItem");
            bean.go = go;
            // A bean with no object is returned before being added to _gridBeanList, so it is
            // never pooled back or matched by a click.
            if (bean.go == null)
            {
                Debug.Log("go is null");
                return bean;
            }
            GameObjectUtil.show(bean.go);
            _gridBeanList.Add(bean);

            GameObject temp = GameObjectUtil.findChild(go, "BG");
            if (temp == null)
            {
                Debug.Log("bg is null");
                return bean;
            }
            UISprite uiSprite = temp.GetComponent<UISprite>();
            bean.BG = uiSprite;

            temp = GameObjectUtil.findChild(go, "Icon");
            if (temp == null)
            {
                Debug.Log("Icon is null");
                return bean;
            }
            uiSprite = temp.GetComponent<UISprite>();
            bean.Icon = uiSprite;

            temp = GameObjectUtil.findChild(go, "LockIcon");
            if (temp == null)
            {
                Debug.Log("LockIcon is null");
                return bean;
            }
            uiSprite = temp.GetComponent<UISprite>();
            bean.LockIcon = uiSprite;

            temp = GameObjectUtil.findChild(go, "Name");
            if (temp == null)
            {
                Debug.Log("Name is null");
                return bean;
            }
            UILabel uiLabel = temp.GetComponent<UILabel>();
            bean.Name = uiLabel;

            temp = GameObjectUtil.findChild(go, "Level");
            if (temp == null)
            {
                Debug.Log("Level is null");
                return bean;
            }
            uiLabel = temp.GetComponent<UILabel>();
            bean.Level = uiLabel;
            return bean;
        }

        /// <summary>
        /// Finds the clicked item by comparing each bean's object with the event's go, then shows
        /// that item's description and properties.
        /// </summary>
        private void gridItemClick(Events evt)
        {
            if (evt == null || evt.data == null)
            {
                return;
            }
            GameObject go = (GameObject)evt.data.get("go");
            SkillListItemBean bean = null;
            for (int i = 0; i < _gridBeanList.Count; i++)
            {
                bean = _gridBeanList[i];
                if (bean == null)
                {
                    continue;
                }
                if (bean.go == go)
                {
                    break;
                }
            }

            if (bean == null)
            {
                return;
            }

            _root.SkillDesc.text = bean.skillDesc;
            initSkillProUI();
            setUIValue(bean);
            // A learned item hides open and picks level-up or next-stage by the same multiple rule
            // as refreshSkillItemList. A locked item shows only open.
            if (_skillNameList.Contains(bean.skillName))
            {
                GameObjectUtil.hide(_root.OpenButton.gameObject);
                if (bean.level % GameConstants.skillNextStageCount == 0)
                {
                    GameObjectUtil.hide(_root.LevelUpButton.gameObject);
                    GameObjectUtil.show(_root.NextStageButton.gameObject);
                }
                else
                {
                    GameObjectUtil.show(_root.LevelUpButton.gameObject);
                    GameObjectUtil.hide(_root.NextStageButton.gameObject);
                }
            }
            else
            {
                GameObjectUtil.show(_root.OpenButton.gameObject);
                GameObjectUtil.hide(_root.LevelUpButton.gameObject);
                GameObjectUtil.hide(_root.NextStageButton.gameObject);
            }
            // Storing the item and its name makes it the target of the action buttons and the item
            // reselected after the next refresh.
            _skillListItemBean = bean;
            _initSkillName = bean.skillName;
        }

        //初始化技能五大属性的默认UI
        private void initSkillProUI()
        {
            // Each of the five fixed rows is hidden and blanked, so values from the previously
            // shown skill do not remain.
            initSkillProOther(_root.BaseProOneLabel, _root.BaseProOne, _root.ProAddOneLabel, _root.ProAddOne);
            initSkillProOther(_root.BaseProTwoLabel, _root.BaseProTwo, _root.ProAddTwoLabel, _root.ProAddTwo);
            initSkillProOther(_root.BaseProThreeLabel, _root.BaseProThree, _root.ProAddThreeLabel, _root.ProAddThree);
            initSkillProOther(_root.BaseProFourLabel, _root.BaseProFour, _root.ProAddFourLabel, _root.ProAddFour);
            initSkillProOther(_root.BaseProFiveLabel, _root.BaseProFive, _root.ProAddFiveLabel, _root.ProAddFive);
        }

        //初始化技能五大属性的默认UI
        private void initSkillProOther(UILabel baseProLabel, UILabel basePro, UILabel proAddLabel, UILabel proAdd)
        {
            GameObjectUtil.hide(baseProLabel.gameObject);
            GameObjectUtil.hide(basePro.gameObject);
            GameObjectUtil.hide(proAddLabel.gameObject);
            GameObjectUtil.hide(proAdd.gameObject);
            baseProLabel.text = string.Empty;
            basePro.text = string.Empty;
            proAddLabel.text = string.Empty;
            proAdd.text = string.Empty;
        }

        //设置技能显示UI技能
        private void setUIValue(SkillListItemBean itemBean)
        {
            // Value i goes into row i+1, and values past the fifth fall to the default case and
            // are not shown.
            List<SkillUIValueBean> skillUIValueList = itemBean.skillUIValueList;
            for (int i = 0; i < skillUIValueList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        setUIValueOther(_root.BaseProOneLabel, _root.BaseProOne, _root.ProAddOneLabel, _root.ProAddOne, skillUIValueList[i]);
                        break;
                    case 1:
                        setUIValueOther(_root.BaseProTwoLabel, _root.BaseProTwo, _root.ProAddTwoLabel, _root.ProAddTwo, skillUIValueList[i]);
                        break;
                    case 2:
                        setUIValueOther(_root.BaseProThreeLabel, _root.BaseProThree, _root.ProAddThreeLabel, _root.ProAddThree, skillUIValueList[i]);
                        break;
                    case 3:
                        setUIValueOther(_root.BaseProFourLabel, _root.BaseProFour, _root.ProAddFourLabel, _root.ProAddFour, skillUIValueList[i]);
                        break;
                    case 4:
                        setUIValueOther(_root.BaseProFiveLabel, _root.BaseProFive, _root.ProAddFiveLabel, _root.ProAddFive, skillUIValueList[i]);
                        break;
                    default:
                        break;
                }
            }
        }

        //设置技能显示UI技能
        private void setUIValueOther(UILabel baseProLabel, UILabel basePro, UILabel proAddLabel, UILabel proAdd, SkillUIValueBean skillUIValueBean)
        {
            // The same property name labels both the base value and the added percentage.
            baseProLabel.text = skillUIValueBean.skillProName;
            basePro.text = skillUIValueBean.baseProValue;
            proAddLabel.text = skillUIValueBean.skillProName;
            proAdd.text = skillUIValueBean.proAddVaule;
            GameObjectUtil.show(baseProLabel.gameObject);
            GameObjectUtil.show(basePro.gameObject);
            GameObjectUtil.show(proAddLabel.gameObject);
            GameObjectUtil.show(proAdd.gameObject);
        }

        //设置技能的描述信息
        private SkillListItemBean setSkillInfoValue(SkillXMLBean skillXMLBean, SkillListItemBean skillListItemBean, int level)
        {
            // The level row is looked up by the level's string form and the base skill by the
            // config's baseSkill key. The description is stored before the level-row check, so a
            // missing row still sets the description but leaves the value list empty.
            BaseSkillXMLBean baseSkillXMLBean = null;
            SkillLevelUpXMLBean skillLevelUpXMLBean = null;
            SkillUIValueBean skillUIValueBean = null;
            skillListItemBean.skillUIValueList = new List<SkillUIValueBean>();
            skillLevelUpXMLBean = (SkillLevelUpXMLBean)GameData.skillLevelUpXMLMap.get(level.ToString());
            baseSkillXMLBean = (BaseSkillXMLBean)GameData.baseSkillXMLMap.get(skillXMLBean.baseSkill);
            if (baseSkillXMLBean == null)
            {
                return null;
            }
            skillListItemBean.skillDesc = baseSkillXMLBean.describe;
            if (skillLevelUpXMLBean == null)
            {
                return null;
            }
            // A row is added for each nonzero stone value, in the fixed order time, hurt, speed,
            // range, hp. The added value is the level row's factor times 100 plus a percent sign.
            // For example, hurtStone 5 with hurt 0.25 gives a row showing 5 and 25%.
            if (skillXMLBean.timeStone != 0)
            {
                skillUIValueBean = new SkillUIValueBean();
                skillUIValueBean.skillProName = baseSkillXMLBean.timeDescribe;
                skillUIValueBean.baseProValue = skillXMLBean.timeStone.ToString();
                skillUIValueBean.proAddVaule = (skillLevelUpXMLBean.time * 100).ToString() + "%";
                skillListItemBean.skillUIValueList.Add(skillUIValueBean);
            }
            if (skillXMLBean.hurtStone != 0)
            {
                skillUIValueBean = new SkillUIValueBean();
                skillUIValueBean.skillProName = baseSkillXMLBean.hurtDescribe;
                skillUIValueBean.baseProValue = skillXMLBean.hurtStone.ToString();
                skillUIValueBean.proAddVaule = (skillLevelUpXMLBean.hurt * 100).ToString() + "%";
                skillListItemBean.skillUIValueList.Add(skillUIValueBean);
            }
            if (skillXMLBean.speedStone != 0)
            {
                skillUIValueBean = new SkillUIValueBean();
                skillUIValueBean.skillProName = baseSkillXMLBean.speedDescribe;
                skillUIValueBean.baseProValue = skillXMLBean.speedStone.ToString();
                skillUIValueBean.proAddVaule = (skillLevelUpXMLBean.speed * 100).ToString() + "%";
                skillListItemBean.skillUIValueList.Add(skillUIValueBean);
            }
            if (skillXMLBean.rangeStone != 0)
            {
                skillUIValueBean = new SkillUIValueBean();
                skillUIValueBean.skillProName = baseSkillXMLBean.rangeDescribe;
                skillUIValueBean.baseProValue = skillXMLBean.rangeStone.ToString();
                skillUIValueBean.proAddVaule = (skillLevelUpXMLBean.range * 100).ToString() + "%";
                skillListItemBean.skillUIValueList.Add(skillUIValueBean);
            }
            if (skillXMLBean.hpStone != 0)
            {
                skillUIValueBean = new SkillUIValueBean();
                skillUIValueBean.skillProName = baseSkillXMLBean.hpDescribe;
                skillUIValueBean.baseProValue = skillXMLBean.hpStone.ToString();
                skillUIValueBean.proAddVaule = (skillLevelUpXMLBean.hp * 100).ToString() + "%";
                skillListItemBean.skillUIValueList.Add(skillUIValueBean);
            }
            return skillListItemBean;
        }

        /// <summary>
        /// Returns the pooled items first, then empties the scroll container.
        /// </summary>
        private void clear()
        {
            cleraPartsBeanList();
            _scrollView.clear();
        }

        private void cleraPartsBeanList()
        {
            if (_gridBeanList == null || _gridBeanList.Count == 0)
            {
                return;
            }
            SkillListItemBean bean;
            int i = 0;
            for (; i < _gridBeanList.Count; i++)
            {
                bean = _gridBeanList[i];
                if (bean == null)
                {
                    continue;
                }
                // Each object goes back to GamePool rather than being destroyed, and the list is
                // emptied only after the loop.
                GamePool.instance.gcGameObject(bean.go);
            }

            _gridBeanList.Clear();
        }

        /// <summary>
        /// Looks up the config by _initSkillName. It stops when there is no config and shows an
        /// alert when the main role's level is below unlockLevel; otherwise it asks for
        /// confirmation, showing the diamond cost.
        /// </summary>
        private void openSkillClick(Events evt)
        {
            SkillXMLBean skillXMLBean = null;
            skillXMLBean = (SkillXMLBean)GameData.skillXMLMap.get(_initSkillName);
            if (skillXMLBean == null)
            {
                return;
            }
            if (GameData.mainRole.level < skillXMLBean.unlockLevel)
            {
                PushMessageModule.instance.alert("还未到达解锁等级");
                return;
            }
            AlertModule.instance.confirm("亲，解锁消耗钻石" + skillXMLBean.unlockMoney + "颗，点击确定继续~", yesOpenSkillClick);
        }

        //解锁技能 
        private void yesOpenSkillClick(Events evt)
        {
            // Sends the open request for the selected item's name and changes nothing locally.
            SkillSendBean skillSendBean = new SkillSendBean();
            skillSendBean.cmd = "skillHandler";
            skillSendBean.handler = "openSkill";
            skillSendBean.skillName = _skillListItemBean.skillName;
            send(skillSendBean);
        }

        /// <summary>
        /// The cost shown comes from the level-up row for the selected item's current level.
        /// </summary>
        private void levelUpClick(Events evt)
        {
            SkillLevelUpXMLBean skillLevelUpXMLBean = null;
            skillLevelUpXMLBean = (SkillLevelUpXMLBean)GameData.skillLevelUpXMLMap.get(_skillListItemBean.level.ToString());
            AlertModule.instance.confirm("亲，解锁消耗金币" + skillLevelUpXMLBean.levelUpMoney + "，点击确定继续~", yesLevelUpClick);
        }

        //技能升级
        private void yesLevelUpClick(Events evt)
        {
            // Sends the current level, not the target level, together with the skill name.
            SkillSendBean skillSendBean = new SkillSendBean();
            skillSendBean.cmd = "skillHandler";
            skillSendBean.handler = "levelUp";
            skillSendBean.level = _skillListItemBean.level;
            skillSendBean.skillName = _skillListItemBean.skillName;
            send(skillSendBean);
        }

        /// <summary>
        /// The confirm dialog gets diamondClick and gloryClick as its two callbacks, with costs
        /// taken from the current level's row.
        /// </summary>
        private void nextStageClick(Events evt)
        {
            SkillLevelUpXMLBean skillLevelUpXMLBean = null;
            skillLevelUpXMLBean = (SkillLevelUpXMLBean)GameData.skillLevelUpXMLMap.get(_skillListItemBean.level.ToString());
            AlertModule.instance.confirm("本次进级需消耗荣耀" + skillLevelUpXMLBean.evolutionGlory + "或者钻石" + skillLevelUpXMLBean.evolutionDiamond + ",选择后继续", diamondClick, gloryClick);
        }

        //钻石进级服务器进级
        private void diamondClick(Events evt)
        {
            SkillSendBean skillSendBean = new SkillSendBean();
            skillSendBean.cmd = "skillHandler";
            skillSendBean.handler = "nextStage";
            skillSendBean.level = _skillListItemBean.level;
            // Money type 0 marks diamond payment; gloryClick sends 1 for the same request.
            skillSendBean.nextStageMoneyType = 0;
            skillSendBean.skillName = _skillListItemBean.skillName;
            send(skillSendBean);
        }

        private void gloryClick(Events evt)
        {
            SkillSendBean skillSendBean = new SkillSendBean();
            skillSendBean.cmd = "skillHandler";
            skillSendBean.handler = "nextStage";
            skillSendBean.level = _skillListItemBean.level;
            skillSendBean.nextStageMoneyType = 1;
            skillSendBean.skillName = _skillListItemBean.skillName;
            send(skillSendBean);
        }

        private void closeClick(Events evt)
        {
            hide();
        }

        /// <summary>
        /// Adds nothing to the base hide.
        /// </summary>
        public override void hide()
        {
            base.hide();
        }
    }

    /// <summary>
    /// One row of the skill list: its pooled object, its widgets, and the name, level, description
    /// and property values read back when it is selected.
    /// </summary>
    public class SkillListItemBean
    {
        public GameObject go;
        public UISprite BG;
        public UISprite Icon;
        public UISprite LockIcon;
        public UILabel Name;
        public UILabel Level;
        public string skillName = string.Empty;
        public string skillDesc;
        /// <summary>
        /// Rebuilt by setSkillInfoValue for each item, with one entry per nonzero stone value.
        /// </summary>
        public List<SkillUIValueBean> skillUIValueList;
        public int level;
    }
}
