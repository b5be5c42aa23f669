/*
 * Plays the ParticleSystem on its own object when PlaySpecial is called.
 */
using UnityEngine;

public class TimeIntervalForInstructor : MonoBehaviour
{
	private BattleSceneManager sceneManager;
	
	public void PlaySpecial()
	{
		GetComponent<ParticleSystem>().Play();
	}
}
