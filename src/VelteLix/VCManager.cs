using UnityEngine;
using ProtoBuf;

namespace VelteLix
{
    public class VCManager : EventDispatcher
    {
    }
}
