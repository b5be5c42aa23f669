using UnityEngine;
using VelteLix;
using OnPlayerValueChanged = PlayerStoreData.OnPlayerValueChanged;

/// <summary>
/// What buffs and skills add on top of a character's own values while they last.
/// </summary>
public class CharacterBuffAttribute
{
	public float mSpeedPer;
	public float def;
}

/// <summary>
/// A player character's battle values: HP, attack, defence, crit and speed from the character's
/// level row plus the innate bonuses, with the buffs on top. Damage, healing, death and
/// resurrection of the character go through here.
/// </summary>
public class CharacterStatus : DamagableObject
{
	public AudioClip adiRun;
	public AudioClip[] adiSkills;
	// Size of this character's model; refreshScale applies it.
	public float modelScale = 1f;

	[HideInInspector]
	public GamingCharData gamingCharData;
	[HideInInspector]
	public PlayerBuffManager buffManager;
	[HideInInspector]
	public CharacterBuffAttribute buffAttribute = new CharacterBuffAttribute();

	public event OnPlayerValueChanged onHpChanged;
	public event OnPlayerValueChanged onMaxHpChanged;

	private int maxHp = 100;
	private int currentHp = 100;
	private float atk;
	private float def;
	private float mSpeed = 3f;
	private float critProb;
	private float critRate = 1.5f;

	private int collectedGold;
	private int gainedExp;
	private float lastMSpeed;
	private InstructedHealthObject healthInstructor;

	void Awake()
	{
		type = DamageableObjectType.Player;
		buffManager = GetComponent<PlayerBuffManager>();
		if (buffManager == null)
		{
			buffManager = gameObject.AddComponent<PlayerBuffManager>();
		}
		lastMSpeed = MSpeed;
	}

	void Update()
	{
		// A buff that changes the speed scales the walk speed the motor already uses, so the aiming
		// slow-down (70%) and a stop (0) are kept.
		float speed = MSpeed;
		if (!Mathf.Approximately(speed, lastMSpeed))
		{
			PlayerMovementMoter moter = GetComponent<PlayerMovementMoter>();
			if (moter != null && lastMSpeed > 0)
			{
				moter.WalkSpeed = moter.WalkSpeed * speed / lastMSpeed;
			}
			lastMSpeed = speed;
		}

		if (healthInstructor != null)
		{
			healthInstructor.SetHealth((float)currentHp / MaxHp);
		}
	}

	void OnDestroy()
	{
		if (healthInstructor != null)
		{
			BattleSceneNGUI nguiScript = Camera.mainCamera != null ? Camera.mainCamera.GetComponent<BattleSceneNGUI>() : null;
			if (nguiScript != null)
			{
				nguiScript.RemoveInstructor(transform);
			}
			healthInstructor = null;
		}
	}

	#region values

	public int MaxHp
	{
		get { return maxHp; }
	}

	public int CurrentHp
	{
		get { return currentHp; }
		set
		{
			currentHp = Mathf.Clamp(value, 0, maxHp);
			// The character data carries the current HP, so a gun change can hand it over.
			if (gamingCharData != null)
			{
				gamingCharData.hp = currentHp;
			}
			if (onHpChanged != null)
			{
				onHpChanged(currentHp);
			}
		}
	}

	public float Atk
	{
		get { return atk; }
	}

	public float Def
	{
		get { return def + buffAttribute.def; }
	}

	public float MSpeed
	{
		get { return Mathf.Max(0f, mSpeed * (1 + buffAttribute.mSpeedPer)); }
	}

	public float CritProb
	{
		get { return critProb; }
	}

	public float CritRate
	{
		get { return critRate; }
	}

	public int CollectedGold
	{
		get { return collectedGold; }
	}

	public int GainedExp
	{
		get { return gainedExp; }
	}

	#endregion

	/// <summary>
	/// Takes the character's values from its level row and its innate levels. HP is not refilled
	/// here; InitPlayerComponentsSetting does that.
	/// </summary>
	public void ReloadData(GamingCharData charData)
	{
		gamingCharData = charData;
		LoadLevelValues();
	}

