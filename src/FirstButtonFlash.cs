/*
 * Blinks a label by counting frames in Update: it turns red at frame 40 and back to green at frame
 * 80, then starts over.
 */
using UnityEngine;

public class FirstButtonFlash : MonoBehaviour {

    public UILabel firstChongZhiStr;
    int n;
	void Start () {
        firstChongZhiStr.color = Color.green;
	}
	
	// Update is called once per frame
	void Update () {
        n++;
        if (n == 40)
        {
            firstChongZhiStr.color = Color.red;
        }
        if (n==80)
        {
            firstChongZhiStr.color = Color.green;
            n = 0;
        }
	}
}
