using UnityEngine;
using System.Collections;

/// <summary>
/// Lends the player the weapon of a picked-up suitcase: the player switches to that gun, the
/// battle screen counts its seconds down, and when they are over the player gets the gun it had
/// before. Sits on GlobalData.
/// </summary>
public class HeroChangeGun : MonoBehaviour
{
	private BoxWeaponBuff currentBox;
	private int originalGunID;
	private int secondsLeft;

	public BoxWeaponBuff CurrentBox
	{
		get { return currentBox; }
	}

	public int SecondsLeft
	{
		get { return secondsLeft; }
	}

	public void GetBoxWeaponInfo(BoxWeaponBuff box)
	{
		if (box == null)
		{
			return;
		}
		BattleSceneManager sceneManager = FindSceneManager();
		if (sceneManager == null)
		{
			return;
		}
		// A second box while one is lent only sets the time again.
		if (currentBox == null)
		{
			originalGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
			if (sceneManager.changeWeapon(box.WeaponId) == null)
			{
				Debug.Log("HeroChangeGun: could not change to gun " + box.WeaponId);
				return;
			}
		}
		currentBox = box;
		secondsLeft = box.DurationTime;

		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		if (nguiScript != null)
		{
			nguiScript.WeaponActive();
			nguiScript.WeaponSetTime(secondsLeft);
		}
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	private IEnumerator CountDown()
	{
		while (secondsLeft > 0)
		{
			// Game time, so a pause stops the count.
			yield return new WaitForSeconds(1f);
			secondsLeft--;
			BattleSceneManager sceneManager = FindSceneManager();
			if (sceneManager == null)
			{
				// The battle is over; the lent gun went with it.
				currentBox = null;
				yield break;
			}
			BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			if (nguiScript != null)
			{
				nguiScript.WeaponSetTime(secondsLeft);
			}
		}
		GiveBackGun();
	}

	private void GiveBackGun()
	{
		currentBox = null;
		BattleSceneManager sceneManager = FindSceneManager();
		if (sceneManager != null && sceneManager.player != null)
		{
			sceneManager.changeWeapon(originalGunID);
		}
	}

	private BattleSceneManager FindSceneManager()
	{
		GameObject go = GameObject.Find("BattleSceneManager");
		return go != null ? go.GetComponent<BattleSceneManager>() : null;
	}
}
