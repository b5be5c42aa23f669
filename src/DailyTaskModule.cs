using System;
using System.Collections.Generic;
using UnityEngine;
using VelteLix;

/// <summary>
/// The daily tasks. Each day (the day turns at 03:00, as for the map tasks) the player is handed
/// GoldTaskCount gold tasks and DiamondTaskCount diamond tasks from the DailyTask table; the
/// counters of Counter advance the running ones, and a task that reaches Value2 is finished with
/// its reward waiting (receiveGift 1). A claimed gold task is replaced at once by refreshTask.
/// Which task comes next is decided by the refresh list of DailyTaskStoreData: a task handed out
/// gets refreshCount 1 and is not handed out again until its count has wrapped back to 0.
/// </summary>
public class DailyTaskModule
{
    public const int GoldTaskCount = 3;
    public const int DiamondTaskCount = 1;

    private static DailyTaskModule m_DailyTaskModule = null;

    public static DailyTaskModule Instance
    {
        get
        {
            if (null == m_DailyTaskModule)
            {
                m_DailyTaskModule = new DailyTaskModule();
            }
            return m_DailyTaskModule;
        }
    }

    private DailyTaskStoreData MyDailyTask
    {
        get { return PlayerStoreData.Instance.dailyTaskData; }
    }

    /// <summary>
    /// Hands out a new day's tasks when the stored flush time is not today. Tasks of the day before,
    /// finished or not, are dropped with their unclaimed rewards.
    /// </summary>
    public void DailyTaskInit()
    {
        DailyTaskStoreData store = MyDailyTask;
        if (store == null)
        {
            store = new DailyTaskStoreData();
            PlayerStoreData.Instance.dailyTaskData = store;
        }
        if (store.dailyTaskRefreshList == null)
        {
            store.dailyTaskRefreshList = new List<DailyTaskRefreshData>();
        }
        store.checkDailyTaskRefreshData();

        DateTime now = NetTime.NTPTimeClient.GetInternetTime().AddHours(-3);
        if (!string.IsNullOrEmpty(store.flushDailyTaskTime))
        {
            DateTime last;
            if (DateTime.TryParse(store.flushDailyTaskTime, out last) && last.Date == now.Date)
            {
                return;
            }
        }

        Debug.Log("Daily tasks refreshed for " + now.ToShortDateString());
        store.dailyTaskData.Clear();
        store.orderDailyTaskRefreshData();
        for (int i = 0; i < GoldTaskCount; i++)
        {
            AddTask(0);
        }
        for (int i = 0; i < DiamondTaskCount; i++)
        {
            AddTask(1);
        }
        store.flushDailyTaskTime = now.ToString();
    }

    /// <summary>
    /// Called when a task of this money type has been claimed and removed: ages that money type's
    /// refresh slots and hands out the next task.
    /// </summary>
    public void refreshTask(int moneyType)
    {
        MyDailyTask.orderDailyTaskRefreshData(moneyType);
        AddTask(moneyType);
    }

    // Takes the first free slot (refreshCount 0) of the money type that is not already in hand.
    private bool AddTask(int moneyType)
    {
        DailyTaskStoreData store = MyDailyTask;
        foreach (DailyTaskRefreshData slot in store.dailyTaskRefreshList)
        {
            if (slot.refreshCount != 0)
            {
                continue;
            }
            DailyTask task = StaticGameData.GetDailyTask(slot.index);
            if (task == null || task.MoneyType != moneyType || store.GetDailyTaskData(slot.index) != null)
            {
                continue;
            }
            DailyTaskData data = new DailyTaskData();
            data.AchieveId = task.Index;
            data.State = TaskState.Running;
            data.Arg = 0;
            data.moneyType = task.MoneyType;
            store.dailyTaskData.Add(data);
            slot.refreshCount = 1;
            return true;
        }
        return false;
    }

    #region Counters

    public void OnKillMonster(DamageType dmgType)
    {
        foreach (DailyTask task in RunningTasks(1))
        {
            if (1 == task.Type || (2 == task.Type && DamageType.SceneObj == dmgType))
            {
                OnAddCount(task, 1);
            }
        }
    }

