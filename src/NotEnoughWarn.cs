/*
 * Popup with two modes: a purchase confirmation that shows a token icon and amount, and a shortage
 * warning that scrolls the pay panel. ShowSelf shows the popup, switches modes and rebinds the
 * confirm button's click handler on every call, replacing the one before. As a result, Sure runs
 * whatever the latest ShowSelf set up. Cancel only hides the popup.
 */
using UnityEngine;

public class NotEnoughWarn : MonoBehaviour {
	public GameObject BuyMode;
	public GameObject WarnMode;
	public GameObject btnSure;
	public GameObject btnCancel;
	// Use this for initialization
	void Start () {
		// Bound once here, so Cancel keeps the same behaviour in both modes.
		UIEventListener.Get(btnCancel).onClick = (a)=>{
			gameObject.SetActive(false);
		};
		btnSure.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Yes");
		btnCancel.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Cancel");
	}

	/// <summary>
	/// Shows the self.
	/// </summary>
	/// <param name="enoughtInfo">Warn type and purchase details.</param>
	public void ShowSelf(NotEnoughtInfo enoughtInfo){

		this.gameObject.SetActive(true);
		switch(enoughtInfo.WarnType){
		case WarnType.BuyConfirmation:
			WarnMode.SetActive(false);
			BuyMode.SetActive(true);
			BuyMode.GetComponentInChildren<UITexture>().mainTexture = enoughtInfo.TokenIcon;
			// An amount of 50 is shown as "X50".
			BuyMode.GetComponentInChildren<UILabel>().text = "X" + enoughtInfo.CurrValue;
			RegisterEvent(enoughtInfo);
			break;
		case WarnType.NotEnought:
			BuyMode.SetActive(false);
			WarnMode.SetActive(true);
			WarnMode.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("WranBuyToken");
			UIEventListener.Get(btnSure).onClick = (a)=>{
				Debug.Log("not enought diamond  up scroll");
				// Scrolls the PayPanel's draggable panel by -250 on y, then hides the popup.
				GameObject.Find("PayPanel").GetComponentInChildren<UIDraggablePanel>().MoveRelative(new Vector3(0,-250,0));
				gameObject.SetActive(false);
			};break;
		}
	}
	private void RegisterEvent(NotEnoughtInfo enoughtInfo){
		// Any other conversion type leaves the confirm button with the handler it already had.
		switch(enoughtInfo.ConversionType){
		case ConversionItemType.BUY_DIAMOND:
			UIEventListener.Get(btnSure).onClick = (a)=>{
				GameObject.Find("ConversionPanel").GetComponent<ConversionManager>().AttemptBuyDiamond(enoughtInfo.ArrayId);
				this.gameObject.SetActive(false);
			};break;
		case ConversionItemType.BUY_GOLD:
			UIEventListener.Get(btnSure).onClick = (a)=>{
				// The diamond price is read from CsConst.PayDiamondForGold at ArrayId, so ArrayId
				// must be a valid index there.
				GameObject.Find("ConversionPanel").GetComponent<ConversionManager>().AttemptBuyGold(enoughtInfo.ArrayId, CsConst.PayDiamondForGold[enoughtInfo.ArrayId]);
				this.gameObject.SetActive(false);
			};break;
		}
	}
}
