// The host of the game: it does what the Unity engine and editor would (scenes, prefabs, frames,
// input) through the stand-in in stubs/UnityEngine, reading one command a line from standard input.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Engine.Reset();
            // Settings and progress are kept in this file, so they survive a restart.
            PlayerPrefs.Path = Environment.GetEnvironmentVariable("OL_PLAYERPREFS") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
            Scenes.Register();
            Engine.LoadScene("Title");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Commands.Execute(line);
            }
        }
    }
}
