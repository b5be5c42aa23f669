/*
 * Groups explosion entries into top, middle and bottom lists, each created empty so callers can
 * add to them without null checks.
 */
using System.Collections.Generic;

namespace VelteLix
{
    /// <summary>
    /// 爆炸效果的配置
    /// </summary>
    public class BoomConfigBean
    {
        public List<PlayBoomBean> top = new List<PlayBoomBean>();
        public List<PlayBoomBean> middle = new List<PlayBoomBean>();
        public List<PlayBoomBean> bottom = new List<PlayBoomBean>();
    }
}
