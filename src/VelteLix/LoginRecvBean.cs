using ProtoBuf;

namespace VelteLix
{
    // The reply to login, login2, createUid and createRole: the account's uid and session, and
    // its role (kind, nick name, level and gun) once it has one, and its purse.
    [ProtoContract]
    public class LoginRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string uid;
        [ProtoMember(5)]
        public string sessionID;
        [ProtoMember(6)]
        public string nickName;
        [ProtoMember(7)]
        public string roleKind;
        [ProtoMember(8)]
        public int level;
        [ProtoMember(9)]
        public string gun;
        [ProtoMember(10)]
        public int goldMoney;
        [ProtoMember(11)]
        public int diamondMoney;
    }
}
