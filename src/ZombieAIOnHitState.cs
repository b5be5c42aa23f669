using UnityEngine;

/// <summary>
/// Hit back: the zombie stops, is pushed backwards for hitTime seconds (force 10 pushes half a
/// unit) and then chases again. A strong hit may raise force for the next push only.
/// </summary>
public class ZombieAIOnHitState : ZombieAIState
{
	public float force = 10;
	public float hitTime = 0.3f;
	public AnimationClip hitAnim;

	private float defaultForce;
	private float timeLeft;
	private Vector3 pushDir;

	void Awake()
	{
		defaultForce = force;
		Init(ZombieState.HitBack);
	}

	void OnEnable()
	{
		timeLeft = hitTime;
		pushDir = -transform.forward;
		pushDir.y = 0;
		pushDir.Normalize();
		aiController.motionController.WalkSpeed = 0;
		if (hitAnim != null)
		{
			animation.CrossFade(hitAnim.name, 0.1f);
		}
	}

	void OnDisable()
	{
		force = defaultForce;
		if (hitAnim != null)
		{
			animation.Blend(hitAnim.name, 0);
		}
	}

	void Update()
	{
		float dt = Mathf.Min(Time.deltaTime, timeLeft);
		transform.position += pushDir * (force * 0.05f / hitTime) * dt;
		timeLeft -= Time.deltaTime;
		OnStateDecision();
	}

	protected override void OnStateDecision()
	{
		if (timeLeft <= 0 && Controller != null)
		{
			Controller.SetState(Controller.Target != null && aiController.HasState(ZombieState.Chasing) ? ZombieState.Chasing : ZombieState.Wondering);
		}
	}
}
