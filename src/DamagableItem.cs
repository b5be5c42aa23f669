using UnityEngine;
using System.Collections;

/// <summary>
/// A scene object that bullets and explosions can break (boxes, gas tanks, burrows, the defended
/// turret). Hits take Life down and flash the object; at 0 it sends OnItemDestroyed (with the one
/// who broke it) to its own scripts and counts as dead.
/// </summary>
public class DamagableItem : DamagableObject
{
	public float maxLife = 100;
	public Transform healthBarAnchor;
	public Renderer mainRender;
	public AudioClip destroySound;
	public int objId;

	public Color mainColor = Color.white;
	public Color onHitColor = Color.red;
	public Color DamagedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected GlobalPlayerInfo playerInfo;
	private float life = -1;

	public float MaxLife
	{
		get { return maxLife; }
	}

	public virtual float Life
	{
		get
		{
			if (life < 0)
			{
				life = maxLife;
			}
			return life;
		}
		set
		{
			life = Mathf.Clamp(value, 0, maxLife);
			alive = life > 0;
		}
	}

	protected virtual void Awake()
	{
		type = DamageableObjectType.Item;
		playerInfo = GlobalPlayerInfo.Instance;
		if (healthBarAnchor == null)
		{
			healthBarAnchor = transform;
		}
		if (mainRender == null)
		{
			mainRender = GetComponentInChildren<Renderer>();
		}
	}

	public void ApplyDamage(BulletInfo bullet)
	{
		OnDamage(bullet.dmg, bullet.shooter);
	}

	public void ApplyDamage(BuffDmgInfo dmgInfo)
	{
		OnDamage(dmgInfo.dmg, dmgInfo.applier);
	}

	/// <summary>
	/// Takes dmg off the life; a broken item takes no more.
	/// </summary>
	protected virtual void OnDamage(float dmg, GameObject applier)
	{
		if (Life <= 0 || dmg <= 0)
		{
			return;
		}
		Life = Life - dmg;
		if (Life > 0)
		{
			StartCoroutine(OnHitChangeColor());
		}
		else
		{
			SendMessage("OnItemDestroyed", applier, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The hit flash: the main renderer turns onHitColor for a moment.
	/// </summary>
	protected virtual IEnumerator OnHitChangeColor()
	{
		if (mainRender == null)
		{
			yield break;
		}
		mainRender.material.color = onHitColor;
		yield return new WaitForSeconds(0.1f);
		if (mainRender != null && Life > 0)
		{
			mainRender.material.color = mainColor;
		}
	}

	/// <summary>
	/// Hides every renderer of the item and its children.
	/// </summary>
	protected void disableAllRender()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = false;
		}
	}
}
