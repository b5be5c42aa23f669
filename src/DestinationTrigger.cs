/*
 * Guides the player to a destination through child waypoints. InitInstructor numbers each
 * WayPointTrigger and points the on-screen instructor at the first one. SetInstructionTransform
 * moves the instructor along, and entering this trigger tells EscapeModeController the destination
 * was reached.
 */
using UnityEngine;

public class DestinationTrigger : MonoBehaviour 
{
	public float timeLimit; //time limit for get to the destination
	public Texture2D instructFrame;
	public Texture2D icon;
	
	Transform instructionTrans;
	/// <summary>
	/// Setting a new target removes the previous instructor first, so only one is shown at a time.
	/// </summary>
	Transform InstructionTrans
	{
		set
		{
			BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			
			if(instructionTrans)
				nguiScript.RemoveInstructor(instructionTrans);
			
			instructionTrans = value;
			nguiScript.AddInstructor(instructionTrans,"bg_Zombie_instructions_targ");
		}
	}
	
	WayPointTrigger[] wayPoints;
	
	public void InitInstructor()
	{		
		// fetch all waypoints in child
		wayPoints = GetComponentsInChildren<WayPointTrigger>();
		
		//set index 
		if(wayPoints == null || wayPoints.Length == 0)
		{
			InstructionTrans = transform;
			return;
		}
					
		int index = 0;
		foreach(WayPointTrigger point in wayPoints)
		{
			point.index = index++;
			point.destination = this;
		}
		
		// default instructionTrans is wayPoints[0];
		InstructionTrans = wayPoints[0].transform;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player") return;
		
		GameObject.Find("BattleSceneManager").GetComponent<EscapeModeController>().OnReachDestination();
	}

	//instructorTransform Visual
	public void SetInstructionTransform(int currentIndex)
	{
		if (currentIndex + 1 < wayPoints.Length)
		{
			InstructionTrans = wayPoints[currentIndex + 1].transform;
		}
		else
		{
			InstructionTrans = transform;
		}
	}		
}
