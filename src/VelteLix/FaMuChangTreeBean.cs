using UnityEngine;
using ProtoBuf;

namespace VelteLix
{
    public class FaMuChangTreeBean : AIBuildingBean
    {
    }
}