	private void LoadLevelValues()
	{
		LevelData levelData = StaticGameData.GetCharacterLevelData(gamingCharData.charID, Mathf.Max(1, gamingCharData.level));
		if (levelData != null)
		{
			maxHp = (int)(levelData.HP + InnateBonus(CharAttr.HP));
			atk = levelData.ATK + InnateBonus(CharAttr.ATT);
			def = levelData.DEF + InnateBonus(CharAttr.DEFENSE);
			mSpeed = levelData.MSpeed + InnateBonus(CharAttr.MSPEED);
			// As InnateManager shows it: Crit is the chance, plus the crit-odds innate; CritRate
			// is what a crit multiplies the damage by.
			critProb = levelData.Crit + InnateBonus(CharAttr.CRITODDS);
			critRate = levelData.CritRate;
		}
		else if (gamingCharData.hp > 0)
		{
			maxHp = gamingCharData.hp;
		}
		maxHp = Mathf.Max(1, maxHp);
		currentHp = Mathf.Min(currentHp, maxHp);
		lastMSpeed = MSpeed;
		if (onMaxHpChanged != null)
		{
			onMaxHpChanged(maxHp);
		}
	}

	// The bonus of one innate at the level the character data carries; innateLevel[i] is the
	// innate CsConst.INNATE_BASEID + i + 1.
	private float InnateBonus(CharAttr attr)
	{
		int[] levels = gamingCharData.innateLevel;
		int index = (int)attr;
		if (levels == null || index >= levels.Length || levels[index] <= 0)
		{
			return 0;
		}
		InnateData data = StaticGameData.GetInnate(CsConst.INNATE_BASEID + index + 1, levels[index]);
		return data == null ? 0 : data.AddNumber;
	}

	/// <summary>
	/// Sets a new maximum and fills the HP up to it.
	/// </summary>
	public void SetMaxHP(int hp)
	{
		maxHp = Mathf.Max(1, hp);
		if (onMaxHpChanged != null)
		{
			onMaxHpChanged(maxHp);
		}
		CurrentHp = maxHp;
	}

	/// <summary>
	/// Raises (or with a negative amount lowers) the maximum HP; the current HP moves by the same
	/// amount, but never below 1 while the character is alive.
	/// </summary>
	public void AddMaxHp(int amount)
	{
		maxHp = Mathf.Max(1, maxHp + amount);
		if (onMaxHpChanged != null)
		{
			onMaxHpChanged(maxHp);
		}
		int hp = currentHp + amount;
		if (alive && hp < 1)
		{
			hp = 1;
		}
		CurrentHp = hp;
	}

	public void refreshScale()
	{
		transform.localScale = Vector3.one * modelScale;
	}

	public void PlayCharSoundFX(AudioClip clip)
	{
		SoundFXController.PlayOneShotOn(gameObject, clip);
	}

	/// <summary>
	/// Shows a health bar over this character on the battle screen, kept up to date every frame.
	/// </summary>
	public void showHealthBar()
	{
		if (healthInstructor != null || Camera.mainCamera == null)
		{
			return;
		}
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		if (nguiScript == null)
		{
			return;
		}
		int charID = gamingCharData != null ? gamingCharData.charID : 0;
		healthInstructor = nguiScript.AddHealthInstructor(transform, "bg_role_instructions_" + charID);
		if (healthInstructor != null)
		{
			healthInstructor.SetHealth((float)currentHp / MaxHp);
		}
	}

	/// <summary>
	/// A blast around the character that stuns and hurts the zombies near it.
	/// </summary>
	public void LevelUpBlast()
	{
		GameObject prefab = Resources.Load("Skill/Rebirth") as GameObject;
		if (prefab == null)
		{
			return;
		}
		GameObject blast = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
		RebirthAOE aoe = blast.GetComponent<RebirthAOE>();
		if (aoe == null)
		{
			aoe = blast.AddComponent<RebirthAOE>();
		}
		aoe.player = gameObject;
	}

	#region events

	/// <summary>
	/// Counts the gold the character picked up and hands back the amount it is worth.
	/// </summary>
	public int ActualCollectGold(int gold)
	{
		collectedGold += gold;
		return gold;
	}

	/// <summary>
	/// Counts the experience the character earned and hands back the amount it is worth.
	/// </summary>
	public int ActualAddExp(int exp)
	{
		gainedExp += exp;
		return exp;
	}

	/// <summary>
	/// Heals up to the maximum; returns the HP actually gained. A dead character is not healed.
	/// </summary>
	public int OnHpRecovery(int recoverHp)
	{
		if (!alive || recoverHp <= 0)
		{
			return 0;
		}
		int real = Mathf.Min(recoverHp, maxHp - currentHp);
		CurrentHp = currentHp + real;
		return real;
	}

