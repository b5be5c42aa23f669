// Stand-in for Unity's LayerMask: a bit mask of layers, and the project's layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the project layers that the scripts look up by name. NGUI
        // is GameConstants.uiLayer (20); the others take slots that GameConstants leaves free.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "myPlayer", 8 },
            { "otherPlayer", 17 },
            { "zombie", 18 },
            { "damagableItem", 19 },
            { "NGUI", 20 },
            { "Hide", 21 },
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName != null && layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            return -1;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }
    }
}
