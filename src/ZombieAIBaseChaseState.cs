/*
 * FaceDirQueue is a ring buffer whose average smooths the chase steering. On enable, the chase
 * state snaps the zombie onto the road and starts two loops: RePath requests an A* path every
 * second while the target is more than 3 units away, and PeerAlignment updates alignmentAdjustDir
 * every 0.4 s. Each frame, Update picks a heading (the next path waypoint or straight at the
 * target) plus that adjustment, averages it through the queue and always moves forward.
 * OnStateDecision switches to Wondering or Attacking.
 */
using System.Collections.Generic;
using System.Collections;
using VelteLix;
using UnityEngine;

public class FaceDirQueue {
	private Vector3[] faceDirQueue;
	private int front;
	private int rear;
	
	public FaceDirQueue(int length = 4){
		// One extra slot keeps full and empty apart; with length 4 the array has 5 slots and holds
		// at most 4 directions.
		faceDirQueue = new Vector3[length + 1];
		Clear();
	}
	
	public void Clear(){
		front = 0;
		rear = 0;
	}
	
	public void AddDir(Vector3 dir){
		faceDirQueue[rear] = dir;
		rear = (rear + 1) % faceDirQueue.Length;
		// When full, the oldest entry is dropped: after five adds to a 4-length queue, front is 1,
		// rear is 0, and slots 1 to 4 hold the last four directions.
		if(front == rear){
			front = (front + 1) % faceDirQueue.Length;
		}
	}
	
	public Vector3 AvgDir(){
		Vector3 avgDir = Vector3.zero;
		int count = 0;
		for(int i = front; i != rear; i = (i + 1) % faceDirQueue.Length){
			avgDir += faceDirQueue[i];
			count ++;
		}
		// Needs at least one entry, because count is the divisor; the chase Update always adds a
		// direction before calling this.
		return avgDir / count;
	}
}

public class ZombieAIBaseChaseState : ZombieAIState {
	protected float chaseRange = 8.0f;
	protected float atkDist;
	protected List<Vector3> path;
	
	//避障系统
	public float avoidDist = 3.0f;
	protected bool avoidPeer;
	protected Vector3 alignmentAdjustDir = Vector3.zero;
	protected FaceDirQueue faceDirQueue = new FaceDirQueue(4);
	
	//SceneTalkID
	protected SceneTalkID sceneTalkID;
	
	
	public float ChaseRange{
		get{
			return chaseRange;
		}
		set{
			chaseRange = value;
		}
	}
	
	protected virtual void Awake(){
		sceneTalkID = gameObject.GetComponent<SceneTalkID>();
		if(sceneTalkID!=null)
		{
			sceneTalkID.enemyController = Controller;
		}

		Init(ZombieState.Chasing);
		path = new List<Vector3>();
	}
	
	protected virtual void OnEnable(){
		
		sceneTalkID = gameObject.GetComponent<SceneTalkID>();
		if(sceneTalkID!=null)
		{
			sceneTalkID.enemyController = Controller;
		}
		// Places the zombie on the road surface before chasing starts.
		this.gameObject.transform.position = CommonFunction.getRoadPosition(this.gameObject.transform.position);
		faceDirQueue.Clear();
		atkDist = GetComponent<EnemyStatus>().data.AtkRange;
		animation.CrossFade(aiController.runAnim.name, 0.1f);
		GetComponent<EnemyStatus>().TargetSpeed = GetComponent<EnemyStatus>().data.MSpeed;
		
		StartCoroutine(RePath());
		StartCoroutine(PeerAlignment());
	}
	
	public float attackDistance{
		get{
			return atkDist;
		}
		set{
			atkDist = value;
		}
	}

	public void resetAttackDistance()
	{
		atkDist = GetComponent<EnemyStatus>().data.AtkRange;		
	}
	
	protected virtual void OnDisable(){
		animation.Blend(aiController.runAnim.name, 0);
	}
	
	protected override void OnStateDecision(){
		if(Controller.Target == null){
			Controller.SetState(ZombieState.Wondering);
		}else if(atkDist > Controller.Target.Distance && Vector3.Dot(Controller.Target.toDir, transform.forward) > .9f){
			bool canAttack = true;
			if(sceneTalkID != null)
			{
				canAttack = sceneTalkID.canAttack;
			}
			if(canAttack)
			{
				Controller.SetState(ZombieState.Attacking);
			}
		}
	}
	
