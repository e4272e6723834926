// Stand-in for the Unity engine (host): hides a field from the editor (not set up in a prefab).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
