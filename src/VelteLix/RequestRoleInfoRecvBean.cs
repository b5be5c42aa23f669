using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Role info reply. array and photoList are null, not empty, when the server sends none.
    /// </summary>
    [ProtoContract]
    public class RequestRoleInfoRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<string> array;
        [ProtoMember(5)]
        public List<string> photoList;
    }
}
