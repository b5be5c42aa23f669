/*
 * Popup that fills its button and message labels with localized text on Awake and destroys its own
 * GameObject when ClickSure is called.
 */
using UnityEngine;

public class NetTishiPanel : MonoBehaviour {
    public UILabel  BtnStr;
	public UILabel  content;
    void Awake() {
       BtnStr.text  = StaticGameScripts.GetSceneScript("Setting").GetScript("Yes");
		      // Wraps the notice at 400 units wide.
		      content.lineWidth = 400;
              content.multiLine = true;
        content.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("NetTishi");
       
    }


	public void ClickSure(GameObject go)
	{
		Destroy (gameObject);
	}
}
