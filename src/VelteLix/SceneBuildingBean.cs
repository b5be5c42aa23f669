using UnityEngine;

namespace VelteLix
{
    // A building placed in the city: its map id, goods and level, the gold it has produced, and
    // the positions last placed and last sent.
    public class SceneBuildingBean
    {
        public string mapID = string.Empty;
        public string goodsID = string.Empty;
        public int level;
        public GameObject go;
        public int moneyCount;
        public float fullHPPercent;
        public Vector3 lastSuccessPos;
        public Vector3 oldServerPos;
        public float lastGcTaxTime;
        public bool isLevelUp;
    }
}
