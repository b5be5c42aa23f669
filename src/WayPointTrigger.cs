/*
 * On Player contact, tells the destination this waypoint's index, then disables its own collider
 * so it fires once.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class WayPointTrigger : MonoBehaviour
{
	[HideInInspector]
	public DestinationTrigger destination;
	[HideInInspector]
	public int index;
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag != "Player") {
			return;
		}
		destination.SetInstructionTransform (index);
		collider.enabled = false;
	}
}
