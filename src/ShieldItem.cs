/*
 * A spinning pickup that gives the player a timed DmgAbsorb buff with value 10000 and records the
 * pickup.
 */
using UnityEngine;

public class ShieldItem : EatableItem
{   
	public float rotSpeed;
	public float duration;

	void Update()
	{
		transform.localEulerAngles= new Vector3(0,transform.localEulerAngles.y + Time.deltaTime * rotSpeed,0);
	}
	
	protected override void OnEaten(GameObject eater)
	{
		Counter.OnGetItem(itemID);
		eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.DmgAbsorb, duration, 10000);
		base.OnEaten(eater);
	}
}
