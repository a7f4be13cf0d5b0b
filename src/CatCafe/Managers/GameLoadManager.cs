using System.IO;
using UnityEngine;
using Zenject;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    /// <summary>
    /// The game's start: loads the saved world (or makes a new one) and then starts the scene's game.
    /// </summary>
    public class GameLoadManager
    {
        const string SAVE_FILE = "World.json";

        WorldManager _worldManager;
        DataManager _dataManager;

        [Inject]
        public void Initialise(WorldManager worldManager, DataManager dataManager)
        {
            _worldManager = worldManager;
            _dataManager = dataManager;
        }

        string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, SAVE_FILE); }
        }

        /// <summary>
        /// Once the world is ready, every registered startable gets GameStarted and ticking begins.
        /// </summary>
        public void LoadGame(StartableManager startableManager)
        {
            LoadWorld();
            startableManager.GameStarted();
        }

        public void LoadWorld()
        {
            if (!File.Exists(SavePath))
            {
                NewWorld();
                return;
            }
            WorldInstance world = JsonUtility.FromJson<WorldInstance>(File.ReadAllText(SavePath));
            // Data is not saved, so each cat is joined to its row again.
            foreach (CatInstance cat in world.Cats.Items)
            {
                cat.Data = _dataManager.CatsDB.GetByID(cat.ItemID);
            }
            _worldManager.SetWorld(world);
        }

        /// <summary>
        /// Replaces the world with a fresh one, as on a first start; the old save is deleted.
        /// </summary>
        public void NewWorld()
        {
            if (File.Exists(SavePath))
                File.Delete(SavePath);
            _worldManager.SetWorld(new WorldInstance());
        }

        public void SaveWorld()
        {
            File.WriteAllText(SavePath, JsonUtility.ToJson(_worldManager.World));
        }
    }
}
