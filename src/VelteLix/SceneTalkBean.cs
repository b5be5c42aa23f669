using System.Collections.Generic;
using UnityEngine;

namespace VelteLix
{
    // A scene talk step while it runs: its table row, when it started, whether it is done, and
    // what it created or follows (chat cloud, effect, move target and path).
    public class SceneTalkBean
    {
        public SceneTalkXMLBean xml;
        public bool start;
        public bool complete;
        public float startTime;

        public ChatCloud2DEffectPlayer chatCloudPlayer;
        public GameObject effectGo;

        public Vector3 moveTargetPosition;
        public List<Vector3> path;
        public Vector3 pathNodeSrcPostion;
        public Vector3 pathNodeDestPostion;
        public float pathNodeDistance;
    }
}
