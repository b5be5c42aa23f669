/*
 * Fills one daily task row with the same rules as an achievement row: title and wrapped
 * description, progress text, stars and the done highlight. The reward button forwards the stored
 * DailyTaskData to the panel registered in GameData.dailyTaskPanelCenter.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

public class DailyTaskItemCenter : MonoBehaviour
{
    public UILabel Title;
    public UILabel Context1;
    public UILabel DfiNum;
    public UILabel DoneTime;
    public UITexture MgreenLine;
    public UITexture AchievePic;
    public UIImageButton ButtonGetAhReward;
    public GameObject notLight;

    public List<UITexture> Stars;
    public Texture starLight;
    public DailyTaskData data;
    public UITexture FinishIcon;
    public UITexture DiamondIcon;


    /// <summary>
    /// A starNum of 1 hides every star. Otherwise stars 0 through starNum-2 are lit with starLight,
    /// so starNum 4 lights three, and later stars keep their state.
    /// </summary>
    public void ShowStar(int starNum)
    {
        for(int i=0;i < Stars.Count;i++)
        {
            if(starNum == 1)
            {
                Stars[i].enabled=false;
            }
        }
        for(int i=0;i < Stars.Count;i++)
        {
            //亮星数
            if(starNum == 1)
            {
                break;
            }

            if(i <= starNum - 2)
            {
                Stars[i].enabled=true;
                Stars[i].mainTexture=starLight;
            }
        }
    }

    public void DailyTaskNotDone(bool isDone)
    {
        // isDone true hides the notLight texture and shows the green line; false does the reverse.
        notLight.GetComponent<UITexture>().enabled=!isDone;
        MgreenLine.enabled=isDone;
    }

    public void SettingShowWord(string str1,string str2)
    {
        Title.text=str1;
        Context1.lineWidth=280;
        Context1.multiLine=true;
        Context1.text=str2;
    }

    public void SettingProgressBarWord(string str,float width)
    {
        // Only DoneTime's text changes here; no bar is scaled for daily tasks.
        DoneTime.text=str;
        if(width <= 0)
        {
            width=0.1f;
        }
    }

    public void getDailyTaskReward(GameObject btn)
    {
        Debug.Log("领取日常任务奖励");
        GameData.dailyTaskPanelCenter.getDailyTaskRewardAPC(data,btn);
    }

}
