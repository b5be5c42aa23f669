/*
 * An explosive prop. When destroyed it shakes the camera, reports to TaskModule and spawns an
 * explosion above itself. The explosion's damage scales with the map level and hits the layers in
 * dmgLayers.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

public class GasTankItem : DamagableItem
{
	public float explosionHeight;
	public GameObject explosionPrefab;
	public LayerMask dmgLayers;
	public float baseDmg;

	void OnItemDestroyed(GameObject applier)
	{
		GameUtil.damagableItemDestoryShakeCamera();
		
		// When destroySound is set, the object is destroyed once the sound finishes; the renderers
		// are hidden and the collider removed right away.
		if(destroySound) StartCoroutine(WaitForSoundEnd());
		
		TaskModule.Instance.OnDestroyObj(objId);
		
		GameObject explosion = Instantiate(explosionPrefab) as GameObject;
		// The explosion is lifted explosionHeight above the tank.
		explosion.transform.position = transform.position + new Vector3(0,explosionHeight,0);
		
		ExplosionDmg dmg = explosion.AddComponent<ExplosionDmg>();
		dmg.dmgObjectLayer = dmgLayers;

		dmg.dmgInfo = new BuffDmgInfo(CsConst.CalculateZombieHealth(baseDmg, StaticGameData.GetMapLevel(playerInfo.currentMapID, playerInfo.currentGameMode)), 1, applier, DamageType.SceneObj);
		
		disableAllRender();
		Destroy(collider);
	}
	
	IEnumerator WaitForSoundEnd()
	{
		GetComponent<SoundFXController>().PlayOneShot(destroySound, SoundFXType.INTERACTION);
		yield return new WaitForSeconds(destroySound.length);
		
		Destroy(gameObject);
	}
}
