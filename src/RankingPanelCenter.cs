/*
 * Ranking panel view that registers itself with RankListManager in Start and fills its fixed
 * labels with localized text. InitRankingItem then builds one row per non-null entry under the
 * scene object named RankingListGrid, and shows the week score, best score and rank.
 * RankingDataToItem turns each row's place into a medal sprite for places one to three, or into a
 * plain number otherwise. The _destory flag set in OnDestroy lets late calls to InitRankingItem
 * return early. GetAchieveIcon caches loaded textures by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RankingPanelCenter : MonoBehaviour {
    /// <summary>
    /// <排行榜标题> 
    /// <排行榜说明> 
    /// <排行榜grid预设>      
    /// <本地化字段>
    /// </summary>
    private Dictionary<int, Texture> achieveIconMap = new Dictionary<int, Texture>();

    public UILabel RankingStr_title;
    public UILabel RankingStr_msg; 
    public GameObject RankingItemPre;
    public UILabel MyRankStr; 
    public UILabel WeekScoreStr;
    public UILabel HighestScoreStr; 

    public UILabel highestStr;
    public UILabel weekStr;
    public UILabel myRankStr;
    public UILabel playerStr;
    public UILabel scoreStr;
    public UILabel rankStr;
    public GameObject root;

    /// <summary>
    /// Set in OnDestroy so that InitRankingItem, if called after the panel is gone, skips touching
    /// destroyed labels.
    /// </summary>
    private bool _destory = false;
    void Start()
    {
        RankListManager.instance.setView(this);
        RankingStr_title.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Title");
        RankingStr_msg.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("RankMsg");

        highestStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Highest");
        weekStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Week");
        myRankStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Rank");
        rankStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("MyRank");
        playerStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Player");
        scoreStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("Score");
    }

    void OnDestroy()
    {
         _destory = true;
    }
    /// <summary>
    /// 根据服务器返回数据初始化排行榜
    /// </summary>
    /// <param name="datas"></param>
    public void InitRankingItem(List<VelteLix.ScoreRankBean> datas, string score,string rank)
    {
        if (_destory)
        {
            Debug.Log("InitRankingItem gameObject already destory, name:" + (root != null ? root.name : ""));
            return;

        }
        // An inactive root also skips the build, but a null root does not.
        if (root != null && !root.activeSelf)
        {
            Debug.Log("InitRankingItem activeSelf is false, name:" + root.name);
            return;
        }

        //初始化排行数据
        GameObject rankingGrid = GameObject.Find("RankingListGrid");
        // The grid is looked up by name across the whole scene on every call rather than held in a
        // field.
        if (rankingGrid == null)
        {
            Debug.Log("InitRankingItem rankingListGrid is null, name:" + gameObject.name);
            return;
        }
        Transform rankingInforMap = rankingGrid.transform;
        Debug.Log("根据服务器返回数据初始化排行榜+当前排行榜数据量：" + datas.Count + " name:" + gameObject.name);
        // Counts only rows actually created, so ranks stay consecutive when null entries are
        // skipped: entries [a, null, b] give b rank 2.
        int itemNumber = 0;
        VelteLix.ScoreRankBean bean = null;
        for (int i = 0; i < datas.Count; i++)
        {
            bean = datas[i];
            if(bean == null)
            {
                continue;
            }

            RankingData rankingData = new RankingData();
            rankingData.RankingId = itemNumber + 1;
            rankingData.PlayerName = bean.nickName;
            rankingData.KillPoint = bean.score.ToString();  

            // 实例化排行项目       
            GameObject clon = GameObject.Instantiate(RankingItemPre) as GameObject;
            // The post-increment leaves itemNumber one higher on the next line, hence the
            // (itemNumber - 1) offset: the third row lands at y = -112.
            clon.name = "RankingItem" + itemNumber++;
            // 指定父亲       
            clon.transform.parent = rankingInforMap;
            // 指定位置(这里 * -56 是每个排行项之间的间距)       
            clon.transform.localPosition = new Vector3(0, -56 * (itemNumber - 1), -10);
            // 指定偏移 
            clon.transform.localRotation = new Quaternion(0, 0, 0, 0);
            // 指定缩放 
            clon.transform.localScale = new Vector3(1, 1, 1);


            RankingItemCenter rankingItemCenter = clon.GetComponent<RankingItemCenter>();
            RankingDataToItem(rankingItemCenter,rankingData,rank);
        }
        // The best score comes from the selected character's local endless record, not from the
        // arguments.
        HighestScoreStr.text = PlayerStoreData.Instance.SelectedChar.endlessRecord.points.ToString();  
        WeekScoreStr.text = score;

        // A rank of "N" shows the localized isRank text and any other value is shown as given;
        // rank must not be null, since rank.Equals would then throw.
        if (rank== "N"||rank.Equals("N"))
        {
            MyRankStr.text = StaticGameScripts.GetSceneScript("RankingPanel").GetScript("isRank");
        }
        else
        {
            MyRankStr.text = rank;
        }
        
    }

    /// <summary>
    /// Copies one RankingData into a row, choosing the place display from RankingId.
    /// </summary>
    private void RankingDataToItem(RankingItemCenter ranking,RankingData data,string rank)
    {
        Debug.Log("集合中的数据同步到单个向上");
        //设置排名图片
        switch (data.RankingId.ToString())
        {
            case "1":
                ranking.RankingPic.atlas.name = "CommonUIAtlas";
                ranking.RankingPic.spriteName = "firstplace";
                  ranking.SettingShowWord(ranking.RankingId,"");
                break;
            case "2":
                ranking.RankingPic.atlas.name = "CommonUIAtlas";
                ranking.RankingPic.spriteName = "secondplace";
                ranking.SettingShowWord(ranking.RankingId, "");
                break;
            case "3":
                ranking.RankingPic.atlas.name = "CommonUIAtlas";
                ranking.RankingPic.spriteName = "thirdplace";
                ranking.SettingShowWord(ranking.RankingId, "");
                break;
            default:
                ranking.RankingPic.enabled = false; ;
                ranking.SettingShowWord(ranking.RankingId, data.RankingId.ToString());
                break;
        }
        
        ranking.SettingShowWord(ranking.PlayerName, data.PlayerName);
        ranking.SettingShowWord(ranking.KillPoint, data.KillPoint.ToString());
    }





    /// <summary>
    /// Loads Texture/Task/bg_mission_&lt;id&gt; from Resources once and caches it; a missing
    /// resource returns null and is not cached, so it is retried on the next call.
    /// </summary>
    public Texture GetAchieveIcon(int id)
    {
        if (!achieveIconMap.ContainsKey(id))
        {
            Texture icon = Resources.Load("Texture/Task/bg_mission_" + id) as Texture;
            if (icon != null)
            {
                achieveIconMap.Add(id, icon);
            }
            else
            {
                return null;
            }
        }
        return achieveIconMap[id];
    }
    /// <summary>
    /// Returns a new list of StaticGameData.AchievementList ordered by ShowID; orderby is stable,
    /// so equal ShowIDs keep their list order.
    /// </summary>
    private List<Achievement> SortByShowId()
    {
        //获取所有成就信息
        List<Achievement> list = StaticGameData.AchievementList;
        List<Achievement> dict2 = (from m in list orderby m.ShowID select m).ToList();
        return dict2;
    }













}
