/*
 * Data holders for an AI path editor: an AIEditorBean keeps a list of AILineBean lines, each line
 * owns an ordered list of AILineNodeBean points, and a node's animation value is read against the
 * editor's parallel name and value arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    public class AIEditorBean
    {
        public string[] aniNames = new string[]  { "Pao", "XiuXian", "DaiJi", "GongJi", "SiWang", "BeiJi" };
        /// <summary>
        /// Matched to aniNames by index, so value 3 labels as GongJi, and a node's default
        /// animation of 1 labels as XiuXian.
        /// </summary>
        public int[] aniArray = new int[] { 0, 1, 2, 3, 4, 5 };
        public List<AILineBean> rectList = new List<AILineBean>();

        public AIEditorBean()
        {
        }
    }

    public class AILineBean
    {
        public GameObject go;
        public bool changed = false;
        public string name = string.Empty;
        public string roleLibraryName = string.Empty;
        public List<AILineNodeBean> nodeList = new List<AILineNodeBean>();
        public Role role;
        public int currentIndex;

        public AILineBean()
        {
        }
    }

    public class AILineNodeBean
    {
        public GameObject go;
        public float delay = 0;
        public float x = 0;
        public float y = 0;
        public float z = 0;
        public int animation = 1;
        public int isHeadNode = 0;//是否起始节点
        public float startTime;

        public AILineNodeBean()
        {
        }
    }
}
