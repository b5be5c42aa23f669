using UnityEngine;
using ProtoBuf;

namespace VelteLix
{
    // A tile of the world map. The server sends the numbered fields; the rest is what the map
    // keeps for the tile while it is shown.
    [ProtoContract]
    public class CityBean
    {
        [ProtoMember(1)]
        public string uid;
        [ProtoMember(2)]
        public int x;
        [ProtoMember(3)]
        public int y;
        [ProtoMember(4)]
        public string type;
        [ProtoMember(5)]
        public string screenName;
        [ProtoMember(6)]
        public int level;
        [ProtoMember(7)]
        public int VIP;
        [ProtoMember(8)]
        public string lastBattleUid;
        [ProtoMember(9)]
        public string lastBattleScreenName;
        [ProtoMember(10)]
        public int lastBattleLevel;
        [ProtoMember(11)]
        public int lastBattleVIP;
        [ProtoMember(12)]
        public bool winLastBattle;
        [ProtoMember(13)]
        public string headPhotoUrl;
        [ProtoMember(14)]
        public int headType;

        public GameObject floor;
        public string prefabName;
        public GameObject city;
        public GameObject label;
        public bool show;
        public bool isFromServer;
    }
}
