using VelteLix;
using UnityEngine;

/// <summary>
/// 改变孩子节点的层次
/// </summary>
[AddComponentMenu("Game/Scene/SceneChangeLayer")]
[ExecuteInEditMode]
public class SceneChangeLayer : MonoBehaviour
{
}
