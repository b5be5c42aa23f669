/*
 * Counts gathered supplies without a delivery step. Awake registers this area with
 * GatherModeController and with each GatherPointTrigger, hides all points and opens one at random.
 * Each OnCollect call adds one to storeNum. At needCollectNum it tells the controller the
 * collection is finished; otherwise it opens another random point and shows the CollectSupplies
 * message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GatherAreaTrigger :MonoBehaviour
{
	public List<GatherPointTrigger> collectPoints;
	public  GameObject storeBoxPrefab;
	
	GatherModeController modeController;
	GatherPointTrigger currentCollectPoint;
	
	bool activate; 		//focus point was touched?
	int storeNum;
	public int needCollectNum = 3;
	
	public GatherPointTrigger CurrentCollectPoint
	{
		get{return currentCollectPoint;}
	}
	
	public bool Activate
	{	
		get{return activate;}
		set
		{
			activate = value;
			
			if(activate)
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(transform,"bg_Zombie_instructions_targ");
			}
			
			else
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(transform);
			}
		}
	}
	
	public int CurrentCollectNum
	{
		get
		{
			return storeNum;
		}		
	}
	public int TotalNeedCollectNum
	{
		get
		{
			return needCollectNum;
		}		
		
	}
	
	public void OnCollect()
	{		
		Debug.Log("OnCollect");
		Activate = true;
		
		if (!Activate)   return;					
		Activate = false;
			
		// With needCollectNum 3, the third call moves storeNum from 2 to 3 and finishes.
		storeNum++;
			
		if( storeNum == needCollectNum ) 
		{
			modeController.OnFinishCollection ();				
		}	
		else
		{				
			RandomActiveCollectPoint();
			CurrentCollectPoint.Activate = true;
			StartCoroutine(ShowTemporaryCollectInfo());
		}				
	}
	// Use this for initialization
	void Awake () {
		modeController = GameObject.Find("BattleSceneManager").GetComponent<GatherModeController>();
		modeController.gatherArea = this; // register my self in modeController
		
		foreach(GatherPointTrigger point in collectPoints)
		{
			point.gatherArea = this; // register my self in focus point
			point.gameObject.SetActive(false);
		}
					
		// collectPoints must hold at least needCollectNum points: one chosen here and one after
		// each call except the last.
		RandomActiveCollectPoint();
	}
	
	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so every remaining point can be
	/// picked. Removing the chosen point prevents repeats.
	/// </summary>
	public void RandomActiveCollectPoint()
	{	
		Debug.Log("====random create collect point====");
		GatherPointTrigger pointRef = collectPoints[Random.Range(0,collectPoints.Count)];
		pointRef.ActivateCollectPoint();
		currentCollectPoint = pointRef;
		collectPoints.Remove(pointRef);
	}
	
	IEnumerator ShowTemporaryCollectInfo()
	{
		string warnStrs = StaticGameScripts.GetSceneScript("BattleScene").GetScript("CollectSupplies");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnStrs,3f);
			
		yield return new WaitForSeconds(1.5f);
	}
	
	IEnumerator ShowTemporarySendBackInfo()
	{
		string warnStr = StaticGameScripts.GetSceneScript("BattleScene").GetScript("SendBack");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnStr,3f);
		yield return new WaitForSeconds(1.5f);
	}
}
