// Stands in for WeaponTrail (weapon trail asset): the streak behind a swung weapon, kept as the points its
// object passed through during the trail time; AnimationController steps it each frame.
using System.Collections.Generic;
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    public class Point
    {
        public Vector3 position;
        public float time;
    }

    readonly List<Point> points = new List<Point>();
    float trailTime;
    float targetTime;
    float tweenSpeed;
    float fadeInTime;
    float fadeStart;
    float lastIterate = -1f;
    bool emitting;

    public List<Point> Points
    {
        get { return points; }
    }

    public float TrailTime
    {
        get { return trailTime; }
    }

    public bool IsEmitting
    {
        get { return emitting; }
    }

    // 0 to 1 while the trail fades in.
    public float Alpha
    {
        get { return fadeInTime <= 0f ? 1f : Mathf.Clamp01((Time.time - fadeStart) / fadeInTime); }
    }

    // Starts a fresh trail whose length grows to timeToTweenTo seconds, fading in over fadeInTime.
    public void StartTrail(float timeToTweenTo, float fadeInTime)
    {
        points.Clear();
        emitting = true;
        targetTime = timeToTweenTo;
        if (tweenSpeed <= 0f)
        {
            trailTime = timeToTweenTo;
        }
        this.fadeInTime = fadeInTime;
        fadeStart = Time.time;
    }

    // Sets the trail length now, and the length it then moves to at tweenSpeed seconds per second.
    public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
    {
        this.trailTime = trailTime;
        targetTime = timeToTweenTo;
        this.tweenSpeed = tweenSpeed;
    }

    // One step: records where the object is and drops points older than the trail time.
    public void Iterate(float time)
    {
        float dt = lastIterate < 0f ? 0f : time - lastIterate;
        lastIterate = time;
        trailTime = Mathf.MoveTowards(trailTime, targetTime, tweenSpeed * dt);
        if (emitting)
        {
            Point p = new Point();
            p.position = transform.position;
            p.time = time;
            points.Add(p);
        }
        points.RemoveAll(p => time - p.time > trailTime);
    }
}
