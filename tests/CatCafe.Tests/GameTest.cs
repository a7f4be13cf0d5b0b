using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CatCafe.Tests
{
    /// <summary>
    /// Loads the project context and the game scene as the example does, in a fresh save folder.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly GameInstaller Installer;

        protected GameTest()
        {
            ResetEngine();
            Scenes.LoadProjectContext();
            Installer = Scenes.LoadGame();
        }

        /// <summary>
        /// An empty engine at time zero with a fresh save folder.
        /// </summary>
        public static void ResetEngine()
        {
            EngineDriver.Reset();
            EngineDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "CatCafeTests", Guid.NewGuid().ToString());
        }

        protected T Resolve<T>()
        {
            return Scenes.SceneContainer.Resolve<T>();
        }

        protected static string TextAt(string path)
        {
            return Scenes.Find(path).GetComponent<Text>().text;
        }

        /// <summary>
        /// The messages logged from now on.
        /// </summary>
        protected static List<string> Logs()
        {
            var logs = new List<string>();
            Application.logMessageReceived += (message, trace, type) => logs.Add(message);
            return logs;
        }

        public void Dispose()
        {
            EngineDriver.Reset();
        }
    }
}
