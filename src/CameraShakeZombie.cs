using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a while: every shakeInterval seconds the camera jumps to a
/// new random offset of up to maxShakeUV of the view (worldPerUV units each), and goes back to
/// its place when the time is over.
/// </summary>
public class CameraShakeZombie : MonoBehaviour
{
	public float shakeInterval = 0.01f;
	public float maxShakeUV = 0.02f;
	public float worldPerUV = 10f;

	private float timeLeft;
	private float intervalLeft;
	private Vector3 restPosition;
	private bool shaking;

	public bool IsShaking
	{
		get { return shaking; }
	}

	public void ShakeForSeconds(float seconds)
	{
		if (!shaking)
		{
			restPosition = transform.localPosition;
		}
		shaking = true;
		timeLeft = Mathf.Max(timeLeft, seconds);
		intervalLeft = 0;
		enabled = true;
	}

	void Update()
	{
		if (!shaking)
		{
			enabled = false;
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			StopShake();
			return;
		}
		intervalLeft -= Time.deltaTime;
		if (intervalLeft <= 0)
		{
			intervalLeft = shakeInterval;
			float range = maxShakeUV * worldPerUV;
			transform.localPosition = restPosition + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
		}
	}

	void OnDisable()
	{
		if (shaking)
		{
			StopShake();
		}
	}

	private void StopShake()
	{
		shaking = false;
		timeLeft = 0;
		transform.localPosition = restPosition;
		enabled = false;
	}
}
