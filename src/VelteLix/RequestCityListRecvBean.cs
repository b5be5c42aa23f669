using System.Collections.Generic;
using ProtoBuf;

namespace VelteLix
{
    // Reply to request_city_list: the cities standing on the world map tiles asked for.
    [ProtoContract]
    public class RequestCityListRecvBean : OrderBeanInterface
    {
        [ProtoMember(1)]
        public string cmd;
        [ProtoMember(2)]
        public string success;
        [ProtoMember(3)]
        public string msg;
        [ProtoMember(4)]
        public List<CityBean> cityList;
    }
}
