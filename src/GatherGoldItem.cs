/*
 * A spinning pickup that asks the player controller to use item 2012 before the base pickup
 * handling runs.
 */
using UnityEngine;

public class GatherGoldItem : EatableItem
{   
	public float extraAtkRate;
	public float duration;
	public float rotSpeed;
	
	void Update()
	{
		// Spins around y at rotSpeed degrees per second.
		transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * rotSpeed, 0);
	}
	
	protected override void OnEaten(GameObject eater)
	{
		eater.GetComponent<PlayerController>().TryUseItem(2012);
		base.OnEaten(eater);
	}

}
