using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The two scripts that the host builds on their own scenes: the word-table tool
    /// and the spoken word.</summary>
    public class ToolTests
    {
        /// <summary>Starts the program on a scene other than the boot scene, as
        /// `dotnet run --project play -- scene` does.</summary>
        static void StartScene(string scene)
        {
            Environment.SetEnvironmentVariable("GAME_PREFS", Path.GetTempFileName());
            Run.Screen = new StringWriter();
            Engine.Output = Run.Screen;
            Host.Start(scene);
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tooltests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void KeysLAndKWriteTheTableByLetterAndItsSplitFilesWhichXWordsFileLoads()
        {
            string root = TempDir();
            string outDir = Path.Combine(root, "Table");
            Directory.CreateDirectory(outDir);
            string resources = UnityEngine.Resources.Root;
            Environment.SetEnvironmentVariable("GAME_TABLE_OUT", outDir);
            try
            {
                StartScene("ProcessWordTable");
                Assert.Equal("", Run.Do("key l"));
                Assert.Equal("", Run.Do("key k"));
                Assert.Empty(Engine.Errors);

                // The raw list's words of at most 7 letters, lowercased, one line a letter, each
                // line led by its letter and going up in length.
                string raw = File.ReadAllText(resources + "/Table/NonProcessWordTable/WordsTable_GEPT_Level1.txt");
                HashSet<string> kept = new HashSet<string>(raw.Split('\n', ',').Where(w => w.Length > 0 && w.Length <= 7).Select(w => w.ToLower()));
                string[] lines = File.ReadAllLines(Path.Combine(outDir, "WordsTable_GEPT_Level1.txt"));
                Assert.Equal(26, lines.Length);
                HashSet<string> all = new HashSet<string>();
                for (int i = 0; i < 26; i++)
                {
                    string[] words = lines[i].Split(',');
                    Assert.Equal(((char)('a' + i)).ToString(), words[0]);
                    Assert.All(words, w => Assert.Equal(words[0][0], w[0]));
                    for (int j = 1; j < words.Length; j++) Assert.True(words[j - 1].Length <= words[j].Length, lines[i]);
                    all.UnionWith(words);
                }
                kept.UnionWith(Enumerable.Range(0, 26).Select(i => ((char)('a' + i)).ToString()));
                Assert.Equal(kept, all);

                // Split file n holds, for each letter, the letter and the words of each length
                // from 2 to 7 past the first 3n of that length in the table.
                for (int n = 0; n < 3; n++)
                {
                    string[] split = File.ReadAllLines(Path.Combine(outDir, "WordsTable_GEPT_Level1_" + n + ".txt"));
                    Assert.Equal(26, split.Length);
                    for (int i = 0; i < 26; i++)
                    {
                        string[] words = lines[i].Split(',');
                        HashSet<string> expected = new HashSet<string> { words[0] };
                        for (int len = 2; len <= 7; len++) expected.UnionWith(words.Where(w => w.Length == len).Skip(3 * n).Take(3));
                        Assert.Equal(expected, new HashSet<string>(split[i].Split(',')));
                    }
                }

                // The game's word source reads the processed table: one word a letter, each
                // from the table.
                UnityEngine.Resources.Root = root;
                XWordsFile table = new XWordsFile();
                table.Init("WordsTable_GEPT_Level1");
                HashSet<char> letters = new HashSet<char>();
                for (int i = 0; i < 26; i++)
                {
                    string w = table.GetWord(3, 5);
                    Assert.Contains(w, all);
                    Assert.True(letters.Add(w[0]), "a second word for the letter " + w[0]);
                }
            }
            finally
            {
                UnityEngine.Resources.Root = resources;
                Environment.SetEnvironmentVariable("GAME_TABLE_OUT", null);
            }
        }

        [Fact]
        public void TheFetchedWordIsPlayedOnceRaisedByNinePercentAndClipped()
        {
            // A real WAV answer where the speech server is asked: 0.1 s of a 440 Hz sine,
            // 16-bit mono PCM, its peaks near full scale.
            string root = TempDir();
            short[] pcm = new short[2205];
            for (int i = 0; i < pcm.Length; i++) pcm[i] = (short)Math.Round(32000 * Math.Sin(2 * Math.PI * 440 * i / 22050.0));
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(root, "translate_tts"))))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + pcm.Length * 2); w.Write("WAVE".ToCharArray());
                w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(22050); w.Write(22050 * 2); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(pcm.Length * 2);
                foreach (short s in pcm) w.Write(s);
            }
            Environment.SetEnvironmentVariable("GAME_WWW_ROOT", root);
            TextWriter stderr = Engine.Log;
            StringWriter log = new StringWriter();
            Engine.Log = log;
            try
            {
                StartScene("TextToSpeak");
                Run.Do("wait 0.5");
                Assert.Empty(Engine.Errors);
                Assert.Contains("[audio] www, 2205 samples, peak 1\n", log.ToString());

                AudioSource source = GameObject.Find("TextToSpeak").GetComponent<AudioSource>();
                AudioClip clip = Assert.Single(source.played);
                float[] got = new float[clip.samples * clip.channels];
                clip.GetData(got, 0);
                Assert.Equal(pcm.Length, got.Length);
                for (int i = 0; i < pcm.Length; i++) Assert.Equal(Math.Clamp(pcm[i] / 32768f * 1.09f, -1f, 1f), got[i], 6);
                Assert.Contains(1f, got);
                Assert.Contains(-1f, got);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_WWW_ROOT", null);
                Engine.Log = stderr;
            }
        }
    }
}
