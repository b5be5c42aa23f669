using UnityEngine;
//单机生成僵尸对象
public class CreateLocalZombieObj : ICreateZombieObj {

	/// <summary>
	/// Loads the model prefab named by the monster's ModelID, sets its data and attaches the
	/// single-player controller; the caller places it.
	/// </summary>
	public GameObject InstantiateNewZombie(int zombieTypeID) {
		GameObject newZombieObj=Object.Instantiate(
			Resources.Load("Zombie/zombie_"+StaticGameData.MonsterDatas[zombieTypeID].ModelID),Vector3.zero,Quaternion.identity) as GameObject;
		newZombieObj.GetComponent<EnemyStatus>().data=StaticGameData.MonsterDatas[zombieTypeID];
		//绑定僵尸控制脚本
		newZombieObj.AddComponent<LocalEnemyController>();
		return newZombieObj;
	}

}
