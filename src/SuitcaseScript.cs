/*
 * Spins a pickup in place and reacts when an object on the myPlayer layer touches it on the map
 * the pickup belongs to. If the player's current gun is already stronger than the pickup's damage
 * value, the player gets gold instead. Otherwise the player gets a timed weapon buff. Awake copies
 * all settings from CsConst, and Start packs them into the BoxWeaponBuff that OnTriggerEnter later
 * hands over. Flash starts a coroutine that toggles FlashTarget's renderer every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class SuitcaseScript : EatableItem {
	
	public float rotateSpeed=1.5f;
	public float existTime=1.5f * 60;
	
	public Texture WeaponIcon;
	[HideInInspector]
	public string WeaponName;
	[HideInInspector]
	public int  DurationTime;
	[HideInInspector]
	public string WeaponType;
	[HideInInspector]
	public int WeaponId;
	
	public GameObject FlashTarget;

	public float bumpTime = 0.5f;
	[HideInInspector]
	public int Dmg;
	[HideInInspector]
	public int gold;
	[HideInInspector]
	public int MapID;

	private BoxWeaponBuff  boxWeapon;
	private string playerName;
	private Vector3 rotateTrans;
	private int modelId;
	private float startTime;
	private Vector3 startPosition;
	
	
	void Awake(){
		WeaponName = CsConst.ExperienceWeaponName;
		DurationTime = CsConst.DurationTime;
		WeaponType = CsConst.ExperienceWeaponType;
		WeaponId = CsConst.ExperienceWeaponId;
		Dmg = CsConst.ExperienceWeaponDmg;
		gold = CsConst.ReimburseGold;
		this.MapID = CsConst.ProperMapId;
	}
	void Start () {
		startTime = Time.time;
		this.startPosition = transform.root.position;
		modelId = PlayerStoreData.Instance.selectedCharID;
		
		// Characters are looked up with modelId-1, so selected character IDs count from 1.
		playerName = PlayerStoreData.Instance.charData[modelId-1].charName;
		// MapID is read from CsConst again here, so a value set between Awake and Start is
		// overwritten.
		this.MapID = CsConst.ProperMapId;
		
		boxWeapon = new BoxWeaponBuff();
		boxWeapon.WeaponId = WeaponId;
		boxWeapon.WeaponName = WeaponName;
		boxWeapon.WeaponType = WeaponType;
		boxWeapon.DurationTime = DurationTime; 
		boxWeapon.PlayerName = playerName;
	}
	
// Update is called once per frame
	void Update () {
		transform.RotateAroundLocal(Vector3.up, rotateSpeed * Time.deltaTime);
	}
	
	protected override void OnTriggerEnter(Collider theCollision)
	{
			if (theCollision.gameObject.layer == LayerMask.NameToLayer("myPlayer") && GlobalPlayerInfo.Instance.currentMapID == MapID)
			{
				int index = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
				int currentGrade = PlayerStoreData.Instance.GetGun(index).grade;
				// Gun power is indexed by the gun's current grade, so each upgrade level has its
				// own power value.
				float currentGunPower = StaticGameData.GetWeaponData(index).power[currentGrade];
				// The comparison is strict, so equal power still takes the weapon: with power 20
				// and Dmg 20 the buff is granted, while with power 21 the player gets gold.
				if (currentGunPower > Dmg){	
					OnEaten(theCollision.gameObject);
					return;
				}

				// The buff built in Start goes to HeroChangeGun on the GlobalData object, and the
				// battle UI icon is swapped before the pickup is destroyed.
				GameObject.Find("GlobalData").GetComponent<HeroChangeGun>().GetBoxWeaponInfo(boxWeapon);
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().uiGunIcon.mainTexture = WeaponIcon;
				Destroy(gameObject);
			}
	}
	
	
	protected override void OnEaten(GameObject eater)
	{
		// Gold is credited before the base class handles being eaten.
		eater.GetComponent<PlayerController>().OnTryCollectGold(gold);
		base.OnEaten(eater);
	}
	
	
	
	private void Flash()
	{
		StartCoroutine(Disapearing());
	}	
	
	private IEnumerator  Disapearing()
	{
		StartCoroutine(Blinking());
		yield return new WaitForSeconds(3);
	}
	
	
	private  IEnumerator Blinking()
	{
		// The loop runs as long as this object's renderer exists and sets FlashTarget's renderer
		// to the opposite of this renderer's state.
		while(renderer){
			FlashTarget.renderer.enabled = !renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
}
