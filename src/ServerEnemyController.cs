using UnityEngine;
using Wit;

/// <summary>
/// A zombie on the host of a networked battle: it thinks as in a single-player battle and tells
/// the clients its state, target, buffs, wander direction and place. Hits the clients report are
/// applied here.
/// </summary>
public class ServerEnemyController : LocalEnemyController
{
	// Seconds between two place messages.
	public float syncInterval = 0.2f;

	private AvaliableTarget sentTarget;
	private float syncTimer;

	public NetView NetView
	{
		get { return NetView.OfZombie(gameObject); }
	}

	void OnEnable()
	{
		// The view is taken when the zombie is made, so the zombies are numbered in that order on
		// every side.
		NetView.OfZombie(gameObject);
	}

	public override void SetState(ZombieState state)
	{
		base.SetState(state);
		NetworkManager.Instance.SendProtocol(new ZombieStateChange(NetView.ViewID, 0, (int)state));
	}

	public override void SetWonderDir()
	{
		base.SetWonderDir();
		ZombieAIStateController aiController = GetComponent<ZombieAIStateController>();
		Vector3 faceDir = aiController.motionController.FaceDir;
		NetworkManager.Instance.SendProtocol(new ZombieWonderDir(NetView.ViewID, 0, new WitVector2(faceDir.x, faceDir.z)));
	}

	public override void AddBuff(ZombieBuff buffType, float buffValue)
	{
		ZombieBuffManager buffManager = GetComponent<ZombieBuffManager>();
		if (buffManager != null)
		{
			buffManager.AddBuff(buffType, buffValue);
		}
		NetworkManager.Instance.SendProtocol(new ZombieAddBuff(NetView.ViewID, 0, (byte)buffType, buffValue));
	}

	public override void OnNetBulletHurt(float dmg, int effect, Vector3 dir, GameObject applier)
	{
		BulletInfo bullet = new BulletInfo();
		bullet.dmg = dmg;
		bullet.effect = effect;
		bullet.direction = dir;
		bullet.shooter = applier;
		ApplyDamage(bullet);
	}

	public override void OnNetBuffHurt(float dmg, int buff, int duration, GameObject applier)
	{
		ApplyDamage(new BuffDmgInfo(dmg, buff, applier, DamageType.Weapon, duration));
	}

	void Update()
	{
		AvaliableTarget target = Target;
		if (target != sentTarget)
		{
			sentTarget = target;
			uint targetID = 0;
			bool isDecoy = false;
			if (target != null && target.targetTransform != null)
			{
				WNetworkViewBase view = target.targetTransform.GetComponent<WNetworkViewBase>();
				targetID = view != null ? view.ViewID : 0;
				isDecoy = target.targetTransform.tag == "Decoy";
			}
			NetworkManager.Instance.SendProtocol(new ZombieSetTarget(NetView.ViewID, 0, targetID, isDecoy));
		}

		syncTimer -= Time.deltaTime;
		if (syncTimer <= 0)
		{
			syncTimer = syncInterval;
			Vector3 pos = transform.position;
			NetworkManager.Instance.SendProtocol(new ZombieTransformSync(NetView.ViewID, 0, new WitVector3(pos.x, pos.y, pos.z), transform.eulerAngles.y));
		}
	}
}
