/*
 * Keeps one resident Role moving around a building's ZhanLiDian point. The resident idles, walks
 * to a random nearby spot, pauses with a chat cloud, and repeats. It is hidden during a city
 * attack, in editor mode, or while the building's bean has isLevelUp set, the flag
 * LevelUpBuidlingAI's setBuildingGo raises. update frees the resident when the building is gone or
 * back in the pool. start replaces any existing role and places the new one on ZhanLiDian.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix {
	public class MinFangAI : AiInterface {
		private Role _role;
		private GameObject _zhanLiDianGo;
		private float _startDaiJiTime = 0;
		private float _startXingZouDianDaiJiTime = 0;
		private Vector3 _zhanLiOldPos = Vector3.zero;
		private bool _hideModule = false;
		public MinFangAI() {
		}
		public override void setBuildingGo(GameObject go) {
			base.setBuildingGo(go);
			if(go==null) {
				return;
			}
			if(_saveData==null) {
				return;
			}
			_zhanLiDianGo = GameObjectUtil.findChild(_saveData.gameObject, "ZhanLiDian");
			if(_zhanLiDianGo==null) {
				Debug.Log("_zhanLiDianGo is null");
				return;
			}
			_zhanLiOldPos = _zhanLiDianGo.transform.position;
		}
		public override void start() {
			base.start();
			// An existing role is freed before a new one is created, so repeated start calls leave
			// only one resident.
			if(_role!=null) {
				_role.free();
				_role = null;
			}
			_role = new Role("R_LaoFuRen", SceneManager.instance.getCurrentSceneGO());
			_role.groupName = GameConstants.defence;
			_role.sprite.show();
			_role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			_role.sprite.position = Vector3.zero;
			_role.start();
			// Backdating by 0 to 20 timer units staggers when residents first start to wander.
			_startDaiJiTime = getTimer() - MathUtil.random(0f, 20f);
			status = DaiJi;
			_hideModule = false;
			if(_zhanLiDianGo!=null) {
				_role.sprite.position = _zhanLiDianGo.transform.position;
			} else {
				Debug.Log("_zhanLiDianGo is null");
			}
			update();
		}
		public override bool update() {
			if(base.update()==false) {
				return false;
			}
			// A building that is gone or returned to the pool frees this resident and ends
			// this update.
			if(_buildingGo==null||GamePool.instance.isGC(_buildingGo)) {
				free();
				return false;
			}
			// && binds tighter than ||, so isLevelUp is only read when _buildingBean is not null.
			if(CitySceneManager.instance.isAttackCity()||_buildingBean!=null&&_buildingBean.isLevelUp||CityModule.instance.isEditorModule) {
				// Hiding is applied once; later frames in these modes only return false.
				if(status!=WarHide &&_hideModule==false) {
					_hideModule = true;
					status = WarHide;
					_role.sprite.hide();
					_role.sprite.position = _zhanLiDianGo.transform.position;
				}
				return false;
			}
			// The first frame after the hiding mode ends shows the resident again and returns it
			// to DaiJi.
			if(status==WarHide) {
				_role.sprite.show();
				status = DaiJi;
				_hideModule = false;
			} else if(status==string.Empty||status==DaiJi) {
				// Without ZhanLiDian the resident stays idle and never moves.
				if(_zhanLiDianGo==null) {
					return true;
				}
				if(_startDaiJiTime==0) {
					_startDaiJiTime = getTimer();
				}
				if(getTimer()-_startDaiJiTime>MathUtil.random(1f, 20f)) {
					status = XingZou;
					findPath(_role.sprite.position, findNearRandomPos(_zhanLiDianGo.transform.position), findPathComplete);
				}
				Vector3 p0 = _role.sprite.position;
				// An exact zero in x and z means the resident was never placed, so it is snapped
				// onto ZhanLiDian.
				if(p0.x==0&&p0.z==0) {
					_role.sprite.position = _zhanLiDianGo.transform.position;
				}
				if(MathUtil.comparePosition(_zhanLiDianGo.transform.position, _zhanLiOldPos)==false) {
					_zhanLiOldPos = _zhanLiDianGo.transform.position;
					findPath(_role.sprite.position, _zhanLiDianGo.transform.position, findPathComplete);
				}
			} else if(status==XingZou) {
				if(_role.isWalking()==false) {
					status = XingZouDianDaiJi;
					_startXingZouDianDaiJiTime = getTimer();
					playChatCloud(_role.libraryName, _role.sprite.position);
				}
			} else if(status==XingZouDianDaiJi) {
				// A new pause length from 1 to 5 is drawn every frame before returning to DaiJi.
				if(getTimer()-_startXingZouDianDaiJiTime>MathUtil.random(1f, 5f)) {
					status = DaiJi;
					_startDaiJiTime = getTimer();
				}
			}
			return true;
		}
		/// <summary>
		/// The path list is queued on the role unchanged.
		/// </summary>
		private void findPathComplete(Events evt) {
			if(evt==null||evt.data==null) {
				return;
			}
			List<Vector3> src = (List<Vector3>)evt.data.get("list");
			if(src==null) {
				return;
			}
			_role.addPathTask(src);
		}
		/// <summary>
		/// Frees the role and drops ZhanLiDian and _saveData, so setBuildingGo must run again
		/// before the resident can move.
		/// </summary>
		public override void free() {
			base.free();
			if(_zhanLiDianGo!=null) {
				_zhanLiDianGo = null;
			}
			if(_role!=null) {
				_role.free();
			}
			_saveData = null;
		}
	}
}
