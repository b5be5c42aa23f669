using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Reply to a tax change, carrying the tax, happy and happyInfo values.
    /// </summary>
    [ProtoContract]
    public class ChangeTaxRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public int tax;
        [ProtoMember(5)]
        public int happy;
        [ProtoMember(6)]
        public string happyInfo;
    }
}
