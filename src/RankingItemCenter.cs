/*
 * Holds one ranking row's labels and sprites, which RankingPanelCenter fills through
 * SettingShowWord.
 */
using UnityEngine;

public class RankingItemCenter : MonoBehaviour {
    public UILabel RankingId;
    public UILabel PlayerName;
    public UILabel KillPoint;
    public UISprite RankingPic;

    public UISprite bgPic;
    public void SettingShowWord(UILabel uilabel,string str)
    {
        uilabel.text = str;
    }
}
