/*
 * Nickname dialog that registers itself with RankListManager as its view, fills in the localised
 * button labels and binds the buttons. Sure checks the typed name and, if it passes, stores it in
 * RankListManager and sends it to the server. SetPlayerName saves the typed name into
 * PlayerStoreData and closes the dialog. FailtResult shows a message instead.
 */
using UnityEngine;

public class PlayerNameBasis : MonoBehaviour {
	public GameObject ImgSure;
	public GameObject ImgCannel;
	public UILabel PlayerName;
	public UILabel ShowInfo;
	private GlobalPlayerInfo playerInfo;
	// Use this for initialization
	void Start ()
	{
		RankListManager.instance.setView(this);
		playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		ImgSure.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Sure");
		ImgCannel.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Cancel");
		UIEventListener.Get(ImgCannel).onClick = ClosePanel;
		UIEventListener.Get(ImgSure).onClick = AddPlayerName;
	}

	public void SetPlayerName(){
		PlayerStoreData.Instance.nickName = PlayerName.text;
		// Destroying the GameObject closes the dialog.
		Destroy(gameObject);
	}

	public void FailtResult(string msg){
		ShowInfo.text = msg;
	}
	//确认按钮点击时
	private void AddPlayerName(GameObject button){
		if(CheckNameLenth(PlayerName.text)){
			RankListManager.instance.playerName = PlayerName.text;
			RankListManager.instance.setNickNameToServer();
		}
	}

	/// <summary>
	/// 检查昵称的字符长度和是否为空
	/// </summary>
	/// <returns><c>true</c> if this instance check nick name the specified nickName; otherwise, <c>false</c>.</returns>
	/// <param name="nickName">Nick name.</param>
	private bool CheckNameLenth(string nickName){
		// A name passes if it has 1 to 10 characters and none of % & ' , ; = ? $ ". An empty name
		// also fails the pattern and gets its own warning, while "ab;c" gets the general one.
		if(System.Text.RegularExpressions.Regex.IsMatch(nickName,"^[^%&',;=?$\"]+$") && nickName.Length <= 10){

		}else if(nickName.Length == 0){
			ShowInfo.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("CheckNameWarn01");
			return false;
		}else{
			ShowInfo.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("CheckNameWarn");
			return false;
		}
		return true;
	}

	private void ClosePanel(GameObject button){
		Destroy(gameObject);
	}
}
