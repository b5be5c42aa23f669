/*
 * Publishes its GameObject as GameData.terrainGo while enabled, and sets that reference to null on
 * disable.
 */
using VelteLix;
using UnityEngine;


/// <summary>
/// 地面
/// </summary>
[AddComponentMenu("Game/Scene/SceneTerrainComponent")]
public class SceneTerrainComponent : MonoBehaviour
{
    private void OnEnable()
    {
        GameData.terrainGo = gameObject;
    }

    private void OnDisable()
    {
        GameData.terrainGo = null;
    }
}
