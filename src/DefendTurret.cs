using UnityEngine;

/// <summary>
/// The turret of defend mode: zombies attack it, a health pointer shows its life on the battle
/// screen, and when it breaks the observer gets OnDefendObjectDestroyed. Below half its life it is
/// in a damaged state (turretCurrState false).
/// </summary>
public class DefendTurret : DamagableItem
{
	[HideInInspector]
	public GameObject observer;

	public bool turretCurrState = true;

	private InstructedHealthObject instructor;

	protected override void Awake()
	{
		base.Awake();
		type = DamageableObjectType.Building;
	}

	void Update()
	{
		turretCurrState = Life > MaxLife * 0.5f;
		if (instructor != null)
		{
			instructor.SetHealth(Life / MaxLife);
		}
	}

	// DefendModeController sends this to every ZombieTarget when the mode starts.
	void OnInitializeInstructor()
	{
		if (instructor != null || Camera.mainCamera == null)
		{
			return;
		}
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		if (nguiScript != null)
		{
			instructor = nguiScript.AddHealthInstructor(healthBarAnchor, "bg_Zombie_instructions_targ");
		}
	}

	void OnItemDestroyed(GameObject applier)
	{
		turretCurrState = false;
		if (instructor != null && Camera.mainCamera != null)
		{
			BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			if (nguiScript != null)
			{
				nguiScript.RemoveInstructor(healthBarAnchor);
			}
			instructor = null;
		}
		if (observer != null)
		{
			observer.SendMessage("OnDefendObjectDestroyed", SendMessageOptions.DontRequireReceiver);
		}
	}
}
