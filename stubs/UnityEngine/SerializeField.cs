// Stands in for UnityEngine.SerializeField: a private field that Instantiate copies like a public one.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }
}
