/// <summary>
/// Drives a locally simulated enemy. It turns bullet and buff hits into health loss through
/// EnemyStatus, credits the killer, configures dropped loot and chooses what to attack. Entering
/// the wandering state starts a target scan every second and a 0.1 s refresh of the current
/// target's values; dying stops both. Targets are buildings tagged as zombie targets and players,
/// and a decoy overrides them all.
/// </summary>
public class LocalEnemyController : EnemyController
{	
	private ZombieAIStateController aiController;
	private UnityEngine.GameObject lastHitter;
	private float hitBackForce = 3;
	private AvaliableTarget decoyTarget;
	private System.Collections.Generic.List<AvaliableTarget> targetList;
	private DropItem dropScript;
	private EnemyStatus status;
	private string expText;

	void Awake()
	{
		status = GetComponent<EnemyStatus>();
		aiController = GetComponent<ZombieAIStateController>();
		dropScript = GetComponent<DropItem>();
		dropScript.dropMethod = new SingleDropItemImp(dropScript);

		expText = StaticGameScripts.GetSceneScript("BattleScene").GetScript("Exp");
	}

	void Start()
	{
		// The drop setup reads status.data and DropGold, which depends on the current level.
		dropScript.itemName = "Zombie" + status.data.MonsterID;
		dropScript.goldProb = status.data.DropOdds;
		dropScript.goldItemMutual = false;
		dropScript.ActualDropGold = status.DropGold;
	}

	public override void ApplyDamage(BulletInfo bullet)
	{
		float dmg = status.CalculateActualDamage(bullet.dmg);
		// Only a living enemy takes damage, so hits on a corpse neither start death again nor
		// count a second kill.
		if (status.currentHealth > 0)
		{
			lastHitter = bullet.shooter;
			// The hurt event fires before the damage is applied, so listeners receive the health
			// from before this hit.
			status.InvokeOnHurtEvent();
			if(status.ApplyBulletDamage(dmg, bullet.direction))
			{
				Counter.OnKillMonster(status.data.MonsterID, DamageType.Weapon, status.Point);
				// Experience and the floating text go only to a killer tagged Player, but every
				// kill is counted.
				if(lastHitter != null && lastHitter.tag == "Player")
				{
					UnityEngine.CapsuleCollider collider = status.GetComponent<UnityEngine.CapsuleCollider>();

					if(collider != null)
					{
						VelteLix.GameUtil.playUITextEffect("+"+status.Exp + " " +  expText,status.transform.position, 0.9f,null,false);
					}
					
					lastHitter.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
				}
				status.StartDying();
			}
		}
	}

	public override void ApplyDamage(BuffDmgInfo dmgInfo)
	{
		if(dmgInfo.duration > 0)
		{
			// A damage-over-time effect is split into equal ticks of dmg * 0.2 / duration, applied every
			// 0.2 s, with buff 3 and duration 0 so that each tick takes the instant path.
			StartCoroutine(ApplyContinueDamage(new BuffDmgInfo(dmgInfo.dmg * 0.2f / dmgInfo.duration, 3, dmgInfo.applier, dmgInfo.dmgType, 0), dmgInfo.duration));
			return;
		}
		float dmg = status.CalculateActualDamage(dmgInfo.dmg);
		if (status.currentHealth > 0)
		{
			lastHitter = dmgInfo.applier;
			status.InvokeOnHurtEvent();
			if(status.ApplyBuffDamage(dmg, dmgInfo.buff))
			{
				Counter.OnKillMonster(status.data.MonsterID, dmgInfo.dmgType, status.Point);
				if(lastHitter != null && lastHitter.tag == "Player")
				{
					lastHitter.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
				}
				status.StartDying();
			}
		}
	}

	System.Collections.IEnumerator ApplyContinueDamage(BuffDmgInfo dmgInfo, float duration)
	{
		// With duration 2 and damage 10, each tick deals 1 before defence and runs about ten
		// times. Buff 3 matches no case in ApplyBuffDamage, so ticks neither knock back nor add
		// burning.
		while(duration > 0)
		{
			yield return new UnityEngine.WaitForSeconds(0.2f);
			ApplyDamage(dmgInfo);
			duration -= 0.2f;
		}
	}

	//DROP
	public override void OnDeadDrop()
	{
		dropScript.OnDropItem();
	}

	public override bool HasState (ZombieState checkState)
	{
		return aiController.HasState(checkState);
	}
	