	/// <summary>
	/// The damage left after defence (a percentage, as for zombies, at least 1) and after any
	/// shield buff has absorbed its part. A dead character takes none.
	/// </summary>
	public float ProcessDamageInfo(float damage, int effect, GameObject applier)
	{
		if (!alive || damage <= 0)
		{
			return 0;
		}
		float actual = damage * (100 - Mathf.Clamp(Def, 0, 100)) * 0.01f;
		if (actual < 1)
		{
			actual = 1;
		}
		if (buffManager != null)
		{
			actual = buffManager.AbsorbDamage(actual);
		}
		return actual;
	}

	/// <summary>
	/// Takes the damage off the HP; at 0 the character starts dying. The main character's damage
	/// also breaks the kill combo, and low HP starts the health bag guide.
	/// </summary>
	public void AcceptDamage(float dmg, int effect)
	{
		if (!alive || dmg <= 0)
		{
			return;
		}
		CurrentHp = currentHp - (int)Mathf.Ceil(dmg);

		PlayerController controller = GetComponent<PlayerController>();
		bool isMain = controller != null && controller.isMain;
		if (isMain)
		{
			GameObject sceneManager = GameObject.Find("BattleSceneManager");
			if (sceneManager != null)
			{
				sceneManager.SendMessage("PlayerApplyDamage", SendMessageOptions.DontRequireReceiver);
			}
		}

		if (currentHp <= 0)
		{
			alive = false;
			if (controller != null)
			{
				controller.OnStartDying();
			}
		}
		else if (isMain && (float)currentHp / maxHp < 0.36f)
		{
			GuideManager.Instance.OnPlayerEndangered();
		}
	}

	/// <summary>
	/// Back to life with full HP: physics, movement and skills on again, the alive animation, and
	/// a blast that pushes the zombies away. Input comes back when the rebirth clip has played.
	/// </summary>
	public void CharacterResurrect()
	{
		Revive();
		LevelUpBlast();

		PlayerAnimation anim = GetComponent<PlayerAnimation>();
		float wait = (anim != null && anim.rebirth != null) ? anim.rebirth.length : 0f;
		StartCoroutine(FinishResurrection(wait));
	}

	/// <summary>
	/// Back to life after the gun was changed while dead: no blast, input at once.
	/// </summary>
	public void CharacterResurrectWhenChangeGun()
	{
		Revive();
		StartCoroutine(FinishResurrection(0f));
	}

	private void Revive()
	{
		alive = true;
		CurrentHp = maxHp;
		// SinglePlayerController.OnDeath stopped time for the main character.
		Time.timeScale = 1;

		if (rigidbody != null)
		{
			rigidbody.isKinematic = false;
		}
		if (collider != null)
		{
			collider.enabled = true;
		}
		PlayerMovementMoter moter = GetComponent<PlayerMovementMoter>();
		if (moter != null)
		{
			moter.IsActive = true;
		}
		SpecialSkillsController skills = GetComponent<SpecialSkillsController>();
		if (skills != null)
		{
			skills.enabled = true;
		}
		PlayerAnimation anim = GetComponent<PlayerAnimation>();
		if (anim != null)
		{
			anim.OnAlive();
		}
	}

	private System.Collections.IEnumerator FinishResurrection(float wait)
	{
		if (wait > 0)
		{
			yield return new WaitForSeconds(wait);
		}
		PlayerController controller = GetComponent<PlayerController>();
		if (controller != null && controller.Controller != null)
		{
			controller.OnFinishResurrection();
		}
	}

	/// <summary>
	/// A new level brings the values of its row; the HP grows by what the maximum grew, and the
	/// weapon is set up again for the new attack.
	/// </summary>
	public void OnLevelUp(int level)
	{
		if (gamingCharData == null)
		{
			return;
		}
		gamingCharData.level = level;
		int oldMax = maxHp;
		int hp = currentHp;
		LoadLevelValues();
		CurrentHp = hp + Mathf.Max(0, maxHp - oldMax);

		Weapon weapon = GetComponent<Weapon>();
		WeaponData weaponData = StaticGameData.GetWeaponData(gamingCharData.gunID);
		if (weapon != null && weaponData != null)
		{
			weapon.InitWeapon(weaponData, this, gamingCharData.gunGrade);
		}
	}

	#endregion
}
