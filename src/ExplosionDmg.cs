/*
 * Applies a short-lived area hit from an explosion object. Start sets a lifetime from the particle
 * component, or 3 seconds without one, plus delayTime, and switches the trigger collider off. The
 * coroutine turns the collider on after delayTime, then removes it 0.2 seconds later, and Update
 * destroys the object when the lifetime runs out. Trigger entries on masked layers send
 * ApplyDamage to players or zombies.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDmg : MonoBehaviour 
{
	public LayerMask dmgObjectLayer;
	public BuffDmgInfo dmgInfo;
	public BuffDmgInfo playerDmgInfo;
	public float expRange;
	public float delayTime;
	
	protected float time;
	
	protected virtual void Start() 
	{
		if (GetComponent<ParticleSystem>())
		{
			time = GetComponent<ParticleSystem>().duration;
		}
		else if (GetComponent<ParticleEmitter>())
		{
			time = GetComponent<ParticleEmitter>().maxEnergy;
		}
		else
		{
			time = 3;
		}
		
		// e.g. a particle duration of 2 and a delayTime of 0.5 give 2.5 seconds before Destroy.
		time += delayTime;
		
		if(collider == null){
			Debug.Log(gameObject.name +" collider is null") ;
		}else{
			collider.enabled = false ;
		}
		
		StartCoroutine(DestroyTrigger());
	}
	
	void Update()
	{
		time -= Time.deltaTime;
		if (time < 0)
		{
			Destroy(gameObject);
			return ;
		}
	}

	protected IEnumerator DestroyTrigger() {
		yield return new WaitForSeconds(delayTime);
		
		if(collider == null){
			Debug.Log(gameObject.name +" collider is null") ;
		}else{
			collider.enabled = true ;
		}
		
		yield return new WaitForSeconds(0.2f);
		if(collider) {
			Destroy(collider);
		}
	}
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		// The layer index becomes its mask bit, so layer 8 becomes 256, which is then tested
		// against dmgObjectLayer.
		int objLayer = 1 << other.gameObject.layer;			
		if ((objLayer & dmgObjectLayer.value) > 0)
		{
			// Players are hit only when playerDmgInfo is set; zombies use dmgInfo instead.
			if (other.tag == "Player" && playerDmgInfo != null)
			{
				AffectCharacter(other.gameObject);
			}
			else if (other.tag == "Zombie")
			{
				AffectZombie(other.gameObject);
			}
		}
	}
	
	protected virtual void AffectZombie(GameObject zombie)
	{
		Debug.Log("[ExplosionDmg] Affect " + zombie.name);
		
		BuffDmgInfo newDmgInfo = new BuffDmgInfo(dmgInfo.dmg, 1, dmgInfo.applier, dmgInfo.dmgType, 0f);
		// DontRequireReceiver skips objects that have no ApplyDamage method without raising an
		// error.
		zombie.SendMessage("ApplyDamage", newDmgInfo, 
		                   SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void AffectCharacter(GameObject character)
	{
		BuffDmgInfo newDmgInfo = new BuffDmgInfo(playerDmgInfo.dmg, 1, playerDmgInfo.applier, playerDmgInfo.dmgType, 0f);
		character.SendMessage("ApplyDamage", newDmgInfo, 
		                      SendMessageOptions.DontRequireReceiver);
	}
}
