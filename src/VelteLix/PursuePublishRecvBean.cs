using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    /// <summary>
    /// Pursue publish reply. pursueList has no initializer and is null when the reply sends none.
    /// </summary>
    [ProtoContract]
    public class PursuePublishRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string info;
        [ProtoMember(5)]
        public string error;
        [ProtoMember(6)]
        public List<string> pursueList;
    }
}
