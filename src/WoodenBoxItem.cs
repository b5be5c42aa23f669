/*
 * A breakable box. When destroyed it shakes the camera, plays its animation and is counted. It
 * then asks other components to drop an item, is tinted as damaged and loses its collider.
 */
using UnityEngine;
using System.Collections;

public class WoodenBoxItem : DamagableItem {
	
	void OnItemDestroyed()
	{
		VelteLix.GameUtil.damagableItemDestoryShakeCamera();
		
		animation.Play();
		
		Counter.OnDestoryObj(objId);

		// Components without an OnDropItem method are allowed, so boxes can lack a drop.
		SendMessage("OnDropItem", SendMessageOptions.DontRequireReceiver);

		SetMainColor(DamagedColor);
		
		Destroy(collider);
	}
	
	protected override IEnumerator OnHitChangeColor()
	{
		// Flashes onHitColor for 0.1 seconds, then returns to mainColor.
		SetMainColor(onHitColor);
		yield return new WaitForSeconds(0.1f);
		SetMainColor(mainColor);
	}
	
	void SetMainColor(Color color)
	{
		// Sets the color on every renderer under the box, not only the main one.
		foreach(Renderer child in GetComponentsInChildren<Renderer>())
		{
			child.material.color = color;
		}
	}
	
}
