/*
 * Bobs the object up and down around its Start position; height sets the swing, and speed 1
 * repeats the sine every 2 seconds.
 */
using UnityEngine;

public class FXFloating : MonoBehaviour 
{
	public float speed;
	
	public float height;
	
	Transform trans = null;
	Vector3 originPos;
	
	void Start () 
	{
		trans = transform;
		originPos = trans.position;
		
		trans.position = new Vector3(originPos.x, originPos.y + height*Mathf.Sin(Time.time*3.14f*speed), originPos.z);
	}
	
	void Update () 
	{
		trans.position = new Vector3(originPos.x, originPos.y + height*Mathf.Sin(Time.time*3.14f*speed), originPos.z);
	}
}
