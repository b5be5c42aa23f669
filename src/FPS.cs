/*
 * Shows an on-screen frame-rate counter and watches the main tick, and persists across scene
 * loads. Update counts frames; once more than updateInterval seconds of real time pass, it
 * publishes the rate to GameData.fps and a running average to GameData.fpsPercent. OnGUI shows the
 * rate as a button in the top-right corner outside release builds.
 */
using UnityEngine;
using VelteLix;

[AddComponentMenu("Game/FPS")]
public class FPS : MonoBehaviour
{
	private double lastInterval;
	private float frames;
	private float updateInterval = 1;
	private Rect _rect = new Rect (0, 0, 70, 20);
	private string _label = string.Empty;
	private float _fpsCount;
	private float _fpsTotal;
	private long _lastFpsTime;
	private int _tickCount;
	private float _lastTickCountChangeTime;

	void Start ()
	{
		Object.DontDestroyOnLoad (this.gameObject);

		_rect.x = Screen.width - _rect.width;
		_rect.y = 0;
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	void OnGUI ()
	{
		if (GameData.isRelease) {
			return;
		}

		GUI.color = new Color (1, 1, 1);
		if (GUI.Button (_rect, _label)) {
			string txt = "step:" + GameData.tickStep + " count:" + GameData.tickCount;
			Debug.Log (txt);
		}
	}

	void Update ()
	{
		checkMainTick ();

		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			// For example, 45 frames over 1.5 seconds gives 30 fps.
			float fpsNow = frames / (timeNow - (float)lastInterval);

			float f2 = 0;
			
			string str = fpsNow.ToString ("f2") + "fps";
			_label = str;
			frames = 0;
			lastInterval = timeNow;

			GameData.fps = fpsNow;

			f2 = fpsNow;
			// Rates below 10 count as 10 in the average.
			if (f2 < 10) {
				f2 = 10;
			}
			
			// The average restarts from the current sample once more than 120000 ms have passed
			// since the last restart.
			if (TimeUtil.currentTimeMillis () - _lastFpsTime > 2 * 60 * 1000) {
				
				_lastFpsTime = TimeUtil.currentTimeMillis ();
				
				_fpsCount = 1;
				_fpsTotal = f2;
				
			} else {
				
				_fpsCount++;
				_fpsTotal += f2;
			}
			
			GameData.fpsPercent = _fpsTotal / _fpsCount;
		}
	}

	/// <summary>
	/// Logs on every frame while GameData.tickCount has stayed unchanged for more than 10 seconds.
	/// </summary>
	private void checkMainTick ()
	{
		if (_tickCount == GameData.tickCount) {
			if (Time.time - _lastTickCountChangeTime > 10) {
				Debug.Log ("MainTickStop, tickStep:" + GameData.tickStep + " tickCount:" + GameData.tickCount);
			}
		} else {
			_tickCount = GameData.tickCount;
			_lastTickCountChangeTime = Time.time;
		}
	}
}
