/*
 * Base attack state. On enable it reads range and damage from EnemyStatus, stops walking and
 * crossfades to idle. Each frame it leaves the state when there is no target (to Wondering), or
 * when the target has moved out of range while no swing is running (to Chasing). Otherwise it
 * turns to toTargetDir and starts an attack once atkCd has passed and it faces the target closely
 * enough. animateAtk blocks both leaving and new attacks, so subclasses must clear it when their
 * swing ends. toTargetDir is only filled by DirectFaceDir or PredictFaceDir.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIBaseAtkState : ZombieAIState {
	protected float atkRange = 1;
	protected float atkDmg = 5;
	protected Vector3 toTargetDir;
	protected Vector3 lastTargetPos;
	protected float timeCounter;
	public float atkCd;
	
	//是否处于攻击动画中
	protected bool animateAtk;
	
	public float AtkDmg{
		get{
			return atkDmg;
		}
		set{
			atkDmg = value;
			// Every set runs the hook, so subclasses can forward the new damage to their effects.
			OnAtkDmgSet();
		}
	}
	
	public float AtkRange{
		get{
			return atkRange;
		}
		set{
			atkRange = value;
		}
	}
	
	protected virtual void OnAtkDmgSet(){
	}
	
	public float shakeCameraAmount;
	
	protected virtual void Awake(){
		Init(ZombieState.Attacking);
	}
	
	protected virtual void OnEnable(){
		// After the battle ends, the target is cleared and setup is skipped; the next decision
		// then moves to Wondering.
		if(CommonFunction.isBattleFinished)
		{
			Controller.Target = null;
			return;
		}
		SendMessage("OnEnterAttackState", SendMessageOptions.DontRequireReceiver);
		
		animation.CrossFade(aiController.idleAnim.name);
		
		EnemyStatus status = GetComponent<EnemyStatus>();
		AtkRange = status.data.AtkRange;
		AtkDmg = status.AtkDmg;
		animateAtk = false;
		// timeCounter starts at 0, so the first attack is allowed as soon as Time.time is at least
		// atkCd.
		timeCounter = 0;
		aiController.motionController.WalkSpeed = 0;
        if(Controller.Target!=null)
        {
            lastTargetPos = Controller.Target.targetTransform.position;
        }
	}
	
	protected virtual void OnDisable(){
		animateAtk = false;
		animation.Blend(aiController.idleAnim.name, 0);
		SendMessage("OnEndAttackState", SendMessageOptions.DontRequireReceiver);
	}
	
	protected override void OnStateDecision(){
		if(CommonFunction.isBattleFinished)
		{
			Controller.Target = null;
		}
		if(Controller.Target == null){
			if(Controller != null){
				Controller.SetState(ZombieState.Wondering);
			}
		}else if(!animateAtk){
			if(AtkRange < Controller.Target.Distance){
				if(Controller != null){
					Controller.SetState(ZombieState.Chasing);
				}
			}
		}
	}
	
	protected virtual void Update(){
		OnStateDecision();
		if(enabled && Controller.Target != null && !animateAtk){
			aiController.motionController.FaceDir = toTargetDir;
			if(Time.time - timeCounter >= atkCd){
				// A dot product above 0.9 means the facing is within about 25.8 degrees of the
				// target direction.
				if(Vector3.Dot(toTargetDir, transform.forward) > 0.9f){
					OnStartAttack();
				}
			}
		}
	}
	
	protected virtual void OnStartAttack(){
		timeCounter = Time.time;
		animateAtk = true;
		if(shakeCameraAmount > 0){
			StartCoroutine(attackShakeCameraDelay());
		}
	}
	
	private IEnumerator attackShakeCameraDelay(){
		float aniLen = aiController.attackAnim.length;
		// The camera shakes 30% into the attack clip, and only when this zombie is on screen.
		yield return new WaitForSeconds(aniLen * .3f);
		if(VelteLix.GameUtil.isInScreen(transform)){
			VelteLix.GameUtil.attackShakeCamera(shakeCameraAmount);
		}
	}
	
	protected void PredictFaceDir(){
		if(Controller.Target != null){
			Vector3 tarPos = Controller.Target.targetTransform.position;
			// Aims ahead by four times the target's movement since the last call: if the target
			// moved from (0,0,0) to (1,0,0), the aim point is (5,0,0). The lead therefore grows
			// with the time between calls.
			Vector3 attackPos = ((tarPos - lastTargetPos) * 4f) + tarPos ;
			toTargetDir = attackPos - transform.position;
			this.lastTargetPos = tarPos;
			toTargetDir.y = 0;
			toTargetDir.Normalize();
		}
	}
	
	protected void DirectFaceDir(){
		if(Controller.Target != null){
			toTargetDir = Controller.Target.targetTransform.position - transform.position;
			toTargetDir.y = 0;
			toTargetDir.Normalize();
		}
	}
}
