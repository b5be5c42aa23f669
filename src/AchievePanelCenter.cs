/*
 * Builds the paged achievement list. On Start it registers itself in GameData, merges the player's
 * finished records with the static achievement table into two parallel lists, cuts out the current
 * page and spawns one row prefab per entry. Page buttons move currentPage and rebuild the rows,
 * destroying the previous ones first. achieveDataGolbal and achievements must stay index-aligned,
 * because each row pairs the data at a global index with the achievement at the same index.
 * Claiming a reward credits diamonds, marks the row as claimed and plays a timed effect.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using VelteLix;
/// <summary>
/// <see cref="AchievePanelCenter"/>
/// 记录（容器）成就系统信息类
/// </summary>
public class AchievePanelCenter : MonoBehaviour
{
	public UILabel AchieveStr_title;
	public GameObject AchieveItemPre;
	
	/// <summary>
	/// Static achievement info, kept in the same order as achieveDataGolbal so that index i of one
	/// describes index i of the other.
	/// </summary>
	private List<Achievement> achievements;
	private List<AchieveData> achieveDataGolbal;
	private List<AchieveData> currentPageDatas;
	/// <summary>
	/// Zero-based; page n covers entries from n*achievePageItemCount up to the next multiple.
	/// </summary>
	private int currentPage;
	private int totalPage;
	/// <summary>
	/// Icon cache keyed by image id; only textures that actually loaded are stored.
	/// </summary>
	private Dictionary<int,Texture> achieveIconMap=new Dictionary<int, Texture>();
	
	private List<GameObject> achieveItemListClone; //生成的成就item
	/// <summary>
	/// Holds only rows drawn in the Finished state, which is the set getAchieveRewardAPC searches
	/// when a reward is claimed.
	/// </summary>
	private List<AchieveItemCenter> achieveItemCenters;

	//游戏开始时做的事情
	private void Start()
	{
		// Rows and the page buttons reach this panel through GameData.achievePanelCenter, so it is
		// set before any row exists.
		GameData.achievePanelCenter=this;
		achieveDataGolbal=new List<AchieveData>();
		achievements=new List<Achievement>();
		achieveItemCenters=new List<AchieveItemCenter>();

		AchieveStr_title.text=StaticGameScripts.GetSceneScript("AchievePanel").GetScript("Title");


		List<AchieveData> achieveDatas=new List<AchieveData>();

		// Must run before paging, because it fills both parallel lists that getAchievePage and
		// IntiAchieveItem read.
		achieveDataGolbal=InitAchieveItem();
		getAchievePage();
		IntiAchieveItem(currentPageDatas);
	}

	//上一页
	public void prePageButtonClick()
	{
		if(currentPage<=0)
		{
			return;
		}
		currentPage--;
		getAchievePage();
		IntiAchieveItem(currentPageDatas);
	}

	//下一页
	public void nextPageButtonClick()
	{
		// There is no next page when the following page would start at or past the end. With 4 per
		// page and 8 entries, page 1 gives 2*4 = 8 >= 8, so the page stays put.
		if((currentPage+ 1) * GameData.achievePageItemCount >= achieveDataGolbal.Count)
		{
			return;
		}
		currentPage++;
		getAchievePage();
		IntiAchieveItem(currentPageDatas);
	}

	//默认初始加载
	private void getAchievePage()
	{
		int formIndex=currentPage*GameData.achievePageItemCount;
		int length=0;
		// length is the exclusive end index, clamped to the list size. With 4 per page, 10 entries
		// and page 2, formIndex is 8 and 10 <= 12, so the page holds entries 8 and 9.
		if(achieveDataGolbal.Count <= formIndex + GameData.achievePageItemCount)
		{
			length=achieveDataGolbal.Count;
		}
		else
		{
			length=formIndex + GameData.achievePageItemCount;
		}

		currentPageDatas=new List<AchieveData>();
		for(int i=formIndex;i < length;i++)
		{
			currentPageDatas.Add(achieveDataGolbal[i]);
		}
	}

	private void IntiAchieveItem(List<AchieveData> datas)
	{
		// Rows from the previous page are destroyed before the lists are replaced, so only one
		// page of rows exists at a time.
		if(achieveItemListClone != null)
		{
			foreach(var item in achieveItemListClone)
			{
				Destroy(item);
			}
		}
		achieveItemListClone=new List<GameObject>();
		achieveItemCenters=new List<AchieveItemCenter>();

		int k=0;
		//页码下的achevement的游标
		int index=currentPage*GameData.achievePageItemCount;

		foreach(var data in datas)
		{
			// index walks the global lists in step with datas, so achievements[index] is the
			// static entry paired with the current data.
			Achievement achievement=achievements[index];
			if(data != null)
			{
				// Records in any other state get no row, but k still advances below, which leaves
				// an empty 165-unit slot in the column.
				if(data.State == TaskState.Finished ||data.State == TaskState.NotAchieved)
				{
					//初始化item
					GameObject achieveItemClone=(GameObject)Instantiate(AchieveItemPre);
					achieveItemClone.transform.parent=GameObject.Find("AchieveUIGrid").transform;
					// Rows stack downward 165 units apart, by their position k on the page.
					achieveItemClone.transform.localPosition=new Vector3(0f,165 * k * -1,-550f);
					achieveItemClone.transform.localRotation=new Quaternion(0f,0f,0f,0f);
					achieveItemClone.transform.localScale=new Vector3(1f,1f,1f);

					achieveItemListClone.Add(achieveItemClone);
					AchieveItemCenter acCenter=achieveItemClone.GetComponent<AchieveItemCenter>();
					if(acCenter !=null)
					{
						acCenter.data=data;
					}
					// Not-achieved rows are drawn dimmed. Finished rows are drawn active and
					// registered for reward claiming.
					if(data.State == TaskState.NotAchieved)
					{
						//更新数据item
						AchieveDataToItem(acCenter,data,false,achievement);
					}
					else
					{
						AchieveDataToItem(acCenter,data,true,achievement);
						achieveItemCenters.Add(acCenter);
					}
				}
			}
			else
			{
				//初始化item
				GameObject achieveItemClone=(GameObject)Instantiate(AchieveItemPre);
				// A null entry means the player has no record for this achievement, so the row is
				// built from the static info alone.
				achieveItemClone.transform.parent=GameObject.Find("AchieveUIGrid").transform;
				achieveItemClone.transform.localPosition=new Vector3(0,-165 * k,-550f);
				achieveItemClone.transform.localRotation=new Quaternion(0,0,0,0);
				achieveItemClone.transform.localScale=new Vector3(1,1,1);

				achieveItemListClone.Add(achieveItemClone);
				AchieveItemCenter acCenter=achieveItemClone.GetComponent<AchieveItemCenter>();

				//更新数据item
				AchieveDataToItem(acCenter,achievement);

			}
			index++;
			k++;
		}
	}

	/// <summary>
	/// receiveGift 1 shows the claim button and hides the date. 2 shows the finish icon and hides
	/// the button and the diamond reward. Any other value hides the button. ShowProgressBar runs
	/// afterwards and may rewrite DoneTime's text and color.
	/// </summary>
	private void AchieveDataToItem(AchieveItemCenter achieve,
									AchieveData data,bool isActive,
									Achievement achievement)
	{
		achieve.FinishIcon.GetComponent<UITexture>().enabled=false;
		if(data.State == TaskState.Finished && data.receiveGift == 1)
		{
			achieve.ButtonGetAhReward.gameObject.SetActive(true);
			achieve.DoneTime.gameObject.SetActive(false);
        }
		else if(data.State == TaskState.Finished && data.receiveGift == 2)
		{
			achieve.ButtonGetAhReward.gameObject.SetActive(false);
			achieve.DiamondIcon.gameObject.SetActive(false);
			achieve.DfiNum.gameObject.SetActive(false);
			achieve.FinishIcon.GetComponent<UITexture>().enabled=true;
			achieve.DoneTime.gameObject.SetActive(true);
        }
		else
		{
			achieve.ButtonGetAhReward.gameObject.SetActive(false);
			achieve.DoneTime.gameObject.SetActive(true);
        }

        //设置头上描述
        achieve.SettingShowWord(achievement.Name, achievement.Des);
		ShowProgressBar(achieve,data,achievement);
		achieve.DfiNum.text="X"+achievement.GainMoney;

		//图片设置
		achieve.AchievePic.mainTexture=GetAchieveIcon(achievement.Image);
		achieve.ShowStar(achievement.Level);
		achieve.AchieveNotDone(isActive);
	}

	//没有数据的 未激活的数据显示
	private void AchieveDataToItem(AchieveItemCenter achieve,
									Achievement achievement)
	{
		// Rows without a player record show 0 progress and the dimmed style, with no claim button.
		achieve.SettingShowWord(achievement.Name, achievement.Des);

		ShowProgressBar(achieve,null,achievement);
		achieve.DfiNum.text="X"+achievement.GainMoney;

		//图片设置
		achieve.AchievePic.mainTexture=GetAchieveIcon(achievement.Image);

		// Level - 1 lights one star fewer than a recorded row of the same level; a Level of 2
		// gives 1, which hides every star.
		achieve.ShowStar(achievement.Level - 1);
		achieve.AchieveNotDone(false);
		achieve.ButtonGetAhReward.gameObject.SetActive(false);
	}

	//领取礼包
	public void getAchieveRewardAPC(AchieveData data,GameObject btn)
	{
		// The amount is looked up in the static table by AchieveId rather than taken from the row.
		Achievement achieve=StaticGameData.GetAchievement(data.AchieveId);
		PlayerStoreData.Instance.Diamond += achieve.GainMoney;//钻石
		CommonFunction.ShowSuccess(StaticGameScripts.GetSceneScript("Shop").GetScript("BuyGetPriceSuccess"));

		Debug.Log("领取成就奖励后钻石数:" + PlayerStoreData.Instance.Diamond);
		CommonFunction.refreshMoney();

		// Only finished rows are searched. The first row with the same AchieveId is switched to
		// the claimed look, the same state receiveGift 2 produces in AchieveDataToItem. SaveData
		// is not called here; AchievementClosePanel in AllFunctionBtnClick calls it when the panel
		// closes.
		for(int i=0;i < achieveItemCenters.Count;i++)
		{
			if(achieveItemCenters[i].data.AchieveId == data.AchieveId)
			{
				achieveItemCenters[i].data.receiveGift=2;
				achieveItemCenters[i].ButtonGetAhReward.gameObject.SetActive(false);
				achieveItemCenters[i].DiamondIcon.gameObject.SetActive(false);
				achieveItemCenters[i].DfiNum.gameObject.SetActive(false);
				achieveItemCenters[i].FinishIcon.GetComponent<UITexture>().enabled=true;
				achieveItemCenters[i].DoneTime.gameObject.SetActive(true);

                break;
			}
		}
		//播放礼花
		StartCoroutine("PlayLiHua");

	}

	//播放礼花效果
	private IEnumerator PlayLiHua()
	{
		// The effect is parented to this panel and destroyed after 2.5 seconds. If the panel is
		// destroyed first, the coroutine stops and the clone goes with it as a child.
		GameObject lihua=Resources.Load("LuckyFabs/lihua") as GameObject;
		GameObject lihuaClone=(GameObject)Instantiate(lihua);
		lihuaClone.transform.parent=transform;
		lihuaClone.transform.localPosition=new Vector3(25,0,-1000);
		yield return new WaitForSeconds(2.5f);
		Destroy(lihuaClone);
	}

	private void ShowProgressBar(AchieveItemCenter achieve,AchieveData data,Achievement achievement)
	{
		if(data != null && data.State == TaskState.Finished)
		{
			achieve.Tu_Progressbar.SetActive(false);
			achieve.notLight.GetComponent<UITexture>().enabled=false;
			achieve.DoneTime.text="完成";
			// DateTime.Parse throws on a FinishTime it cannot read, which stops the row setup.
			achieve.DoneTime.text=System.DateTime.Parse(data.FinishTime).ToString("yyyy-MM-dd");
			achieve.DoneTime.color=Color.green;
		}
		else if(data != null)
		{
			achieve.notLight.GetComponent<UITexture>().enabled=true;
			int arg=data.Arg;
			// Achievements with MainType 6 and Type 1 always show zero progress, which
			// SettingProgressBarWord raises to its 0.1 minimum width.
			if(achievement.MainType == 6 && achievement.Type == 1)
			{
				arg=0;
			}
			// Bar width is the progress ratio times 315. For example, arg 3 with Value2 10 gives
			// 0.3 * 315 = 94.5 and the label 3/10.
			float ProgressInt=(float)arg / (float)achievement.Value2;
			float Width=ProgressInt * 315;
			string strRate=string.Empty;
			strRate=arg + "/" + achievement.Value2;
			achieve.SettingProgressBarWord(strRate,Width);
		}
		else
		{
			//不能刷新的属性
			achieve.notLight.GetComponent<UITexture>().enabled=true;
			achieve.FinishIcon.GetComponent<UITexture>().enabled=false;
			// Rows without a record always read 0/Value2.
			int arg=0;
			float ProgressInt=(float)arg / (float)achievement.Value2;
			float Width=ProgressInt * 315;
			string strRate=string.Empty;
			strRate=arg + "/" + achievement.Value2;
			achieve.SettingProgressBarWord(strRate,Width);
		}
	}

	/// <summary>
	/// <see cref="InitAchieveItem"/>
	/// 生成成就item
	/// </summary>
	private List<AchieveData> InitAchieveItem()
	{
		// Returns the player-side list and fills achievements in lockstep. Held entries come
		// first, one per ShowID finished at some level. They are followed by the next level of
		// each ShowID, or level 1 if that ShowID has no finished level. Ids are built as ShowID*10
		// + level, so ShowID 12 at level 2 is 122 and its next level is 123.
		List<AchieveData> insertAchieveDatas=new List<AchieveData>();
		Dictionary<int,int> allAcdi=new Dictionary<int, int>();//活得状态的成就

		List<AchieveData> allTAchieveDatas=PlayerStoreData.Instance.achieveData.achieveData;

		List<AchieveData> allTAchieveSDatas=SortByTime(allTAchieveDatas);//时间排序了

		// Records arrive newest first, so the first record seen for a ShowID sets its level and
		// older ones are skipped by ContainsKey.
		foreach(var item in allTAchieveSDatas)
		{
			Achievement achieve=StaticGameData.GetAchievement(item.AchieveId);
			if(achieve != null && !allAcdi.ContainsKey(achieve.ShowID))
			{
				allAcdi.Add(achieve.ShowID,achieve.Level);
			}
		}

		List<int> noholdAcieveIndeces=new List<int>();
		List<int> noHoldAcieveShowIds=new List<int>();

		List<Achievement> achieves=StaticGameData.AchievementList;

		// Each ShowID adds at most one new entry; once added, noHoldAcieveShowIds skips later
		// table rows with that ShowID. If the lookup returns null, nothing is added, and later
		// rows with the same ShowID retry the same id.
		foreach(var item in achieves)
		{
			if(allAcdi.ContainsKey(item.ShowID)
				&& !noHoldAcieveShowIds.Contains(item.ShowID))
			{
				Achievement newachieve=StaticGameData.GetAchievement(item.ShowID * 10 + allAcdi[item.ShowID] + 1);
				if(newachieve != null)
				{
					noholdAcieveIndeces.Add(newachieve.Index);
					noHoldAcieveShowIds.Add(newachieve.ShowID);
				}
			}
			else if(!noHoldAcieveShowIds.Contains(item.ShowID))
			{
				Achievement newachieve=StaticGameData.GetAchievement(item.ShowID * 10 + 1);
				if(newachieve != null)
				{
					noholdAcieveIndeces.Add(newachieve.Index);
					noHoldAcieveShowIds.Add(newachieve.ShowID);
				}
			}
		}

		//自带成就
		foreach(var item in allAcdi.Keys)
		{
			int achieveId=item * 10 + allAcdi[item];
			Achievement achieteInfo=StaticGameData.GetAchievement(achieveId);
			// A null result here is drawn by IntiAchieveItem from static info alone.
			AchieveData achieveData=PlayerStoreData.Instance.achieveData.TryGetAchieveData(achieveId);

			achievements.Add(achieteInfo);
			insertAchieveDatas.Add(achieveData);
		}
		//新成就
		foreach(var item in noholdAcieveIndeces)
		{
			Achievement achieteInfo=StaticGameData.GetAchievement(item);
			AchieveData achieveData=PlayerStoreData.Instance.achieveData.TryGetAchieveData(item);
			achievements.Add(achieteInfo);
			insertAchieveDatas.Add(achieveData);
		}
		Debug.Log("achievements" + achievements.Count);

		return insertAchieveDatas;
	}

	//获取成就图片图集
	public Texture GetAchieveIcon(int id)
	{
		// A missing texture returns null without being cached, so the next call tries the load
		// again.
		if(!achieveIconMap.ContainsKey(id))
		{
			Texture texture=Resources.Load("Texture/Task/bg_mission_" + id) as Texture;
			if(texture != null)
			{
				achieveIconMap.Add(id,texture);
			}
			else
			{
				return null;
			}
		}
		return achieveIconMap[id];
	}
	//时间排序
	private List<AchieveData> SortByTime(List<AchieveData> list)
	{
		// Keeps only Finished records and orders them by parsed FinishTime, newest first; an
		// unreadable time makes DateTime.Parse throw.
		var listSelect=from m in list where m.State == TaskState.Finished orderby System.DateTime.Parse(m.FinishTime) descending select m;
		return new List<AchieveData>(listSelect);
	}
	//showid排序
	private List<Achievement> SortByShowId()
	{
		List<Achievement> achievementsList=StaticGameData.AchievementList;

		// Returns a new list ordered by ShowID, leaving StaticGameData.AchievementList in its own
		// order.
		List<Achievement> achieveSelect=(from m in achievementsList orderby m.ShowID select m).ToList();

		return achieveSelect;
	}
}
