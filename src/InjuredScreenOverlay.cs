using UnityEngine;

/// <summary>
/// The red edge the main camera shows while the player is badly hurt: it fades out over the
/// seconds it was asked for.
/// </summary>
public class InjuredScreenOverlay : MonoBehaviour
{
	public Texture2D overlayTexture;

	private float duration;
	private float timeLeft;

	public bool IsShowing
	{
		get { return enabled && timeLeft > 0; }
	}

	public void InjuredForSeconds(float seconds)
	{
		duration = Mathf.Max(seconds, 0.01f);
		timeLeft = duration;
		enabled = true;
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			enabled = false;
		}
	}

	void OnGUI()
	{
		if (overlayTexture == null || timeLeft <= 0)
		{
			return;
		}
		Color old = GUI.color;
		GUI.color = new Color(1, 1, 1, timeLeft / duration);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTexture);
		GUI.color = old;
	}
}
