/*
 * Each override forwards a network-received event to the matching CharacterStatus, skill, buff or
 * statistics call, without deciding anything locally. Init reloads the character data before
 * re-enabling the components. Dying switches the animation to the die state and turns off physics,
 * collision, movement, shooting and skills.
 */
using UnityEngine;

/// <summary>
/// The player imp responsible for the remote players that are controlled by network
/// </summary>
public class RemotePlayerImp : PlayerControllerImp {

	public override void InitPlayer(GamingCharData charData, bool showUI = true, bool isTryOn = false){

		// This must run before InitPlayerComponentsSetting, which reads the gun ID and grade from
		// the reloaded data.
		charState.ReloadData(charData);
		
		InitPlayerComponentsSetting();
	}
	
	public override void OnUseItem(int itemID){
		skillController.UseItem(itemID);
	}
	
	public override void OnUseSkill(int skillID, int skillLevel){
		skillController.UseSkill(skillID, skillLevel);
	}
	
	public override void OnGetBuff(PlayerBuff buffID, float duration, float buffValue){
		BuffBase buff = BuffBase.GetBuffInstance(buffID, charState);
		// The buff's duration and value are replaced with the values received over the network.
		buff.duration = duration;
		buff.buffValue = buffValue;
		
		buffManager.AddBuff(buff);
	}
	
	public override void OnGetHeal(int healHp)
	{
		charState.OnHpRecovery(healHp);
	}
	
	public override void OnGetHurt(float damage, int effect, GameObject applier){
		// Damage is first adjusted by ProcessDamageInfo, then the adjusted amount is applied.
		float actualDamage = charState.ProcessDamageInfo(damage, effect, applier);
		charState.AcceptDamage(actualDamage, effect);
	}
	
	public override void OnProcessDying()
	{
		playerStatistics.OnDeath();
		GetComponent<PlayerAnimation>().OnStartDying();
		// A kinematic body stops forces from moving the dead player.
		rigidbody.isKinematic = true;
		collider.enabled = false;
		GetComponent<PlayerMovementMoter>().IsActive = false;
		GetComponent<Weapon>().OnStopShooting();
		GetComponent<SpecialSkillsController>().enabled = false;
	}
	
	public override void OnResurrection()
	{
		charState.CharacterResurrect();
	}

    public override void OnPlayerLevelUp(int level)
    {
        charState.OnLevelUp(level);
    }

    public override void OnGetGold(int gold)
    {
        playerStatistics.OnCollectGold(gold);
    }

    public override void OnKillZombie(int exp)
    {
        playerStatistics.OnKilledZombie();
    }
}
