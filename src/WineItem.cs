/*
 * A spinning pickup that gives the player a timed ExtraHp buff scaled by extraHpRate.
 */
using UnityEngine;

public class WineItem : EatableItem
{
	public float extraHpRate;
	public float duration;
	public float rotSpeed;
	void Update()
	{
		transform.localEulerAngles= new Vector3(0,transform.localEulerAngles.y + Time.deltaTime * rotSpeed,0);
	}
	
	protected override void OnEaten(GameObject eater)
	{
		Counter.OnGetItem(itemID);
		// The buff is added before the base plays the sound and destroys the item.
		eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.ExtraHp, duration, extraHpRate);
		base.OnEaten(eater);
	}
}
