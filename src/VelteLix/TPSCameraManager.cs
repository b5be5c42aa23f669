using UnityEngine;
using ProtoBuf;

namespace VelteLix
{
    public class TPSCameraManager : EventDispatcher
    {
    }
}
