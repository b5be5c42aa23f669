/*
 * Drives the radar particle effect on a child by BattleSceneManager's played time.
 */
using UnityEngine;

public class TimeControlToInstructor : MonoBehaviour
{
	private BattleSceneManager sceneManager;
	
	bool GameStartFirstTen;
	
	void Start()
	{
		GameStartFirstTen=true;
		sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
	}
	
	void Update()
	{
		if(GameStartFirstTen)
		{
			GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
			if(sceneManager.PlayedTimeInSec==10)
			{
				GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
				GameStartFirstTen=false;	
			}
			GameStartFirstTen=false;
		}
		// e.g. a time of 20 gives (20 - 10) % 10 = 0 and plays; so do 10, 30 and 0, since -10 % 10
		// is 0 in C#.
		if((sceneManager.PlayedTimeInSec-10)%10==0)
		{
			GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
		}
	}

}
