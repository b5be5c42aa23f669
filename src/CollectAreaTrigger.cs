/*
 * Drives a fetch-and-deliver loop. Awake registers this area with CollectModeController and with
 * each CollectPointTrigger, hides all points and opens one at random. When a point reports a
 * pickup through OnCollect, this area becomes the target. When the player enters it, a store box
 * drops at the next slot in storePositions, the CarryBurden buff is removed, and the mode either
 * finishes or opens another random point. storeNum counts deliveries and also indexes
 * storePositions, so that array needs at least needCollectNum entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CollectAreaTrigger :MonoBehaviour
{
	public  GameObject storeBoxPrefab;
	public  GameObject[] arrowMark;
	public Transform[] storePositions;
	public List<CollectPointTrigger> collectPoints;
	CollectPointTrigger currentCollectPoint;
	CollectModeController modeController;
		
	public Vector3 storeBoxRotation = Vector3.zero;
	bool activate; 		//focus point was touched?
	int storeNum;	
	
	public bool storeBoxColliderIsTriger = true;
	public int needCollectNum = 3;
	
	public CollectPointTrigger CurrentCollectPoint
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
	
	/// <summary>
	/// The active point calls this after a pickup. The arrow is shown before storeNum changes, so
	/// it points at the slot this delivery will fill.
	/// </summary>
	public void OnCollect()
	{
		if(arrowMark!=null && arrowMark.Length>0) 	arrowMarkVisible(true);
		Debug.Log("OnCollect");
		Activate = true;
		
		StartCoroutine(ShowTemporarySendBackInfo());
	}
	// Use this for initialization
	void Awake ()
	{
		if(arrowMark!=null && arrowMark.Length>0) 	arrowMarkVisible(false);
	
		modeController = GameObject.Find("BattleSceneManager").GetComponent<CollectModeController>();
		modeController.gatherArea = this; // register myself in modeController
		
		foreach(CollectPointTrigger point in collectPoints)
		{
			point.gatherArea = this; // register myself in focus point
			point.gameObject.SetActive(false);
		}
		
		// The first point is chosen here, so collectPoints must hold at least needCollectNum
		// points: one now and one after each delivery except the last. With 3 needed, 3 points are
		// used.
		RandomActiveCollectPoint();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Entering is ignored until a point has been picked up, so walking in empty-handed does
		// nothing.
		if(!Activate) return;
		if (other.tag != "Player") return;
		
		Activate = false;		
		GameObject box = Instantiate(storeBoxPrefab,storePositions[storeNum].position,storeBoxPrefab.transform.rotation) as GameObject;
		
		if (box!=null) box.collider.isTrigger = storeBoxColliderIsTriger;
		
		other.GetComponent<PlayerBuffManager>().RemoveBuff(PlayerBuff.CarryBurden);
		
		if(arrowMark!=null && arrowMark.Length>0) 	arrowMarkVisible(false);
		Debug.Log("Gather enter");
		storeNum++;
			
		// With needCollectNum 3, the third delivery moves storeNum from 2 to 3 and finishes the
		// mode.
		if (storeNum == needCollectNum)
		{
			modeController.OnFinishCollection ();				
		}
		else
		{
			RandomActiveCollectPoint();
			
			CurrentCollectPoint.Activate = true;
			StartCoroutine(ShowTemporaryCollectInfo());
		}
		
		if (GameObject.Find("collectBox")!=null)
		{
			GameObject.Find("BattleSceneManager").GetComponent<CollectModeController>().CheckCollectModeTrans(GameObject.Find("collectBox").transform);
		}
				
	}
	
	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so any remaining point can be
	/// chosen. The chosen point is removed from the list so it is never picked twice.
	/// </summary>
	public void RandomActiveCollectPoint()
	{			
		CollectPointTrigger pointRef = collectPoints[Random.Range(0,collectPoints.Count)];
		
		pointRef.ActivateCollectPoint();
		currentCollectPoint = pointRef;		
		collectPoints.Remove(pointRef);		
	}	
	
	
	/// <summary>
	/// Hides every mark. When show is true, it then turns on the mark nearest the current store
	/// slot by squared distance. A mark whose squared distance is 1000 or more is never chosen.
	/// </summary>
	void arrowMarkVisible(bool show)
	{
		if(arrowMark == null || arrowMark.Length==0) return;
		if(show && storePositions[storeNum]==null) {
			Debug.Log("currentCollectPoint is null");
			return ;
		}
		
		Vector3 pos=storePositions[storeNum].position;
		GameObject curMark =null;
		GameObject mark;
		float min = 1000;
	
		for(int i=0;i<arrowMark.Length;i++)
		{			
			mark = arrowMark[i];
			if(mark==null) continue;			
			mark.SetActive(false);
			if(show)
			{				
				float dis = VelteLix.MathUtil.getDistanceSqr(pos,mark.transform.position);
				if( dis < min) {
					min = dis;
					curMark = mark;
				}
			}
		}
		
		if(curMark != null) 
		{
			curMark.SetActive(true);
		}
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
