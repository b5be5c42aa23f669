/*
 * A pooled gold coin. On each enable it hops sideways, then blinks for its last 2 seconds and
 * returns itself to the pool after existTime. Touching the player, or being pulled in through
 * AutoCollecting, adds gold to the player and plays an effect or a sound. State is reset in
 * OnEnable because pooled objects are reused.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

public class Gold : MonoBehaviour
{
    public float rotateSpeed = 180;
    public float existTime = 4;
	public GameObject eatenEffect = null;
    public AudioClip eatenSoundFx = null;
	public float bumpTime = 0.5f;
	
	public int itemID = 2101;
		
	[HideInInspector]
	public int gold = 10;
	
	private bool eaten = false;
	
	private Vector3 startPosition;
	private float startTime;


    void OnEnable()
    {
        // Pooled coins are reused, so the eaten flag and renderer state are reset here.
        eaten = false;
		if(renderer) renderer.enabled = true;
		GameObjectUtil.staticGameObject(gameObject);

		startTime = Time.time;
		startPosition = transform.position;
		// Started by name so AutoCollecting can stop it with StopCoroutine.
		StartCoroutine("Bumping");
		
		StartCoroutine(Disapearing());
    }
    void OnDisable()
    {
    }
	
	void Update () {
		transform.RotateAroundLocal(Vector3.up, rotateSpeed * Time.deltaTime);
	}
	
	public void AutoCollecting(Transform player) {
		StopCoroutine("Bumping");
		StartCoroutine(FlyTowards(player));
	}
	
	
	protected void OnEaten(GameObject eater)
    {
		PlayerController player = eater.GetComponent<PlayerController>();
		if(player != null) player.OnTryCollectGold(gold);
		
		if (eatenEffect)
		{
            if (CommonFunction.EatenGold())
            { //如果是金币则特殊处理
				// Run on the player so the effect isn't tied to this coin; the coroutine reads the
				// coin's position before its first yield, before the coin goes back to the pool.
				if(player != null) player.StartCoroutine(ShowEatenEffect(eatenEffect.name));
            }
            else
            {
                SoundFXController sound = eater.GetComponent<SoundFXController>();
                if (sound != null) sound.PlayOneShot(eatenSoundFx, SoundFXType.INTERACTION);
            }
		}
        try { VelteLix.GamePool.instance.gcGameObject(transform.gameObject); }
        catch (System.Exception ex) { Debug.Log(ex.Message + "\n" + ex.StackTrace); }
    }
	
	IEnumerator Bumping()
	{
		while(true) {
			var timeLen = Time.time - startTime;
			if(timeLen < bumpTime) {
				// Over bumpTime the coin moves x by the elapsed time and y along a sine arc; with
				// bumpTime 0.5, at 0.25 seconds y is about 1 above the start.
				transform.position = startPosition + new Vector3(timeLen, Mathf.Sin(timeLen * 3.14f / bumpTime), 0);
			}
			else {
				transform.position = new Vector3(transform.position.x, startPosition.y, transform.position.z);
				yield break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator Disapearing()
	{
		// With the default existTime of 4, blinking starts after 2 seconds and the coin is pooled
		// at 4.
		yield return new WaitForSeconds(existTime - 2);
		//闪动以提示金币即将消失
		StartCoroutine(Blinking());
		yield return new WaitForSeconds(2);
		if(gameObject) VelteLix.GamePool.instance.gcGameObject(transform.gameObject);
	}
	
	IEnumerator Blinking()
	{
		// Toggles the renderer every 0.1 seconds; OnEnable shows it again when the coin is reused.
		while(renderer) {
			renderer.enabled = !renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	IEnumerator FlyTowards(Transform target)
	{
		while(enabled) {
			var delta = target.position - transform.position;
			var distance = delta.magnitude;
			if(distance <= 1) {
				transform.position = target.position;
				break;
			}
			// Moves a fixed 0.5 units per frame toward the target, e.g. 10 frames to close 5
			// units, then snaps on once within 1 unit.
			transform.position += delta * 0.5f / distance;
			yield return new WaitForEndOfFrame();
		}
	}

    protected void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.tag != "Player" || eaten) return;
		eaten = true;
		OnEaten(other.gameObject);
    }

	
	/// <summary>
	/// The effect is fetched from the pool by the prefab's name and returned after 1 second.
	/// </summary>
	IEnumerator ShowEatenEffect(string libName)
	{
		var effect = VelteLix.GamePool.instance.createGameObject(libName);
		effect.transform.position = transform.position;
		VelteLix.GameObjectUtil.show(effect);
		effect.GetComponent<SoundFXController>().PlayOneShot(eatenSoundFx, SoundFXType.INTERACTION);
		yield return new WaitForSeconds(1);
		VelteLix.GamePool.instance.gcGameObject(effect);
    }
}
