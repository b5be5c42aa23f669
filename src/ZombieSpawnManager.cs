/*
 * Runs zombie spawning for a scene, keeping pooled zombie objects per monster ID, alive and dead
 * lists, a health-bar pool and position strategies. SpawnZombie reuses a pooled zombie whose AI
 * state is UnderGround, or builds one through createMethod, then resets its data, level and birth
 * position. OnZombieKilled moves a zombie to the dead list and evicts the oldest once more than 30
 * are held. While nearByCreateZombie is set, a coroutine gathers reachable points around the main
 * player, and RandomPosition sometimes uses them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelteLix;
using Dispatcher = VelteLix.Dispatcher;
public class ZombieSpawnManager : MonoBehaviour {
	public List<SpawnArea> spawnAreas;
	[HideInInspector]
	public MonsterWaveData waveData;
	[HideInInspector]
	public int zombieLevel;			//僵尸的等级
	[HideInInspector]
	public int sceneID;				//所在场景ID
	[HideInInspector]
	public bool spawnMadZombie;			//是否生成狂化僵尸
	[HideInInspector]
	public float madZombieExtraSpeedPer=0.5f;	//狂化僵尸增加的速度百分比
	[HideInInspector]
	public int CurrentAliveZombieNum{
		get{
			if(aliveZombies==null) return 0;
            return aliveZombies.Count;
		}
	}
	[HideInInspector]
	public ICreateZombieObj createMethod;
	[HideInInspector]
	protected Dictionary<int, List<GameObject>> zombiesPool;
	[HideInInspector]
	public List<GameObject> aliveZombies;
	[HideInInspector]
	public List<GameObject> deadZombies;
	
	private List<GameObject> players;
	private List<HealthBar> avaliableHealthBarPool;
	/// <summary>
	/// Maps the transform each bar follows to its bar, so ReleaseHealthBar can find it.
	/// </summary>
	private Dictionary<Transform, HealthBar> currentUsedHealthBar;


	
	/// <summary>
	/// Rebuilds the player list on every read and returns a random player's transform. It returns
	/// null when there are no players or the chosen one was destroyed, and callers then fall back
	/// to a global position.
	/// </summary>
	private Transform TargetPlayerPosition{
		get{
			players= new List<GameObject>(FindTag.instance.finds("Player",false));
			if(players==null || players.Count==0)
				return null;
            //随机获得一个玩家
			if(players.Count==1){
				if(!players[0]) return null;
				return players[0].transform;
			}  
			int id=Random.Range(0,players.Count);
			if(players[id])
				return players[id].transform;
			else {
				players.RemoveAt(id);
				return null;
			}
        }
    }
	
	#region Monobehaviors
	
	/// <summary>
	/// Creates every collection used by the spawn and health-bar methods, and registers with
	/// SceneTalkManager.
	/// </summary>
	void Awake () {
		aliveZombies=new List<GameObject>();
		deadZombies=new List<GameObject>();
		zombiesPool=new Dictionary<int, List<GameObject>>();
		avaliableHealthBarPool=new List<HealthBar>();
		currentUsedHealthBar=new Dictionary<Transform, HealthBar>();
		
		//设置场景对话管理器的生成管理器
		SceneTalkManager.instance.spawnManager=this;
	}
	
	private bool _nearByCreateZombie=false;		//在人物附近进行刷僵尸的标志
	public bool nearByCreateZombie{
		get{
			return _nearByCreateZombie;
		}
		set{
			_nearByCreateZombie=value;
			if(_nearByCreateZombie) StartCoroutine(findPathAreaTick());
		}
	}
	/// <summary>
	/// Every two seconds, while enabled and the flag holds, requests a path search of range 7000
	/// around the main player. Results arrive in findPathAreaComplete. With no player it just waits
	/// and retries.
	/// </summary>
	private IEnumerator findPathAreaTick(){
		float delay=2;
		while(enabled && nearByCreateZombie){
			//计算经过的时间
			if(Time.time - _lastFindPathAreaTime>delay){
				GameObject player=CommonFunction.getMainPlayer(false);
				if(player==null) //如果找不到玩家
	           {
					yield return new WaitForSeconds(delay);
					continue;
				}
				GameUtil.searchRangePath(player.transform.position, 7000,findPathAreaComplete);
				_lastFindPathAreaTime=Time.time;
			}
			yield return new WaitForSeconds(delay);
		}
	}
	private float _lastFindPathAreaTime=0;
	private List<Vector3> _pathAreaList;	//根据人物位置绘制的寻路区域
	/// <summary>
	/// Rebuilds the candidate spawn points from the search result, dropping any closer than 2.8 to
	/// the player by MathUtil.getSimpleDistance. An empty result or a missing player clears the old
	/// points instead.
	/// </summary>
	private void findPathAreaComplete(Events evt){
		List<Vector3> path=(List<Vector3>)evt.data.get("path");
		if(path==null ||path.Count==0){
			if(_pathAreaList!=null) _pathAreaList.Clear();
			return;
		}
		GameObject player=CommonFunction.getMainPlayer(false);
		//如果玩家死亡
		if(player==null){
			if(_pathAreaList!=null) _pathAreaList.Clear();
			return;
		}
		Vector3 pos;
		Vector3 target=player.transform.position;
		// A new list is assigned rather than the old one being cleared, so a list handed out
		// earlier by findPathArea keeps its old points.
		_pathAreaList=new List<Vector3>();
		for(int i=path.Count,j=0;j<i;j++){
			pos=path[j];
			if(MathUtil.getSimpleDistance(pos, target)<2.8f) continue;
			_pathAreaList.Add(pos);
		}
	}
	public List<Vector3> findPathArea(){
		if(_pathAreaList==null) _pathAreaList=new List<Vector3>();
		return _pathAreaList;
	}
	
	public void refreshPlayers(){
		players = new List<GameObject>(FindTag.instance.finds("Player",false));
	}
	
	/// <summary>
	/// Each call adds five hidden bars; once they are all handed out, RequireHealthBar returns
	/// null.
	/// </summary>
	public void InitialHealthBarPool () {
		for(int i=0;i<5;i++) {
			GameObject newHeathBar=Instantiate(Resources.Load("Item/HealthBar")) as GameObject;
			newHeathBar.SetActive(false);
			avaliableHealthBarPool.Add(newHeathBar.GetComponent<HealthBar>());
		}
	}
	
	#endregion
	
	//生成僵尸 
	public GameObject SpawnZombie (int zombieID, Vector3 pos) {
		//检查对象池中是否已经有
		if(!zombiesPool.ContainsKey(zombieID)) {
			zombiesPool.Add(zombieID, new List<GameObject>());
		}
		
		//尝试获取服用对象
		GameObject zombieObj=null;
		
		// A pooled zombie is free only in the UnderGround state; the first free one is reactivated
		// and taken off the dead list.
		foreach(GameObject obj in zombiesPool[zombieID]) {
			//检查是不是已经死亡
			if(obj.GetComponent<ZombieAIStateController>().CurrentState==ZombieState.UnderGround) {
				zombieObj=obj;
				zombieObj.SetActive(true);
				deadZombies.Remove(obj);
				break;
			}
		}
		
		//如果没有对应对象
		if(!zombieObj) {
			// With no free zombie of this ID, one is built through createMethod, which must be
			// assigned, and pooled for reuse.
			zombieObj=createMethod.InstantiateNewZombie(zombieID);
			zombieObj.GetComponent<EnemyStatus>().spawnManager=this;
			zombiesPool[zombieID].Add(zombieObj);
		}
		
		aliveZombies.Add(zombieObj);
		
		EnemyStatus zombieStat=zombieObj.GetComponent<EnemyStatus>();
		// Data and level are set on both paths, so reused and new zombies start from the same
		// values.
		zombieStat.data=StaticGameData.MonsterDatas[zombieID];
		zombieStat.Level=zombieLevel;
		
		zombieObj.SendMessage("SetBirthPos", pos);
		zombieObj.GetComponent<ZombieAIStateController>().SetState(ZombieState.Birthing);
		
		zombieObj.GetComponent<ZombieAIStateController>().spawner=this;
		
		//获取狂化僵尸buff
		if(spawnMadZombie){
			ZombieBuffManager buffManager=zombieObj.GetComponent<ZombieBuffManager>();
			MadBuff madBuff=new MadBuff(buffManager);
			madBuff.buffValue=madZombieExtraSpeedPer;
			buffManager.AddBuff(madBuff);
		}
		
		//执行创建僵尸的对话
		StartCoroutine(OnCreateZombie(zombieObj));
		return zombieObj;
	}
	
	/// <summary>
	/// Revives a random UnderGround zombie of any type from the dead list, starting at a random
	/// index and wrapping around. For example, with 4 dead and start 2 it checks 2, 3, 0, 1. It
	/// keeps the zombie's existing data and returns null if none is free.
	/// </summary>
	public GameObject RandomSpawnZombieFromDeadList (Vector3 pos) {
		int startIndex=Random.Range(0, deadZombies.Count);
		for(int i=0; i<deadZombies.Count; i++) {
			int index=(startIndex+i) % deadZombies.Count;
			GameObject obj=deadZombies[index];
			//检查是不是已经死亡
			if(obj.GetComponent<ZombieAIStateController>().CurrentState==ZombieState.UnderGround) {
				obj.SetActive(true);
				obj.GetComponent<EnemyStatus>().Level=zombieLevel;
				obj.SendMessage("SetBirthPos", pos);
				obj.GetComponent<EnemyController>().SetState(ZombieState.Birthing);
				obj.GetComponent<ZombieAIStateController>().spawner=this;
				
				//获取狂化僵尸buff
				if(spawnMadZombie){
					ZombieBuffManager buffManager=obj.GetComponent<ZombieBuffManager>();
					MadBuff madBuff=new MadBuff(buffManager);
					madBuff.buffValue=madZombieExtraSpeedPer;
					buffManager.AddBuff(madBuff);
				}
				
				aliveZombies.Add(obj);
				deadZombies.Remove(obj);
				StartCoroutine(OnCreateZombie(obj));
				return obj;
			}			
		}
		return null;
	}
	
	//创建僵尸后回调
	public IEnumerator OnCreateZombie(GameObject zombieGo){
		if(SceneTalkManager.instance.OnCreateZombie(zombieGo)){
			//如果任务圈中有对话，则等待任务对话结束
			yield return StartCoroutine(SceneTalkManager.instance.waitingTaskPause());
		}
		yield return null;
	}
	
	#region 僵尸在地图上按照不同的策略生成
	
	//僵尸随机生成
	public Vector3 RandomPosition (SpawnStrategy strategy) {
		// When nearby spawning is on and path points exist, an even roll returns a random path
		// point instead of using the strategy.
		if(MathUtil.randomInt(0,9)%2==0 && nearByCreateZombie && _pathAreaList!=null && _pathAreaList.Count>0){
			Vector3 target=_pathAreaList[MathUtil.randomInt(0,_pathAreaList.Count-1)];
			return target;
		}

		switch(strategy) {
		case SpawnStrategy.CloseAround:
			return CloseAroundRandomPosition();

		case SpawnStrategy.Global:
			return GlobalRandomPosition();

		case SpawnStrategy.Nearby:
			return NearbyRandomPosition();

		default:			
			return Vector3.zero;
		}
	}
	
	//在玩家附近生成
	public Vector3 CloseAroundRandomPosition () {
		Transform player=TargetPlayerPosition;
		if(!player) {
			return GlobalRandomPosition();
		}
		// The offset lies in a disc around the player; integer Random.Range(1,3) gives 1 or 2, so
		// the radius is at most 2.
		Vector2 offset2D =  Random.insideUnitCircle*Random.Range(1,3);
		Vector3 offset = new Vector3(offset2D.x, 0, offset2D.y);
		
		Vector3 visit=player.position+offset;
		foreach(SpawnArea item in spawnAreas) {
			if(item.InArea(visit)) {
				visit.y=item.height;
				return visit;
			}
		}
		
		// With no area containing the point, the area whose centre is nearest the player on the XZ
		// plane is used. spawnAreas must hold at least one area.
		SpawnArea res= spawnAreas[0];
		
		float distance=(new Vector2(player.position.x-res.centerX,player.position.z - res.centerZ)).sqrMagnitude;
		
		//找到最近的地图区域
		for(int i=1; i<spawnAreas.Count; i++) {
			float dis=(new Vector2(player.position.x-spawnAreas[i].centerX, player.position.z-spawnAreas[i].centerZ)).sqrMagnitude;
			if(dis<distance) {
				distance=dis;
				res=spawnAreas[i];
			}
		}
		
		return res.RandomInPosition();
	}
	
	//在玩家附近的生成区域中随机生成
	public Vector3 NearbyRandomPosition () {
		Transform player=TargetPlayerPosition;
		if(player==null) {
			return GlobalRandomPosition();
		}
		Vector2 offset2D =  Random.insideUnitCircle*Random.Range(1,3);
		Vector3 offset = new Vector3(offset2D.x, 0, offset2D.y);
		
		Vector3 visit=player.position+offset;
		foreach(SpawnArea item in spawnAreas) {
			if(item.InArea(visit)) {
				visit.y=item.height;
				return visit;
			}
		}
		
		// An area goes into the first slot whose stored distance it beats and replaces that slot
		// outright. For example, distances 5 then 3 both land in slot 0, leaving num at 1.
		// Random.Range(0,num) then picks only among the slots that were filled.
		SpawnArea[] smallsprAreas=new SpawnArea[3];
		float[] distances=new float[3];
		distances[0]=100000; distances[1]=100000; distances[2]=100000;
		int num=0;//查找的生成区域个数
		//找到最近的地图区域
		for(int i=0; i<spawnAreas.Count; i++) {
			float dis=(new Vector2(player.position.x-spawnAreas[i].centerX, player.position.z-spawnAreas[i].centerZ)).sqrMagnitude;
			if(distances[0]>dis) {
				distances[0]=dis;
				smallsprAreas[0]=spawnAreas[i];
				if(num<1) num=1;
			}
			else if(distances[1]>dis) {
				distances[1]=dis;
				smallsprAreas[1]=spawnAreas[i];
				if(num<2) num=2;
			}
			else if(distances[2]>dis) {
				distances[2]=dis;
				smallsprAreas[2]=spawnAreas[i];
				if(num<3) num=3;
			}
		}
		//在查找的区域中随机选择一个地图区域
		SpawnArea resArea=smallsprAreas[Random.Range(0,num)];
		
		return resArea.RandomInPosition();
	}
	
	//在整个地图上随机生成
	public Vector3 GlobalRandomPosition () {
		int i=Random.Range(0, spawnAreas.Count);
		return spawnAreas[i].RandomInPosition();
	}
	
	#endregion

	//实例化一个新的僵尸
	private GameObject InstantiateNewZombie (int zombieID) {
		GameObject newZombieObj=Instantiate(Resources.Load("Zombie/zombie_"+StaticGameData.MonsterDatas[zombieID].ModelID), 
			NearbyRandomPosition(), Quaternion.identity) as GameObject;
		newZombieObj.GetComponent<EnemyStatus>().data=StaticGameData.MonsterDatas[zombieID];
		//设定僵尸控制脚本
		newZombieObj.AddComponent<LocalEnemyController>();
		return newZombieObj;
	}
	
	#region 僵尸控制相关
	
	/// <summary>
	/// Once more than 30 are dead, the oldest leaves its pool, so it is never reused, and is
	/// destroyed three seconds later; the dead list returns to 30.
	/// </summary>
	public void OnZombieKilled (GameObject zombie) {
		deadZombies.Add(zombie);
		aliveZombies.Remove(zombie);
        
        if(deadZombies.Count>30) {
			//将最早死亡列表的僵尸清除
			GameObject delZombie=deadZombies[0];
			if(delZombie!=null) {
				zombiesPool[delZombie.GetComponent<EnemyStatus>().data.MonsterID].Remove(delZombie);
				StartCoroutine(DelayDestroy(delZombie));
			}
			deadZombies.RemoveAt(0);
		}
	}

	//杀死所有僵尸
	public void KillAllZombies () {
		// Each alive zombie goes to DieBlasting if its controller has that state, otherwise to
		// Dying; zombies with neither are left as they are.
		EnemyController controller=null;
		foreach(GameObject zombie in aliveZombies) {
			controller=zombie.GetComponent<EnemyController>();
			if(controller.HasState(ZombieState.DieBlasting)) {
				controller.SetState(ZombieState.DieBlasting);
			} else if(controller.HasState(ZombieState.Dying)) {
				controller.SetState(ZombieState.Dying);
			}

		}
	}
	
	//附加狂化buff
	public void MadAllZombies(float extraSpeedPer){
		foreach(GameObject zombie in aliveZombies) {
			ZombieBuffManager buffManager=zombie.GetComponent<ZombieBuffManager>();
			MadBuff madBuff=new MadBuff(buffManager);
			madBuff.buffValue=extraSpeedPer;
			buffManager.AddBuff(madBuff);

		}
	}

	public void RemoveAllZombies () {
	}
	#endregion
	
	#region 血条相关
	
	/// <summary>
	/// Hands out the first free bar and links it to header. Dictionary.Add throws if header already
	/// holds a bar.
	/// </summary>
	public HealthBar RequireHealthBar (Transform header) {
		if(avaliableHealthBarPool.Count==0) {
			return null;
		} else {
			HealthBar healthBar=avaliableHealthBarPool[0];
			avaliableHealthBarPool.RemoveAt(0);
			currentUsedHealthBar.Add(header, healthBar);
			healthBar.gameObject.SetActive(true);
			healthBar.followTransform=header;
			return healthBar;
		}
	}
	
	public void ReleaseHealthBar (Transform header) {
		if(currentUsedHealthBar.ContainsKey(header)) {
			HealthBar healthBar=currentUsedHealthBar[header];
			currentUsedHealthBar.Remove(header);
			healthBar.gameObject.SetActive(false);
			healthBar.followTransform=null;
			avaliableHealthBarPool.Add(healthBar);
		}
	}
	
	#endregion
	
	//延时销毁僵尸对象
	private IEnumerator DelayDestroy (GameObject zombie) {
		// Waits three seconds before destroying, then briefly again so the destroyed object
		// compares equal to null before the alive list is swept.
		yield return new WaitForSeconds(3);
		Destroy(zombie);
		yield return new WaitForSeconds(0.1f);
		
		//在aliveZombiesList中删掉空的引用
		for(int i=0; i<aliveZombies.Count; i++) {
			if(aliveZombies[i]==null) {
				Debug.Log("NULL in AliveList");
				aliveZombies.RemoveAt(i);
				// Steps back after removing so the element shifted into slot i is also checked.
				i--;
			}
		}
	}
	
	
}
