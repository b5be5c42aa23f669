/*
 * Marks a destroyable target. InitInstructor puts an instructor on the DamagableItem's health bar
 * anchor, and OnItemDestroyed removes it and reports to DestroyModeController.
 */
using UnityEngine;

public class DestroyTargetObj : MonoBehaviour 
{
	public Texture2D instructFrame;
	public Texture2D icon;
	
	DamagableItem itemScript;
	
	// Use this for initialization
	void Start () 
	{
		itemScript = GetComponent<DamagableItem>();
	}
	
	/// <summary>
	/// Reads itemScript, which is set in Start, so this must only be called after Start has run.
	/// </summary>
	public void InitInstructor()
	{
		Debug.Log("DestroyTargetObj : InitInstructor");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(itemScript.healthBarAnchor,"bg_Zombie_instructions_targ");
	}
	
	void OnItemDestroyed()
	{
		Debug.Log("DestroyTargetObj : OnItemDestroyed");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(itemScript.healthBarAnchor);
		GameObject.Find("BattleSceneManager").GetComponent<DestroyModeController>().OnTargetDestroyed();
	}
}
