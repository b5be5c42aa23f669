/*
 * Routes gift button clicks to AddUpChongZhi. A button whose name ends in digit n, such as Gift3,
 * shows gift n-1, and the close handler hides FirstChongZhiPanel_new.
 */
using UnityEngine;

public class AddUpGiftAllEvent : MonoBehaviour {

	private void AddUpPanelClose()
	{
		GameObject.Find("FirstChongZhiPanel_new").SetActive(false);
	}
	
	private void ScaleGiftClick(GameObject Btn)
	{
		string cc = Btn.gameObject.name;
		int tt = int.Parse(cc.Substring(cc.Length-1))-1;
		GameObject.Find("FirstChongZhiPanel").GetComponent<AddUpChongZhi>().ShowClickIdGiftBag(tt);
	}
}
