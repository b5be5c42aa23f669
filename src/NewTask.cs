/*
 * Counter is a static hub that game code calls on gameplay events, and it forwards each event to
 * the TaskModule, AchieveModule and DailyTaskModule singletons, though several events reach only
 * some of them. AchieveModule walks the achievement templates from StaticGameData and picks those
 * whose MainType and Type match the event. It then updates the matching progress record, fetched
 * by template Index from PlayerStoreData. Progress is either added through OnAddCount or
 * recomputed from the player's stored weapons, innates or skills. Once Arg reaches the template's
 * Value2, OnAchieve marks the record finished and posts a notification. Counter also holds the
 * active scene id, so OnEnterScene has to come before OnCompleteScene and OnExitScene, which
 * return false otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using VelteLix;

//成就模块
public class AchieveModule
{
    /// <summary>
    /// Created on the first access to Instance and reused afterwards.
    /// </summary>
    private static AchieveModule m_AchieveModule=null;

    //获取任务模板数据
    private List<Achievement> StaticAchieveData
    {
        // Read on every access, so each handler scans the whole template list.
        get{ return StaticGameData.AchievementList;}
    }

    //获取用户、维护动态数据
    private AchieveStoreData MyAchieve
    {
        get 
        { 
            // Handlers change fields of the record GetAchieveData returns and never store it back.
            return PlayerStoreData.Instance.achieveData;
        }
    }

    //指向自己的指针
    public static AchieveModule Instance
    {
        get
        {
            if(null == m_AchieveModule)
                m_AchieveModule = new AchieveModule();
            return m_AchieveModule;
        }
    }

    /// <summary>
    /// Type 1 counts every kill and Type 2 counts only kills with DamageType.SceneObj, so a
    /// SceneObj kill advances both.
    /// </summary>
    public void OnKillMonster(DamageType dmgType)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(1==Data.MainType)
            {
                if(1==Data.Type)
                {
                    OnAddCount(Data,1);
                }
                else if(2==Data.Type && DamageType.SceneObj == dmgType)
                {
                    OnAddCount(Data,1);
                }
            }
        }
    }

    /// <summary>
    /// Each call adds one to every MainType 1, Type 3 template, with no object id involved.
    /// </summary>
    public void OnDestoryObj()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(1==Data.MainType && 3==Data.Type)
            {
                OnAddCount(Data,1);
            }
        }
    }

    public void OnUseItem()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(1==Data.MainType && 4==Data.Type)
            {
                OnAddCount(Data,1);
            }
        }
    }

    public void OnUseSkill()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(1==Data.MainType && 5==Data.Type)
            {
                OnAddCount(Data,1);
            }
        }
    }

    /// <summary>
    /// MainType 2 templates count scene clears. Type 1 counts clears of map Value1, Type 2 counts
    /// clears at or under Value1 percent health, and Type 3 counts clears lasting at least Value1.
    /// </summary>
    public void OnCompleteScene(int mapId, float HpPercent, float time)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(2!=Data.MainType)
                continue;

            switch(Data.Type)
            {
            case 1:
                if(Data.Value1==mapId)
                {
                    OnAddCount(Data,1);
                }
                break;
            case 2:
                // With Value1 30 the limit is 0.3, so HpPercent 0.25 counts, while exactly 0 is
                // excluded.
                if(HpPercent<=Data.Value1/100.0f && 0!=HpPercent)
                {
                    OnAddCount(Data,1);
                }
                break;
            case 3:
                if(time>=Data.Value1)
                {
                    OnAddCount(Data,1);
                }
                break;
            }
        }
    }

    public void OnGetGold(int gold)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(3==Data.MainType && 1==Data.Type)
            {
                // Adds the gold amount itself, so with Value2 1000, pickups of 300, 400 and 300
                // finish on the third. The final Arg can pass Value2.
                OnAddCount(Data,gold);
            }
        }
    }

    public void OnGetWeapon(int weaponid = 0)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(3==Data.MainType && 2==Data.Type)
            {
                AchieveData tmpData = MyAchieve.GetAchieveData(Data.Index);
                if (tmpData.State == TaskState.Finished)
                {
                    continue;
                }

                // Arg is overwritten with the current pack size rather than added to, so it can
                // also go down.
                tmpData.Arg = PlayerStoreData.Instance.gunPack.Count;

                // 如果武器是体验枪，武器数就要减一
                if (GlobalPlayerInfo.Instance.currentMapID == CsConst.ProperMapId)
                {
                    // For example, five guns on that map give Arg 4.
                    tmpData.Arg--;
                }

                // 添加判断体验枪，如果当前经验枪扣除数量大于等于配置数量那就不刷新
                if (tmpData.Arg >= Data.Value2 && !GlobalPlayerInfo.Instance.RemoveExperienceWeapon)
                {
                    // Reached only while RemoveExperienceWeapon is false; otherwise Arg is updated
                    // but the record stays unfinished.
                    OnAchieve(Data, tmpData);
                }
            }
        }
    }

    public void OnUnlockChar(int charId)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(3==Data.MainType && 3==Data.Type && Data.Value1==charId)
            {
                OnAddCount(Data,1);
            }
        }
    }

    public void OnCharLvlup(int level)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(4==Data.MainType && 1==Data.Type && level >= Data.Value1)
            {
                OnAddCount(Data,1);
            }
        }
    }

    /// <summary>
    /// Counts weapons graded at least Value1 and needs Value2 of them. With Value1 5 and Value2 3,
    /// grades 6, 5, 2 and 7 give 3 and finish it.
    /// </summary>
    public void OnWeaponLvlup()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(4==Data.MainType && 2==Data.Type)
            {
                AchieveData tmpData = MyAchieve.GetAchieveData(Data.Index);
                if(tmpData.State==TaskState.Finished)
                {
                    continue;
                }

                List<CharacterArmData> armList = PlayerStoreData.Instance.gunPack;
                int count = 0;
                foreach(CharacterArmData arm in armList)
                {
                    if(arm.grade >= Data.Value1)
                        ++count;
                }
                tmpData.Arg = count;

                if(tmpData.Arg >= Data.Value2)
                {
                    OnAchieve(Data,tmpData);
                }
            }
        }
    }

    public void OnInnateMaxlvl()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(4==Data.MainType && 3==Data.Type)
            {
                AchieveData tmpData = MyAchieve.GetAchieveData(Data.Index);
                if(tmpData.State==TaskState.Finished)
                {
                    continue;
                }

                // Arg becomes the number of innates at maximum level, recounted from scratch on
                // each call.
                List<CharacterInnateData> datalist = PlayerStoreData.Instance.innateList;
                int count = 0;
                foreach(CharacterInnateData innate in datalist)
                {
                    if(innate.IsMaxLevel())
                    {
                        ++count;
                    }
                }
                tmpData.Arg = count;

                if(tmpData.Arg >= Data.Value2)
                {
                    OnAchieve(Data,tmpData);
                }
            }
        }
    }

    public void OnSkillMaxlvl()
    {
        foreach (var data in StaticAchieveData)
        {
            if (4 == data.MainType && 4 == data.Type)
            {
                AchieveData tmpData = MyAchieve.GetAchieveData(data.Index);
                if (tmpData.State == TaskState.Finished)
                {
                    continue;
                }
                // Skills are counted per character, so a maxed skill held by two characters counts
                // twice.
                CharacterStoreData[] charList = PlayerStoreData.Instance.charData;
                int count = 0;
                foreach (var charItem in charList)
                {
                    foreach (var skill in charItem.obtainedSkillList)
                    {
                        if (skill.IsMaxLvl())
                        {
                            count++;
                        }
                    }
                }
                tmpData.Arg = count;

                if (tmpData.Arg >= data.Value2)
                {
                    OnAchieve(data, tmpData);
                }
            }
        }
    }

    public void OnFinishTask()
    {
        foreach(var Data in StaticAchieveData)
        {
            if(5==Data.MainType && 1==Data.Type)
            {
                OnAddCount(Data,1);
            }
        }
    }

    /// <summary>
    /// Handles only MainType 6, Type 1 templates. Elapsed seconds accumulate in Arg, and Value2 is
    /// in hours.
    /// </summary>
    public void OnAddBattleTime(float fTime)
    {
        foreach(var Data in StaticAchieveData)
        {
            if(6!=Data.MainType || 1!=Data.Type)
                continue;

            AchieveData tmpData = MyAchieve.GetAchieveData(Data.Index);
            if(tmpData.State==TaskState.Finished)
            {
                continue;
            }

            // The fraction is dropped on each call, so 59.9 seconds adds 59.
            tmpData.Arg += (int)fTime;

            // This is integer division, so Arg 7199 gives 1, and Value2 2 needs Arg 7200.
            if(tmpData.Arg/3600 >= Data.Value2)
            {
                OnAchieve(Data,tmpData);
            }
        }
    }

    //计数器自增
    private void OnAddCount(Achievement data, int add=1)
    {
        AchieveData tmpData = MyAchieve.GetAchieveData(data.Index);
        //已经完成，直接返回
        if(tmpData.State==TaskState.Finished)
        {
            return;
        }

        //更新进度
        tmpData.Arg += add;

        //判断是否完成
        if(tmpData.Arg >= data.Value2)
        {
            // Completion is checked after each add, so one large add can jump straight past
            // Value2.
            OnAchieve(data,tmpData);
        }
    }

    private void OnAchieve(Achievement data, AchieveData saveData)
    {
        // This guard makes repeat calls do nothing, so each achievement is finished and announced
        // once.
        if(saveData.State==TaskState.Finished)
        {
            return;
        }

        //更新状态
        saveData.State = TaskState.Finished;
        // Local time, formatted by the current culture.
        saveData.FinishTime = System.DateTime.Now.ToString();

        Debug.Log("成就达成：ID-"+data.Index+";"+data.Des);

        // 强制设置为待领取
        saveData.receiveGift = 1;

        // Set on every finish and not cleared here.
        PlayerStoreData.Instance.isNewAchieve = true;

        //发送通知界面的消息 
        GameObject notify = GameObject.Find(CsConst.NOTIFY_OBJNAME);
        // When no object named CsConst.NOTIFY_OBJNAME exists, the record is still finished and
        // only the notification is skipped.
        if(null != notify)
        {
            NotifyData notifydata = new NotifyData();
            notifydata.Type = NotifyType.Achievement;
            notifydata.TaskName = data.Des;
            notifydata.CurCount = saveData.Arg;
            notifydata.ObjectCount = data.Value2;
            notifydata.Gold = data.GainMoney;
            notifydata.TaskIcon = data.Image;
            // SendMessage calls a "TaskFinishNotify" method on that object's components, passing
            // the data.
            notify.SendMessage("TaskFinishNotify",notifydata);
        }
    }
}


//监听全局事件
public class Counter
{
	/// <summary>
	/// 0 means no scene is active. OnEnterScene(0) returns true but leaves the hub idle, so later
	/// completion and exit calls return false.
	/// </summary>
	private static int iSceneId = 0;
	/// <summary>
	/// Remembers that OnCompleteScene already added this scene's battle time, and is reset on every
	/// exit.
	/// </summary>
	private static bool bTimeCounted = false;
	public static bool OnEnterScene(int iScene)
	{
		// A second enter before an exit is refused, and TaskModule is not told.
		if(iSceneId != 0)
		{
			return false;
		}
		iSceneId = iScene;
		TaskModule.Instance.OnEnterScene(iScene);
		return true;
	}

	public static bool OnCompleteScene(float fTime,int iChar, float fHp)
	{
		if(iSceneId == 0)
		{
			return false;
		}
		// Battle time is added here and OnExitScene then skips it, so a completed scene counts
		// once.
		TaskModule.Instance.OnCompleteScene(fTime,iChar,fHp);
		bTimeCounted = true;
		AchieveModule.Instance.OnAddBattleTime(fTime);
		// Passes the stored scene id rather than a parameter, and the character id goes only to
		// TaskModule.
		AchieveModule.Instance.OnCompleteScene(iSceneId,fHp,fTime);
		DailyTaskModule.Instance.OnAddBattleTime(fTime);
		DailyTaskModule.Instance.OnCompleteScene(iSceneId,fHp,fTime);
		return true;
	}
	public static bool OnExitScene(float fTime)
	{
		if(iSceneId == 0)
		{
			return false;
		}
		// Cleared before forwarding. OnCompleteScene does not clear it, so only an exit ends the
		// scene.
		iSceneId = 0;
		TaskModule.Instance.OnExitScene(fTime);
		// If a scene completes with 120 seconds and then exits with 125, achievements and daily
		// tasks get 120, while TaskModule.OnExitScene still gets 125.
		if(!bTimeCounted)
		{
			AchieveModule.Instance.OnAddBattleTime(fTime);
			DailyTaskModule.Instance.OnAddBattleTime(fTime);
		}
		bTimeCounted = false;
		return true;
	}

	/// <summary>
	/// Hurt events and item pickups reach only TaskModule.
	/// </summary>
	public static bool OnHurted(DamageSource eDmgSrc,int iArg = 0,float damageAmount = 0)
	{
		TaskModule.Instance.OnHurted(eDmgSrc,iArg,damageAmount);
		return true;
	}

	public static bool OnGetItem(int itemId)
	{
		TaskModule.Instance.OnGetItem(itemId);
		return true;
	}

	public static bool OnKillMonster(int monsterId,DamageType dmgType,int iArg = 0)
	{
		TaskModule.Instance.OnKillMonster(monsterId,dmgType,iArg);
		AchieveModule.Instance.OnKillMonster(dmgType);
		DailyTaskModule.Instance.OnKillMonster(dmgType);
		return true;
	}

	public static bool OnDestoryObj(int objId)
	{
		TaskModule.Instance.OnDestroyObj(objId);
		AchieveModule.Instance.OnDestoryObj();
		DailyTaskModule.Instance.OnDestoryObj();
		return true;
	}

	/// <summary>
	/// The id is not forwarded, so the achievement and daily modules count every use the same.
	/// </summary>
	public static bool OnUseItem(int objId)
	{
		AchieveModule.Instance.OnUseItem();
		DailyTaskModule.Instance.OnUseItem();
		return true;
	}

	public static bool OnUseSkill(int skillId)
	{
		AchieveModule.Instance.OnUseSkill();
		DailyTaskModule.Instance.OnUseSkill();
		return true;
	}

	//非战斗相关的奖励
	public static bool OnGetGold(int gold)
	{
		AchieveModule.Instance.OnGetGold(gold);
		DailyTaskModule.Instance.OnGetGold(gold);
		return true;
	}

	/// <summary>
	/// Calls AchieveModule with the default weapon id.
	/// </summary>
	public static bool OnGetWeapon()
	{
		AchieveModule.Instance.OnGetWeapon();
		return true;
	}

	public static bool OnUnlockChar(int charId)
	{
		AchieveModule.Instance.OnUnlockChar(charId);
		return true;
	}

	public static bool OnCharLvlup(int level)
	{
		AchieveModule.Instance.OnCharLvlup(level);
		return true;
	}

	public static bool OnWeaponLvlup()
	{
		AchieveModule.Instance.OnWeaponLvlup();
		return true;
	}	

	public static bool OnInnateMaxlvl()
	{
		AchieveModule.Instance.OnInnateMaxlvl();
		return true;
	}

	public static bool OnSkillMaxlvl()
	{
		AchieveModule.Instance.OnSkillMaxlvl();
		return true;
	}

	public static bool OnFinishTask()
	{
		AchieveModule.Instance.OnFinishTask();
		DailyTaskModule.Instance.OnFinishTask();
		return true;
	}
}
