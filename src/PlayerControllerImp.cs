/*
 * A base controller that caches the sibling player components and turns joystick input into motor
 * directions and animation flags. Awake adds a PlayerBattleStatistics component and gives the
 * motor its PlayerAnimation reference. Aiming cuts walk speed to 70% of MSpeed. The event hooks
 * for items, skills, damage and death are empty virtuals for subclasses.
 * InitPlayerComponentsSetting brings the player fully back after dying or loading. It needs
 * charState.gamingCharData to be filled first, because the weapon is built from it.
 */
using UnityEngine;
using VelteLix;

public class PlayerControllerImp : MonoBehaviour {

	protected PlayerMovementMoter playerMoter;
	protected CharacterStatus charState;
	protected PlayerBuffManager buffManager;
	protected SpecialSkillsController skillController;
	protected PlayerAnimation animController;
    protected PlayerBattleStatistics playerStatistics;

	protected virtual void Awake()
	{
		animController = GetComponent<PlayerAnimation>();
		playerMoter = GetComponent<PlayerMovementMoter>();
		skillController = GetComponent<SpecialSkillsController>();
		charState = GetComponent<CharacterStatus>();
		buffManager = GetComponent<PlayerBuffManager>();
        // The statistics component is created here, not looked up, so each Awake adds a fresh one.
        playerStatistics = this.gameObject.AddComponent<PlayerBattleStatistics>();
		
		// Only the motor's reference is guarded; the Sync methods below use playerMoter and
		// animController without null checks.
		if(playerMoter != null)
		{
			playerMoter.animController = animController;
		}
	}
	
	public virtual void InitPlayer(GamingCharData charData, bool isMain = true, bool isTryOn = false)
	{
	}
    
    public virtual void ResetPlayer()
    {
    }
	
	/// <summary>
	/// Re-enables what dying turns off (collider, animation, motor, skills, buffs, renderers),
	/// restores full HP and rebuilds the weapon.
	/// </summary>
	protected void InitPlayerComponentsSetting()
	{
		
		GetComponent<Collider>().enabled = true;
		GetComponent<PlayerAnimation>().enabled = true;
		GetComponent<PlayerMovementMoter>().enabled = true;
		GetComponent<SpecialSkillsController>().enabled = true;
		GetComponent<PlayerBuffManager>().enabled = true;
		
		// FindChild returns null for a missing name, so the gameObject access throws if no "light"
		// or "shadows" child exists.
		transform.FindChild("light").gameObject.SetActive(true);	
		transform.FindChild ("shadows").gameObject.SetActive (true);
        animation.Play();
		//显示人物模型
		SkinnedMeshRenderer[] meshRenders = GetComponentsInChildren<SkinnedMeshRenderer> (true);
		foreach (SkinnedMeshRenderer meshRender in meshRenders) {
			meshRender.enabled = true;
		}

		gameObject.SetActive(true);
		GetComponent<PlayerMovementMoter>().IsActive = true;
		
		CharacterStatus charState = GetComponent<CharacterStatus>();
		charState.alive = true;
		charState.CurrentHp = charState.MaxHp;
		
		// The gun ID and grade come from gamingCharData, so the character data must be loaded
		// before this runs.
		WeaponData weaponData = StaticGameData.GetWeaponData( charState.gamingCharData.gunID  );
		Debug.Log("modelName:" +weaponData.modelName +" gunID:"+ charState.gamingCharData.gunID);
		
		GetComponent<Weapon>().InitWeapon(weaponData, GetComponent<CharacterStatus>(),charState.gamingCharData.gunGrade);
	}
	
	public virtual void SyncMoveDir(Vector2 dir)
	{
		// A zero stick vector means the left stick was released.
		if(dir == Vector2.zero)
		{
			animController.leftJoystickActive = false;
		}
		else
		{
			animController.leftJoystickActive = true;
		}
		
		// The 2D stick maps onto the XZ plane, so stick y becomes world z.
		playerMoter.MoveDir = new Vector3(dir.x, 0, dir.y);
	}
	
	public virtual void SyncShootDir(Vector2 dir)
	{
		if(dir == Vector2.zero)
		{
			animController.rightJoystickActive = false;
			// Releasing the aim restores full speed; while aiming, for example, MSpeed 5 becomes
			// 3.5. The WalkSpeed setter also rescales the walk and run clip speeds.
			playerMoter.WalkSpeed = charState.MSpeed;
		}
		else if(dir != Vector2.zero)
		{
			animController.rightJoystickActive = true;
			playerMoter.WalkSpeed = charState.MSpeed * 0.7f;
		}
		
		// A zero FaceDir lets the motor turn toward MoveDir instead.
		playerMoter.FaceDir = new Vector3(dir.x, 0, dir.y);
	}
	
	public virtual bool isShooting()
	{
		return animController.rightJoystickActive;
	}
	
	public virtual bool isMoving()
	{
		// Counts as moving when MoveDir is more than 0.01 from zero and WalkSpeed is positive.
		if(!MathUtil.comparePosition(playerMoter.MoveDir,Vector3.zero,0.01f) && playerMoter.WalkSpeed > 0){
			return true;
		}
		return false;
	}
	
	public virtual bool isShootMoving()
	{
		// Needs both sticks active plus the same conditions as isMoving.
		if(animController.rightJoystickActive && animController.leftJoystickActive
			&& !MathUtil.comparePosition(playerMoter.MoveDir,Vector3.zero,0.01f) && playerMoter.WalkSpeed > 0)
			return true;
		return false;
	}
	
	public virtual Vector2 shootDir{
		get{
			// Projects FaceDir back into stick space as (x, z).
			return new Vector2(playerMoter.FaceDir.x,playerMoter.FaceDir.z);
		}
	}
	
	public virtual void OnUseItem(int itemID)
	{
	}
	
	public virtual void OnUseSkill(int skillID, int skillLevel)
	{	
	}
	
	public virtual void OnUnlockSkill()
	{
	}
	
	public virtual void OnGetGold(int gold)
	{
	}
	
	public virtual void OnGetBuff(PlayerBuff buffID, float duration, float buffValue)
	{
	}
	
	public virtual void OnGetHeal(int healHp)
	{
	}
	
	public virtual void OnGetHurt(float damage, int effect, GameObject applier)
	{
	}
	
	public virtual void OnProcessDying()
	{
	}
	
	public virtual void OnDeath(){
	}
	
	public virtual void OnResurrection()
	{
	}

    public virtual void OnFinishResurrection()
    {
    }

    public virtual void OnKillZombie(int exp)
    {
    }

    public virtual void OnPlayerLevelUp(int level)
    {
    }

	public virtual void DebugActualDamage(float dmg)
	{
	}
}
