// Stands in for UnityEngine.AddComponentMenu: the editor menu entry of a script (no effect here).
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
