/*
 * Protobuf-net reply marked with OrderBeanInterface; tags 1 to 8 match GemHandleRecvBean, followed
 * by one GunListBean, a list of inlaid gem strings and an integer gem hole.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class InlayGemRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string handler;
        [ProtoMember(5)]
        public List<GemListBean> gemFireList;
        [ProtoMember(6)]
        public List<GemListBean> gemCartridgeList;
        [ProtoMember(7)]
        public List<GemListBean> gemShotList;
        [ProtoMember(8)]
        public List<GemListBean> gemPipeList;
        /// <summary>
        /// gunListBean is a single nested message, not a list, and stays null when the reply omits
        /// it.
        /// </summary>
        [ProtoMember(9)]
        public GunListBean gunListBean;
        [ProtoMember(10)]
        public List<string> inlayGemList;
        /// <summary>
        /// gemHole is an int, so a zero value is not written and decodes as zero.
        /// </summary>
        [ProtoMember(11)]
        public int gemHole;
    }
}
