/*
 * Destroys its GameObject timeLength seconds after Start, or at once when it is disabled,
 * whichever happens first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 效果： 在指定的时间后（延时后），销毁当前游戏物体
/// </summary>
public class DestroyInTime : MonoBehaviour 
{
	#region Attributes 属性集
	/// <summary>
	/// 时间长度, 预期时间长度，单位秒
	/// </summary>
	public float timeLength = 3;
	#endregion
	
	#region Unity methods 方法集
	IEnumerator Start()
	{
		yield return new WaitForSeconds(timeLength);
		
		GameObject.Destroy(gameObject);
	}
	
	void OnDisable()
	{
		GameObject.Destroy(gameObject);
	}
	#endregion
}
