/*
 * Data-only component carrying an object's saved state: identity, animated joint offsets,
 * highlight colors, cleanup settings, a transform snapshot, effect players, building depth info
 * and a free-form data map. Its lifecycle hooks are empty, so it only holds values for other code
 * to read and write.
 */
using VelteLix;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 保存物体需要保存的基本信息
/// </summary>
[AddComponentMenu("Game/SaveData")]
public class SaveData : MonoBehaviour
{
    public string ID = string.Empty;
    public string libraryName = string.Empty;

    // 保存动画关节的位置变化
    public HashMap jointPosMap = new HashMap();
    // 保存动画关节的朝向变化
    public HashMap jointRatMap = new HashMap();

    // 动画的渲染类型
    public bool isRendering = true;

    // 高亮颜色
    public HashMap colorMap = new HashMap();

    /// <summary>
    /// 垃圾回收类型
    /// </summary>
    public string gc = "N";
    public int displayLevel = 10;
    public float lastGCTime = 0;

    public Vector3 rotation;
    public Vector3 scale;
    public Vector3 position;

    public Rect range2D = new Rect();

    public float _curtTime;
    public float _lastTime;

    public XffectPlayer[] xffectPlayer;

    /**
     * 建筑物遮挡关系列表，用于确定游戏角色与建筑物的遮挡关系
     * */
    public List<BuildingDepth2D> depthList;

    public GameObject roleGo;

    /// <summary>
    /// Defaults to true; SceneGameObjectData sets it to false for objects that register with the
    /// scene directly.
    /// </summary>
    public bool fromGamePool = true;

    // -----------------------------------------------
    private HashMap _data = new HashMap();

    /// <summary>
    /// 用于存储其它需要的数据
    /// </summary>
    public HashMap data
    {
        get { return _data; }
    }
        
    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
    }
}
