using System.Collections.Generic;

namespace VelteLix
{
    /// <summary>
    /// 聊天云数据结构
    /// </summary>
    public class ChatCloudBean
    {
        /// <summary>
        /// 英雄库名
        /// </summary>
        public string libName = string.Empty;
        /// <summary>
        /// 正常云语言
        /// </summary>
        public List<string> normal = new List<string>();
        /// <summary>
        /// 高兴云语言
        /// </summary>
        public List<string> good = new List<string>();
        /// <summary>
        /// 不高兴云语言
        /// </summary>
        public List<string> bad = new List<string>();
        /// <summary>
        /// 与主公聊天时的高兴云语言
        /// </summary>
        public List<string> kingGood = new List<string>();
        /// <summary>
        /// 与主公聊天时的不高兴云语言
        /// </summary>
        public List<string> kingBad = new List<string>();
    }
}
