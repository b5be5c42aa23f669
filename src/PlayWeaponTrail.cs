/*
 * Starts a weapon trail once in Start: after looking up the AnimationController, it registers
 * weaponTrail with it and starts it; stopTrail unregisters it. Both do nothing unless both
 * references are set.
 */
using UnityEngine;

[AddComponentMenu("Game/PlayWeaponTrail")]
public class PlayWeaponTrail : MonoBehaviour
{
	public WeaponTrail weaponTrail;
	
	protected AnimationController animationController;
	
	// Use this for initialization
	void Start ()
	{
		// The lookup must come first, since playTrail returns early while animationController is
		// null.
		animationController = GetComponent<AnimationController>();
		
		playTrail();
	}
	
	public void playTrail() {
		if (weaponTrail == null || animationController == null) {
			return;
		}
		
		animationController.AddTrail(weaponTrail);
		
		weaponTrail.StartTrail(0.5f, 0.4f);
		weaponTrail.SetTime(0.5f, 0.3f, 0.3f);
	}
	
	public void stopTrail() {
		if (weaponTrail == null || animationController == null) {
			return;
		}
		
		animationController.RemoveTrail(weaponTrail);
	}
}
