// GameScene: built as Unity would load it from the game's files.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scene "S101", the game, and the prefabs that a run loads.</summary>
        static void RegisterGame()
        {
        }
    }
}
