using System;
using System.IO;
using UnityEngine;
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
            EngineDriver.Reset();
            EngineDriver.PersistentDataPath = Path.Combine(Path.GetTempPath(), "CatCafeTests", Guid.NewGuid().ToString());
            Scenes.LoadProjectContext();
            Installer = Scenes.LoadGame();
        }

        protected T Resolve<T>()
        {
            return Scenes.SceneContainer.Resolve<T>();
        }

        public void Dispose()
        {
            EngineDriver.Reset();
        }
    }
}
