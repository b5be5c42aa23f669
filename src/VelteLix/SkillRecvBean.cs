using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    [ProtoContract]
    public class SkillRecvBean : OrderBeanInterface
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
        public string skillName;
        /// <summary>
        /// The money fields are ints and read 0 when the reply leaves them out.
        /// </summary>
        [ProtoMember(6)]
        public int goldMoney;
        [ProtoMember(7)]
        public int diamondMoney;
        [ProtoMember(8)]
        public int gloryMoney;
        [ProtoMember(9)]
        // Empty, not null, when the reply carries none: protobuf sends no empty list.
        public List<FightSkillBean> fightSkillList = new List<FightSkillBean>();
        /// <summary>
        /// Like fightSkillList, this starts empty, so a reply without heroes leaves an empty list.
        /// </summary>
        [ProtoMember(10)]
        public List<HeroBean> heroList = new List<HeroBean>();
    }
}
