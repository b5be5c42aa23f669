/*
 * Binds one shop entry to its ConversionItemInfo and routes its clicks. SettingItemInfo fills the
 * textures and labels and picks a handler. Diamond entries go to AttemptBuyDiamond on the
 * ConversionPanel object, and gold entries open a confirmation or not-enough dialog through the
 * ConversionManager five parents up. CheckHasPack can instead route a click to
 * SelfClickWithHasPrize, which stores ArrayId in LocateItem and replaces the shop with a fresh
 * FirstChongZhiPanel so AddUpChongZhi preselects that gift.
 */
using UnityEngine;

public class ConversionItemScript : MonoBehaviour {

	public UITexture SellToken;
	public UITexture Pack;
	public UITexture TokenIcon;
	public UITexture PayTokenIcon;
	public UITexture Selection;
	
	public UILabel TokenIconCount;
	public UILabel SpecialInfo;
	public UILabel PriceTag;
	
	[HideInInspector]
	public  ConversionItemType SellType;
	[HideInInspector]
	public bool HasGiftPack;
	
	private ConversionItemInfo ConversionSelf;
	
	public void SettingItemInfo(ConversionItemInfo conversionItem)
	{				
		// Kept for the click handlers, so SettingItemInfo must run before the entry is clicked.
		ConversionSelf = conversionItem;
		string PriceTagStr = string.Empty;
		switch (conversionItem.ItemType)
		{
			case ConversionItemType.BUY_DIAMOND:
				PayTokenIcon.enabled = false;
					
				// The price prefix depends on the language: "6" becomes "¥6" in Chinese or "$ 6"
				// in English. Any other language leaves the tag empty.
				if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
				{
					PriceTagStr = "¥"+conversionItem.PayTokenCount;
				}
				else if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
				{
					PriceTagStr = "$ "+conversionItem.PayTokenCount;
				}
				//礼包图片显示问题
				if(!PlayerStoreData.Instance.PrizeHaveOrNo[conversionItem.ArrayId] && !PlayerStoreData.Instance.AddUpGetPrizeStates[conversionItem.ArrayId])
				{
					Pack.enabled = true;
				}
				
				UIEventListener.Get(gameObject).onClick = BuyDiamond; 
				
				break;
			
			case ConversionItemType.BUY_GOLD:
				PayTokenIcon.enabled = true;
				
				if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
				{
					// Gold prices show the bare count next to PayTokenIcon in either language.
					PriceTagStr = conversionItem.PayTokenCount;
				}
				else if(GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
				{
					PriceTagStr = conversionItem.PayTokenCount;
				}
			
				UIEventListener.Get(gameObject).onClick = SelfClickWithNormal;
				
				break;
		}
		Selection.enabled  = conversionItem.SelectState;
		PriceTag.text = PriceTagStr;
		SellToken.mainTexture = conversionItem.MainTokenIcon;		
		TokenIcon.mainTexture = conversionItem.SellTokenIcon;		
		TokenIconCount.text = conversionItem.SellTokenCount;
		
		// SpecialInfo is always hidden, whatever SpecialValue holds.
		SpecialInfo.enabled = false;		
	}
	
	//检查是否有礼包可领取
	private void CheckHasPack()
	{
		if(PlayerStoreData.Instance.PrizeHaveOrNo[ConversionSelf.ArrayId])
		{			
			UIEventListener.Get(gameObject).onClick = SelfClickWithHasPrize; 					
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = SelfClickWithNormal; 
		}
	}
	
	private void BuyDiamond(GameObject button)
	{
		GameObject ConversionManagerObj = GameObject.Find("ConversionPanel");
		ConversionManagerObj.GetComponent<ConversionManager>().AttemptBuyDiamond(ConversionSelf.ArrayId);
	}


	private void SelfClickWithNormal(GameObject button)
	{
		switch (ConversionSelf.ItemType)
		{
			case ConversionItemType.BUY_DIAMOND:
                    		DiamondClickEvent(button);
                		break;
			
			case ConversionItemType.BUY_GOLD:
				GoldClickEvent(button);
				break;
		}
	}
	
	private void SelfClickWithHasPrize(GameObject button)
	{
		//set the  locate param
		PlayerStoreData.Instance.LocateItem = ConversionSelf.ArrayId;
		
		// Five parents up is the shop root, which must be destroyed before the reward panel is
		// opened in its place at z -420.
		Object.Destroy(gameObject.transform.parent.parent.parent.parent.parent.gameObject);
		GameObject TempObj = Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;
		GameObject TepObj2 =  Object.Instantiate(TempObj) as GameObject;
		TepObj2.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		
		TepObj2.transform.localPosition = new Vector3(0,0, -420);
		TepObj2.transform.localScale = new Vector3(1, 1, 1);
		
	}
	// Instantiate the diamond NotEnought
	private void DiamondClickEvent(GameObject button)
	{
		
		GameObject conversionPanel =button.transform.parent.parent.parent.parent.parent.gameObject;
		
		ConversionManager conversionManager = conversionPanel.GetComponent<ConversionManager>();		
		
		NotEnoughtInfo notEnoughtInfo = new NotEnoughtInfo();
		notEnoughtInfo.ArrayId = ConversionSelf.ArrayId;
		notEnoughtInfo.CurrValue = int.Parse(ConversionSelf.SellTokenCount);
		notEnoughtInfo.TokenIcon = ConversionSelf.SellTokenIcon;
		// Diamond entries always get BuyConfirmation, whatever the balance.
		notEnoughtInfo.WarnType = WarnType.BuyConfirmation;
		notEnoughtInfo.ConversionType = ConversionItemType.BUY_DIAMOND;
		conversionManager.ShowDiamondNotEnought(notEnoughtInfo);
	}

	private void GoldClickEvent(GameObject button)
	{	
		GameObject conversionPanel = button.transform.parent.parent.parent.parent.parent.gameObject;		
		ConversionManager conversionManager = conversionPanel.GetComponent<ConversionManager>();
		
		NotEnoughtInfo notEnoughtInfo = new NotEnoughtInfo();
		notEnoughtInfo.ArrayId = ConversionSelf.ArrayId;
		notEnoughtInfo.CurrValue = int.Parse(ConversionSelf.SellTokenCount);
		notEnoughtInfo.TokenIcon = ConversionSelf.SellTokenIcon;
		
		int CoastToken = int.Parse(ConversionSelf.PayTokenCount);
		notEnoughtInfo.ConversionType = ConversionItemType.BUY_GOLD;
		
		// Compares the diamond balance with the gold price. Example: 20 diamonds and a cost of 30
		// give -10, so the dialog warns NotEnought.
		if(PlayerStoreData.Instance.Diamond - CoastToken>=0)
		{
			notEnoughtInfo.WarnType = WarnType.BuyConfirmation;
		}
		else
		{
			notEnoughtInfo.WarnType = WarnType.NotEnought;			
		}
		
		
		conversionManager.ShowDiamondNotEnought(notEnoughtInfo);
	}
}
