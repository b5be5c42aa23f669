/*
 * Holds one line's points and bounds; the bounds start inverted, min at 10000 and max at -10000,
 * until points are folded in.
 */
using System.Collections;
using UnityEngine;

namespace VelteLix
{
    /**一条线（集合）上的路径点坐标对象*/
    public class CPointListBean
    {
        public ArrayList pointList;
        public float minX = 10000f;
        public float minY = 10000f;
        public float maxX = -10000f;
        public float maxY = -10000f;
        public int rectKind;
    }
}
