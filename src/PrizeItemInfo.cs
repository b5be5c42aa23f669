/*
 * One selectable entry in a prize list, plus the data record it is built from. SettingItem copies
 * a PrizeTemp into the label and textures and chooses the click behaviour. Items with GetState set
 * show the Perfection texture and ignore clicks. Other items, when clicked, tell the AddUpChongZhi
 * component on the grandparent which entry was chosen. Selection is exclusive: every item tagged
 * MarkRecharge is cleared before this one is marked.
 */
using UnityEngine;

public class PrizeItemInfo : MonoBehaviour {
	public UILabel RevealStr;
	public UITexture Icon;
	public UITexture Perfection;
	public UITexture SelectState;
	private PrizeTemp prize;
   
	public void SettingItem(PrizeTemp prizeTemp){
		this.prize = prizeTemp;
		RevealStr.text = prizeTemp.ReveakStrInfo;
		Icon.mainTexture = prizeTemp.ReveakIcon;
		Perfection.enabled = prizeTemp.GetState;

		if(prizeTemp.GetState){
			UIEventListener.Get(gameObject).onClick = (a)=>{
				return ;
			};
		}else{
			UIEventListener.Get(gameObject).onClick = OnClickMeWhenNormal;
		}
		SelectState.enabled = prizeTemp.Selection;
	}

	private void OnClickMeWhenNormal (GameObject button)
	{
		// The AddUpChongZhi component is looked up on the grandparent of this item.
		gameObject.transform.parent.parent.GetComponent<AddUpChongZhi>().ShowClickIdGiftBag(prize.ArrayId);
		ChangeButtonState(prize.ArrayId);
	}
   
	public void ChangeButtonState(int arrayId){
		// Every object found with this tag must carry a PrizeItemInfo, otherwise the loop below
		// fails.
		GameObject[] prizeItems = FindTag.instance.finds("MarkRecharge", false);
		foreach(GameObject item in prizeItems){
			item.GetComponent<PrizeItemInfo>().ClearSelectionState();
		}
		this.SelectState.enabled = true;
	}

	public void ClearSelectionState(){
		SelectState.enabled = false;
	}

	public void SetSelectState(){
		SelectState.enabled = true;
	}

   
   
}

/*
 *标签存储结构
 * */
public class PrizeTemp{
	public int ArrayId{get;set;}
	/// <summary>
	/// When true, the item shows the Perfection texture and its click does nothing.
	/// </summary>
	public bool GetState{ get; set; }
	public string ReveakStrInfo { get; set; }
	public Texture ReveakIcon { get; set; }
	public bool Selection { get; set; }
}
