/*
 * Runs a worker Role beside a building while it levels up. setBuildingGo marks the building's bean
 * as levelling up, places a pooled SA_LevelUpBuilding object on it and collects its stand1 to
 * stand4 children as walk points. start creates the role, looks up the level-up entry for the next
 * level and, when levelUpTime is set, enters LevelUp. update finishes the upgrade once its time
 * has passed, hides everything during a city attack or editor mode, moves the worker between
 * stands playing GengDi, and otherwise lets it idle and wander. levelUpComplete clears the flag,
 * shrinks and later hides the object, sends the worker off and plays an effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace VelteLix {
	/// <summary>
	/// 升级建筑AI
	/// </summary>
	public class LevelUpBuidlingAI : AiInterface {
		public static string Sub_LevelUpWalk = "Sub_LevelUpWalk";
		public static string Sub_LevelUpWork = "Sub_LevelUpWork";
		private SceneBuildingBean _levelUpBuildingBean;
		private BuildingLevelUpXMLBean _levelUpBean;
		private GameObject _levelUpOutGo;
		private List<Transform> _levelUpStandList = new List<Transform>();
		/// <summary>
		/// Server time in milliseconds when the upgrade began; 0 means no upgrade is running.
		/// </summary>
		private long _levelUpTime;
		/// <summary>
		/// Index into _levelUpStandList; it wraps back to 0 after the last stand.
		/// </summary>
		private int _standIndex = 0;
		private XffectPlayer _effectPlayer;
		private Role _role;
		private GameObject _zhanLiDianGo;
		private float _startDaiJiTime = 0;
		private float _startXingZouDianDaiJiTime = 0;
		private Vector3 _zhanLiOldPos = Vector3.zero;
		private bool _hideModule = false;
		/// <summary>
		/// Where the worker walks and the level-up object is moved when the upgrade completes; it
		/// starts at Vector3.zero.
		/// </summary>
		private Vector3 _completePos = Vector3.zero;
		public LevelUpBuidlingAI() {
		}
		public long levelUpTime {
			set {
				_levelUpTime = value;
			}
			get {
				return _levelUpTime;
			}
		}
		public override void setBuildingGo(GameObject buildingGo) {
			base.setBuildingGo(buildingGo);

			if(buildingGo==null) {
				return;
			}

			SceneBuildingBean buildBean = GameUtil.getBuildBean(buildingGo);
			if(buildBean==null) {
				return;
			}

			//升级属性赋值
			_levelUpBuildingBean = buildBean;
			_levelUpBuildingBean.isLevelUp = true;

			_standIndex = 0;
			// The object is taken from the pool once and reused on later calls. free returns it to
			// the pool and nulls it, so the next call takes a new one.
			if(_levelUpOutGo==null) {
				_levelUpOutGo = GamePool.instance.createGameObject("SA_LevelUpBuilding");
			}
			GameObjectUtil.show(_levelUpOutGo);
			_levelUpOutGo.transform.position = _levelUpBuildingBean.go.transform.position;
			int tLen = _levelUpOutGo.transform.childCount;
			HashMap tHashMap = new HashMap();
			for(int index = 0; index<tLen; index++) {
				Transform childTranform = _levelUpOutGo.transform.GetChild(index);
				if(childTranform==null) {
					continue;
				}
				tHashMap.put(childTranform.name, childTranform.transform);
			}
			_levelUpStandList.Clear();
			// stand1 must exist, because its gameObject is read at once to become ZhanLiDian.
			_levelUpStandList.Add((Transform)tHashMap.get("stand1"));
			_levelUpStandList.Add((Transform)tHashMap.get("stand2"));
			_levelUpStandList.Add((Transform)tHashMap.get("stand3"));
			_levelUpStandList.Add((Transform)tHashMap.get("stand4"));

			_standIndex = 0;
			_zhanLiDianGo = _levelUpStandList[_standIndex].gameObject;

			_zhanLiOldPos = _zhanLiDianGo.transform.position;
		}
		public override void start() {
			base.start();

			if(_role==null) {
				_role = new Role("R_NongFu", SceneManager.instance.getCurrentSceneGO());
			}
			if(_buildingGo!=null) {
				// start calls setBuildingGo again, so the object and stands are rebuilt after stop
				// has freed them.
				setBuildingGo(_buildingGo);
			} else {
				return;
			}
			if(_zhanLiDianGo==null) {
				return;
			}
			_role.groupName = GameConstants.defence;
			_role.sprite.show();
			_role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			_role.sprite.position = Vector3.zero;
			_role.start();
			_startDaiJiTime = getTimer() - MathUtil.random(0f, 20f);
			status = DaiJi;
			_hideModule = false;
			// The key is the next level as a string: level 3 looks up "4".
			_levelUpBean = (BuildingLevelUpXMLBean)GameData.buildingLevelUpXMLMap.get(_buildingBean.level+1+"");
			if(_levelUpTime>0) {
				// If more than 10000 ms have passed since the upgrade began, the worker is placed
				// on the stand directly; otherwise it walks there from the origin.
				if(TimeUtil.serverTimeMillis()-_levelUpTime>10000L) {
					_role.sprite.position = _zhanLiDianGo.transform.position;
				} else {
					findPath(_role.sprite.position, _zhanLiDianGo.transform.position, findPathComplete);
				}
				status = LevelUp;
				workStatus = Sub_LevelUpWalk;
			}
			// The configured levelUpTime is multiplied by 1000 to match milliseconds. With 60 and
			// a start of 1,000,000, completion comes once server time passes 1,060,000.
			if(_levelUpBean!=null && TimeUtil.serverTimeMillis()-_levelUpTime > _levelUpBean.levelUpTime * 1000f) {
				//升级完成
				levelUpComplete();

			}
			// Running one update at once applies hiding or completion on the first frame.
			update();
		}
		/// <summary>
		/// Restoring _buildingGo after free lets a later start call setBuildingGo again.
		/// </summary>
		public override void stop() {
			GameObject temp = this._buildingGo;//保存一下要不然free要调用会变为null
			base.stop();
			this.free();
			_buildingGo = temp;
		}
		public override bool update() {
			if(base.update()==false) {
				return false;
			}


			if(_levelUpBean!=null&&_levelUpTime>0) {
				// The frame that completes the upgrade returns false and skips the rest of update.
				if(TimeUtil.serverTimeMillis()-_levelUpTime > _levelUpBean.levelUpTime * 1000f) {//如果时间到了
					levelUpComplete();//完成升级
					return false;

				}
			}

			// During an attack or editor mode the worker and object are hidden, and every frame
			// returns false until the mode ends.
			if(CitySceneManager.instance.isAttackCity()||CityModule.instance.isEditorModule) {
				if(status!=WarHide||_hideModule==false) {
					_hideModule = true;
					status = WarHide;
					_role.sprite.hide();
					_role.sprite.position = _zhanLiDianGo.transform.position;
					GameObjectUtil.hide(_levelUpOutGo);
				}
				return false;
			}
			if(status==LevelUp) {
				if(workStatus==Sub_LevelUpWork) {
					// A new threshold from 2 to 5 is drawn every frame, so the work time at a
					// stand varies.
					if(getTimer()-_startDaiJiTime>MathUtil.random(2f, 5f)) {
						workStatus = Sub_LevelUpWalk;
						_startDaiJiTime = getTimer();
						// The stands are visited in order. From index 3 the increment gives 4,
						// which wraps to 0, so the cycle is stand1 to stand4 and back.
						_standIndex++;
						if(_standIndex>=_levelUpStandList.Count) {
							_standIndex = 0;
						}
						_role.walk(_levelUpStandList[_standIndex].position, true);
					}
				} else if(workStatus==Sub_LevelUpWalk) {
					if(_role.isWalking()==false) {
						// A worker more than 1 unit from its stand is sent a new path; only a
						// close one faces the building and starts GengDi.
						if(Vector3.Distance(_levelUpStandList[_standIndex].position, _role.sprite.position)>1) {
							findPath(_role.sprite.position, _levelUpStandList[_standIndex].position, findPathComplete);
						} else {
							_startDaiJiTime = getTimer();
							workStatus = Sub_LevelUpWork;
							_role.lookAt(_buildingGo.transform.position);
							_role.addAnimationTask("GengDi",0,true);
						}
					}
				}
			} else if(status==WarHide) {
				// On the first normal frame after hiding, everything is shown again, and the
				// worker resumes LevelUp or idles depending on _levelUpTime.
				_role.sprite.show();
				GameObjectUtil.show(_levelUpOutGo);
				if(_levelUpTime>0) {//如果在升级则进行升级走动 
					status = LevelUp;
					workStatus = Sub_LevelUpWalk;

				} else {//否则进行待机走动

					status = DaiJi;
				}
				_hideModule = false;
			} else if(status==string.Empty||status==DaiJi) {
				if(_startDaiJiTime==0) {
					_startDaiJiTime = getTimer();
				}
				if(getTimer()-_startDaiJiTime>MathUtil.random(1f, 20f)) {
					status = XingZou;
					findPath(_role.sprite.position, findNearRandomPos(_zhanLiDianGo.transform.position), findPathComplete);
				}
				Vector3 p0 = _role.sprite.position;
				// An exact zero in x and z marks a worker that has not been placed yet; it is
				// snapped onto ZhanLiDian.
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
				if(getTimer()-_startXingZouDianDaiJiTime>MathUtil.random(1f, 5f)) {
					status = DaiJi;
					_startDaiJiTime = getTimer();
				}
			}

			return true;

		}
		/// <summary>
		/// The path list is queued unchanged, without the grid-to-pixel conversion used in
		/// FengCheAI.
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
		public void levelUpComplete() {
			// The guard skips the call when no upgrade is running or during an attack or editor
			// mode. Setting _levelUpTime to 0 makes each upgrade complete only once.
			if(this._levelUpTime==0||CitySceneManager.instance.isAttackCity()||CityModule.instance.isEditorModule) {
				return;
			}
			if(_levelUpBuildingBean!=null) {
				_levelUpBuildingBean.isLevelUp = false;
			}
			_levelUpTime = 0;
			// The object is scaled now; levelUpDelayComplete moves and hides it later through the
			// batch task.
			GameUtil.scaleAnimation(_levelUpOutGo, 0.1f);
			BatchManager.instance.addTask(null, levelUpDelayComplete, 1);
			findPath(_role.sprite.position, _completePos, findPathComplete);
			status = XingZou;
			playEffect(_buildingGo.transform.position);
		}
		private void levelUpDelayComplete(Events evt) {
			if(_levelUpOutGo!=null) {
				_levelUpOutGo.transform.position = _completePos;
				GameObjectUtil.hide(_levelUpOutGo);
			}
		}
		private void playEffect(Vector3 pos) {
			GameObject obj = this._buildingGo;
			// One XffectPlayer is added to the building and reused; it is set up again before
			// every play.
			if(_effectPlayer==null) {
				_effectPlayer = obj.AddComponent<XffectPlayer>();
			}
			if(_effectPlayer!=null) {
				_effectPlayer.effectName = "e_huoyanguaiwusiwang";
				_effectPlayer.offset = Vector3.zero;
				_effectPlayer.isMoveEffect = false;
				_effectPlayer.init();
			}
			_effectPlayer.setPosition(pos);
			_effectPlayer.play();
		}

		/// <summary>
		/// Returns the level-up object to the pool and frees the role and the effect, so start must
		/// rebuild them.
		/// </summary>
		public override void free() {
			base.free();

			if(_zhanLiDianGo!=null) {
				_zhanLiDianGo = null;
			}
			if(_role!=null) {
				_role.free();
				_role = null;
			}
			if(_effectPlayer!=null) {
				_effectPlayer.free();
				_effectPlayer = null;
			}
			if(_levelUpOutGo!=null) {
				GamePool.instance.gcGameObject(_levelUpOutGo);
				_levelUpOutGo = null;
			}
		}
	}
}
