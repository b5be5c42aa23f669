/// <summary>
/// Makes an enemy visible only while the player faces it, while it attacks, or once it starts
/// dying. It also shows the health bar for about a second after each hurt event. A coroutine
/// started when birth ends checks visibility once per second and stops when dying clears alive. The
/// state hooks turn the skinned mesh renderer on or off around attacks and birth.
/// </summary>
public class InvisableZombie : UnityEngine.MonoBehaviour
{
	private bool showHealthBar;
	private float timeCounter;
	private EnemyStatus status;
	private ZombieAIStateController controller;
	private bool alive;
	private bool beLookedAt;
	void Start ()
	{
		status = GetComponent<EnemyStatus>();
		controller = GetComponent<ZombieAIStateController>();
		// OnDestroy removes this handler, so the status stops calling into a destroyed component.
		status.OnHurt += OnDamaged;
	}
	
	void OnDestroy()
	{
		if(status)
		{
			status.OnHurt -= OnDamaged;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// One second after the last hurt event the bar is hidden, except during an attack, when it
		// stays up.
		if(UnityEngine.Time.time - timeCounter > 1.0f)
		{
			showHealthBar = false;
			if(controller.CurrentState != ZombieState.Attacking)
			{
				status.ShowHealthBar = false;
			}
		}

		// While the flag is still set, a bar that was hidden elsewhere is shown again.
		if(showHealthBar && !status.ShowHealthBar)
		{
			status.ShowHealthBar = true;
		}
	}

	void OnDamaged(UnityEngine.GameObject self, float currentHp, float maxHp)
	{
		timeCounter = UnityEngine.Time.time;
		showHealthBar = true;
		status.ShowHealthBar = true;
	}

	void OnEnterAttackState()
	{
		((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = true;
		status.ShowHealthBar = true;
	}

	void OnEndAttackState()
	{
		// The enemy stays visible after an attack if the player is looking at it.
		if(!beLookedAt)
		{
			((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = false;
		}
	}

	void OnStartBirthState()
	{
		alive = true;
		((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = false;
	}



	void OnEndBirthState()
	{		
		StartCoroutine( CheckPlayerDirection ()); 
	}

	void OnStartDying()
	{
		alive = false;
		((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = true;
	}

	System.Collections.IEnumerator CheckPlayerDirection ()
	{
		while(alive)
		{
			UnityEngine.GameObject curPlayer = CommonFunction.getMainPlayer(false);
			if(curPlayer)
			{
				UnityEngine.Vector3 player2Zombie = this.transform.position - curPlayer.transform.position;
				// Height is ignored. A dot above 0.5 means the enemy lies within 60 degrees of the
				// player's forward direction.
				player2Zombie.y = 0.0f;

				if(UnityEngine.Vector3.Dot(curPlayer.transform.forward, player2Zombie.normalized) > 0.5f)
				{
					beLookedAt = true;
					((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = true;
				}
				else
				{
					if(controller.CurrentState != ZombieState.Attacking)
					{
						((UnityEngine.Renderer)GetComponentInChildren<UnityEngine.SkinnedMeshRenderer>()).enabled = false;
					}
					beLookedAt = false;
				}
			}
			yield return new UnityEngine.WaitForSeconds(1.0f);
			
		}
	}

}
