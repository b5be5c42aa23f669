using UnityEngine;

/// <summary>
/// A short text over the player on the battle screen (gold, HP, a buff): it rises and fades out
/// over lifeTime seconds, then removes itself.
/// </summary>
public class PlayerTip : MonoBehaviour
{
	public UILabel label;
	public float lifeTime = 1.2f;
	// Layout pixels the tip rises over its life.
	public float rise = 60f;

	[HideInInspector]
	public Color texColor = Color.white;
	[HideInInspector]
	public string tip = string.Empty;
	[HideInInspector]
	public float fontSize = 20;

	private float age;
	private Vector3 startPosition;

	void Start()
	{
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		if (label != null)
		{
			label.text = tip;
			label.color = texColor;
			// An NGUI label's size is its scale.
			label.transform.localScale = new Vector3(fontSize, fontSize, 1);
		}
		startPosition = transform.localPosition;
		GameObject player = CommonFunction.getMainPlayer(false);
		Camera cam = Camera.mainCamera;
		if (player != null && cam != null)
		{
			// Over the player's head, in the main panel's 1024 x 768 layout.
			Vector3 vp = cam.WorldToViewportPoint(player.transform.position + Vector3.up * 2f);
			startPosition = new Vector3(vp.x * InstructedObject.ScreenWidth, -(1f - vp.y) * InstructedObject.ScreenHeight, 0);
		}
		transform.localPosition = startPosition;
	}

	void Update()
	{
		age += Time.deltaTime;
		float t = Mathf.Clamp01(age / lifeTime);
		transform.localPosition = startPosition + new Vector3(0, rise * t, 0);
		if (label != null)
		{
			Color c = texColor;
			c.a = texColor.a * (1f - t);
			label.color = c;
		}
		if (age >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
