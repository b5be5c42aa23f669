/*
 * While play is set, each frame rescales flashScale by a random factor between 0.5 and 1.5 and
 * rolls the flash by 0 to 90 degrees on z.
 */
using UnityEngine;

[AddComponentMenu("Game/Effect/MuzzleFlash")]
public class MuzzleFlash : MonoBehaviour {
	public bool play = true;
	public Vector3 flashScale = Vector3.one;
	
	void Start () {
	
	}
	
	void Update () {
		if (play) {
			transform.localScale = flashScale * VelteLix.MathUtil.random(0.5f, 1.5f);
			Vector3 t = transform.localEulerAngles;
			t.z = VelteLix.MathUtil.random(0f, 90f);
			transform.localEulerAngles = t;
		}
	}
}
