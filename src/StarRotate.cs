using UnityEngine;

public class StarRotate : MonoBehaviour {
	
	// Use this for initialization
	float x;
	float y;
	float z = -10;
	int n=0;
	int offsetNum = 4;
	void Start () {
		x = -60;
		y = 30;
		this.transform.localPosition = new Vector3( x , y , z );
	}
	
	// Update is called once per frame
	void Update () {
		n++;
		if (n <= 120/offsetNum) {
			x+=1*offsetNum;
		} else if (n <= 180/offsetNum) {
			y-=1*offsetNum;
		} else if (n <= 300/offsetNum) {
			x-=1*offsetNum;
		} else {
			y+=1*offsetNum;
		}
		this.transform.localPosition = new Vector3(x, y, z);
		
		if (n == 360/offsetNum) {
			n = 0;
		}
		
		
	}
}
