/*
 * Lets a role plant a landmine by holding still. readySkill checks the shared landmine list from
 * CitySceneManager and the role's spacing from existing mines, then starts a planting phase marked
 * by _startPutLandmineTime. update finishes it after 5 timer units by creating a landmine role at
 * the spot, or cancels it if the role moves or is attacked. isRunning blocks a second start until
 * then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix{
	public class SkillModuleArmyDiLei : SkillModule{
		private List<Role> _landmineList;
		private float _startPutLandmineTime = 0;
		private Vector3 _putLandminePos = Vector3.zero;
		public SkillModuleArmyDiLei()
		{
		}
		
		public override void init(Role r){
			base.init(r);
			_landmineList = CitySceneManager.instance.landmineList;
		}
		
		public override bool readySkill(){
			if(!base.readySkill()){
					return false;
			}
			if(isRunning){
				Debug.Log("last skill is running!");
				return false;
			}

			// Refuses once the list holds more than maxLandmineCount entries.
			if(_landmineList == null || _landmineList.Count > GameConstants.maxLandmineCount){
				return false;
			}
			if(role.attackedList.Count > 0){
				return false;
			}

			Vector3 rolePosition = role.sprite.position;
			Vector3 landminePosition;
			Role r;
			float distance;
			int size = _landmineList.Count;
			int neaberSize = 0;
			// Any mine within 1 on the XZ plane blocks planting, as do five or more mines within
			// 6; e.g. mines at 2, 3, 4, 5 and 5.5 block it.
			for(int i=0;i<size;i++){
				r = _landmineList[i];
				if(r == null){
					continue;
				}
				landminePosition = r.sprite.position;
				distance = MathUtil.distanceXZ(rolePosition,landminePosition);
				if(distance < 1f){
					return false;
				}else if(distance < 6f){
					neaberSize++;
				}
			}

			if(neaberSize >= 5){
				return false;
			}

			isRunning = true;
			_startPutLandmineTime = getTimer();
			_putLandminePos = role.sprite.position;
			role.standUp = false;
			role.addAnimationTask(AnimationType.XiuXian,0,true);
			return true;
		}
		
		public override void receiveSkill(Role activeRole,int skillIndex,float delay){
			base.receiveSkill(activeRole,skillIndex,delay);
		}
		
		public override void dead(){
			base.dead();
		}
		
		public override void update(){
			base.update();
			// Zero means no planting is in progress.
			if(_startPutLandmineTime > 0){
				if(getTimer() - _startPutLandmineTime > 5){
					_startPutLandmineTime = 0;
					role.standUp = true;
					isRunning = false;
					// The mine is a defence-group Role placed at the planter's current position.
					// It gets one DynamicGridObstacle component and is then registered with the
					// scene.
					Role r = new Role("R_Landmine");
					r.groupName = GameConstants.defence;
					r.subGroupName = GameConstants.followSoldier;
					r.gunGoodsID = string.Empty;
					r.sprite.position = role.sprite.position;
					r.sprite.show();
					r.start();
					GameObject unityGo = r.sprite.unityGO;
					if(unityGo != null && unityGo.GetComponent<DynamicGridObstacle>() == null){
						unityGo.AddComponent<DynamicGridObstacle>();
					}
					CitySceneManager.instance.addLandmine(r);
				}else if(!MathUtil.comparePosition(role.sprite.position,_putLandminePos,0.5f) || role.attackedList.Count > 0){
					role.standUp = true;
					isRunning = false;
					_startPutLandmineTime = 0;
				}
			}
		}
		
		public override void free(){
			base.free();
		}
		
		public override bool activeAIUpdate(){
			if(!base.activeAIUpdate()){
				return false;
			}
			return true;
		}
		
		public override bool skillActiveStart(){
			base.skillActiveStart();
			return true;
		}
		
		public override void skillActiveStop(){
			base.skillActiveStop();
		}
	}
}
