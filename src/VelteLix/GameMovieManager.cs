/*
 * A lazily created singleton that plays pooled cutscenes. play takes a GameObject from GamePool,
 * starts its USSequencer, pauses GameData.followTarget and schedules movieComplete through
 * BatchManager. movieComplete stops the sequencer, returns the object to the pool, resumes
 * following and calls the optional callback with the scheduling event. The constructor starts a
 * Timer.
 */
using UnityEngine;

namespace VelteLix
{
/// <summary>
/// 游戏动画管理器
/// </summary>
public class GameMovieManager : EventDispatcher {
	
	private static GameMovieManager _instance;
	
	public GameMovieManager() {
		init();
	}
	
	public static GameMovieManager instance {
		get {
			if (_instance == null) {
				_instance = new GameMovieManager();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	private void init() {
		_timer = new Timer(1000, 0);
		_timer.addEventListener(Events.TIMER, timerHandler);
		_timer.start();
	}
	
	/// <summary>
	/// 播放动画
	/// </summary>
	/// <returns>The movie.</returns>
	/// <param name="movieName">Movie name.</param>
	public void play(string movieName) {
		play(movieName, null);
	}
	/// <summary>
	/// 播放动画
	/// </summary>
	/// <returns>The movie.</returns>
	/// <param name="movieName">Movie name.</param>
	/// <param name="completeMethod">Complete method.</param>
	public void play(string movieName, Dispatcher.Method completeMethod) {
		FollowTarget followTarget;
		
		GameObject go = GamePool.instance.createGameObject(movieName);
		// A missing pooled object, or one without a USSequencer, returns without calling
		// completeMethod.
		if (go == null) {
			return ;	
		}
		
		USSequencer sequencer = go.GetComponent<USSequencer>();
		if (sequencer == null) {
			return ;	
		}
		
		GameObjectUtil.show(go);
		sequencer.Play();
		followTarget = GameData.followTarget;
		if (followTarget != null) {
			followTarget.stopFollow();
		}
		Events evt = new Events();
		evt.data.put("go", go);
		evt.data.put("completeMethod", completeMethod);
		// Cleanup runs 0.1 s after the sequence's duration, e.g. at 3.1 s for a 3 s sequence.
		BatchManager.instance.addTask(evt, movieComplete, sequencer.Duration + 0.1f);
	}
	/// <summary>
	/// 动画完成了
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void movieComplete(Events evt) {
		if (evt == null || evt.data == null) {
			return ;
		}
		
		FollowTarget followTarget;
		Dispatcher.Method completeMethod;
		
		GameObject go = (GameObject)evt.data.get("go");
		if(go != null){
			USSequencer sequencer = go.GetComponent<USSequencer>();
			if (sequencer != null) {
				sequencer.Stop();
			}
			GamePool.instance.gcGameObject(go);
		}
		followTarget = GameData.followTarget;
		if (followTarget != null) {
			followTarget.startFollow();
		}
		completeMethod = (Dispatcher.Method)evt.data.get("completeMethod");
		if (completeMethod != null) {
			// The callback receives the same event, so it can read "go" from its data, though that
			// object is already back in the pool.
			completeMethod(evt);
		}
	}
	
	private Timer _timer;
	/// <summary>
	/// 定时时间周期
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void timerHandler(Events evt) {

	}
}
}
