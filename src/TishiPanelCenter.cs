using UnityEngine;

public class TishiPanelCenter : MonoBehaviour {
	public UILabel BtnStr;
	public UILabel content;
	void Awake() {
		BtnStr.text = StaticGameScripts.GetSceneScript ("Setting").GetScript ("Yes");
		content.lineWidth = 400;
		content.multiLine = true;
		content.text = StaticGameScripts.GetSceneScript ("SignPanel").GetScript ("warnNotLine");
	}
	public void ClickSure() {
		Destroy (this.gameObject);
	}
}
