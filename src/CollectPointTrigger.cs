/*
 * A pickup spot used by CollectAreaTrigger. ActivateCollectPoint spawns a box named collectBox at
 * this position and shows the point. When the player touches the point while it is active, the box
 * and its instructor are removed, a BurdenBuff of 0.3 is added, and the area is told through
 * OnCollect.
 */
using UnityEngine;

public class CollectPointTrigger : MonoBehaviour
{	
	public GameObject collectBoxPrefab;
	public Texture2D texInstruction;
	public Texture2D texIcon;
	GameObject collectBox;
	public CollectAreaTrigger gatherArea; 
	
	Vector3 screenPos;
	bool activate; 		//focus point was touched?
	
	/// <summary>
	/// The setter reads collectBox, so ActivateCollectPoint must have spawned the box before
	/// Activate is set.
	/// </summary>
	public bool Activate
	{	
		get{return activate;}
		set
		{
			activate = value;
			
			if(activate)
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(collectBox.transform,"bg_Zombie_instructions_targ");	
			}
			
			else
			{
				Debug.Log("Active  false  else");
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(collectBox.transform);
			}
		}
	}
	
	void Awake()
	{
	}
	
	public void ActivateCollectPoint()
	{	
		Debug.Log("CollectPointTrigger Create Box start");
		collectBox = Instantiate(collectBoxPrefab,transform.position,collectBoxPrefab.transform.rotation) as GameObject;
		collectBox.name="collectBox";
		
		gameObject.SetActive(true);
		Debug.Log("CollectPointTrigger Create Box End");
	}
	
	void OnTriggerEnter(Collider other)
	{		
		if (other.tag != "Player") return;
		if (!activate)	return;	
		
		
		Debug.Log("ontirggerEnter   Collect");
		// Cleared before Destroy, so the instructor is removed while the box still exists.
		Activate = false;		
		
		Debug.Log("destroy  collectpoint");
		Destroy(collectBox);
		Debug.Log("destroy  collectpoint end");
		
		CharacterStatus status = other.gameObject.GetComponent<CharacterStatus>();		
		BurdenBuff buff = new BurdenBuff(status);
		buff.buffValue = 0.3f;
		status.buffManager.AddBuff(buff);
		
		gameObject.SetActive(false);		
		gatherArea.OnCollect ();
	}
}
