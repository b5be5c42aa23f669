/*
 * Shakes the main camera once after startShakeTime, adding a disabled CameraShakeZombie there if
 * none exists, then removes only this component. Its frequency and scale overwrite the shared
 * shake settings.
 */
using UnityEngine;
using System.Collections;

public class InvokeCameraShake : MonoBehaviour 
{
	public float startShakeTime = 0;
	
	public float shakeTimeLength = 0.4f;
	public float shakeFreq = 0.01f;
	public float shakeScale = 0.02f;
	
	CameraShakeZombie shakeScript = null;
	
	void Awake()
	{
		shakeScript = Camera.mainCamera.GetComponent<CameraShakeZombie>();
		if(!shakeScript)
		{
			shakeScript = Camera.mainCamera.gameObject.AddComponent<CameraShakeZombie>();
			shakeScript.enabled = false;
		}
	}
	
	IEnumerator Start () 
	{
		shakeScript.shakeInterval = shakeFreq;
		shakeScript.maxShakeUV = shakeScale;
		
		yield return new WaitForSeconds(startShakeTime);
		
		shakeScript.ShakeForSeconds(shakeTimeLength);
		
		GameObject.Destroy(this);
	}
}
