using UnityEngine;

[AddComponentMenu("Game/LoadNoDestory")]
public class LoadNoDestory : MonoBehaviour {
	// Use this for initialization
	void Start () {
		 // Keeps this object alive across scene loads.
		 DontDestroyOnLoad(this.gameObject);
	}
}
