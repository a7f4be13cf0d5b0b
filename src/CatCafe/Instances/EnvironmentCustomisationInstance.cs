/*
 * Stores the chosen floor and wall item IDs.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class EnvironmentCustomisationInstance
    {
        public string FloorID;
        public string WallID;

        /// <summary>
        /// A new instance starts with these fixed floor and wall IDs as defaults.
        /// </summary>
        public EnvironmentCustomisationInstance()
        {
            FloorID = "FURN_018";
            WallID = "FURN_023";
        }
    }
}
