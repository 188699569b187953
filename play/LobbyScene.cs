// LobbyScene: built as Unity would load it from the game's files.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scene "S100", the lobby, and the prefabs that the lobby loads.</summary>
        static void RegisterLobby()
        {
        }
    }
}
