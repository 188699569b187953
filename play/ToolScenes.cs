// ToolScenes: objects for the two scripts that no scene of the game holds, the word-table tool
// and the speech try; the host builds one of them when the program is started with its name.
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scenes "ProcessWordTable" (XProcessWordTable, keys l and k) and "TextToSpeak"
        /// (XTextToSpeak with the AudioSource it plays on).</summary>
        static void RegisterTools()
        {
            Engine.RegisterScene("ProcessWordTable", () => Make.Add<XProcessWordTable>("ProcessWordTable", (GameObject)null));
            Engine.RegisterScene("TextToSpeak", () =>
            {
                GameObject g = Make.Obj("TextToSpeak", (Transform)null);
                g.AddComponent<AudioSource>();
                g.AddComponent<XTextToSpeak>();
            });
        }
    }
}