	protected void Update(){
		OnStateDecision();
		// While avoidPeer is set, FaceDir is left unchanged this frame.
		if(!avoidPeer && Controller.Target != null){
			Vector3 faceDir = Controller.Target.toDir + alignmentAdjustDir;
			// Waypoints are only used beyond 3 units, which is also the distance below which
			// RePath stops asking for paths; closer targets are steered at directly.
			if(path.Count>1 && Controller.Target.Distance>3f)
			{
				
				// path[1] is the first waypoint after the start point; if it lies behind the
				// zombie, path[2] is used instead.
				if(Vector3.Dot((path[1] - transform.position).normalized, transform.forward) > 0f)
				{
	
				faceDir = new Vector3(path[1].x-transform.position.x , 0f ,path[1].z - transform.position.z)
				+ alignmentAdjustDir;
				}
				else if(path.Count>2){
					faceDir = new Vector3(path[2].x-transform.position.x , 0f ,path[2].z - transform.position.z)
						+ alignmentAdjustDir;
				}
			}
			faceDirQueue.AddDir(faceDir);
			aiController.motionController.FaceDir = faceDirQueue.AvgDir();
			
		}
		// The zombie always moves along its current forward, so turning comes only from FaceDir.
		aiController.motionController.MoveDir = transform.forward;
	}
	
	private IEnumerator RePath(){
		while(enabled){
			if(Controller.Target != null && Controller.Target.Distance > 3f)
			{
				// The result arrives through findPathComplete, and until it arrives the previous
				// path stays in use.
				AStarManager.instance.findTerrainPath(transform.position, Controller.Target.targetTransform.position, findPathComplete, null);
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	private void findPathComplete(Events evt){
		// A null event or list leaves the old path in place; otherwise the list is smoothed when a
		// modifier exists.
		if(evt == null)return;
		List<Vector3> list = (List<Vector3>) evt.data.get("list");
		if(list == null){
			Debug.Log("find Path list is null");
			return;
		}

		if(GameData.pathSmoothModifier != null){
			list = GameData.pathSmoothModifier.SmoothSimple(list);
		}
		path = list;
	}
	
	
	
	private IEnumerator PeerAvoidance(){
		while(enabled){
			avoidPeer = false;
			Vector3 avoidDir = Vector3.zero;
			for(int idx = 0; idx < 5; ++idx){
				Vector3 dir = transform.TransformDirection(-1f + .5f * idx, 0, 1);
				RaycastHit hitInfo;
				if(Physics.Raycast(transform.position, dir, out hitInfo, avoidDist)){
					GameObject hitObj = hitInfo.transform.gameObject;
					if(hitInfo.transform != transform){
						if(hitObj.layer == gameObject.layer || hitObj.tag == "DynamicObstacle"){
							//遇到了目标
							if(idx == 3){
								avoidDir -= transform.forward * (avoidDist - .5f - hitInfo.distance);
							}else{
								avoidDir -= transform.TransformDirection(-.2f + .1f * idx, 0f, 0) * (avoidDist - hitInfo.distance);
							}
							avoidPeer = true;
						}
					}
				}
			}
			if(avoidPeer){
				aiController.motionController.FaceDir = transform.forward + avoidDir;
			}
			yield return new WaitForSeconds(.4f);
		}
	}
	
	private IEnumerator PeerAlignment(){
		while(enabled){
			float localDisperseXDist = 0;
			Vector3 alignmentDir = transform.forward;
			// count starts at 1 so that this zombie's own forward is part of the average.
			int count = 1;
			foreach(GameObject zombieObj in FindTag.instance.finds("Zombie", false)){
				if(zombieObj == gameObject || zombieObj == null){
					continue;
				}
				ZombieAIStateController aiController = zombieObj.GetComponent<ZombieAIStateController>();
				if(aiController == null){
					continue;
				}
				if(aiController.CurrentState == ZombieState.Chasing){
					float sqrDist = (transform.position - zombieObj.transform.position).sqrMagnitude;
					// A squared distance under 3 (about 1.73 units) pushes sideways, weighted by
					// 1/sqrDist. A peer at local x 0.5 and sqrDist 1 adds -0.5, which pushes this
					// zombie to its left, away from the peer.
					if(sqrDist < 3f){
						Vector3 otherZombieLocalPos = transform.InverseTransformPoint(zombieObj.transform.position);
						localDisperseXDist -= otherZombieLocalPos.x / sqrDist;
					}
					// Chasing peers within 3 units (squared 9) add their heading to the average.
					if(sqrDist < 9f){
						count ++;
						alignmentDir += zombieObj.transform.forward;
					}
				}
			}
			alignmentDir /= count;
			Vector3 disperseDir = transform.TransformDirection(localDisperseXDist, 0, 0);
			// Alone, the average heading equals forward and there is no dispersal, so the
			// adjustment is zero.
			alignmentAdjustDir = alignmentDir - transform.forward + disperseDir;
			yield return new WaitForSeconds(.4f);
		}
	}
}
