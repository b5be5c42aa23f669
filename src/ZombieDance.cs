/*
 * Wraps the dance clip at 26.9 s and moves the object forward only during each loop's first 12 s.
 */
using UnityEngine;

public class ZombieDance : MonoBehaviour {

	public float speed = 0.1f;

	// Update is called once per frame
	void Update () {
		if (animation["dance"].time > 26.9f)
		{
			animation["dance"].time -= 26.9f;
		}
		if (animation["dance"].time < 12)
		{
			transform.position += transform.forward * Time.deltaTime * speed;
		}
	}
}
