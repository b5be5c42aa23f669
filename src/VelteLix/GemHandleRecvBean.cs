/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success, message and
 * handler strings, four GemListBean lists (fire, cartridge, shot, pipe) and three cope strings.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class GemHandleRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public string handler;
        /// <summary>
        /// The four gem lists have no initializer, so any list the reply omits stays null.
        /// </summary>
        [ProtoMember(5)]
        public List<GemListBean> gemFireList;
        [ProtoMember(6)]
        public List<GemListBean> gemCartridgeList;
        [ProtoMember(7)]
        public List<GemListBean> gemShotList;
        [ProtoMember(8)]
        public List<GemListBean> gemPipeList;
		/// <summary>
		/// The three cope fields start initialized instead of null, so they hold a non-null value
		/// even when the reply omits them.
		/// </summary>
		[ProtoMember(9)]
		public string copeSucc = string.Empty;
		[ProtoMember(10)]
		public string copeIcon = string.Empty;
		[ProtoMember(11)]
		public string copeGemId = string.Empty;
    }
}
