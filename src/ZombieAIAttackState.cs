/*
 * Melee attack state built on the base attack loop. Each attack blends in the attack clip and
 * switches the FX scripts on from startFXTime to endFXTime. When the clip ends it clears
 * animateAtk, so the base can start the next attack after its cooldown. AtkDmg is pushed to
 * fxScript on every set, and while the state is enabled DirectFaceDir refreshes the aim every 0.1
 * s.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIAttackState : ZombieAIBaseAtkState {
	public ZombieAttackFX fxScript;
    public ZombieAttackFX fxScriptExtra;
	public float startFXTime = 0.35f;
    public float endFXTime = 0.6f;
	
	protected override void OnAtkDmgSet(){
		if(fxScript){
			fxScript.AtkDmg = AtkDmg;
		}
	}
	
	protected override void Awake(){
		base.Awake();
		if(fxScript){
			fxScript.enabled = false;
		}
        if (fxScriptExtra)
        {
            fxScriptExtra.enabled = false;
        }
	}
	
	protected override void OnEnable(){
		base.OnEnable();
		InvokeRepeating("DirectFaceDir",0,0.1f);
	}
	
	protected override void OnDisable(){
		if(fxScript){
			fxScript.enabled = false;
		}
        if (fxScriptExtra)
        {
            fxScriptExtra.enabled = false;
        }
		animation.Stop(aiController.attackAnim.name);
		CancelInvoke("DirectFaceDir");
		base.OnDisable();
	}
	
	protected override void OnStartAttack(){
		base.OnStartAttack();
		StartCoroutine(ApplyMeleeAttack());
	}
	
	private IEnumerator ApplyMeleeAttack(){
		animation.Blend(aiController.attackAnim.name, 1, 0.1f);
		float animTime = aiController.attackAnim.length;
		yield return new WaitForSeconds(startFXTime);
		// Every wait is followed by an enabled check, so leaving the state mid-swing stops the
		// sequence; OnDisable has already switched the FX off and reset animateAtk.
		if(!enabled){
			yield break;
		}
		if(fxScript){
			fxScript.enabled = true;
		}
        if (fxScriptExtra)
        {
            fxScriptExtra.enabled = true;
        }
		aiController.PlayZombieSound(aiController.attackSound);
		// With the defaults of 0.35 and 0.6, the FX stay on for 0.25 s; for a 1.2 s clip the final
		// wait is another 0.6 s.
		yield return new WaitForSeconds(endFXTime - startFXTime);
		if(!enabled){
			yield break;
		}
        if (fxScript)
        {
            fxScript.enabled = false;
        }
        if (fxScriptExtra)
        {
            fxScriptExtra.enabled = false;
        }
		yield return new WaitForSeconds(animTime - endFXTime);
		if(!enabled){
			yield break;
		}
		animateAtk = false;
	}
}
