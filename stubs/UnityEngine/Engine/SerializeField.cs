// Stand-in for the Unity engine (host): marks a non-public field as saved with its object.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
