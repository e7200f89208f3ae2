// Stand-in for Unity's AddComponentMenu attribute (an editor menu entry; nothing here reads it).
// Not Unity's code; see README.md.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
