/*
 * Reads every data table once, when Zenject calls Initialise, so the public providers stay null
 * until injection has run. Table files go through Load and Unity's JsonUtility, while the name
 * file goes through Newtonsoft, since JsonUtility cannot read a dictionary. Each name list is
 * handed over by writing CustomerNameManager's public fields, so that manager's lists are only
 * filled after this one is initialised.
 */
using System.Collections.Generic;
using CatCafe.Data;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Loads the game's data tables from the plain JSON files under Resources/Data and serves them
    /// (the customer parts are PartLookupManager's), and fills the CustomerNameManager's name lists.
    /// </summary>
    public class DataManager
    {
        public DataProvider<CatItemData> CatsDB;
        public DataProvider<CatUpgradeItemData> CatUpgradeItemDB;
        public DataProvider<FurnitureItemData> FurnitureDB;
        public DataProvider<TrackedEventData> TrackedEventDB;
        public DataProvider<ItemData> CustomerOccupationDB;
        public DataProvider<LevelData> LevelDB;

        /// <summary>
        /// Set once in Initialise and only passes on the injected instance to callers of
        /// DataManager.
        /// </summary>
        public CustomerEthnicityToColorsManager EthnicitiesToColorsManager { get; private set; }

        [Inject]
        public void Initialise(CustomerNameManager customerNameManager, CustomerEthnicityToColorsManager ethnicitiesToColorsManager)
        {
            EthnicitiesToColorsManager = ethnicitiesToColorsManager;

            // A missing asset makes Resources.Load return null, and reading its text then throws,
            // so each listed path must exist under Resources.
            CatsDB = Load<CatItemData>("Data/Cats");
            CatUpgradeItemDB = Load<CatUpgradeItemData>("Data/CatUpgradeItems");
            FurnitureDB = Load<FurnitureItemData>("Data/Furniture");
            TrackedEventDB = Load<TrackedEventData>("Data/TrackedEvents");
            CustomerOccupationDB = Load<ItemData>("Data/Occupations");
            LevelDB = Load<LevelData>("Data/Levels");

            // One file holds every name list, keyed by the CustomerNameManager field it fills.
            var names = JsonConvert.DeserializeObject<Dictionary<string, List<CustomerNameData>>>(Resources.Load<TextAsset>("Data/CustomerNames").text);
            // Indexing throws KeyNotFoundException if the file lacks any of these ten keys.
            customerNameManager.AmericanBoyNamesDB = new DataProvider<CustomerNameData>(names["AmericanBoyNamesDB"]);
            customerNameManager.AmericanGirlNamesDB = new DataProvider<CustomerNameData>(names["AmericanGirlNamesDB"]);
            customerNameManager.ChineseBoyNamesDB = new DataProvider<CustomerNameData>(names["ChineseBoyNamesDB"]);
            customerNameManager.ChineseGirlNamesDB = new DataProvider<CustomerNameData>(names["ChineseGirlNamesDB"]);
            customerNameManager.EthiopianBoyNamesDB = new DataProvider<CustomerNameData>(names["EthiopianBoyNamesDB"]);
            customerNameManager.EthiopianGirlNamesDB = new DataProvider<CustomerNameData>(names["EthiopianGirlNamesDB"]);
            customerNameManager.IndianBoyNamesDB = new DataProvider<CustomerNameData>(names["IndianBoyNamesDB"]);
            customerNameManager.IndianGirlNamesDB = new DataProvider<CustomerNameData>(names["IndianGirlNamesDB"]);
            customerNameManager.NorwegianBoyNamesDB = new DataProvider<CustomerNameData>(names["NorwegianBoyNamesDB"]);
            customerNameManager.NorwegianGirlNamesDB = new DataProvider<CustomerNameData>(names["NorwegianGirlNamesDB"]);
        }

        /// <summary>
        /// Reads a table, {"Items": [rows]}, from a TextAsset under Resources, path without extension.
        /// </summary>
        public static DataProvider<T> Load<T>(string path) where T : ItemData
        {
            // The JSON must match DataProvider<T>'s serialised fields; JsonUtility leaves fields
            // missing from the text at their defaults instead of failing.
            return JsonUtility.FromJson<DataProvider<T>>(Resources.Load<TextAsset>(path).text);
        }
    }
}
