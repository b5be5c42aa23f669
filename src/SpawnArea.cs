using System;
using UnityEngine;

/// <summary>
/// A rectangle of ground (on x and z, at height) where zombies may come out.
/// </summary>
[Serializable]
public class SpawnArea
{
	public float centerX;
	public float centerZ;
	public float width = 10;
	public float length = 10;
	public float height;

	public SpawnArea()
	{
	}

	public SpawnArea(float centerX, float centerZ, float width, float length, float height)
	{
		this.centerX = centerX;
		this.centerZ = centerZ;
		this.width = width;
		this.length = length;
		this.height = height;
	}

	public bool InArea(Vector3 pos)
	{
		return Mathf.Abs(pos.x - centerX) <= width * 0.5f && Mathf.Abs(pos.z - centerZ) <= length * 0.5f;
	}

	public Vector3 RandomInPosition()
	{
		return new Vector3(centerX + UnityEngine.Random.Range(-0.5f, 0.5f) * width, height,
			centerZ + UnityEngine.Random.Range(-0.5f, 0.5f) * length);
	}
}
