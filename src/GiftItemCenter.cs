/*
 * Button handlers for one gift entry that forward the bound ItemData and the clicked button to the
 * shared login gift manager for buying or describing.
 */
using UnityEngine;
using VelteLix;

public class GiftItemCenter : MonoBehaviour {

	public UISprite ItemPic;
	public UILabel  ItemName;
	public UILabel  ItemPrice;
	public UIImageButton ItemBuy;
	public ItemData data;
	
	public void BuyItem(GameObject btn)
	{
		Debug.Log ("~~~~~~~~~~~buyItem~~~~~~~~");
		LoginGiftManager l = GameData.loginGiftManager;
		l.BuyItem(data,btn);
	}

	public void ItemDescribe(GameObject btn)
	{
		Debug.Log ("~~~~~~~~~~~ItemDescribe~~~~~~~~");
		LoginGiftManager l = GameData.loginGiftManager;
		l.GetItemDescribe(data,btn);
	}
}
