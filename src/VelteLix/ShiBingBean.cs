using ProtoBuf;

namespace VelteLix
{
    // A soldier kind the player owns (the server's fields), or one soldier placed in the city
    // or the battle (groupName and role).
    [ProtoContract]
    public class ShiBingBean
    {
        [ProtoMember(1)]
        public int id;
        [ProtoMember(2)]
        public string gunGoodsID = string.Empty;
        [ProtoMember(3)]
        public int level;
        [ProtoMember(4)]
        public int count;
        [ProtoMember(5)]
        public int defenceCount;
        [ProtoMember(6)]
        public string standMapID = string.Empty;
        [ProtoMember(7)]
        public float x;
        [ProtoMember(8)]
        public float y;

        public string groupName = string.Empty;
        public Role role;

        // A new bean with the same data; the placed role is not shared.
        public ShiBingBean copy()
        {
            ShiBingBean bean = new ShiBingBean();
            bean.id = id;
            bean.gunGoodsID = gunGoodsID;
            bean.level = level;
            bean.count = count;
            bean.defenceCount = defenceCount;
            bean.standMapID = standMapID;
            bean.x = x;
            bean.y = y;
            bean.groupName = groupName;
            return bean;
        }
    }
}