    public void OnDestoryObj()
    {
        CountType(1, 3, 1);
    }

    public void OnUseItem()
    {
        CountType(1, 4, 1);
    }

    public void OnUseSkill()
    {
        CountType(1, 5, 1);
    }

    // Type 1 counts a finish of map Value1, type 2 a finish with at most Value1 percent health
    // left, type 3 a finish that took at least Value1 seconds.
    public void OnCompleteScene(int mapId, float hpPercent, float time)
    {
        foreach (DailyTask task in RunningTasks(2))
        {
            switch (task.Type)
            {
            case 1:
                if (task.Value1 == mapId)
                {
                    OnAddCount(task, 1);
                }
                break;
            case 2:
                if (hpPercent <= task.Value1 / 100.0f && 0 != hpPercent)
                {
                    OnAddCount(task, 1);
                }
                break;
            case 3:
                if (time >= task.Value1)
                {
                    OnAddCount(task, 1);
                }
                break;
            }
        }
    }

    public void OnGetGold(int gold)
    {
        CountType(3, 1, gold);
    }

    public void OnFinishTask()
    {
        CountType(5, 1, 1);
    }

    // Whole seconds are kept in Arg; Value2 counts minutes of battle.
    public void OnAddBattleTime(float fTime)
    {
        foreach (DailyTask task in RunningTasks(6))
        {
            if (1 != task.Type)
            {
                continue;
            }
            DailyTaskData data = MyDailyTask.GetDailyTaskData(task.Index);
            data.Arg += (int)fTime;
            if (data.Arg / 60 >= task.Value2)
            {
                OnFinish(task, data);
            }
        }
    }

    #endregion

    private void CountType(int mainType, int type, int add)
    {
        foreach (DailyTask task in RunningTasks(mainType))
        {
            if (type == task.Type)
            {
                OnAddCount(task, add);
            }
        }
    }

    // The table rows of the tasks in hand that still run, of one MainType.
    private List<DailyTask> RunningTasks(int mainType)
    {
        List<DailyTask> tasks = new List<DailyTask>();
        DailyTaskStoreData store = MyDailyTask;
        if (store == null)
        {
            return tasks;
        }
        foreach (DailyTaskData data in store.dailyTaskData)
        {
            if (data.State != TaskState.Running)
            {
                continue;
            }
            DailyTask task = StaticGameData.GetDailyTask(data.AchieveId);
            if (task != null && task.MainType == mainType)
            {
                tasks.Add(task);
            }
        }
        return tasks;
    }

    private void OnAddCount(DailyTask task, int add)
    {
        DailyTaskData data = MyDailyTask.GetDailyTaskData(task.Index);
        if (data == null || data.State != TaskState.Running)
        {
            return;
        }
        data.Arg += add;
        if (data.Arg >= task.Value2)
        {
            OnFinish(task, data);
        }
    }

    private void OnFinish(DailyTask task, DailyTaskData data)
    {
        if (data.State == TaskState.Finished)
        {
            return;
        }
        data.State = TaskState.Finished;
        data.FinishTime = DateTime.Now.ToString();
        data.receiveGift = 1;
        // Lights the daily task button's hint in the menu until the panel is opened.
        PlayerStoreData.Instance.isNewTask = true;
        Debug.Log("每日任务完成：ID-" + task.Index + ";" + task.Des);
        CommonFunction.gamePointHandle(GamePointState.FINISH_DAILY_COUNT, task.Index + "#" + task.Name);

        GameObject notify = GameObject.Find(CsConst.NOTIFY_OBJNAME);
        if (null != notify)
        {
            NotifyData notifydata = new NotifyData();
            notifydata.Type = NotifyType.Task;
            notifydata.TaskName = task.Des;
            notifydata.CurCount = data.Arg;
            notifydata.ObjectCount = task.Value2;
            notifydata.Gold = task.GainMoney;
            notifydata.TaskIcon = task.Image;
            notify.SendMessage("TaskFinishNotify", notifydata);
        }
    }
}
