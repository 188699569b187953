// The scenes and prefabs that Unity would load from the game's files, built here.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Registers each scene and prefab path that the code loads.</summary>
        public static void Register()
        {
            RegisterMain();
            RegisterLobby();
            RegisterGame();
            RegisterTools();
        }
    }
}
