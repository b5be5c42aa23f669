/*
 * Waits as long as the effect's particles or sound should last, then destroys the GameObject.
 */
using UnityEngine;
using System.Collections;

public class FXAutoDestroy : MonoBehaviour 
{
	public float defaultDelayTime = 3;
	
	IEnumerator Start () 
	{
		float timeOut = defaultDelayTime;
		
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
		if(emitter)
		{
			timeOut = emitter.maxEnergy;
		}
		
		ParticleSystem particle = GetComponent<ParticleSystem>();
		if(particle)
		{
			// The ParticleSystem duration replaces the emitter value, and the sound can only
			// lengthen the wait: a 2 s duration with a 3.5 s clip waits 3.5 s.
			timeOut = particle.duration;
		}
		
		SoundFXController soundFx = GetComponent<SoundFXController>();
		if(soundFx && soundFx.clip)
		{
			timeOut = Mathf.Max(timeOut, soundFx.clip.length);
		}
		
		yield return new WaitForSeconds(timeOut);
		
		GameObject.Destroy(gameObject);
	}
}
