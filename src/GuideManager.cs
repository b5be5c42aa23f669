using System.Collections.Generic;
using UnityEngine;

public class GuideManager
{
	private static GuideManager _instance;
	private Dictionary<GuideIdentifier, GuideProcessBase> guides;
    private GuideManager()
	{
		
		guides = new Dictionary<GuideIdentifier, GuideProcessBase>();
	}
	
    public bool Activated { get { return guides!=null && guides.Count > 0; } }
    public static GuideManager Instance
    {
        get{
			if(_instance == null)
			{
				_instance = new GuideManager();
			}
	        return _instance;
        }
    }
    public GuideProcessBase GetGuide(GuideIdentifier indentify)
    {
		if(guides!=null && guides.ContainsKey(indentify) )
		{
			return guides[indentify];	
		}
		return null;
	}
	
	private void RegisterGuideProcess(GuideIdentifier guideID)
	{
		if(guides == null )
		{
			guides = new Dictionary<GuideIdentifier, GuideProcessBase>();	
		}
		
		if(!guides.ContainsKey(guideID) )
		{
			PlayerStoreData.Instance.RunGuide( (int)guideID) ;
            
			switch(guideID)
			{
			case GuideIdentifier.BattlePlayOperation:
				guides.Add(guideID,new BattleOperationGuide(this));
				break;
            case GuideIdentifier.EnterShopOperation:
                guides.Add(guideID, new EnterShopGuide(this));
                break;
            case GuideIdentifier.BuySkillOperation:
                guides.Add(guideID, new BuySkillGuide(this));
                break;
            case GuideIdentifier.DamageItem:
                guides.Add(guideID, new DamageItemGuide(this));
                break;
            case GuideIdentifier.CollectItem:
                guides.Add(guideID, new CollectItemGuide(this));
                break;
            case GuideIdentifier.UseBattleShop:
                guides.Add(guideID, new UseBattleShopGuide(this));
                break;
            case GuideIdentifier.UpgradeWeapon:
                guides.Add(guideID, new UpgradeWeaponGuide(this));
                break;
            case GuideIdentifier.LearnInnate:
                guides.Add(guideID, new LearnInnateGuide(this));
                break;
            case GuideIdentifier.UseResurrection:
                guides.Add(guideID, new ResurrectionGuide(this));
                break;
            case GuideIdentifier.UseHealthBag:
                guides.Add(guideID, new UseHealthBagGuide(this));
                break;
			}
        }
	}
	
	public void UnRegisterGuideProcess(GuideIdentifier guidID )
	{
		if(guides!=null && guides.ContainsKey(guidID) )
		{
			guides.Remove(guidID);
		}
	}


