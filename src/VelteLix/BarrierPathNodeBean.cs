/*
 * One path node holding three sub-path positions, all Vector3.zero until set.
 */
using UnityEngine;

namespace VelteLix
{
    /**寻路节点**/
    public class BarrierPathNodeBean
    {
        public Vector3[] pathChild = new Vector3[3];//子路径坐标集合

        public BarrierPathNodeBean()
        {
        }
    }
}
