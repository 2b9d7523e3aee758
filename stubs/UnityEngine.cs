// Stand-in for the Unity engine: a keyboard that the host drives, and a GameObject's name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        /// <summary>
        /// Key names that the host has marked down this frame.
        /// </summary>
        public static readonly HashSet<string> KeysDown = new HashSet<string>();

        public static bool GetKeyDown(string name)
        {
            return KeysDown.Contains(name);
        }
    }

    public class GameObject
    {
        public string name;

        public GameObject(string name)
        {
            this.name = name;
        }
    }
}
