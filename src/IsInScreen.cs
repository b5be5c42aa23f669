using UnityEngine;

/// <summary>
/// Wraps a pickup in the battle: while the pickup is off the screen, a pointer at the edge shows
/// where it lies.
/// </summary>
public class IsInScreen : MonoBehaviour
{
	public string instructorSprite = "bg_Zombie_instructions_targ";

	private bool inScreen = true;
	private bool instructed;

	public bool InScreen
	{
		get { return inScreen; }
	}

	void Update()
	{
		Camera cam = Camera.mainCamera;
		if (cam == null)
		{
			return;
		}
		Vector3 vp = cam.WorldToViewportPoint(transform.position);
		inScreen = vp.z > 0 && vp.x > 0 && vp.x < 1 && vp.y > 0 && vp.y < 1;
		BattleSceneNGUI nguiScript = cam.GetComponent<BattleSceneNGUI>();
		if (nguiScript == null)
		{
			return;
		}
		if (!inScreen && !instructed)
		{
			instructed = nguiScript.AddInstructor(transform, instructorSprite) != null;
		}
		else if (inScreen && instructed)
		{
			nguiScript.RemoveInstructor(transform);
			instructed = false;
		}
	}

	void OnDisable()
	{
		RemovePointer();
	}

	void OnDestroy()
	{
		RemovePointer();
	}

	private void RemovePointer()
	{
		if (!instructed || Camera.mainCamera == null)
		{
			return;
		}
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		if (nguiScript != null)
		{
			nguiScript.RemoveInstructor(transform);
		}
		instructed = false;
	}
}
