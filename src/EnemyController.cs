/// <summary>
/// Base for enemy controllers. It keeps the current target and leaves the damage, buff, drop and
/// network hooks as empty virtuals for subclasses. SetState calls removeRole on a SceneTalkID
/// component when the enemy is dying or blasting, and addRole when it is birthing.
/// </summary>
public class EnemyController : UnityEngine.MonoBehaviour
{
	protected AvaliableTarget target = null;
	private UnityEngine.Vector2 wanderTarget = new UnityEngine.Vector2(1.0f, 0.0f);
	private static readonly float wanderDistance = 120.0f;
	private static readonly float wanderRadium = 5.0f;

	public AvaliableTarget Target 
	{
		get
		{
			// A target whose transform was destroyed is dropped here, so callers get null rather
			// than a dead reference.
			if(target != null && target.targetTransform == null)
			{
				target = null;
			}
			return target;
		}
		set
		{
			target = value;
		}
	}

	protected void UpdateTarget()
	{
		if(Target != null)
			Target.UpdateValue();	
	}

	public virtual void ApplyDamage(BulletInfo bullet)
	{

	}

	public virtual void ApplyDamage(BuffDmgInfo dmgInfo)
	{

	}

	public virtual void OnDeadDrop()
	{

	}

	public virtual void AddBuff(ZombieBuff buffType, float buffValue)
	{

	}

	public virtual void SetWonderDir()
	{

	}

	public virtual void OnNetBulletHurt(float dmg, int effect, UnityEngine.Vector3 dir, UnityEngine.GameObject applier)
	{

	}

	public virtual void OnNetBuffHurt(float dmg, int buff, int duration, UnityEngine.GameObject applier)
	{

	}
	public virtual void OnNetSetState(ZombieState state)
	{

	}
	public virtual void OnNetSetTarget(bool isDecoy, UnityEngine.GameObject target)
	{
	}
	public virtual void OnNetAddBuff(ZombieBuff buffType, float buffValue)
	{

	}
	public virtual void OnNetSetWondeDir(UnityEngine.Vector3 faceDir)
	{

	}
	public virtual void SetState (ZombieState state)
	{
		SceneTalkID localBuff = GetComponent<SceneTalkID>();
		if(state == ZombieState.Dying || state == ZombieState.DieBlasting)
		{
			if(localBuff != null)
			{
				localBuff.removeRole();
			}
		}
		else if(state == ZombieState.Birthing)
		{
			if(localBuff != null)
			{
				localBuff.addRole();
			}
		}
	}

	public virtual bool HasState(ZombieState checkState)
	{
		return false;
	}

	public UnityEngine.Vector3 RandomFaceDir()
	{
		this.wanderTarget += UnityEngine.Random.insideUnitCircle;
		this.wanderTarget.Normalize();
		// Keeps the wander point on a circle of radius 5, so the random jitter only rotates it.
		this.wanderTarget = this.wanderTarget.normalized * wanderRadium;
		UnityEngine.Vector2 wanderDir = this.wanderTarget + new UnityEngine.Vector2(wanderDistance, 0);
		// Vector x maps to local z (forward) and y to local x. With the 120 offset the result
		// stays within about 2.4 degrees of forward; for example, a point of (5,0) gives local
		// (0,0,125).
		UnityEngine.Vector3 dir = transform.TransformDirection(wanderDir.y, 0, wanderDir.x);
		return dir;
	}
}
