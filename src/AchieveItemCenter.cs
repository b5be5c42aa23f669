/*
 * Fills one achievement row: title and wrapped description, progress text and bar width, star
 * icons and the done or not-done highlight. The panel sets data and calls these setters. The
 * reward button sends the stored data back to the panel registered in GameData.achievePanelCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using VelteLix;

public class AchieveItemCenter : MonoBehaviour
{
	public UILabel Title;
	public UILabel Context1;
	public UILabel DfiNum;
	public UILabel DoneTime;
	public UITexture MgreenLine;
	public UITexture AchievePic;
	public UIImageButton ButtonGetAhReward;
	public GameObject notLight;
	public GameObject PREgressBar_Fore;
	public GameObject Tu_Progressbar;
	public List<UITexture> Stars;
	public Texture starLight;
	public AchieveData data;
	public UITexture FinishIcon;
    public UITexture DiamondIcon;


    /// <summary>
    /// A starNum of 1 hides every star. Otherwise stars 0 through starNum-2 are shown with
    /// starLight, so starNum 3 lights two, and stars past that keep whatever state they already
    /// had.
    /// </summary>
    public void ShowStar(int starNum)
    {
        for (int i = 0; i < Stars.Count; i++)
        {
            if (starNum == 1)
            {
                Stars[i].enabled = false;
            }
        }
        for (int i = 0; i < Stars.Count; i++)
        {
            //亮星数
            if (starNum == 1)
            {
                break;
            }

            if (i <= starNum - 2)
            {
                Stars[i].enabled = true;
                Stars[i].mainTexture = starLight;
            }
        }
    }

    public void AchieveNotDone(bool isDone)
    {
        // isDone true hides the notLight texture and shows the green line; false does the reverse.
        notLight.GetComponent<UITexture>().enabled = !isDone;
        MgreenLine.enabled = isDone;
    }

    public void SettingShowWord(string str1, string str2)
    {
        Debug.Log("str1:" + str1 + " str2:" + str2);
        Title.text = str1;

        Context1.lineWidth = 280;
        Context1.multiLine = true;
        Context1.text = str2;
    }

    public void SettingProgressBarWord(string str, float width)
    {
        Debug.Log("str:" + str);
        DoneTime.text = str;
        if (width <= 0)
        {
            // Clamped so the bar's x scale never reaches zero; the panel passes the progress ratio
            // times 315.
            width = 0.1f;
        }
        PREgressBar_Fore.transform.localScale = new Vector3(width,15,1);
    }

    public void getAchieveReward(GameObject btn)
    {
        GameData.achievePanelCenter.getAchieveRewardAPC(data, btn);
    }

}
