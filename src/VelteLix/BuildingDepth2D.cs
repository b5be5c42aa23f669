using UnityEngine;
using ProtoBuf;

namespace VelteLix
{
    public class BuildingDepth2D : MonoBehaviour
    {
    }
}
