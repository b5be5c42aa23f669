/*
 * A spinning pickup that gives the player a SpeedUp buff, by default 0.3 for 10 seconds.
 */
using UnityEngine;

public class ShoesItem : EatableItem
{   
	public float rotSpeed;
	public float addSpeedPer = 0.3f;
	public float duration = 10;

	void Update()
	{
		transform.localEulerAngles= new Vector3(0,transform.localEulerAngles.y + Time.deltaTime * rotSpeed,0);
	}
		
	protected override void OnEaten(GameObject eater)
	{
		Counter.OnGetItem(itemID);
		// The pickup is counted before the buff and the base cleanup.
		eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.SpeedUp, duration, addSpeedPer);
		base.OnEaten(eater);
	}
}
