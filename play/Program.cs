// Starts the game as a phone would (or, given a scene's name as its argument, that scene) and
// plays it from commands read one a line from standard input (see README.md). At the end of
// input, or when the game quits, the game is paused and quit, which saves its progress.
using System;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.Start(args.Length > 0 ? args[0] : null);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Host.Command(line);
            }
            Host.End();
            Console.Out.Flush();
            return 0;
        }
    }
}