	public override void SetState (ZombieState state)
	{
		base.SetState(state);
		if(state == ZombieState.Wondering)
		{
			// The string forms let the dying branch stop the coroutine and cancel the invoke by
			// name.
			StartCoroutine("CheckTarget");
			InvokeRepeating("UpdateTarget", 0.1f, 0.1f);
		}
		else if(state == ZombieState.Dying || state == ZombieState.DieBlasting)
		{
			StopCoroutine("CheckTarget");
			CancelInvoke("UpdateTarget");
		}
		aiController.SetState(state);
	}
	
	public override void SetWonderDir()
	{
		aiController.motionController.FaceDir = RandomFaceDir();
	}

	//TARGET
	System.Collections.IEnumerator CheckTarget()
	{
		// The list is built only when wandering starts, so buildings or players that appear later
		// are missed until the next restart.
		if(targetList == null)
		{
			targetList = new System.Collections.Generic.List<AvaliableTarget>();		
		}
		else
		{
			targetList.Clear();
		}
		
		if (CommonFunction.isBattleFinished)
		{
			Target = null;
		}
		UnityEngine.GameObject[] targetBuildings = FindTag.instance.finds("ZombieTarget", false);
		UnityEngine.GameObject[] players = FindTag.instance.finds("Player", false);
		
		PlayerController aPlayer = null;		
		DamagableObject targetInfo = null;
		AvaliableTarget aTarget = null;

		foreach (UnityEngine.GameObject aTargetBuilding in targetBuildings)
		{
			if(aTargetBuilding == null)
			{
				continue;
			}
			aTarget = new AvaliableTarget(aTargetBuilding, transform);
			targetList.Add(aTarget);

		}
		
		float mainBaseHate = 0;
		float mainHateCoeff = 1;
		
		
		foreach (UnityEngine.GameObject aTargetPlayer in players)
		{
			if(aTargetPlayer == null)
			{
				continue;
			}
			aPlayer = aTargetPlayer.GetComponent<PlayerController>();
			if(aPlayer != null && aPlayer.isMain == true)
			{
				targetInfo = aTargetPlayer.GetComponent<DamagableObject>();
				mainBaseHate = targetInfo.baseHate;
				mainHateCoeff = targetInfo.hateCoeff;
			}
		}
		
		// When a helper battle is active, helper players copy the main player's hate coefficient
		// and take its base hate plus 2. Every player, main or not, becomes a target.
		foreach (UnityEngine.GameObject aTargetPlayer in players)
		{
			if(aTargetPlayer == null)
			{
				continue;
			}
			aPlayer = aTargetPlayer.GetComponent<PlayerController>();
			if(aPlayer != null && aPlayer.isMain == false && CommonFunction.IsHelpDeadExistBattle() == true)
			{
				targetInfo = aTargetPlayer.GetComponent<DamagableObject>();
				targetInfo.baseHate = mainBaseHate + 2;
				targetInfo.hateCoeff = mainHateCoeff;
			}
			
			aTarget = new AvaliableTarget(aTargetPlayer, transform);
			targetList.Add(aTarget);
			
		}
		
			// Target choice then repeats every second until the component is disabled or the
			// coroutine is stopped.
			while (this.enabled)
			{
				DetermineTarget();

				yield return new UnityEngine.WaitForSeconds(1.0f);
			}
	}
	
	private void DetermineTarget()
	{
		if (CommonFunction.isBattleFinished)
		{
			Target = null;
			return;
		}

		if(decoyTarget == null)
		{
			UnityEngine.GameObject go = FindTag.instance.find("Decoy", false);
			if(go != null)
			{
				decoyTarget = new AvaliableTarget(go, transform);
			}
		}

		// A living decoy overrides every other target. A destroyed decoy is forgotten, so a new
		// one can be found on the next pass.
		if(decoyTarget != null)
		{
			if(decoyTarget.targetTransform == null)
			{
				decoyTarget = null;
			}
			else
			{
				Target = decoyTarget;
				return;
			}
		}

		Target = null;
		// Any alive target with hate above -100 and a priority of 0 or more can win the first
		// comparison.
		float size = -100;
		float tempPriority = 0;


		foreach (AvaliableTarget go in targetList)
		{
			// Check if this one is more important than the previous one
			go.UpdateValue();
			// The winner must beat the best hate so far and match or exceed its priority, so the
			// result depends on list order. After A (hate 5, priority 2), B (hate 8, priority 1)
			// is skipped.
			if(go.targetInfo.alive && go.HateValue > size && go.targetInfo.priority >= tempPriority)
			{

				Target = go;
				size = go.HateValue;
				tempPriority = go.targetInfo.priority;
			}	
		}
		
	}
}
