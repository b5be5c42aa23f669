/*
 * Builds the daily task list from the player's saved task records and pays out a task's reward
 * when it is claimed. Start registers the panel in GameData, sets the title and calls
 * IntiDailyTaskItem. That method destroys the old rows, then creates one prefab row for each
 * Finished or Running record under the object named DailyTaskUIGrid, filling each row through
 * DailyTaskDataToItem and ShowProgressBar. getDailyTaskRewardAPC adds gold or diamonds. A gold
 * reward removes the record and rebuilds every row, while a diamond reward marks the matching
 * finished row as received in place. InitDailyTaskItem separately works out which level of each
 * task chain comes next, keying task ids as ShowID*10 plus level.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using VelteLix;
using System;

public class DailyTaskPanelCenter : MonoBehaviour
{
    public UILabel DailyTaskStr_title;
    public GameObject DailyTaskItemPre;
    public Texture2D goldTexture;
    public Texture2D diamondTexture;
    /// <summary>
    /// Static task definitions gathered by InitDailyTaskItem; reset in Start.
    /// </summary>
    List<DailyTask> dailyTasks;

    /// <summary>
    /// Every row created by IntiDailyTaskItem, kept so destroyDailyTaskItemCenter can remove them
    /// before a rebuild.
    /// </summary>
    public List<GameObject> dailyTaskItemList;
    /// <summary>
    /// Only rows for Finished records; the diamond branch of getDailyTaskRewardAPC searches this
    /// list alone, so a Running row is never marked as received there.
    /// </summary>
    List<DailyTaskItemCenter> dailyTaskItemCenters;

    /// <summary>
    /// Icon cache keyed by id; only successful loads are stored, so a missing resource is looked up
    /// again on each call.
    /// </summary>
    Dictionary<int, Texture> achieveIconMap = new Dictionary<int, Texture>();
    void Start()
    {
        GameData.dailyTaskPanelCenter = this;
        dailyTasks = new List<DailyTask>();
        dailyTaskItemCenters = new List<DailyTaskItemCenter>();
        dailyTaskItemList = new List<GameObject>();
        DailyTaskStr_title.text =StaticGameScripts.GetSceneScript("DailyTaskPanel").GetScript("Title");
        // The lists above must exist before this call because destroyDailyTaskItemCenter reads
        // dailyTaskItemList.
        IntiDailyTaskItem(PlayerStoreData.Instance.dailyTaskData.dailyTaskData);
       

       
    }

    /// <summary>
    /// Null records and states other than Finished or Running are skipped without advancing num, so
    /// the shown rows stay evenly spaced with no gaps.
    /// </summary>
    void IntiDailyTaskItem(List<DailyTaskData> datas)
    {
        Debug.Log("staticDataCount: "+ datas.Count);
        destroyDailyTaskItemCenter();
        int num = 0;
        foreach (var data in datas)
        {
            if (data != null)
            {
                if (data.State == TaskState.Finished || data.State == TaskState.Running)
            {
                
                    DailyTask dt = StaticGameData.GetDailyTask(data.AchieveId);

                    GameObject go = GameObject.Instantiate(DailyTaskItemPre) as GameObject;
                    // An active object named DailyTaskUIGrid must exist; it is looked up again for
                    // every row.
                    go.transform.parent = GameObject.Find("DailyTaskUIGrid").transform;
                    // Each shown row sits 150 units below the previous one, e.g. the third shown
                    // row (num 2) at y = -300, with z fixed at -550.
                    go.transform.localPosition = new Vector3(0f, -150 * num, -550f);
                    go.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
                    go.transform.localScale = new Vector3(1f, 1f, 1f);

                    // The prefab is expected to carry DailyTaskItemCenter, since
                    // DailyTaskDataToItem uses the component directly.
                    DailyTaskItemCenter dailyTaskItem = go.GetComponent<DailyTaskItemCenter>();
                    if (dailyTaskItem != null)
                    {
                        dailyTaskItem.data = data;
                    }
                    dailyTaskItemList.Add(go);
                    // Running rows pass false to DailyTaskNotDone and are not tracked; Finished
                    // rows pass true and are added to dailyTaskItemCenters for later reward
                    // handling.
                    if (data.State == TaskState.Running)
                    {
                        DailyTaskDataToItem(dailyTaskItem, data,false);
                    }
                    else
                    {
                        DailyTaskDataToItem(dailyTaskItem, data,true);
                        this.dailyTaskItemCenters.Add(dailyTaskItem);
                    }
                    num++;
                }
            }
            
        }
    }
    /// <summary>
    /// 初始化道具对象
    /// </summary>
    void destroyDailyTaskItemCenter()
    {
        // Replaced rather than cleared, because the rows it referenced are destroyed just below.
        dailyTaskItemCenters = new List<DailyTaskItemCenter>();
        if(dailyTaskItemList!=null&&dailyTaskItemList.Count>0)
        {
            for(int i=0;i<dailyTaskItemList.Count;i++)
            {
                // Unity defers object destruction to the end of the frame, so the old rows may
                // still exist while the new ones are created.
                DestroyObject(dailyTaskItemList[i].gameObject);
            }
            dailyTaskItemList.Clear();
        }
    }
    /// <summary>
    /// Picks the visible widgets from State and receiveGift. Finished with 1 shows the claim button
    /// and hides the date. Finished with 2 hides the button, reward icon and count and shows the
    /// finish stamp and date. Anything else hides the button and shows the progress text. Then it
    /// fills in the name, description, progress, reward count and reward icon.
    /// </summary>
    void DailyTaskDataToItem(DailyTaskItemCenter dailyTask, DailyTaskData data,bool isDailyTask)
    {
        // The finish stamp is hidden by default; only the received (receiveGift 2) case turns it
        // back on.
        dailyTask.FinishIcon.GetComponent<UITexture>().enabled = false;
        if (data.State == TaskState.Finished&&data.receiveGift==1)
        {
            dailyTask.ButtonGetAhReward.gameObject.SetActive(true);
            dailyTask.DoneTime.gameObject.SetActive(false);
        }
        else if(data.State == TaskState.Finished && data.receiveGift == 2)
        {
            dailyTask.ButtonGetAhReward.gameObject.SetActive(false);
            dailyTask.DiamondIcon.gameObject.SetActive(false);
            dailyTask.DfiNum.gameObject.SetActive(false);
            dailyTask.FinishIcon.GetComponent<UITexture>().enabled = true;
            dailyTask.DoneTime.gameObject.SetActive(true);
        }
        else
        {
            dailyTask.ButtonGetAhReward.gameObject.SetActive(false);
            dailyTask.DoneTime.gameObject.SetActive(true);
        }
        
        DailyTask dailyTask2 = StaticGameData.GetDailyTask(data.AchieveId);
        dailyTask.SettingShowWord(dailyTask2.Name, dailyTask2.Des);
        ShowProgressBar(dailyTask, data, dailyTask2);
        // Reward count is shown as "X" plus GainMoney, e.g. 50 gives "X50".
        dailyTask.DfiNum.text = "X" + dailyTask2.GainMoney;
        dailyTask.DailyTaskNotDone(isDailyTask);
        // The icon follows the record's moneyType (0 is gold, any other value is diamond), whereas
        // getDailyTaskRewardAPC pays according to the static definition's MoneyType.
        if (data.moneyType == 0)
        {
            // Each row gets its own copy of the texture asset.
            Texture2D txt = (Texture2D)Instantiate(goldTexture);
            dailyTask.DiamondIcon.mainTexture = txt;
        }
        else
        {
            Texture2D txt = (Texture2D)Instantiate(diamondTexture);
            dailyTask.DiamondIcon.mainTexture = txt;
           
        }
       


    }

    /// <summary>
    /// Fills a row from a definition that has no saved record: progress reads 0/Value2 and the
    /// claim button stays hidden.
    /// </summary>
    void DailyTaskDataToItem(DailyTaskItemCenter dailyTaskItem, DailyTask dailyTask)
    {
        
       
        dailyTaskItem.SettingShowWord(dailyTask.Name, dailyTask.Des);
        ShowProgressBar(dailyTaskItem, null, dailyTask);
        dailyTaskItem.DfiNum.text = "X" + dailyTask.GainMoney;
        dailyTaskItem.DailyTaskNotDone(false);

        dailyTaskItem.ButtonGetAhReward.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the success message, then pays by the definition's MoneyType. 0 adds gold, removes the
    /// first record with this AchieveId, asks DailyTaskModule to refresh and rebuilds every row. 1
    /// adds diamonds and gives the matching row the received look without a rebuild. Any other
    /// value only shows the message and refreshes the money display.
    /// </summary>
    public void getDailyTaskRewardAPC(DailyTaskData data, GameObject btn)
    {
       
        DailyTask dailyTask = StaticGameData.GetDailyTask(data.AchieveId);
        
        CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyGetPriceSuccess"));

        if (dailyTask.MoneyType == 0)
        {
            PlayerStoreData.Instance.Gold += dailyTask.GainMoney;
            Debug.Log("领取成就奖励后钻石数:" + PlayerStoreData.Instance.Gold);
            for(int i=0;i<PlayerStoreData.Instance.dailyTaskData.dailyTaskData.Count;i++)
            {
                if(PlayerStoreData.Instance.dailyTaskData.dailyTaskData[i].AchieveId==data.AchieveId)
                {
                    
                    PlayerStoreData.Instance.dailyTaskData.dailyTaskData.RemoveAt(i);
                    // The refresh runs only when a matching record was found; the rebuild below
                    // then reads whatever list the module leaves behind.
                    DailyTaskModule.Instance.refreshTask(dailyTask.MoneyType);
                    break;
                }
            }
            IntiDailyTaskItem(PlayerStoreData.Instance.dailyTaskData.dailyTaskData);

        }
        else if (dailyTask.MoneyType == 1)
        {
            PlayerStoreData.Instance.Diamond += dailyTask.GainMoney;
            Debug.Log("领取成就奖励后钻石数:" + PlayerStoreData.Instance.Diamond);
            for(int i=0;i<dailyTaskItemCenters.Count;i++)
            {
               
                if(dailyTaskItemCenters[i].data.AchieveId==data.AchieveId)
                {
                   
                    // Marks the row's record as received (2) and applies the same widget states as
                    // the received branch of DailyTaskDataToItem.
                    dailyTaskItemCenters[i].data.receiveGift = 2;
                    dailyTaskItemCenters[i].ButtonGetAhReward.gameObject.SetActive(false);
                    dailyTaskItemCenters[i].DiamondIcon.gameObject.SetActive(false);
                    dailyTaskItemCenters[i].DfiNum.gameObject.SetActive(false);
                    dailyTaskItemCenters[i].FinishIcon.GetComponent<UITexture>().enabled = true;
                    dailyTaskItemCenters[i].DoneTime.gameObject.SetActive(true);
                    break;
                }
            }
        }

        // Runs after either branch, so the currency display shows the new total.
        CommonFunction.refreshMoney();

    }
    /// <summary>
    /// Three cases. A finished record shows its finish date in green. A record still in progress
    /// shows Arg/Value2. No record shows 0/Value2 and also hides the finish stamp.
    /// </summary>
    void ShowProgressBar(DailyTaskItemCenter dailyTaskItem, DailyTaskData data, DailyTask dailyTask)
    {
        if (data!=null&&data.State == TaskState.Finished)
        {
            dailyTaskItem.notLight.GetComponent<UITexture>().enabled = false;
            dailyTaskItem.DoneTime.text = "完成";
            // FinishTime must be parseable by DateTime.Parse, or a FormatException is thrown; the
            // output is formatted as yyyy-MM-dd.
            dailyTaskItem.DoneTime.text = System.DateTime.Parse(data.FinishTime).ToString("yyyy-MM-dd");
            dailyTaskItem.DoneTime.color = Color.green;
        }
        else  if (data != null)
        {
            dailyTaskItem.notLight.GetComponent<UITexture>().enabled = true;
            int dataArg = data.Arg;
            // Tasks with MainType 6 and Type 1 always display 0 as their progress, whatever Arg
            // holds.
            if (dailyTask.MainType == 6 && dailyTask.Type == 1)
            {
                dataArg = 0;
            }
            float proportion = (float)dataArg/(float)dailyTask.Value2;
            string space = string.Empty;
            // E.g. Arg 3 with Value2 10 gives "3/10".
            space = dataArg + "/" + dailyTask.Value2;
            dailyTaskItem.DoneTime.text = space;
        }
        else 
        {
            dailyTaskItem.notLight.GetComponent<UITexture>().enabled = true;
             dailyTaskItem.FinishIcon.GetComponent<UITexture>().enabled = false;
            int dataArg = 0;
            if (dailyTask.MainType == 6 && dailyTask.Type == 1)
            {
                dataArg = 0;
            }
            float proportion = (float)dataArg / (float)dailyTask.Value2;
            string space = string.Empty;
            space = dataArg + "/" + dailyTask.Value2;
            dailyTaskItem.DoneTime.text = space;
        }
        

        
    }

    /// <summary>
    /// Works out which records to show by chain. Each ShowID is first mapped to the level of its
    /// most recently finished task. Every ShowID in the static table then gets one follow-up: the
    /// next level after that one, or level 1 if nothing in the chain has finished. Hidden tasks are
    /// kept only when their record is finished.
    /// </summary>
    List<DailyTaskData> InitDailyTaskItem()
    {
        List<DailyTaskData> dailyTaskDates = new List<DailyTaskData>();
        Dictionary<int, int> existDictionary = new Dictionary<int, int>();

        List<DailyTaskData> dailyTaskList = PlayerStoreData.Instance.dailyTaskData.dailyTaskData;
        List<DailyTaskData> dailyTaskListOrder = SortByTime(dailyTaskList);

        foreach (DailyTaskData item in dailyTaskListOrder)
        {
            DailyTask dailyTask = StaticGameData.GetDailyTask(item.AchieveId);
            if (dailyTask != null && !existDictionary.ContainsKey(dailyTask.ShowID))
            {
                // The records are in newest-first finish order and later duplicates are skipped,
                // so each ShowID keeps the level of its latest finished task.
                existDictionary.Add(dailyTask.ShowID, (int)dailyTask.Level);
            }
        }

        List<int> nextTaskIds = new List<int>();
        List<int> nextShowIds = new List<int>();
        List<DailyTask> listDaily = SortByShowId();

        foreach (DailyTask task in listDaily)
        {
            if (existDictionary.ContainsKey(task.ShowID) && !nextShowIds.Contains(task.ShowID))
            {
                // E.g. ShowID 3 with level 2 finished looks up id 33; if that id does not exist,
                // the chain adds nothing.
                DailyTask next = StaticGameData.GetDailyTask(task.ShowID * 10 + existDictionary[task.ShowID] + 1);
                if (next != null)
                {
                    nextTaskIds.Add((int)next.Index);
                    nextShowIds.Add(next.ShowID);
                }
            }
            else if (!nextShowIds.Contains(task.ShowID))
            {
                // A chain with no finished task starts at level 1, e.g. ShowID 5 gives id 51;
                // nextShowIds stops later entries of the same ShowID from adding it again.
                DailyTask first = StaticGameData.GetDailyTask(task.ShowID * 10 + 1);
                if (first != null)
                {
                    nextTaskIds.Add((int)first.Index);
                    nextShowIds.Add(first.ShowID);
                }
            }
        }

        foreach (int showId in existDictionary.Keys)
        {
            // Current finished level of each chain, e.g. ShowID 3 at level 2 gives id 32.
            DailyTask task = StaticGameData.GetDailyTask(showId * 10 + existDictionary[showId]);
            DailyTaskData data = PlayerStoreData.Instance.dailyTaskData.TryGetDailyTaskData(showId * 10 + existDictionary[showId]);
            dailyTasks.Add(task);
            if (!task.HideFlag)
            {
                dailyTaskDates.Add(data);
            }
            else if (data != null && data.State == TaskState.Finished)
            {
                dailyTaskDates.Add(data);
            }
        }

        foreach (int id in nextTaskIds)
        {
            DailyTask task = StaticGameData.GetDailyTask(id);
            DailyTaskData data = PlayerStoreData.Instance.dailyTaskData.TryGetDailyTaskData(id);
            dailyTasks.Add(task);
            if (!task.HideFlag)
            {
                dailyTaskDates.Add(data);
            }
            else if (data != null && data.State == TaskState.Finished)
            {
                dailyTaskDates.Add(data);
            }
        }

        Debug.Log("dailyTasks" + dailyTasks.Count);

        return dailyTaskDates;
    }

    /// <summary>
    /// Loads "Texture/Task/bg_mission_" plus the id from Resources, e.g. id 4 gives
    /// "Texture/Task/bg_mission_4"; returns null on a miss without caching it.
    /// </summary>
    public Texture GetAchieveIcon(int id)
    {
        if (!achieveIconMap.ContainsKey(id))
        {
            Texture tex = Resources.Load("Texture/Task/bg_mission_" + id) as Texture;

            if (tex != null)
            {
                achieveIconMap.Add(id, tex);
            }
            else
            {
                return null;
            }

        }
        return achieveIconMap[id];
    }
    private List<DailyTaskData> SortByTime(List<DailyTaskData> list)
    {
        // Keeps only Finished records, newest FinishTime first; every kept FinishTime must parse,
        // or DateTime.Parse throws when the list is built.
        var filter = list.Where(m => m.State == TaskState.Finished).OrderByDescending(m => DateTime.Parse(m.FinishTime ));

        return new List<DailyTaskData>(filter);
    }
    /// <summary>
    /// Returns a new list of all static definitions in ascending ShowID order; LINQ's orderby is
    /// stable, so equal ShowIDs keep their table order.
    /// </summary>
    private List<DailyTask> SortByShowId()
    {
        List<DailyTask> list = StaticGameData.DailyTaskList;
        
        var filter2 = from m in list
                         orderby m.ShowID
                         select m;
        List<DailyTask> daliyTaskList2 = filter2.ToList<DailyTask>();
       
        return daliyTaskList2;
        
    }
}
