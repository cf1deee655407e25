using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts a fresh stand-in engine with its own PlayerPrefs file, loads the host's scenes
    // from the title and drives them with the host's typed commands.
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "olgame-" + Guid.NewGuid().ToString("N") + ".txt");

        protected GameTest()
        {
            Start();
        }

        // Starts the program again on the same PlayerPrefs file, as a restart does.
        protected void Start()
        {
            Engine.Reset();
            Engine.Log = Log.Add;
            Commands.Output = Log.Add;
            PlayerPrefs.Path = PrefsPath;
            Scenes.Register();
            Engine.LoadScene("Title");
        }

        public void Dispose()
        {
            Engine.Reset();
            File.Delete(PrefsPath);
        }

        protected void Run(params string[] commands)
        {
            foreach (string line in commands)
            {
                Commands.Execute(line);
            }
        }

        // Runs frames until the condition holds, for at most the given seconds.
        protected static bool Until(Func<bool> condition, float seconds = 30f)
        {
            for (int i = 0; i < seconds * 60; i++)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Step();
            }
            return condition();
        }

        protected static T Get<T>(string path) where T : Component
        {
            return Commands.Find(path).GetComponent<T>();
        }

        protected static object Field(object target, string name)
        {
            return Scenes.Field(target.GetType(), name).GetValue(target);
        }

        // From the title: all stages opened by the debug button, then stage n chosen and its opening
        // camera pan over (from the stage select, when the game is there already).
        protected void PlayStage(int n, bool openAll = true)
        {
            if (Application.loadedLevelName == "Title")
            {
                if (openAll)
                {
                    Run("wait 0.5", "click UI/Canvas/SettingButton", "wait 0.5", "click UI/Canvas/OptionPanel/OpenAllButton SaveDataAllUpdate",
                        "click UI/Canvas/OptionPanel/BackButton", "wait 0.5");
                }
                Run("click UI/Canvas/StartButton", "wait 1");
            }
            Run("click UI/Canvas/Scroll/Area" + ((n - 1) / 10 + 1) + "/" + n, "wait 5");
        }

        // Screen pixel of a world cell's centre seen by the main camera at its start (10, 3).
        protected static string Screen(float x, float y)
        {
            return (568 + (x - 10) * 60) + " " + (320 + (y - 3) * 60);
        }

        // Drags slot `slot`'s piece so that it lands on cell (x, y) (the piece sits one cell above the pointer).
        protected void PutFromSlot(int slot, int x, int y)
        {
            Run("drag UI/Canvas/GimmickSlot " + (76 + 152 * slot) + " 60 " + Screen(x, y - 1));
        }

        protected static GameManager GM { get { return GameManager.Instance; } }
        protected static StageManager SM { get { return StageManager.Instance; } }
        protected static OL Ol { get { return GameManager.Instance.OLScript; } }
    }
}
