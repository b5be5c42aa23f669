/*
 * Builds a server-side zombie with the same prefab load and monster data as the client path, but
 * with a ServerEnemyController attached.
 */
using UnityEngine;
//服务端生成僵尸对象
public class CreateServerZombieObj : ICreateZombieObj {

  public GameObject InstantiateNewZombie(int zombieTypeID) {
		GameObject newZombieObj=Object.Instantiate(
			Resources.Load("Zombie/zombie_"+StaticGameData.MonsterDatas[zombieTypeID].ModelID),Vector3.zero,Quaternion.identity) as GameObject;
		newZombieObj.GetComponent<EnemyStatus>().data=StaticGameData.MonsterDatas[zombieTypeID];
		//绑定僵尸控制脚本
		newZombieObj.AddComponent<ServerEnemyController>();
		return newZombieObj;
	}

}
