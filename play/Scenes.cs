// The scenes and prefabs that Unity would load from the game's files, built here.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Registers each scene and prefab path that the code loads.</summary>
        public static void Register()
        {
        }

        /// <summary>The boot scene: the Main object.</summary>
        public static void Boot()
        {
        }
    }
}
