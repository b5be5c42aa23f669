// Stands in for Hackable (Limb Hacker): marks a character whose limbs LimbHacker may cut off.
using UnityEngine;

public class Hackable : MonoBehaviour
{
}
