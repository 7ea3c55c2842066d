using System;
using System.IO;
using UnityEngine;
using ZenmeNia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Boots the game headless the way the Player does, each test with its own data folder and seeded Random.</summary>
    public static class GameHost
    {
        public static string DataPath { get; private set; }

        /// <summary>A fresh engine, bindings and data folder; the game is not started.</summary>
        public static void Clean(string dataPath = null, int seed = 1)
        {
            EngineLoop.Reset();
            CocoRoot.Binder.Clear();
            TabTale.Plugins.PSDK.PSDKMgr.Reset();
            Singleton<Game.Task.GameDataFactory>.ResetInstance();
            CocoGlobalData.m_GamePlayIsStarted = false;
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "wedding-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
            UnityEngine.Random.InitState(seed);
        }

        /// <summary>Creates the first scene's object and runs frames, as the Player does.</summary>
        public static CocoMainController Boot(int frames = 3, string dataPath = null, int seed = 1)
        {
            Clean(dataPath, seed);
            return Start(frames);
        }

        /// <summary>Starts the game again on the current data folder (a second start).</summary>
        public static CocoMainController Restart(int frames = 3, int seed = 2)
        {
            return Boot(frames, DataPath, seed);
        }

        /// <summary>Starts the game on the current data folder, as Boot does after its clean.</summary>
        public static CocoMainController Start(int frames = 3)
        {
            GameObject main = new GameObject("MainController");
            CocoMainController controller = main.AddComponent<CocoMainController>();
            EngineLoop.RunFrames(frames);
            return controller;
        }

        public static T Get<T>()
        {
            return CocoRoot.GetInstance<T>();
        }
    }
}
