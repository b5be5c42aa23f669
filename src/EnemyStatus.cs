/// <summary>
/// Holds one enemy's health, level-scaled stats and UI state, and turns incoming damage into state
/// changes on its controller. The damage methods subtract from currentHealth, keep a pooled health
/// bar refreshed and ask for knockback or chasing. They return true on death so the caller can
/// start dying. OnAlive must run after Level is set, so that health starts full at the scaled
/// maximum.
/// </summary>
public class EnemyStatus : DamagableObject
{
	public MonsterData data;
	[UnityEngine.HideInInspector]
	public float currentHealth = 100;
	public float explosionRate = 0.5f;
	public UnityEngine.Rigidbody rigidBody;

	[UnityEngine.HideInInspector]
	public ZombieSpawnManager spawnManager;

	private ZombieAIStateController aiController;
	public UnityEngine.Texture2D instructFrame;
	private UnityEngine.Transform headTransform;
	private HealthBar healthBar;
	private bool showIcon;
	private bool showHealthBar;
	private float showHealthBarTimeCount;
	private float targetSpeed;
	private float dmgAccum;
	private int onHitDmg;
	private int maxHp;
	private int level = 1;
	private float speedPer = 1.0f;
	private EnemyController controller;

	public event OnHurtEvent OnHurt;

	private EnemyController Controller
	{
		get
		{
			if(controller == null)
			{
				controller = GetComponent<EnemyController>();
			}
			return controller;
		}
	}

	public bool ShowHealthBar
	{
		get
		{
			return showHealthBar;
		}
		set
		{
			// show health bar
			if(value)
			{
				// The bar is already showing, so only the countdown restarts and the bar stays up
				// for another second from this hit.
				if(showHealthBar)
				{
					showHealthBarTimeCount = 0.0f;
				}
				else
				{
					if(spawnManager != null)
					{
						// The bar is marked shown only when the manager hands one out, so the hide
						// branch can release it without checking spawnManager.
						healthBar = spawnManager.RequireHealthBar(headTransform);
	
						// count the health bar time and disappear when time is up
						if(healthBar != null)
						{
							showHealthBar = true;
	
							showHealthBarTimeCount = 0.0f;
							StartCoroutine(WaitForHealthBarDisappear());
						}
						
					}
				}
			}
			// dispappear
			else
			{
				if(showHealthBar)
				{
					showHealthBar = false;
					spawnManager.ReleaseHealthBar(headTransform);
				}	
			}
		}
	}

	public bool ShowIcon
	{
		get
		{
			return showIcon;
		}
		set
		{
			if(value && !showIcon && alive)
			{
				showIcon = true;
				UnityEngine.Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(headTransform, "bg_Zombie_instructions_" + data.ModelID );
			}
			else if(!value && showIcon)
			{
				showIcon = false;
				UnityEngine.Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(headTransform);
			}
		}
	}

	public int AtkDmg
	{
		get
		{
			return CsConst.CalculateZombieAtkDmg(data.Atk,Level);
		}
	}

