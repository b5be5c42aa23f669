/*
 * A spinning gun pickup that gives the player a timed ChangeGun buff for GunID. In Start, it
 * removes itself when the selected character can't use that gun or already holds it.
 */
using UnityEngine;

public class GunItem : EatableItem
{
	public float rotSpeed;
	public float duration;

	public int GunID = 0;
	
	void Start()
	{
		var charID = PlayerStoreData.Instance.selectedCharID;
		var selectedCharGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
		bool destroyParent = false;
			
		if (!PlayerStoreData.Instance.CanUseGun(GunID)||selectedCharGunID == GunID)
		{
			Debug.Log("角色不能使用该武器:" + GunID);
			// If the parent has IsInScreen, the whole parent is destroyed; otherwise only this
			// item is.
			if (transform.parent != null)
			{
				IsInScreen isinscreen = transform.parent.GetComponent<IsInScreen>();
				if (isinscreen != null)
				{
					Destroy(transform.parent.gameObject);
					destroyParent = true;
				}
			}
			if (!destroyParent)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void Update()
	{
		transform.localEulerAngles= new Vector3(0,transform.localEulerAngles.y + Time.deltaTime * rotSpeed,0);
	}
	
	protected override void OnEaten(GameObject eater)
	{
		Debug.Log("GunItem Eaten GunID:" + GunID + " duration:" + duration);
		Counter.OnGetItem(itemID);
		// The base OnEaten then plays the sound and destroys the item.
		eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.ChangeGun, duration, GunID);
		base.OnEaten(eater);
	}

}
