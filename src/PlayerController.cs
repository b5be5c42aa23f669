/*
 * Base player component whose virtual hooks for movement, aiming, skills, items, buffs, damage and
 * progression do nothing until a subclass overrides them. UnlockSkill, OnFinishResurrection and
 * OnDeath instead forward to the PlayerControllerImp given to SetUse, so SetUse must run before
 * they are called. CharState fetches the sibling CharacterStatus on first use.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private PlayerControllerImp impController;
    public PlayerControllerImp Controller
    {
        get { return impController; }
    }

    //so the followings functions can be called without worry, be overrided if necessary
    Vector2 _faceDirPriority = Vector2.zero;
    protected Vector2 faceDirPriority
    {
        set { _faceDirPriority = value; }
        get { return _faceDirPriority; }
    }
	
	private CharacterStatus charState;
	protected CharacterStatus CharState{
		get{
			// Uses Unity's object truthiness, so a destroyed CharacterStatus is looked up again as
			// well as a null one.
			if(!(charState) )
					charState = this.GetComponent (typeof(CharacterStatus)) as CharacterStatus;
			return charState;
		}
	}
	
	public bool isMain = true;
	
	public virtual void SetUse(PlayerControllerImp controller)
	{
        UnityEngine.Debug.Log(("PlayerController.SetUse : " + controller));
		impController = controller;
	}

    public virtual void SetMoveDir(Vector2 dir) { }

    public virtual void SetFaceDir(Vector2 dir) { }

    public virtual void SetFaceDirPriority(Vector2 dir) { }

    public virtual void TryUseSkill(int skillID) { }

    public virtual void TryUseItem(int itemID) { }

    public void UnlockSkill() { impController.OnUnlockSkill(); }

    public virtual void OnTryResurrection() { }
    public void OnFinishResurrection() { impController.OnFinishResurrection(); }

    public virtual void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue) { }

    public virtual void OnTryCollectGold(int gold) { }
    public virtual void OnTryHpRecovery(int recoverHp) { }

    public virtual void OnLevelUp(int lv) { }

    protected virtual void ApplyDamage(BuffDmgInfo atkInfo) { }
    protected virtual void ApplyDamage(BulletInfo bullet) { }

    public virtual void OnKilledEnemy(int exp) { }

    public virtual void OnStartDying() { }

    public virtual void OnDeath() { impController.OnDeath(); }
}
