/*
 * Holds one path line's node lists, its name and its id.
 */
using System.Collections;
using UnityEngine;

namespace VelteLix
{
    /**关卡寻路一条线上的所有寻路节点*/
    public class BarrierPathListBean
    {
        public ArrayList pathList = new ArrayList();
        public ArrayList middlePathList = new ArrayList();
        public string name;
        public int id;

        /// <summary>
        /// Always three slots, each Vector3.zero until assigned.
        /// </summary>
        public Vector3[] endPosition = new Vector3[3];//客户端测试使用的数据

        public BarrierPathListBean()
        {
        }
    }
}
