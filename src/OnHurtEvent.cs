using UnityEngine;

/// <summary>
/// Raised by EnemyStatus when a hit lands, before it is taken off the health.
/// </summary>
public delegate void OnHurtEvent(GameObject self, float currentHp, float maxHp);
