/*
 * Groups meshes by space and by material. Objects passed to addChild are bucketed into an 11 by 11
 * grid over rectRange by their x and z position, and each submesh is filed under its material name
 * in that cell. refresh first destroys each dirty cell's previous combined objects, then builds
 * one combined mesh object per material. These objects sit under a shared container kept across
 * scene loads. init must have run from Start before addChild is called, because addChild indexes
 * the grid without creating it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelteLix;


/// <summary>
/// 把场景里所有的Mesh按空间分块并按材质合流
/// </summary>
/// <remarks>
/// 使用说明：
/// 1. 把该类挂载至场景根节点下
/// 2. 修改属性
/// 3. 运行游戏
/// </remarks>
[AddComponentMenu("Game/Mesh/CombineMeshes")]
public class CombineMeshes : MonoBehaviour
{
    /// <summary>
    /// Grid cells indexed [column, row]; a cell stays null until addChild first puts something in
    /// it.
    /// </summary>
    private CombineMeshesBean[,] _meshArray;
    /// <summary>
    /// Static, so every instance shares one container. It is created once, kept across scene loads,
    /// and holds all combined objects.
    /// </summary>
    private static GameObject _container = null;
    private bool _start;

    // ----------------------------------------------
    private int _meshArrayLen = 11;
    /// <summary>
    /// Rect x maps to world x and Rect y to world z. Width and height are not read; the grid extent
    /// comes from _meshArrayLen and _cellWidth.
    /// </summary>
    private Rect _rectRange = new Rect(0, 0, 100, 100);
    /// <summary>
    /// With the defaults, cells 0 to 9 span the 100-unit square, and cell 10 takes everything from
    /// 100 upward because indexes are clamped.
    /// </summary>
    private float _cellWidth = 10f;

    void Start()
    {
        _start = true;
        init();
    }

    private void init()
    {
        // The grid and the shared container are created only when missing, so clear and refresh
        // can call init repeatedly.
        if (_meshArray == null)
        {
            _meshArray = new CombineMeshesBean[_meshArrayLen, _meshArrayLen];
        }

        if (_container == null)
        {
            _container = new GameObject();
            _container.name = "CombineMeshes";
            DontDestroyOnLoad(_container);
        }
    }

    /// <summary>
    /// 已启动
    /// </summary>
    public bool start
    {
        get { return _start; }
    }

    /// <summary>
    /// 覆盖范围
    /// </summary>
    public Rect rectRange
    {
        get { return _rectRange; }
        set { _rectRange = value; }
    }

    /// <summary>
    /// 格子区域
    /// </summary>
    public float cellWidth
    {
        get { return _cellWidth; }
        set { _cellWidth = value; }
    }

    /// <summary>
    /// 清除所有
    /// </summary>
    public void clear()
    {
        init();

        CombineMeshesBean bean;
        List<GameObject> list;
        GameObject go;
        for (int i = 0; i < _meshArrayLen; i++)
        {
            for (int j = 0; j < _meshArrayLen; j++)
            {
                bean = _meshArray[i, j];
                if (bean == null)
                {
                    continue;
                }
                // Marking the cell dirty lets the next refresh visit it, find no material keys and
                // leave it empty.
                bean.needRefresh = true;

                if (bean.list != null)
                {
                    list = bean.list;
                    for (int k = 0; k < list.Count; k++)
                    {
                        go = list[k];
                        if (go == null)
                        {
                            continue;
                        }
                        destroyMerged(go);
                    }
                    list.Clear();
                }

                if (bean.matMap != null)
                {
                    bean.matMap.clear();
                }

                if (bean.matNameMap != null)
                {
                    bean.matNameMap.clear();
                }
            }
        }
    }

    private void destroyMerged(GameObject go)
    {
        MeshFilter mf = go.GetComponent<MeshFilter>();
        if (mf != null && mf.sharedMesh != null)
        {
            // Meshes built with new Mesh() are assets that destroying the GameObject does not
            // release, so the mesh is destroyed explicitly.
            Destroy(mf.sharedMesh);
        }
        Destroy(go);
    }

    /// <summary>
    /// 添加子对象
    /// </summary>
    public void addChild(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        Vector3 pos = go.transform.position;
        Vector2 gridPos = getGridPosition(pos);
        int key = (int)gridPos.x;
        int child = (int)gridPos.y;
        // Indexes are always in range because getGridPosition clamps them.
        CombineMeshesBean bean = _meshArray[key, child];
        if (bean == null)
        {
            bean = new CombineMeshesBean();
            _meshArray[key, child] = bean;
        }

        MeshFilter tempMeshFilter = go.GetComponent<MeshFilter>();
        // The object must carry a MeshFilter, since its renderer is looked up through it.
        MeshRenderer tempMeshRenderer = tempMeshFilter.GetComponent<MeshRenderer>();
        if (tempMeshRenderer == null)
        {
            Debug.Log("MeshRenderer is null, name:" + tempMeshFilter.name);
            return;
        }
        // Submesh i is paired with material i below, which needs equal counts, so a mismatched
        // object is skipped.
        if (tempMeshFilter.sharedMesh.subMeshCount != tempMeshRenderer.sharedMaterials.Length)
        {
            Debug.Log("subMeshCount not equals sharedMaterials, name:" + tempMeshFilter.name);
            return;
        }

        bean.needRefresh = true;
        CombineInstance ci;
        List<CombineInstance> list;
        for (int i = 0; i < tempMeshFilter.sharedMesh.subMeshCount; i++)
        {
            ci = new CombineInstance();
            // The world matrix is baked into the combined vertices, which is why the combined
            // object is placed at the origin.
            ci.transform = tempMeshFilter.transform.localToWorldMatrix;
            ci.subMeshIndex = i;
            ci.mesh = tempMeshFilter.sharedMesh;

            Material mat = tempMeshRenderer.sharedMaterials[i];
            // Grouping is by material name, so distinct materials sharing a name merge and the
            // first one seen is the one rendered.
            list = (List<CombineInstance>)bean.matMap.get(mat.name);
            if (list == null)
            {
                list = new List<CombineInstance>();
                bean.matMap.put(mat.name, list);
                bean.matNameMap.put(mat.name, mat);
            }
            list.Add(ci);
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void refresh()
    {
        int i = 0;
        init();
        for (int key = 0; key < _meshArrayLen; key++)
        {
            for (int child = 0; child < _meshArrayLen; child++)
            {
                CombineMeshesBean bean = _meshArray[key, child];
                if (bean == null)
                {
                    continue;
                }
                // Only cells touched by addChild or clear since their last rebuild are processed.
                if (!bean.needRefresh)
                {
                    continue;
                }
                bean.needRefresh = false;
                List<GameObject> beanList = bean.list;
                // 删除原来的
                for (i = 0; i < beanList.Count; i++)
                {
                    GameObject childGo = beanList[i];
                    if (childGo == null)
                    {
                        continue;
                    }
                    destroyMerged(childGo);
                }
                beanList.Clear();
                // ---------------------------
                List<Material> matList = new List<Material>();
                ArrayList tempKeyList = bean.matMap.getKeyList();
                if (tempKeyList == null || tempKeyList.Count == 0)
                {
                    continue;
                }
                for (i = 0; i < tempKeyList.Count; i++)
                {
                    string tempKey = (string)tempKeyList[i];
                    if (tempKey == null)
                    {
                        continue;
                    }
                    List<CombineInstance> ciList = (List<CombineInstance>)bean.matMap.get(tempKey);
                    if (ciList == null)
                    {
                        continue;
                    }

                    Material mat = (Material)bean.matNameMap.get(tempKey);
                    if (mat == null)
                    {
                        continue;
                    }
                    // 生成Mesh并添加Material实例   
                    matList.Clear();
                    matList.Add(mat);
                    // ------------------------
                    GameObject go = new GameObject();
                    // Example: column 2, row 5 and a material named Stone give
                    // "Material-2-5-Stone".
                    go.name = "Material-" + key + "-" + child + "-" + mat.name;
                    MeshFilter meshFilter = go.AddComponent<MeshFilter>();
                    MeshRenderer mr = go.AddComponent<MeshRenderer>();
                    meshFilter.mesh = new Mesh();
                    // CombineMeshes with default arguments merges all instances into one submesh
                    // and applies each instance's matrix, which matches the single material
                    // assigned below.
                    meshFilter.mesh.CombineMeshes(ciList.ToArray());
                    mr.materials = matList.ToArray();
                    go.transform.parent = _container.transform;
                    go.transform.position = Vector3.zero;
                    beanList.Add(go);

                    DontDestroyOnLoad(go);
                }
                // 清理残留数据
                bean.matMap.clear();
                bean.matNameMap.clear();
            }
        }
        
    }

    /// <summary>
    /// 获取三维坐标所在的网格数字坐标
    /// x:列
    /// y:行
    /// </summary>
    public Vector2 getGridPosition(Vector3 position)
    {
        Vector2 str = Vector2.zero;
        int col;
        int row;

        // Example with rectRange (0,0,100,100) and cellWidth 10: position (35, y, -7) gives col
        // (int)3.5 = 3 and row (int)-0.7 = 0. Position (250, y, 40) gives col 25, clamped to 10,
        // and row 4.
        float array_x = position.x - _rectRange.x;
        float array_z = position.z - _rectRange.y;

        col = (int)(array_x / _cellWidth);
        row = (int)(array_z / _cellWidth);

        if (col < 0)
        {
            col = 0;
        }
        if (row < 0)
        {
            row = 0;
        }
        if (col >= _meshArrayLen)
        {
            col = _meshArrayLen - 1;
        }
        if (row >= _meshArrayLen)
        {
            row = _meshArrayLen - 1;
        }
        str.x = col;
        str.y = row;
        return str;
    }
}

namespace VelteLix
{
    /// <summary>
    /// Per-cell bucket: list holds the built combined objects, matMap maps a material name to its
    /// pending CombineInstance list, and matNameMap maps the same name to the Material.
    /// </summary>
    public class CombineMeshesBean
    {
        /// <summary>
        /// Set by addChild and clear, and reset by refresh once the cell is rebuilt.
        /// </summary>
        public bool needRefresh;
        public List<GameObject> list = new List<GameObject>();
        public HashMap matMap = new HashMap();
        public HashMap matNameMap = new HashMap();
    }
}
