/*
 * Base for pickups. The first trigger from an object tagged Player marks the item eaten and
 * removes its collider. It then sends OnEaten, where subclasses apply their effect before this
 * base plays a sound and destroys the item.
 */
using UnityEngine;

public class EatableItem : MonoBehaviour
{
    public GameObject eatenEffect = null;

    public AudioClip eatenSoundFx = null;

    private GameObject effect = null;

    public int itemID = 2101;

    bool eaten = false;

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player" || eaten) return;
        eaten = true;
        // SendMessage reaches the virtual OnEaten, so a subclass override runs, and overrides call
        // back into this base.
        SendMessage("OnEaten", other.gameObject);
        Destroy(GetComponent<Collider>());
    }

    protected virtual void OnEaten(GameObject eater)
    {
        if (eatenEffect)
        {
            if (CommonFunction.EatenGold())
            { //如果是金币
                effect = Instantiate(eatenEffect, transform.position, Quaternion.identity) as GameObject;
                effect.GetComponent<SoundFXController>().PlayOneShot(eatenSoundFx, SoundFXType.INTERACTION);
            }
            else
            {
                SoundFXController sound = eater.GetComponent<SoundFXController>();
                if (sound != null) sound.PlayOneShot(eatenSoundFx, SoundFXType.INTERACTION);
            }
        }
        // If the item has no parent, transform.parent is null, the access throws, and the item
        // itself is destroyed instead.
        try { Destroy(transform.parent.gameObject); }
        catch (System.Exception) { Destroy(gameObject); }
    }
}
