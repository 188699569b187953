/*
 * Checks that XWordsFile, after Init loads a named table, gives each GetWord(3, 5) call a word
 * whose first letter no earlier call used, until ReleaseWord frees a letter, and that a table
 * saved with CRLF line ends reads the same. Parallel runs are off, since these tests and ToolTests
 * change shared static state such as Resources.Root.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class WordTableTests
    {
        [Fact]
        public void WordsComeFromTheCardsTableOneALetterUntilReleased()
        {
            Run.Start();
            XWordsFile words = new XWordsFile();
            words.Init("Level1");
            // Splitting on both newline and comma puts every word of every letter line into one
            // set.
            HashSet<string> table = new HashSet<string>(System.IO.File.ReadAllText(UnityEngine.Resources.Root + "/Table/Level1.txt").Split('\n', ','));
            HashSet<char> letters = new HashSet<char>();
            for (int i = 0; i < 26; i++)
            {
                string w = words.GetWord(3, 5);
                Assert.Contains(w, table);
                Assert.True(letters.Add(w[0]), "a second word for the letter " + w[0]);
            }
            // All 26 letters are taken, so the next call gives the empty string.
            Assert.Equal("", words.GetWord(3, 5));
            words.ReleaseWord("kite");
            Assert.StartsWith("k", words.GetWord(3, 5));
        }

        /// <summary>A table saved with Windows line ends and a blank line reads as the same
        /// words.</summary>
        [Fact]
        public void ATableWithWindowsLineEndsGivesTheSameWords()
        {
            Run.Start();
            string root = UnityEngine.Resources.Root + "/Table/";
            string[] lines = System.IO.File.ReadAllLines(root + "Level1.txt");
            // Writes the first line, a blank line, then the remaining lines, all CRLF-joined, with
            // a final CRLF.
            System.IO.File.WriteAllText(root + "WindowsLevel1.txt", string.Join("\r\n", lines[0], "", string.Join("\r\n", lines, 1, lines.Length - 1)) + "\r\n");
            try
            {
                XWordsFile words = new XWordsFile();
                words.Init("WindowsLevel1");
                HashSet<string> table = new HashSet<string>(string.Join(",", lines).Split(','));
                for (int i = 0; i < 26; i++) Assert.Contains(words.GetWord(3, 5), table);
            }
            finally
            {
                System.IO.File.Delete(root + "WindowsLevel1.txt");
            }
        }
    }
}
