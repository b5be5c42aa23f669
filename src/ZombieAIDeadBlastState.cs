/*
 * Blast death state. On enable it switches off physics, the collider and movement, spawns the
 * explosion slightly above the road, hides the zombie's skinned meshes, triggers its drop and a
 * death voice line, and moves the body 2 units down. Update waits until the explosion animation
 * stops or 1.1 s have passed. It then hides the explosion meshes whose names lack "blood" and
 * moves to UnderGround.
 */
using UnityEngine;
using VelteLix;

public class ZombieAIDeadBlastState : ZombieAIState {
	public GameObject explosionPrefab;
	private GameObject explosion;
	
	private float timeStamp;
	
	void Awake(){
		Init(ZombieState.DieBlasting);
	}
	
	void OnEnable(){
		timeStamp = Time.time;
		rigidbody.isKinematic = true;
		collider.enabled = false;
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0;
		animation.Stop();
			
	Vector3	zbpos = gameObject.transform.position;
		zbpos = CommonFunction.getRoadPosition(zbpos);
		// A road position equal to zero is handled as a failed lookup, and the zombie's own
		// position raised by 0.1 is used instead.
		if(!MathUtil.comparePosition(zbpos, Vector3.zero)){
			zbpos.y += 0.05f;
		}else{
		zbpos = gameObject.transform.position;
			zbpos.y += 0.1f;
			Debug.Log("Error :  ======  blood :"+zbpos+" zombie:"+gameObject.name);
		}
		explosion = Instantiate(explosionPrefab,zbpos , Quaternion.Euler(-90, Random.Range(0, 360), 0)) as GameObject;
		foreach(SkinnedMeshRenderer smRender in GetComponentsInChildren<SkinnedMeshRenderer>()){
			smRender.enabled = false;
		}
		
		if(Controller != null){
			Controller.OnDeadDrop();
		}
		transform.position += new Vector3(0, -2, 0);
		
		RoleTalkManager.instance.play(RoleTalkKind.ZombieDead);
	}

	void OnDisable(){
	}
	
	void Update(){
		OnStateDecision();
	}
	
	protected override void OnStateDecision(){
		try{
			// Without an explosion object, this returns and no transition happens.
			if(explosion == null){
				return;
			}
			if(!explosion.animation.isPlaying || Time.time - timeStamp > 1.1f){
				foreach(SkinnedMeshRenderer smRender in explosion.GetComponentsInChildren<SkinnedMeshRenderer>()){
					if(smRender.name.IndexOf("blood") < 0){
						smRender.enabled = false;
					}
				}
				if(Controller != null){
					Controller.SetState(ZombieState.UnderGround);
				}
			}
		}catch(System.Exception ex){
			Debug.Log(ex);
			explosion = null;
			if(Controller != null){
				Controller.SetState(ZombieState.UnderGround);
			}
		}
	}
}
