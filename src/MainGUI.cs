/*
 * Shows a frames-per-second figure in a small label, averaged over half-second windows, and keeps
 * its object alive across scene loads.
 */
using System;
using UnityEngine;


[UnityEngine.AddComponentMenu("Game/MainGUI")]
public class MainGUI : MonoBehaviour
{
	private Rect _rect = new Rect(0,0,100,30);
	
	private float updateInterval = 0.5f;
	private float accum = 0.0f;
	private float frames = 0;
	private float timeleft;
	
	private string _label = string.Empty;
	
	void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		timeleft = updateInterval;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
        // Each frame adds its own rate, so 30 frames of 0.0167 s sum to about 1800 and the label
        // reads 60.00.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
		
        if( timeleft <= 0.0)
        {
			_label = "" + (accum/frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
	}
	
	void OnGUI()
	{
		GUI.Label(_rect,_label);
	}
}
