// MainScene: built as Unity would load it from the game's files.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The prefab "Main" (what XMain.instance falls back to).</summary>
        static void RegisterMain()
        {
        }

        /// <summary>The boot scene: the Main object.</summary>
        public static void Boot()
        {
        }
    }
}
