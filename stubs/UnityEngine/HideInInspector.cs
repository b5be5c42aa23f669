// Stands in for UnityEngine.HideInInspector: hides a field in the editor (no effect here).
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
