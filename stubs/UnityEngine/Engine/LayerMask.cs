// Stand-in for the Unity engine (host): layer names; Unity's built-in layers, and each other name gets the next user layer.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public int value;

        public static int NameToLayer(string layerName)
        {
            int index = s_Layers.IndexOf(layerName);
            if (index >= 0 || string.IsNullOrEmpty(layerName)) return index;
            if (s_Layers.Count >= 32) return -1;
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