    #region 动作触发
    // 进入战斗场景
    public void OnEnterBattleScene()
    {
        if (PlayerStoreData.Instance.maxFinishedMapID == 0 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.BattlePlayOperation))
        {
            this.RegisterGuideProcess(GuideIdentifier.BattlePlayOperation);
        }
    }   

    // 进入角色选择界面
    public bool OnEnterSelectHeroScene()
    {
		bool result = true;
        if (PlayerStoreData.Instance.maxFinishedMapID > 100 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.EnterShopOperation) && 
                PlayerStoreData.Instance.Gold >= 400 && !PlayerStoreData.Instance.HasGun(21))
        {
            this.RegisterGuideProcess(GuideIdentifier.EnterShopOperation);
			result = false;
        }
        else if (PlayerStoreData.Instance.maxFinishedMapID > 101 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.BuySkillOperation) && 
                    PlayerStoreData.Instance.Gold > 200 &&
                     !(PlayerStoreData.Instance.SelectedChar.HasSkill(5001) ||
                     PlayerStoreData.Instance.SelectedChar.HasSkill(5006) ||
                     PlayerStoreData.Instance.SelectedChar.HasSkill(5011) ||
                     PlayerStoreData.Instance.SelectedChar.HasSkill(5016)))
        {
			this.RegisterGuideProcess(GuideIdentifier.BuySkillOperation);
			result = false;
        }
        else if (PlayerStoreData.Instance.maxFinishedMapID > 102 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.UpgradeWeapon) && 
                                        PlayerStoreData.Instance.Gold >= 200 && 
                                        PlayerStoreData.Instance.HasGun(21))
        {
            this.RegisterGuideProcess(GuideIdentifier.UpgradeWeapon);
			result = false;
        }
        else if (PlayerStoreData.Instance.maxFinishedMapID > 201 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.LearnInnate) && 
                 PlayerStoreData.Instance.Gold >= 200 && PlayerStoreData.Instance.Level >= 4 && 
                 PlayerStoreData.Instance.GetInnateLvl(6001) == 0)
        {
            this.RegisterGuideProcess(GuideIdentifier.LearnInnate);
			result = false;
        }
		
		return result;
    }

    // 进入关卡选择界面
    public bool OnEnterSelectLevelScene()
    {
		bool result = true;
		return result;
	}

    // 进入商店
    public void OnEnterShop()
    {
		Debug.Log("OnEnterShop");
		GuideProcessBase guide = this.GetGuide(GuideIdentifier.EnterShopOperation);
		if(guide == null )
		{
			guide = this.GetGuide(GuideIdentifier.BuySkillOperation);
		}
		if(guide == null )
		{
			guide = this.GetGuide(GuideIdentifier.UpgradeWeapon);
		}
		if(guide == null )
		{
			guide = this.GetGuide(GuideIdentifier.LearnInnate);
		}
		
		if(guide !=null)
		{
			guide.OnOperationComplete();
		}
    }

    // 购买物品
    public void OnBuyGun() 
    {
		GuideProcessBase guide = GuideManager.Instance.GetGuide( GuideIdentifier.EnterShopOperation);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	}

    // 升级某物品
    public void OnUpgradeGun() 
    {
		GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UpgradeWeapon);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	}
	
	// 购买技能
    public void OnTryUpgradeSkill() 
    {
		GuideProcessBase guide = GuideManager.Instance.GetGuide( GuideIdentifier.BuySkillOperation);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	}
	
	// 学习天赋
    public void OnLearnInnate() 
    {
		GuideProcessBase guide = GuideManager.Instance.GetGuide( GuideIdentifier.LearnInnate);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	}

    public void OnEnsureCancelInnateCD()
    {
        GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.LearnInnate);
        if (guide != null)
        {
            guide.OnOperationComplete();
        }
	}
    
    public void OnSelectShopCategory()
    {
        GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.BuySkillOperation);
        if (guide == null)
        {
            guide = GuideManager.Instance.GetGuide(GuideIdentifier.LearnInnate);
        }

        if (guide != null)
        {
            guide.OnOperationComplete();
        }
	}
    
	public void OnSpawnZombieWave(int sceneID,int waveIndex)
	{
		if(sceneID == 101 && waveIndex == 1 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.DamageItem))	
		{
			this.RegisterGuideProcess(GuideIdentifier.DamageItem);
		}
		else if(sceneID == 101 && waveIndex == 2 && PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.CollectItem)) 
		{
			this.RegisterGuideProcess(GuideIdentifier.CollectItem);
		}
		
	}

    public void OnEnterGuideBattleShopTrigger()
    {
		if(PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.UseBattleShop))
		{
			this.RegisterGuideProcess(GuideIdentifier.UseBattleShop);
		}
	}
	
    // 使用炮台装备物品
	public void OnEnterBattleShop()
	{
		GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UseBattleShop);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	} 
	
	public void OnEquipItemInBattle()
	{
		GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UseBattleShop);
		if(guide != null)
		{
			guide.OnOperationComplete();
		}
	}
	
	public void OnUseItem(int itemID)
	{
        if (itemID == PlayerItemSkill.AdrenalineID)
        {
            GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UseBattleShop);
            if (guide != null)
            {
                guide.OnOperationComplete();
            }
        }
        else if (itemID == PlayerItemSkill.HealthPotionID)
        {
			GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UseHealthBag);
            if (guide != null)
            {
                guide.OnOperationComplete();
            }
        }
	}
	
	public void OnExitShop()
	{
        GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.EnterShopOperation);
        if (guide == null)
        {
            guide = GetGuide(GuideIdentifier.BuySkillOperation);
        }
        if (guide == null)
        {
            guide = GetGuide(GuideIdentifier.UpgradeWeapon);
        }
        if (guide == null)
        {
            guide = GetGuide(GuideIdentifier.LearnInnate);
        }

		if(guide != null)
		{
			guide.OnOperationComplete();
		}

    }

    //进入复活引导
    public void OnPlayerDeath()
    {
        if (PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.UseResurrection))
        {
            RegisterGuideProcess(GuideIdentifier.UseResurrection);
        }
    }
    //使用复活
    public void OnResurrection()
    {
        GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.UseResurrection);
        if (guide != null)
        {
            guide.OnGuideComplete();
        }
    }
    //进入使用血包引导
    public void OnPlayerEndangered()
    {
        if (PlayerStoreData.Instance.HasGuide((int)GuideIdentifier.UseHealthBag))
        {
            RegisterGuideProcess(GuideIdentifier.UseHealthBag);
        }
    }
    #endregion
}
