/*
 * Drives the shop screen: it switches tabs, fills the bottom-left description label, shows the
 * owned skill and bag icons, and keeps the gold, diamond, level and experience displays current.
 * Start registers the component in GameData.shopNgui so that list entries can call back into it.
 * Each tab click sets category and has shoptask redraw its list. Buy and upgrade calls go to
 * GameData.shopItemPanelCenter, and enoughPanel opens whenever one returns false. ComputeExp does
 * more than compute: it writes the rolled-over Level and Exp back into PlayerStoreData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using VelteLix;

/// <summary>
/// 商店的NGUI脚本
/// </summary>
public class ShopNGUI : MonoBehaviour
{
    /// <summary>
    /// The list that draws items for the chosen category; when the inspector leaves it empty, Start
    /// looks up the component on the object named "ScollView".
    /// </summary>
    public ShopItemPanelCenter shoptask;

    public ShopCategory category;//物品类型
    public UILabel left_down_label;

    /// <summary>
    /// Cache of skill description text, created lazily, keyed by SkillID * 10 + level; skill 3 at
    /// level 2 uses key 32.
    /// </summary>
    Dictionary<int, StringBuilder> skillDescribe;
    /// <summary>
    /// Uses the sprite bg_shop_panel_4 while the skill or bag tab is open and bg_shop_panel on the
    /// weapon and innate tabs.
    /// </summary>
    public UISprite leftUp;//左上角大背景,为了销毁技能界面换位
    public UIImageButton FastLevelUp;
    public UIImageButton ButtonWeapon;//武器
    public UIImageButton ButtonSkill;//技能
    public UIImageButton ButtonPackage;//背包
    public UIImageButton ButtonInnate;//天赋
    public UILabel DFI_NUM;//钻石数值
    public UILabel Money_NUM;//收集品数值
    public UILabel lev_NUM;//等级
    public UILabel lev_NUM_2;//等级
    public UITexture exp_body;//腌心那个血的原图
    public UIImageButton goBack;
    public UIImageButton buyMoney;
    public UIImageButton buyDFI;
    public UIPanel bag_panel;
    public UISprite bag_1_pic;
    public UISprite bag_1_pic_2;
    public UISprite bag_2_pic;
    public UISprite bag_2_pic_2;
    public UIPanel skill_panel;
    /// <summary>
    /// One icon per skill slot; refleshSkill indexes slots 0 to 4, so this list needs at least five
    /// entries.
    /// </summary>
    public List<UISprite> skill_pic;

    /// <summary>
    /// Opens whenever a buy or upgrade reports false, or when fastLevelUp is refused;
    /// HideEnoughPanel closes it.
    /// </summary>
    public UIPanel enoughPanel;
    public UIPanel levelEnoughPanel;

    void Start()
    {
        // Registers first, because shop list entries reach this screen only through
        // GameData.shopNgui.
        GameData.shopNgui = this;
        if (shoptask == null)
        {
            shoptask = GameObject.Find("ScollView").GetComponent<ShopItemPanelCenter>();
        }
        // Adds no experience (0), but still runs ComputeExp on the stored Exp, so any pending
        // level-ups are applied and the bar is drawn before the default weapon tab opens.
        refleshTop();
        ShowEXPAndUpdateTu(0);
        clickWeapon();
    }

    /// <summary>
    /// 点击技能按钮
    /// </summary>
    public void clickSkill()
    {
        // Each tab handler gives its own button the sprite name ending in _1 and gives the other
        // three the _0 names.
        CommonFunction.ChangeButtonStatus(ButtonSkill, "btn_skills_1");
        CommonFunction.ChangeButtonStatus(ButtonPackage, "btn_The props_0");
        CommonFunction.ChangeButtonStatus(ButtonInnate, "btn_talent_0");
        CommonFunction.ChangeButtonStatus(ButtonWeapon, "btn_The remote_0");
        leftUp.spriteName = "bg_shop_panel_4";

        GameObjectUtil.show(skill_panel.gameObject);
        GameObjectUtil.hide(bag_panel.gameObject);

        // The fast level-up button shows only on the weapon and innate tabs.
        FastLevelUp.gameObject.SetActive(false);

        //显示已有技能图标
        refleshSkill();
        // category must be set before drawChoose, which receives it and draws that category's
        // entries.
        category = ShopCategory.Skill;
        shoptask.drawChoose(category);
    }

    /// <summary>
    /// 点击背包按钮
    /// </summary>
    public void clickBag()
    {
        CommonFunction.ChangeButtonStatus(ButtonSkill, "btn_skills_0");
        CommonFunction.ChangeButtonStatus(ButtonPackage, "btn_The props_1");
        CommonFunction.ChangeButtonStatus(ButtonInnate, "btn_talent_0");
        CommonFunction.ChangeButtonStatus(ButtonWeapon, "btn_The remote_0");
        leftUp.spriteName = "bg_shop_panel_4";

        GameObjectUtil.hide(skill_panel.gameObject);
        GameObjectUtil.show(bag_panel.gameObject);

        FastLevelUp.gameObject.SetActive(false);

        refleshItemPackage();

        category = ShopCategory.Package;
        shoptask.drawChoose(category);
        // Only the bag tab closes the level-requirement panel when it opens.
        hideLevelEnoughPanel();
    }

    /// <summary>
    /// 点击天赋按钮
    /// </summary>
    public void clickInnate()
    {
        CommonFunction.ChangeButtonStatus(ButtonSkill, "btn_skills_0");
        CommonFunction.ChangeButtonStatus(ButtonPackage, "btn_The props_0");
        CommonFunction.ChangeButtonStatus(ButtonInnate, "btn_talent_1");
        CommonFunction.ChangeButtonStatus(ButtonWeapon, "btn_The remote_0");
        leftUp.spriteName = "bg_shop_panel";

        GameObjectUtil.hide(skill_panel.gameObject);
        GameObjectUtil.hide(bag_panel.gameObject);

        FastLevelUp.gameObject.SetActive(true);

        category = ShopCategory.Innate;
        shoptask.drawChoose(category);

    }

    /// <summary>
    /// 点击武器库按钮
    /// </summary>
    public void clickWeapon()
    {
        CommonFunction.ChangeButtonStatus(ButtonSkill, "btn_skills_0");
        CommonFunction.ChangeButtonStatus(ButtonPackage, "btn_The props_0");
        CommonFunction.ChangeButtonStatus(ButtonInnate, "btn_talent_0");
        CommonFunction.ChangeButtonStatus(ButtonWeapon, "btn_The remote_1");
        leftUp.spriteName = "bg_shop_panel";

        GameObjectUtil.hide(skill_panel.gameObject);
        GameObjectUtil.hide(bag_panel.gameObject);

        FastLevelUp.gameObject.SetActive(true);

        category = ShopCategory.Weapon;
        shoptask.drawChoose(category);
    }
    /// <summary>
    /// Builds NGUI colour-tagged text ([rrggbb]) for the first non-null argument, checked in the
    /// order data, sdata, wdata, idata.
    /// </summary>
    public void ItemDescribe(ItemData data, SkillData sdata, InnateData idata, WeaponData wdata, GameObject btn, ShopTaskItemCenter shoptask)
    {
        if (data != null)
        {
            left_down_label.text = data.ItemDescribe;
        }
        else if (sdata != null)
        {
            CharacterSkillData skilldata = PlayerStoreData.Instance.SelectedChar.GetSkill(sdata.SkillID);
            // A skill the character does not own is described as level 1. Below MaxSkillLv, the
            // current and next levels are both shown; for example, lv 2 with a max of 5 lists
            // levels 2 and 3.
            int lv = (skilldata != null) ? skilldata.skillLevel : 1;
            if (lv < sdata.MaxSkillLv)
            {
                left_down_label.text = "[00ff00]" + sdata.SkillName + " " + lv + "\n[ffffff]" + GetSkillDescribe(sdata, lv)
                                     + "\n[00ff00]" + sdata.SkillName + " " + (lv + 1) + " \n[ffffff]" + GetSkillDescribe(sdata, lv + 1);
            }
            else
            {
                left_down_label.text = "[00ff00]" + sdata.SkillName + " " + lv + "\n[ffffff]" + GetSkillDescribe(sdata, lv);
            }

        }
        else if (wdata != null)//武器描述
        {
            int grade = 0;
            CharacterArmData gun = PlayerStoreData.Instance.GetGun(wdata.id);
            int selectedGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
            // The power of the equipped gun at its own grade; the equipped gun must appear in
            // GetGun's result, because its grade is read without a null check.
            int selectGunPower = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).power[PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];

            if (gun != null)
            {
                grade = gun.grade;
            }

            // An unowned weapon is shown at grade 0; its power is red when it is lower than the
            // equipped gun's power and green otherwise.
            left_down_label.text = "[ffee05]" + wdata.WeaponName + "\n" + wdata.WeaponDescribe + "\n[ffffff]杀伤力： "
                                 + (selectGunPower > wdata.power[grade] ? "[ff0000]" : "[00ff00]") + wdata.power[grade];
            StringBuilder sb = new StringBuilder();


            //~~~~武器描述加入下一级
            if (gun != null && grade + 1 < 7)
            {
                left_down_label.text += "\n[ffffff]下一级： " + (selectGunPower > wdata.power[grade + 1] ? "[ff0000]" : "[00ff00]") + wdata.power[grade + 1];
            }


        }
        else if (idata != null)
        {
            left_down_label.text = idata.InnateDes;

            PlayerStoreData tData = PlayerStoreData.Instance;
            // max_lvl means the innate is at level 0 (not learned); max means the current level
            // equals the next level, so nothing is left to buy. In either case, one description
            // from the next-level entry is shown with no "next level" part. Otherwise, idata's
            // description is followed by the next level's.
            bool max_lvl = (tData.GetInnateLvl(idata.InnateID) == 0);
            bool max = (tData.GetInnateLvl(idata.InnateID) == tData.GetNextInnateLvl(idata.InnateID));
            InnateData tInnateData = StaticGameData.GetInnate(idata.InnateID, tData.GetNextInnateLvl(idata.InnateID));
            left_down_label.text = "[00ff00]" + tInnateData.InnateName + " " + (max_lvl ? 1 : idata.InnateLV) + "\n[ffffff]" + ((max_lvl || max) ? tInnateData.InnateDes : idata.InnateDes)
                                  + "\n" + ((max_lvl || max) ? string.Empty : "[00ff00]下一级\n") + "[ffffff]" + ((max_lvl || max) ? string.Empty : tInnateData.InnateDes);
        }
    }
    /// <summary>
    /// Returns the cached text when it exists. Otherwise it builds a cooldown line (only when
    /// SkillType is not 0), then the level description from StaticGameData's copy of the skill, and
    /// stores the result for the life of this component.
    /// </summary>
    private string GetSkillDescribe(SkillData skillData, int level)
    {
        if (skillDescribe == null)
            skillDescribe = new Dictionary<int, StringBuilder>();
        if (!skillDescribe.ContainsKey(skillData.SkillID * 10 + level))
        {
            if (skillDescribe == null)
                skillDescribe = new Dictionary<int, StringBuilder>();
            if (skillDescribe.ContainsKey(skillData.SkillID * 10 + level))
            {
                skillDescribe.Remove(skillData.SkillID * 10 + level);
            }

            StringBuilder sbuilder = new StringBuilder();
            if (skillData.SkillType != 0)
            {
                sbuilder.Append("冷却时间 : " + skillData.GetCdTime(level) + "s");
            }

            sbuilder.Append("\n" + StaticGameData.GetSkillData(skillData.SkillID).GetDescribe(level));
            skillDescribe.Add(skillData.SkillID * 10 + level, sbuilder);
        }
        return skillDescribe[skillData.SkillID * 10 + level].ToString();
    }

    /// <summary>
    /// Draws the two bag slots, where an id of 0 or -1 means empty and a filled slot shows sprite
    /// bg_&lt;id&gt;_100. For example, {5, -1} shows bg_5_100 in slot 1 and turns on bag_2_pic_2.
    /// With slot 1 empty, bag_1_pic_2 is on and bag_2_pic_2 is off.
    /// </summary>
    void refleshItemPackage()
    {
        if (PlayerStoreData.Instance.itemPackage[0] == 0 || PlayerStoreData.Instance.itemPackage[0] == -1)
        {
            bag_1_pic.gameObject.SetActive(false);
            bag_1_pic_2.gameObject.SetActive(true);
            bag_2_pic_2.gameObject.SetActive(false);
            if (PlayerStoreData.Instance.itemPackage[1] == 0 || PlayerStoreData.Instance.itemPackage[1] == -1)
            {
                bag_2_pic.gameObject.SetActive(false);
            }
            else
            {
                bag_2_pic.gameObject.SetActive(true);
                bag_2_pic.spriteName = "bg_" + PlayerStoreData.Instance.itemPackage[1] + "_100";
            }

        }
        else
        {
            bag_1_pic.gameObject.SetActive(true);
            bag_1_pic.spriteName = "bg_" + PlayerStoreData.Instance.itemPackage[0] + "_100";
            if (PlayerStoreData.Instance.itemPackage[1] == 0 || PlayerStoreData.Instance.itemPackage[1] == -1)
            {
                bag_1_pic_2.gameObject.SetActive(false);
                bag_2_pic_2.gameObject.SetActive(true);
                bag_2_pic.gameObject.SetActive(false);
            }
            else
            {
                bag_1_pic_2.gameObject.SetActive(true);
                bag_2_pic_2.gameObject.SetActive(false);
                bag_2_pic.gameObject.SetActive(true);
                bag_2_pic.spriteName = "bg_" + PlayerStoreData.Instance.itemPackage[1] + "_100";
            }
        }
    }
    /// <summary>
    /// The buy and upgrade wrappers below all follow the same pattern: delegate, open enoughPanel
    /// on false, then refresh the currency labels. Buying an item does not redraw the bag icons;
    /// only equip and unload do.
    /// </summary>
    public void BuyItem(ItemData itemdata, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.BuyItem(itemdata, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }

        refleshTop();
    }

    public void EquipItem(ItemData itemdata, GameObject btn, ShopTaskItemCenter shoptask)
    {
        GameData.shopItemPanelCenter.EquipItem(itemdata, btn, shoptask);
        refleshItemPackage();
    }

    public void UnloadItem(ItemData itemdata, GameObject btn, ShopTaskItemCenter shoptask)
    {
        GameData.shopItemPanelCenter.UnloadItem(itemdata, btn, shoptask);
        refleshItemPackage();
    }

    /// <summary>
    /// Every slot is hidden first and turned back on only when its skill id is not -1, so icons
    /// from slots that have since been emptied disappear.
    /// </summary>
    void refleshSkill()
    {
        for (int i = 0; i < 5; i++)
        {
            skill_pic[i].gameObject.SetActive(false);
            if (PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] != -1)
            {
                skill_pic[i].gameObject.SetActive(true);
                skill_pic[i].spriteName = "bg_" + PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] + "_100";
            }
        }
    }

    public void UpgradeSkill(SkillData skillData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.UpgradeSkill(skillData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }
        // The skill icons are redrawn because an upgrade can change the equipped skills shown
        // here.
        refleshSkill();
        refleshTop();
    }

    public void UpgradeSkillIgnore(SkillData skillData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.UpgradeSkillIgnore(skillData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }
        refleshSkill();
        refleshTop();
    }

    public void Upgrade(InnateData innateData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.Upgrade(innateData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }

        refleshTop();
    }

    public void UpgradeIgnoreLv(InnateData innateData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.UpgradeIgnoreLv(innateData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }

        refleshTop();
    }

    public void BuyGun(WeaponData weaponData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.BuyGun(weaponData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }
        refleshTop();

    }

    public void buyGunIgnoreLevel(WeaponData weaponData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.buyGunIgnoreLevel(weaponData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }
        refleshTop();
    }

    public void UpdateGun(WeaponData weaponData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        bool enough = GameData.shopItemPanelCenter.UpdateGun(weaponData, btn, shoptask);
        if (!enough)
        {
            enoughPanel.gameObject.SetActive(true);
        }
        refleshTop();
    }

    public void ChangeGun(WeaponData weaponData, GameObject btn, ShopTaskItemCenter shoptask)
    {
        // The result is not checked, so a gun change never opens enoughPanel.
        GameData.shopItemPanelCenter.ChangeGun(weaponData, btn, shoptask);
        refleshTop();

    }

    void refleshTop()
    {
        // "N0" formats as a whole number with group separators; for example, 12345 becomes
        // "12,345" under an English culture.
        Money_NUM.text = PlayerStoreData.Instance.Gold.ToString("N0");
        DFI_NUM.text = PlayerStoreData.Instance.Diamond.ToString("N0");
    }

    public void ShowEXPAndUpdateTu(int exp)
    {
        float expwid = 0;
        // Adds exp to the stored experience through ComputeExp, which may raise Level, then draws
        // the bar and labels from the result.
        float offsetNum = this.ComputeExp(exp, out expwid);
        this.ShowExpOnUI(offsetNum, expwid);
    }

    public void ShowExpOnUI(float offsetNum, float expwidth)
    {
        // The bar's x scale is its length, from 0 to 200 plus 0.05, with the height fixed at 38. A
        // length of zero or less is raised to 0.05.
        exp_body.transform.localScale = new Vector3(offsetNum, 38, 1);
        if (exp_body.transform.localScale.x <= 0)
            exp_body.transform.localScale = new Vector3(0.05f, 38, 1);

        if (PlayerStoreData.Instance.Level >= CsConst.MaxLevel)
        {
            this.lev_NUM_2.text = "Max";
        }
        else
        {
            // The percentage is floored; a fraction of 0.756 shows "75%".
            this.lev_NUM_2.text = Mathf.FloorToInt(expwidth * 100).ToString("0") + "%";
        }
        // Set last, so the label shows any level gained in ComputeExp.
        this.lev_NUM.text = PlayerStoreData.Instance.Level.ToString();

    }
    /// <summary>
    /// Returns the bar length (200 is full) and outputs the fill fraction. It also stores the new
    /// Exp and Level. At MaxLevel it adds nothing and returns 200 with a fraction of 0.
    /// </summary>
    public float ComputeExp(int exp, out float expwid)
    {
        //expwidth是宽度，offsetNum是长度
        int currentExp = PlayerStoreData.Instance.Exp + exp;
        int currentLevel = PlayerStoreData.Instance.Level;
        //暂时0将宽度赋值为0
        float expwidth = 0;
        if (PlayerStoreData.Instance.Level == CsConst.MaxLevel)
        {
            expwid = expwidth;
            return 200;
        }

        if (currentExp >= StaticGameData.GetLevelExp(currentLevel) && PlayerStoreData.Instance.Level < CsConst.MaxLevel)
        {//经验超过 或者等于最大值，经验条还是以最大值为基数显示的，没有升级
            // Takes away each level's requirement in turn, for up to 30 levels. Example: at level
            // 3 with Exp 80 and exp 200, and needs of 100, 150 and 200, the subtractions leave
            // 180, then 30, with Level raised to 4 and then 5. The third subtraction goes negative
            // (-170), so Exp becomes 30, the fraction 0.15, and the result 30.05.
            for (int i = 0; i < 30; ++i)
            {
                currentExp -= StaticGameData.GetLevelExp(currentLevel + i);
                if (currentExp < 0)
                {
                    PlayerStoreData.Instance.Exp = StaticGameData.GetLevelExp(currentLevel + i) + currentExp;
                    currentExp += StaticGameData.GetLevelExp(currentLevel + i);
                    expwidth = (float)currentExp / (float)StaticGameData.GetLevelExp(currentLevel + i);
                    expwid = expwidth;
                    return (200f * expwidth + 0.05f);
                }
                // Level is capped at MaxLevel, but the loop still indexes requirements by
                // currentLevel + i.
                PlayerStoreData.Instance.Level++;
                if (PlayerStoreData.Instance.Level >= CsConst.MaxLevel)
                {
                    PlayerStoreData.Instance.Level = CsConst.MaxLevel;
                }
            }
        }
        else
        {
            // No level-up: a stored 50 out of a 100 requirement gives a fraction of 0.5 and a
            // length of 100.05.
            expwidth = (float)currentExp / (float)StaticGameData.GetLevelExp(currentLevel);
            expwid = expwidth;
            PlayerStoreData.Instance.Exp = currentExp;
            return 200f * expwidth + 0.05f;
        }
        // Reached only when 30 subtractions never go negative; Exp is then left unwritten and the
        // bar is full with a fraction of 0.
        expwid = expwidth;
        return 200f;

    }

    public void HideEnoughPanel()
    {
        enoughPanel.gameObject.SetActive(false);
    }

    public void showLevelEnoughPanel(GameObject btn)
    {
        levelEnoughPanel.gameObject.SetActive(true);
    }

    public void hideLevelEnoughPanel()
    {
        levelEnoughPanel.gameObject.SetActive(false);
    }

    public void fastLevelUp()
    {
        // Calls fastLevel only when fastLevelNeedDiamond returns true. A false result from
        // fastLevel means the maximum level was already reached, and the bar is refreshed in both
        // cases.
        if (PlayerStoreData.Instance.fastLevelNeedDiamond())
        {
            if (!PlayerStoreData.Instance.fastLevel())
            {
                CommonFunction.pushMessage("人物已到最大等级啦!");
            }
            ShowEXPAndUpdateTu(0);
        }
        else
        {
            enoughPanel.gameObject.SetActive(true);
        }
    }

    public void exitShop()
    {
        // Keeps the GlobalData object alive through the asynchronous load of the SelectHero scene.
        DontDestroyOnLoad(GameObject.Find("GlobalData"));
        Application.LoadLevelAsync("SelectHero");
    }
}
