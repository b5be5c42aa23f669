// Stands in for UnityEngine.ExecuteInEditMode: runs a script in the editor too (no effect here).
using System;

namespace UnityEngine
{
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
