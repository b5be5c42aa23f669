using UnityEngine;
using VelteLix;

/// <summary>
/// Keeps the battle camera rig on the player: the rig (whose rotation gives the view) moves to
/// distance units behind the player along its own forward, smoothly. It registers itself as
/// GameData.zombieCameraFollow.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform player;
	public float distance = 12f;
	public float smooth = 5f;

	void Awake()
	{
		GameData.zombieCameraFollow = this;
	}

	void OnDestroy()
	{
		if (GameData.zombieCameraFollow == this)
		{
			GameData.zombieCameraFollow = null;
		}
	}

	void LateUpdate()
	{
		if (player == null)
		{
			return;
		}
		Vector3 target = player.position - transform.forward * distance;
		transform.position = Vector3.Lerp(transform.position, target, Mathf.Clamp01(smooth * Time.deltaTime));
	}
}
