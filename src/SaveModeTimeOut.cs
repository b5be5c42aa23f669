/*
 * A component with empty Start and Update; it does nothing.
 */
using UnityEngine;

public class SaveModeTimeOut : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
