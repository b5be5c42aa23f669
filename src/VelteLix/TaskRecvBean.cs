/*
 * Protobuf-net reply marked with OrderBeanInterface, carrying command, success, message, handler
 * and nickname strings, a TaskUpdateBean list, one TaskBean and a TaskItemBean list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class TaskRecvBean : OrderBeanInterface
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
        public string nickName;
        [ProtoMember(6)]
        public List<TaskUpdateBean> taskUpdateList;
        /// <summary>
        /// taskBean is a single nested message and stays null when the reply omits it.
        /// </summary>
        [ProtoMember(7)]
        public TaskBean taskBean;
        [ProtoMember(8)]
        public List<TaskItemBean> taskBeanList;
    }
}
