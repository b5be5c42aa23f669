/*
 * Holds per-object settings for something damageable; it has no behaviour of its own.
 */
using UnityEngine;

public class DamagableObject : MonoBehaviour
{
    public DamageableObjectType type;
    public int priority;
    public float selfRadium;
    public float baseHate = 0;
	public string objName = string.Empty;
    public bool alive = true;
    public float hateCoeff = 0.01f;
}
