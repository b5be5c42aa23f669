/*
 * Editor settings and shapes for level paths: BarrierEditorBean keeps option flags with their Y/N
 * label arrays plus a list of RectBean shapes, and each RectBean lists RectNodeBean cube nodes.
 */
using UnityEngine;
using System.Collections;

namespace VelteLix
{
    public class BarrierEditorBean
    {
        public int lockView = 1;
        public int lockChildPath = 1;
        public int changeChildPos = 0;//调整子路径坐标
        public string[] lockViewNames = new string[] { "Y", "N" };
        public string[] lockChildPathNames = new string[] { "Y", "N" };
        public string[] changeChildPosNames = new string[] { "Y", "N" };
        public string[] isHeadNodeNames = new string[] { "Y", "N" };
        /// <summary>
        /// Matched by index with the Y/N label arrays, so Y stores 1 and N stores 0; the lockView
        /// and lockChildPath defaults of 1 therefore read as Y.
        /// </summary>
        public int[] lockViewArray = new int[] { 1, 0 };
        public string[] rectKindNames = new string[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
        public int[] rectKindArray = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        public ArrayList rectList = new ArrayList();

        public BarrierEditorBean()
        {

        }
    }

    public class RectBean
    {
        public GameObject rectContainer;
        public bool changed = false;
        public string name = string.Empty;
        public Color color = Color.green;
        /// <summary>
        /// Defaults to 1, one of the kinds 0 to 9 listed by rectKindArray.
        /// </summary>
        public int rectKind = 1;
        public ArrayList nodeList = new ArrayList();
        public bool visible = true;

        public RectBean()
        {
        }
    }

    public class RectNodeBean
    {
        public GameObject cubeNode;
        public int isHeadNode = 0;//是否起始节点

        public RectNodeBean()
        {
        }
    }

}
