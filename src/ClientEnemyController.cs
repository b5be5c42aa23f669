using UnityEngine;
using Wit;

/// <summary>
/// A zombie on a client of a networked battle: a copy of the host's zombie. Its state, target,
/// buffs, wander direction and place come from the host's messages; hits on it are sent to the
/// host, which decides what they do.
/// </summary>
public class ClientEnemyController : EnemyController
{
	private ZombieAIStateController aiController;
	private EnemyStatus status;

	public NetView NetView
	{
		get { return NetView.OfZombie(gameObject); }
	}

	void Awake()
	{
		aiController = GetComponent<ZombieAIStateController>();
		status = GetComponent<EnemyStatus>();
		// The view is taken now, so the zombies are numbered in the order they are made, as on
		// the host.
		NetView.OfZombie(gameObject);
	}

	public override void ApplyDamage(BulletInfo bullet)
	{
		if (status != null)
		{
			status.ShowHealthBar = true;
		}
		Vector3 dir = bullet.direction;
		NetworkManager.Instance.SendProtocol(new ZombieBulletHurt(NetView.ViewID, 0, bullet.dmg, bullet.effect,
			new WitVector3(dir.x, dir.y, dir.z), ViewIDOf(bullet.shooter)));
	}

	public override void ApplyDamage(BuffDmgInfo dmgInfo)
	{
		if (status != null)
		{
			status.ShowHealthBar = true;
		}
		NetworkManager.Instance.SendProtocol(new ZombieBuffHurt(NetView.ViewID, 0, dmgInfo.dmg, dmgInfo.buff,
			(int)dmgInfo.duration, ViewIDOf(dmgInfo.applier)));
	}

	public override bool HasState(ZombieState checkState)
	{
		return aiController != null && aiController.HasState(checkState);
	}

	/// <summary>
	/// The states the copy would choose by itself are left to the host: only OnNetSetState
	/// changes the state.
	/// </summary>
	public override void SetState(ZombieState state)
	{
	}

	public override void OnNetSetState(ZombieState state)
	{
		base.SetState(state);
		if (aiController != null)
		{
			aiController.SetState(state);
		}
	}

	public override void OnNetSetTarget(bool isDecoy, GameObject target)
	{
		Target = target != null ? new AvaliableTarget(target, transform) : null;
	}

	public override void OnNetAddBuff(ZombieBuff buffType, float buffValue)
	{
		ZombieBuffManager buffManager = GetComponent<ZombieBuffManager>();
		if (buffManager != null)
		{
			buffManager.AddBuff(buffType, buffValue);
		}
	}

	public override void OnNetSetWondeDir(Vector3 faceDir)
	{
		if (aiController != null && aiController.motionController != null)
		{
			aiController.motionController.FaceDir = faceDir;
		}
	}

	/// <summary>
	/// The host's place and heading of the zombie.
	/// </summary>
	public void OnNetSyncTransform(Vector3 position, float eulerY)
	{
		transform.position = position;
		transform.rotation = Quaternion.Euler(0, eulerY, 0);
	}

	private static uint ViewIDOf(GameObject go)
	{
		if (go == null)
		{
			return 0;
		}
		WNetworkViewBase view = go.GetComponent<WNetworkViewBase>();
		return view != null ? view.ViewID : 0;
	}
}
