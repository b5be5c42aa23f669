/*
 * Drives one worker Role for a building as a state machine that update advances each frame. While
 * idle (DaiJi) the worker stays near the ZhanLiDian child and sometimes wanders (XingZou,
 * XingZouDianDaiJi). Once the main role's cangKu xiaoMaiCount exceeds oneTimeXiaoMaiCount it
 * switches to GongZuo. There workStatus walks it to the cangKu door, waits, deducts one batch,
 * carries the batch to ZhanLiDian, hides it while the building's FengCheShanYe animation plays,
 * then returns and sends the add-goods order. Path requests come back through findPathComplete.
 * setBuildingGo must find ZhanLiDian before start, because start reads its position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VelteLix {
	public class FengCheAI : AiInterface {
		/// <summary>
		/// These workStatus values are only checked while status is GongZuo.
		/// </summary>
		public static string GZ_DaiJi = "GZ_DaiJi";
		public static string GZ_GoCangKu = "GZ_GoCangKu";
		public static string GZ_CangKuDaiJi = "GZ_CangKuDaiJi";
		public static string GZ_BaoXiaoMaiGoFengChe = "GZ_BaoXiaoMaiGoFengChe";
		public static string GZ_MoMianFen = "GZ_MoMianFen";
		public static string GZ_BaoMianFenGoCangKu = "GZ_BaoMianFenGoCangKu";
		private Role _role;
		private GameObject _zhanLiDianGo;
		/// <summary>
		/// Zero means the idle timer has not started; the idle branch of update then sets it.
		/// </summary>
		private float _startDaiJiTime = 0;
		private float _startXingZouDianDaiJiTime = 0;
		/// <summary>
		/// Last seen position of ZhanLiDian; when it moves, the idle branch paths the role to the
		/// new spot.
		/// </summary>
		private Vector3 _zhanLiOldPos = Vector3.zero;
		public FengCheAI() {

		}
		public override void setBuildingGo(GameObject go) {
			base.setBuildingGo(go);
			if(go==null) {
				return;
			}
			if(_saveData==null) {
				return;
			}
			// ZhanLiDian is searched under _saveData's gameObject, not under go, so _saveData must
			// be set first.
			_zhanLiDianGo = GameObjectUtil.findChild(_saveData.gameObject, "ZhanLiDian");
			if(_zhanLiDianGo==null) {
				Debug.Log("_zhanLiDianGo is null");
				return;
			}
		}
		public override void start() {
			base.start();
			_role = new Role("R_MoFangGong", SceneManager.instance.getCurrentSceneGO());
			_role.groupName = GameConstants.defence;
			_role.sprite.show();
			_role.sprite.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			_role.start();
			_zhanLiOldPos = _zhanLiDianGo.transform.position;
			// Backdating the idle start staggers workers. With timer 100 and a random 15, the
			// start is 85, so the first idle check already sees 15 units elapsed.
			_startDaiJiTime = getTimer() - MathUtil.random(0f, 20f);
			status = DaiJi;
		}
		public override bool update() {
			if(base.update()==false) {
				return false;
			}
			if(status==string.Empty||status==DaiJi) {
				if(_startDaiJiTime==0) {
					_startDaiJiTime = getTimer();
				}
				Vector3 p0 = _role.sprite.position;
				// Casting to int truncates toward zero, so any point with |x| and |y| below 1
				// counts as the origin. For example (0.7, -0.4) becomes (0, 0), and the role is
				// snapped onto ZhanLiDian.
				p0.x = ((int)p0.x);
				p0.y = ((int)p0.y);
				if(p0.x==0&&p0.y==0) {
					_role.sprite.position = _zhanLiDianGo.transform.position;
				}
				if(MathUtil.comparePosition(_zhanLiDianGo.transform.position, _zhanLiOldPos)==false) {
					_zhanLiOldPos = _zhanLiDianGo.transform.position;
					findPath(_role.sprite.position, _zhanLiDianGo.transform.position, findPathComplete);
				}
				// Stock is checked before the wander timer, so work takes priority. The test is
				// strictly greater, so a count equal to oneTimeXiaoMaiCount starts no work.
				if(GameData.mainRole.cangKu.xiaoMaiCount>GoodsConstants.oneTimeXiaoMaiCount) {
					status = GongZuo;
					workStatus = GZ_DaiJi;
				} else if(getTimer()-_startDaiJiTime>MathUtil.random(1f, 20f)) {
					status = XingZou;
					findPath(_role.sprite.position, findNearRandomPos(_zhanLiDianGo.transform.position), findPathComplete);
				}
			} else if(status==XingZou) {
				if(_role.isWalking()==false) {
					status = XingZouDianDaiJi;
					_startXingZouDianDaiJiTime = getTimer();
					playChatCloud(_role.libraryName, _role.sprite.position);
				}
			} else if(status==XingZouDianDaiJi) {
				if(getTimer()-_startXingZouDianDaiJiTime>MathUtil.random(1f, 5f)) {
					if(GameData.mainRole.cangKu.xiaoMaiCount>GoodsConstants.oneTimeXiaoMaiCount) {
						status = GongZuo;
						workStatus = GZ_DaiJi;
					} else {
						status = DaiJi;
						_startDaiJiTime = getTimer();
					}

				}
			} else if(status==GongZuo) {
				// Stock is checked again here; if it dropped, the worker falls back to DaiJi or
				// XingZou depending on whether it is still walking.
				if(workStatus==GZ_DaiJi) {
					if(GameData.mainRole.cangKu.xiaoMaiCount>GoodsConstants.oneTimeXiaoMaiCount) {
						workStatus = GZ_GoCangKu;
						findPath(_role.sprite.position, getCangKuMenPosition(), findPathComplete);
					} else if(_role.isWalking()==false) {
						status = DaiJi;
					} else {
						status = XingZou;
					}
				} else if(workStatus==GZ_GoCangKu) {
					if(_role.isWalking()==false) {
						// Arrival means stopping within two tiles of the cangKu door. A worker
						// that stops short is sent a new path and tries again.
						if(MathUtil.getSimple2DDistance(_role.sprite.position, getCangKuMenPosition())<GameConstants.tileW*2) {
							if(GameData.mainRole.cangKu.xiaoMaiCount>GoodsConstants.oneTimeXiaoMaiCount) {
								workStatus = GZ_CangKuDaiJi;
								_startTime = getTimer();
							} else if(_role.isWalking()==false) {
								status = DaiJi;
							} else {
								status = XingZou;
							}
						} else {
							workStatus = GZ_GoCangKu;
							findPath(_role.sprite.position, getCangKuMenPosition(), findPathComplete);
						}
					}
				} else if(workStatus==GZ_CangKuDaiJi) {
					if(getTimer()-_startTime>GoodsConstants.fengCheCangKuDelay) {
						if(GameData.mainRole.cangKu.xiaoMaiCount>GoodsConstants.oneTimeXiaoMaiCount) {
							// The batch is taken from cangKu only after the delay and a fresh
							// check, so a count that changed during the wait is respected.
							GameData.mainRole.cangKu.xiaoMaiCount -= GoodsConstants.oneTimeXiaoMaiCount;
							workStatus = GZ_BaoXiaoMaiGoFengChe;
							findPath(_role.sprite.position, _zhanLiDianGo.transform.position, findPathComplete);
						} else if(_role.isWalking()==false) {
							status = DaiJi;
						} else {
							status = XingZou;
						}
					}
				} else if(workStatus==GZ_BaoXiaoMaiGoFengChe) {
					if(_role.isWalking()==false) {
						if(MathUtil.getSimple2DDistance(_role.sprite.position, _zhanLiDianGo.transform.position)<GameConstants.tileW*2) {
							workStatus = GZ_MoMianFen;
							_startTime = getTimer();
							// The worker stays hidden for the whole GZ_MoMianFen wait and
							// reappears on the default layer once moMianFenDelay has passed.
							_role.sprite.layerHide();
							tk2dSpriteAnimator tsa = GameUtil.getSpriteAnimation(_buildingGo, "FengCheShanYe");
							if(tsa!=null) {
								tsa.Play();
							}
						} else {
							workStatus = GZ_BaoXiaoMaiGoFengChe;
							findPath(_role.sprite.position, _zhanLiDianGo.transform.position, findPathComplete);
						}
					}
				} else if(workStatus==GZ_MoMianFen) {
					if(getTimer()-_startTime>GoodsConstants.moMianFenDelay) {
						tk2dSpriteAnimator tsa = GameUtil.getSpriteAnimation(_buildingGo, "FengCheShanYe");
						if(tsa!=null) {
							tsa.Stop();
						}
						workStatus = GZ_BaoMianFenGoCangKu;
						_role.sprite.layerShow(GameConstants.defaultLayer);
						findPath(_role.sprite.position, getCangKuMenPosition(), findPathComplete);
					}
				} else if(workStatus==GZ_BaoMianFenGoCangKu) {
					if(_role.isWalking()==false) {
						if(MathUtil.getSimple2DDistance(_role.sprite.position, getCangKuMenPosition())<GameConstants.tileW*2) {
							// Returning to GZ_CangKuDaiJi restarts the cycle, so the worker keeps
							// carrying batches while stock stays above one batch.
							// sendAddGoodsOrder runs once per delivered batch.
							workStatus = GZ_CangKuDaiJi;
							_startTime = getTimer();
							sendAddGoodsOrder();
						} else {
							workStatus = GZ_BaoMianFenGoCangKu;
							findPath(_role.sprite.position, getCangKuMenPosition(), findPathComplete);
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// The event's "list" holds grid points whose x and z are converted by getGridToPixel into
		/// x and y, with z left at zero. The result is queued on the role.
		/// </summary>
		private void findPathComplete(Events evt) {
			if(evt==null||evt.data==null) {
				return;
			}
			List<Vector3> src = (List<Vector3>)evt.data.get("list");
			List<Vector3> dst = null;
			if(src==null) {
				return;
			}
			dst = new List<Vector3>();
			for(int i = 0; i<src.Count; i++) {
				Vector2 v = GridUtil.getGridToPixel(src[i].x, src[i].z);
				Vector3 p0 = Vector3.zero;
				p0.x = v.x;
				p0.y = v.y;
				dst.Add(p0);
			}
			_role.addPathTask(dst);
		}
		/// <summary>
		/// Frees the role and drops _saveData, so setBuildingGo cannot find ZhanLiDian again until
		/// _saveData is set.
		/// </summary>
		public override void free() {
			base.free();
			if(_role!=null) {
				_role.free();
			}
			_saveData = null;
		}
	}
}
