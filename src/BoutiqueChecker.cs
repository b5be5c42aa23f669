using UnityEngine;

/// <summary>
/// Sits on LuckWheel beside BoutiqueStoreHouseManager and BoutiqueSettlement; LuckyWheelController
/// only looks it up.
/// </summary>
public class BoutiqueChecker : MonoBehaviour
{
}
