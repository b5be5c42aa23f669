using UnityEngine;

namespace VelteLix
{
	// A sound set on an object: a window plays its own on show and stops it on hide, and a role
	// keys each of its sounds by the animation that it goes with.
	public class AudioPlayer : MonoBehaviour
	{
		public AudioClip clip;
		public new AnimationClip animation;

		public static AudioPlayer getAudioPlayer(GameObject go)
		{
			if(go == null)
			{
				return null;
			}
			return go.GetComponent<AudioPlayer>();
		}

		public string getAnimationName()
		{
			if(animation == null)
			{
				return string.Empty;
			}
			return animation.name;
		}

		public void play()
		{
			if(clip == null)
			{
				return;
			}
			AudioSource source = gameObject.GetComponent<AudioSource>();
			if(source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
			}
			source.clip = clip;
			source.Play();
		}

		public void stop()
		{
			AudioSource source = gameObject.GetComponent<AudioSource>();
			if(source != null && source.isPlaying)
			{
				source.Stop();
			}
		}
	}
}
