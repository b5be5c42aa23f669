/*
 * Builds one character model per stored character entry, lays the models out on a row of stand
 * positions so the selected one sits in a fixed slot, and moves them when the selection changes.
 * Start must fill the characters list through GenerateCharacterModel before SetStandPosition
 * indexes into it. SetStandPosition keeps the index in 0–3, places and turns the models, restarts
 * the idle timer and passes the one-based ID to ChangePlayer on this GameObject. Update replays
 * the rest animation after ten idle seconds. OnLoadNextLevel keeps the selected model alive into
 * the next scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterModelSelection : MonoBehaviour 
{	
	public GlobalPlayerInfo playerInfo;
	private List<GameObject> characters;
	/// <summary>
	/// Slots are read from index 3 - currentModelIndex up to 7 - currentModelIndex, and the guards
	/// keep these within 0–6, so at least seven positions are needed.
	/// </summary>
	public Transform[] standPositions;
	/// <summary>
	/// Index into characters, kept in 0–3 by SetStandPosition; the one-based ID is this value plus
	/// one.
	/// </summary>
	[HideInInspector] public int currentModelIndex = 0;
	private float rotateLerp = 0;
	private bool change = false;
	private float lastPosX = 0;
	public float screenPixelWidth = 1f;
	private TouchPhase touchPhase = TouchPhase.Canceled;
	/// <summary>
	/// Seconds since the rest animation was last started; both Update and SetStandPosition reset
	/// it.
	/// </summary>
	private float restTimeCounter = 0;
	
	// Use this for initialization
	void Start () 
	{
		playerInfo = GlobalPlayerInfo.Instance;
		
		characters = new List<GameObject>();
		GenerateCharacterModel();
		
		// SelectedCharID is one-based, so ID 1 selects characters[0].
		SetStandPosition(playerInfo.SelectedCharID - 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		restTimeCounter += Time.deltaTime;
		
		// With a frame time of 0.02 s, the counter passes 10 after about 501 frames, the rest clip
		// is cross-faded again and the count restarts.
		if (restTimeCounter > 10)
		{
			characters[currentModelIndex].animation.CrossFade(characters[currentModelIndex].GetComponent<PlayerAnimation>().rest.name);
			restTimeCounter = 0;
		}
		
	}
		
	void OnDestroy()
	{
		// Once this object is gone, assets that nothing references any more are released.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Moves each model from its slot for the current index toward a neighbouring slot, where lerp
	/// 0 is the current layout and 1 is the next one. Moving left from index 1 carries
	/// characters[0] from slot 2 to slot 1, which is the layout SetStandPosition(2) gives. At index
	/// 3 for left, or 0 for right, positions are left unchanged.
	/// </summary>
	void RotatePosition(bool isLeft, float lerp)
	{
		
		//RotatePosition by dragging
		
		if (isLeft && currentModelIndex <3)
		{
			characters[0].transform.position = Vector3.Lerp(standPositions[3 - currentModelIndex].position, standPositions[2 - currentModelIndex].position, lerp);
			characters[1].transform.position = Vector3.Lerp(standPositions[4 - currentModelIndex].position, standPositions[3 - currentModelIndex].position, lerp);
			characters[2].transform.position = Vector3.Lerp(standPositions[5 - currentModelIndex].position, standPositions[4 - currentModelIndex].position, lerp);
			characters[3].transform.position = Vector3.Lerp(standPositions[6 - currentModelIndex].position, standPositions[5 - currentModelIndex].position, lerp);
		}
		else if (!isLeft && currentModelIndex >0)
		{
			characters[0].transform.position = Vector3.Lerp(standPositions[3 - currentModelIndex].position, standPositions[4 - currentModelIndex].position,lerp);
			characters[1].transform.position = Vector3.Lerp(standPositions[4 - currentModelIndex].position, standPositions[5 - currentModelIndex].position,lerp);
			characters[2].transform.position = Vector3.Lerp(standPositions[5 - currentModelIndex].position, standPositions[6 - currentModelIndex].position ,lerp);
			characters[3].transform.position = Vector3.Lerp(standPositions[6 - currentModelIndex].position, standPositions[7 - currentModelIndex].position ,lerp);
		}

		foreach(GameObject go in characters)
		{
			// Turning toward the camera and then zeroing x and z keeps the models upright, so they
			// only turn around the vertical axis.
			go.transform.LookAt(Camera.mainCamera.transform);
			go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, 0);
		}
	}
	
	public void SetStandPosition(int selectedCharIndex)
	{
		// Anything above 3 becomes 0 and anything below 0 becomes 3, so 4 wraps to 0 and -1 wraps
		// to 3.
		if (selectedCharIndex > 3)
		{
			selectedCharIndex = 0;
		}
		else if (selectedCharIndex < 0)
		{
			selectedCharIndex = 3;
		}
		
		currentModelIndex = selectedCharIndex;
		
		characters[currentModelIndex].animation.CrossFade(characters[currentModelIndex].GetComponent<PlayerAnimation>().rest.name);
		restTimeCounter = 0;
		
		// SendMessage only reaches ChangePlayer methods on components of this same GameObject.
		SendMessage("ChangePlayer", currentModelIndex + 1);
		
		rotateLerp = 0;
		
		// Model i goes to slot 3 + i - currentModelIndex, so the selected model always lands on
		// slot 3; index 2 puts the four models on slots 1, 2, 3 and 4.
		characters[0].transform.position = standPositions[3 - currentModelIndex].position;
		characters[1].transform.position = standPositions[4 - currentModelIndex].position;
		characters[2].transform.position = standPositions[5 - currentModelIndex].position;
		characters[3].transform.position = standPositions[6 - currentModelIndex].position;

		foreach(GameObject go in characters)
		{
			go.transform.LookAt(Camera.mainCamera.transform);
			go.transform.eulerAngles = new Vector3(0, go.transform.eulerAngles.y, 0);
		}
	}
	
	void GenerateCharacterModel()
	{
		
		foreach(CharacterStoreData item in PlayerStoreData.Instance.charData)
		{	
			WeaponData weaponData = StaticGameData.GetWeaponData(item.outfit.currentGunID);
			
			// A character whose gun ID has no weapon data gets no model and is left out of the
			// list.
			if (weaponData == null)
			{
				Debug.LogError("No Weapon of Index of " + item.outfit.currentGunID + " for Character " + item.charID);
			}
			else
			{
				// The skin name joins the character name and the weapon type with a hyphen.
				string charSkinName = item.charName + "-" + weaponData.weaponType;
			
				GameObject go = CharacterModelManager.CreateNewCharacter(charSkinName, weaponData);
				
				
				characters.Add(go);
			}
		}
		
		
		
	}
	
	public void OnLoadNextLevel()
	{
		// The model is renamed "Player" and marked to survive the next scene load.
		characters[currentModelIndex].name = "Player";
		DontDestroyOnLoad(characters[currentModelIndex]);
	}
	
}
