/*
 * Holds one follow-path point and the index that sets its place in the path.
 */
using System;
using UnityEngine;
 
namespace VelteLix
{
    public class FollowPathNodeBean
    {
        public int Index;
        public Vector3 pos;
    }
}