	public int Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
			// Recomputes the cached maximum at once, with the same 0.8 factor that MaxHP uses;
			// currentHealth is left unchanged.
			maxHp = CsConst.CalculateZombieHealth(data.HP,Level, 0.8f);

		}
	}

	public int MaxHP
	{
		get
		{
			// Zero means not yet computed, so the first read fills the cache.
			if(maxHp == 0)
			{
				maxHp = CsConst.CalculateZombieHealth(data.HP,Level, 0.8f);
			}
			return maxHp;
		}
	}

	public int DropGold
	{
		get
		{
			// Quadratic level scaling: level 10 gives 0.3 - 0.39 + 1.174 = 1.084, so 100 base gold
			// drops 108.
			return (int)(data.Gold * (0.003f * level * level - 0.039f * level + 1.174f));
		}

	}

	public int Point
	{

		get
		{
			// Level 10 gives 1.5^1.8 ≈ 2.07, so 10 base points become 21. At level 1 the factor is
			// about 0.03 and the result is 1.
			return (int)(data.Point * UnityEngine.Mathf.Pow(level * 0.15f, 1.8f) + 1);
		}
	}

	public int Exp
	{
		get
		{
			// Level 10 gives 0.1 + 0.78 + 0.772 = 1.652, so 100 base exp becomes 166 after the +1
			// and truncation.
			return (int)(data.Exp * (0.001f*Level*Level + 0.078f*Level + 0.772)+1);
		}
	}

	public float SpeedPer
	{
		get
		{
			return speedPer;

		}
		set
		{
			speedPer = value;
			// Both speed setters write WalkSpeed as targetSpeed * speedPer, so either factor can
			// change without losing the other.
			this.GetComponent<PlayerMovementMoter>().WalkSpeed = targetSpeed * speedPer;
		}
	}

	public float TargetSpeed
	{
		get
		{
			return targetSpeed;

		}
		set
		{
			this.GetComponent<PlayerMovementMoter>().WalkSpeed = value * speedPer;
			targetSpeed = value;
		}
	}
	public float RunSpeed
	{
		get 
		{
			return targetSpeed * speedPer;
		}
	}
	void Awake()
	{
		headTransform = this.transform.FindChild("Header");

		aiController = this.GetComponent<ZombieAIStateController>();
		rigidBody = this.transform.GetComponent<UnityEngine.Rigidbody>();
	}


	public float CalculateActualDamage(float dmg)
	{
		// Def acts as a percentage reduction: 50 damage against Def 20 gives 40. A Def of 100 or
		// more would give zero or less, so at least 1 always lands.
		float actualDamage = dmg  * (100 - data.Def)  * 0.01f;
		if(actualDamage < 1)
			actualDamage = 1;
		return actualDamage ;
	}

	public bool ApplyBulletDamage(float dmg, UnityEngine.Vector3 bulletDir)
	{
		// Before the subtraction, only health that was still left counts toward the knockback
		// total, so overkill damage is not accumulated.
		dmgAccum += (dmg > currentHealth ?currentHealth : dmg);
		currentHealth -= dmg;
		// Knockback needs three things: the bullet must come at the enemy's front (a dot above
		// 0.8, about 37 degrees for unit vectors), the damage gathered must pass onHitDmg, and the
		// controller must support HitBack outside birthing.
		if(UnityEngine.Vector3.Dot(-bulletDir, this.transform.forward) > 0.8f && dmgAccum > onHitDmg
			&& aiController.CurrentState != ZombieState.Birthing && aiController.HasState(ZombieState.HitBack))
		{
			aiController.PlayZombieSound(aiController.woundSound);
			if(Controller != null)
			{
				Controller.SetState(ZombieState.HitBack);
			}
			dmgAccum = 0;
		}

		if(currentHealth > 0)
		{
			ShowHealthBar = true;
			// A hit that does not kill wakes a wandering enemy into chasing.
			if(aiController.CurrentState == ZombieState.Wondering)
			{
				if(Controller != null)
				{
					Controller.SetState(ZombieState.Chasing);
				}
			}
			return false;
		}
		else
		{
			return true;
		}

	}

	public bool ApplyBuffDamage(float dmg, int buffID)
	{
		currentHealth -= dmg;
		if(currentHealth > 0)
		{
			ShowHealthBar = true;
			switch(buffID)
			{
			// Buff 1 knocks the enemy back with a fixed force of 30 and buff 2 sets it burning;
			// other IDs only deal damage.
			case 1:
				if(aiController.CurrentState != ZombieState.Birthing && aiController.HasState(ZombieState.HitBack))
				{
					this.GetComponent<ZombieAIOnHitState>().force = 30;
					if(Controller != null)
					{
						Controller.SetState(ZombieState.HitBack);
					}
				}
				break;
			case 2:
				this.GetComponent<ZombieBuffManager>().AddBuff(ZombieBuff.Burning);
				break;
			}
			return false;
			
		}
		else
		{
			return true;
		}
	
	}

	public void InvokeOnHurtEvent()
	{
		if(OnHurt != null)
			OnHurt(this.gameObject, currentHealth, MaxHP);
	}

	public void StartDying(bool canBlast = true)
	{
		// alive is cleared first, so later requests to show the icon are ignored.
		alive = false;
		ShowIcon = false;
		this.GetComponent<ZombieBuffManager>().RemoveAll();
		CommonFunction.ZombieDie(this);
		// Random.value exceeds 1 - explosionRate with about explosionRate probability, which is
		// 0.5 by default.
		if(canBlast && UnityEngine.Random.value > 1.0f - explosionRate)
		{
			if(Controller != null)
			{
				Controller.SetState(ZombieState.DieBlasting);
			}
		}
		else
		{
			if(Controller != null)
			{
				Controller.SetState(ZombieState.Dying);
			}
		}
	}

	public void OnAlive()
	{
		alive = true;
		currentHealth = MaxHP;
		// Sets the knockback threshold: MaxHP 1000 with OnHitDmgPer 0.1 needs more than 100
		// gathered damage.
		onHitDmg = (int)(MaxHP *  data.OnHitDmgPer);
	}

	System.Collections.IEnumerator WaitForHealthBarDisappear()
	{
		while(showHealthBar)
		{
			// Ticks every 0.04 s. Once the count passes 1.0, about one second without a new hit,
			// the setter hides the bar and the loop ends.
			showHealthBarTimeCount += 0.04f;
		
			if(healthBar != null)
			{
				healthBar.SetHealth(currentHealth / MaxHP);
			}
			if(showHealthBarTimeCount > 1.0f)
			{
				ShowHealthBar = false;
				
			}
			yield return new UnityEngine.WaitForSeconds(0.04f);
		}
		
		showHealthBarTimeCount = 0.0f;
		
	}
}
