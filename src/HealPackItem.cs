/*
 * A spinning pickup that adds addHp to the player's health and records the pickup.
 */
using UnityEngine;

public class HealPackItem : EatableItem
{
	public int addHp;
	public float rotSpeed;

	void Update()
	{
		transform.localEulerAngles= new Vector3(0,transform.localEulerAngles.y + Time.deltaTime * rotSpeed,0);
	}
	
	protected override void OnEaten(GameObject eater)
	{
		Counter.OnGetItem(itemID);
		// Health is applied before the base destroys the item.
		eater.GetComponent<PlayerController>().OnTryHpRecovery(addHp);
		base.OnEaten(eater);
	}
	
}
