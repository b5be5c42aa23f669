using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a zombie's AI states. Each state is a ZombieAIState component registered under its
/// ZombieState; SetState leaves the current one and enters the new one. Wondering needs no
/// component: the zombie then wanders on its own until it has a target, and chases it. Reaching
/// UnderGround hands the zombie back to its spawn manager's pool and hides it.
/// </summary>
public class ZombieAIStateController : MonoBehaviour
{
	public AnimationClip idleAnim;
	public AnimationClip birthAnim;
	public AnimationClip runAnim;
	public AnimationClip attackAnim;
	public AnimationClip deadAnim;

	public AudioClip attackSound;
	public AudioClip dieSound;
	public AudioClip woundSound;

	public PlayerMovementMoter motionController;

	// Seconds between two turns while wandering.
	public float wonderTurnTime = 2f;
	// Part of the run speed used while wandering.
	public float wonderSpeedPer = 0.4f;

	[HideInInspector]
	public ZombieSpawnManager spawner;
	// The lure bullet that holds this zombie, if one does.
	[HideInInspector]
	public StomeBullet belongToStomeBullet;

	private Dictionary<ZombieState, ZombieAIState> states = new Dictionary<ZombieState, ZombieAIState>();
	private ZombieState currentState = ZombieState.UnderGround;
	private bool paused;
	private float wonderTimer;
	private EnemyController controller;

	public ZombieState CurrentState
	{
		get { return currentState; }
	}

	/// <summary>
	/// A paused zombie (stunned) keeps its state but does not run it: the state is disabled and the
	/// zombie does not move. Dying ends a pause.
	/// </summary>
	public bool Paused
	{
		get { return paused; }
		set
		{
			if (paused == value)
			{
				return;
			}
			paused = value;
			ZombieAIState state;
			if (states.TryGetValue(currentState, out state))
			{
				state.enabled = !paused;
			}
			if (motionController != null)
			{
				motionController.IsActive = !paused;
			}
		}
	}

	private EnemyController Controller
	{
		get
		{
			if (controller == null)
			{
				controller = GetComponent<EnemyController>();
			}
			return controller;
		}
	}

	void Awake()
	{
		if (motionController == null)
		{
			motionController = GetComponent<PlayerMovementMoter>();
		}
	}

	public void RegisterState(ZombieAIState state)
	{
		states[state.StateType] = state;
		state.enabled = state.StateType == currentState && !paused;
	}

	public bool HasState(ZombieState state)
	{
		if (state == ZombieState.Wondering || state == ZombieState.UnderGround)
		{
			return true;
		}
		return states.ContainsKey(state);
	}

	public void SetState(ZombieState state)
	{
		if (state == ZombieState.UnderGround && currentState == ZombieState.UnderGround)
		{
			return;
		}
		if (state == ZombieState.Dying || state == ZombieState.DieBlasting || state == ZombieState.UnderGround)
		{
			Paused = false;
		}

		ZombieAIState old;
		if (states.TryGetValue(currentState, out old))
		{
			old.enabled = false;
		}
		currentState = state;

		if (state == ZombieState.UnderGround)
		{
			// Dead and buried: back to the pool until it is born again.
			belongToStomeBullet = null;
			if (spawner != null)
			{
				spawner.OnZombieKilled(gameObject);
			}
			gameObject.SetActive(false);
			return;
		}

		if (state == ZombieState.Wondering)
		{
			wonderTimer = 0;
		}
		if (state == ZombieState.Birthing)
		{
			// Born again out of the pool: the dead states turned these off, and a blast hid the body.
			collider.enabled = true;
			motionController.enabled = true;
			foreach (SkinnedMeshRenderer body in GetComponentsInChildren<SkinnedMeshRenderer>())
			{
				body.enabled = true;
			}
		}

		ZombieAIState next;
		if (states.TryGetValue(state, out next) && !paused)
		{
			next.enabled = true;
		}
	}

	public void PlayZombieSound(AudioClip clip)
	{
		SoundFXController.PlayOneShotOn(gameObject, clip);
	}

	void Update()
	{
		if (paused || currentState != ZombieState.Wondering || states.ContainsKey(ZombieState.Wondering))
		{
			return;
		}
		Wonder();
	}

	// Wandering: walk slowly, turn a little now and then, and chase a target once there is one.
	private void Wonder()
	{
		EnemyController enemy = Controller;
		if (enemy == null)
		{
			return;
		}
		if (enemy.Target != null && HasState(ZombieState.Chasing))
		{
			enemy.SetState(ZombieState.Chasing);
			return;
		}
		wonderTimer -= Time.deltaTime;
		if (wonderTimer <= 0)
		{
			wonderTimer = wonderTurnTime;
			enemy.SetWonderDir();
			EnemyStatus status = GetComponent<EnemyStatus>();
			if (status != null && status.data != null)
			{
				status.TargetSpeed = status.data.MSpeed * wonderSpeedPer;
			}
			if (runAnim != null)
			{
				animation.CrossFade(runAnim.name, 0.2f);
			}
		}
		if (motionController != null)
		{
			motionController.MoveDir = transform.forward;
		}
	}
}
