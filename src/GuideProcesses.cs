using UnityEngine;
//战斗中的指引
//教学：战斗操作
public class BattleOperationGuide : GuideProcessBase
{
    public BattleOperationGuide(GuideManager manager) : base(manager, GuideIdentifier.BattlePlayOperation,1) { }

	public override void OnGuideComplete()
	{	
		Debug.Log("OnGuideComplete");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = true;
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().OnPreGameGuideEnd();
		base.OnGuideComplete();
    }
	
    protected override void OnBeginPhase(int phase)
    {
		Debug.Log("BattleOperationGuide Begin : " + phase);
        switch (phase)
        {
            #region trackStage
            case 0:
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = false;
                Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(100, 570, 100, 100), FingerShowType.LeftRotate, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip0"),false,false);
                break;
            #endregion
            default:
                break;
        }
    }
    
    private void ShowMoveTip()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip0"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
    }
    private void ShowShootTip()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip0-1"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
    }
}
//教学：进入商店界面
public class EnterShopGuide : GuideProcessBase
{
    public EnterShopGuide(GuideManager manager) : base(manager, GuideIdentifier.EnterShopOperation, 4) { }

    public override void OnGuideComplete()
    {
        Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide = true;
        base.OnGuideComplete();
    }

    protected override void OnBeginPhase(int phase)
	{
		Debug.Log("EnterShopGuide Begin : " + phase);
		switch(phase)
        {
            #region enterShopStage
            case 0:
                Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowEnterShopTip, OnOperationComplete);
                break;
            case 1:
                Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(390 , 680 , 206 ,  89 ), FingerShowType.PointDown, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1"), true, false);
                GlobalPlayerInfo gmi = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
                gmi.shopSceneInfo.defaultItemID = 21;
                gmi.shopSceneInfo.defaultCategory = ShopCategory.Weapon;
                break;
            case 2:
                Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide = false;
                Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(455, 630, 120, 55), new Rect(384, 442, 260, 250), FingerShowType.PointRight, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1-1"), true, false);
                break;
            case 3:
                Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide = false;
                Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(5, 5, 97, 97), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1-2"), true, false);
                break;
            #endregion
            default:
                break;
        }
    }
    
    private void ShowEnterShopTip()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), 
            StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip1"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
    }
}
//教学：购买技能
public class BuySkillGuide : GuideProcessBase
{
    public BuySkillGuide(GuideManager manager) : base(manager, GuideIdentifier.BuySkillOperation, 5) { }

    public override void OnGuideComplete()
    {
        Camera.mainCamera.GetComponent<ShopGUI>().skillShowcasePanel.EnableSlide = true;
        base.OnGuideComplete();
    }

    protected override void OnBeginPhase(int phase)
    {
		Debug.Log("BuySkillGuide Begin : " + phase);
        switch (phase)
        {
            #region buySkillStage
            case 0:
                GuideUI.Instance.ShowGuideInfoBroad(ShowBuySkillTip, OnOperationComplete);
                break;
            case 1:
                GuideUI.Instance.ShowFingerGuide(new Rect(390, 680, 206, 89), FingerShowType.PointDown, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2"), true, false);
                break;
            case 2:
                GuideUI.Instance.ShowFingerGuide(new Rect(621, 84, 130, 70), FingerShowType.PointRight, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-1"), true, true);
                break;
            case 3:
                Camera.mainCamera.GetComponent<ShopGUI>().skillShowcasePanel.EnableSlide = false;
                GuideUI.Instance.ShowFingerGuide(new Rect(450, 375, 120, 55), new Rect(384, 190, 260, 250), FingerShowType.PointRight, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-2"), true, false);
                break;
            case 4:
                Camera.mainCamera.GetComponent<ShopGUI>().skillShowcasePanel.EnableSlide = false;
                GuideUI.Instance.ShowFingerGuide(new Rect(5, 5, 97, 97), FingerShowType.PointLeft, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-3"), true, false);
                break;
            #endregion
            default:
                break;
        }
    }

    private void ShowBuySkillTip()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
            StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip2"), Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
    }
}
