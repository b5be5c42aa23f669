/*
 * Component with no behavior that holds a kind label, an integer id and a float number.
 */
using UnityEngine;

/// <summary>
/// 编辑器数据
/// </summary>
[AddComponentMenu("Game/Scene/SceneEditorData")]
public class SceneEditorData : MonoBehaviour
{
    public string kind = string.Empty;
    public int id;
    public float number = 0f;
}
