// Stands in for AnimationController (weapon trail asset): steps the weapon trails added to it after each
// frame's animation.
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    readonly List<WeaponTrail> trails = new List<WeaponTrail>();

    public void AddTrail(WeaponTrail trail)
    {
        if (trail != null && !trails.Contains(trail))
        {
            trails.Add(trail);
        }
    }

    public void RemoveTrail(WeaponTrail trail)
    {
        trails.Remove(trail);
    }

    void LateUpdate()
    {
        trails.RemoveAll(t => t == null);
        foreach (WeaponTrail trail in trails)
        {
            trail.Iterate(Time.time);
        }
    }
}
