using UnityEngine;
using System;

/// <summary>
/// One directional movement clip with its root velocity, set in the Inspector.
/// </summary>
[Serializable]
public class MoveAnimation  
{
	public AnimationClip clip;
	public Vector3 velocity; ///< Velocity must have a valid value for the unit to be able to select this clip for crossfading
	
	[HideInInspector]
	public float weight;
	[HideInInspector]
	public bool currentBest;
	[HideInInspector]
	public float speed;
	[HideInInspector]
	public float angle;

    /// <summary>
    /// 修正PlayerAnimation 动画参数
    /// </summary>
	public void Init() 
	{
		// Vertical motion is dropped so speed and angle describe ground movement only; for example
		// (3,1,4) gives speed 5.
		velocity.y = 0;
		speed = velocity.magnitude;
		angle = PlayerAnimation.HorizontalAngle(velocity);
	}
}
