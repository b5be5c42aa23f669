/*
 * Keeps its GameObject in SceneManager's power-crystal set for exactly as long as this component
 * is enabled.
 */
using VelteLix;
using UnityEngine;

/// <summary>
/// 能量晶体
/// </summary>
[AddComponentMenu("Game/Scene/ScenePowerCrystalComponent")]
public class ScenePowerCrystalComponent : MonoBehaviour
{

    private void OnEnable()
    {
        SceneManager.instance.addPowerCrystal(gameObject);
    }

    private void OnDisable()
    {
        SceneManager.instance.removePowerCrystal(gameObject);
    }
}
