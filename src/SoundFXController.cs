using UnityEngine;

/// <summary>
/// Plays an object's sounds through its AudioSource at the object's volume: looping clips with
/// Play/Stop and short ones with PlayOneShot. Interaction sounds (pickups, breaking things) play
/// at full volume, the rest at the volume set here.
/// </summary>
public class SoundFXController : MonoBehaviour
{
	// Share of the volume that ordinary one-shot sounds get; interaction sounds get it all.
	public float normalShotScale = 0.8f;

	private AudioSource adSource;
	private float volume = 1f;

	public AudioSource AdSource
	{
		get
		{
			if (adSource == null)
			{
				adSource = GetComponent<AudioSource>();
				if (adSource == null)
				{
					adSource = gameObject.AddComponent<AudioSource>();
					adSource.playOnAwake = false;
				}
				adSource.volume = volume;
			}
			return adSource;
		}
	}

	public float Volume
	{
		get { return volume; }
		set
		{
			volume = Mathf.Clamp01(value);
			AdSource.volume = volume;
		}
	}

	public bool loop
	{
		get { return AdSource.loop; }
		set { AdSource.loop = value; }
	}

	public AudioClip clip
	{
		get { return AdSource.clip; }
		set { AdSource.clip = value; }
	}

	public void Play()
	{
		AdSource.Play();
	}

	public void Play(AudioClip audioClip)
	{
		AdSource.clip = audioClip;
		AdSource.Play();
	}

	public void Stop()
	{
		AdSource.Stop();
	}

	/// <summary>
	/// Plays a normal one-shot through go's controller, adding one when go has none.
	/// </summary>
	public static void PlayOneShotOn(GameObject go, AudioClip audioClip)
	{
		if (audioClip == null)
		{
			return;
		}
		SoundFXController controller = go.GetComponent<SoundFXController>();
		if (controller == null)
		{
			controller = go.AddComponent<SoundFXController>();
		}
		controller.PlayOneShot(audioClip);
	}

	public void PlayOneShot(AudioClip audioClip, SoundFXType type = SoundFXType.NORMAL)
	{
		if (audioClip == null)
		{
			return;
		}
		float scale = type == SoundFXType.INTERACTION ? 1f : normalShotScale;
		AdSource.PlayOneShot(audioClip, scale);
	}
}
