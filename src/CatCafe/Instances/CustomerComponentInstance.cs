/*
 * Names one customer part by PartID and keeps a runtime-only list of its mix entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CatCafe.Managers;
using Spine.Unity;

namespace CatCafe.Instances
{
    [Serializable]
    public class CustomerComponentInstance
    {
        public string PartID;

        /// <summary>
        /// Marked NonSerialized, so mixes are never written to a save; both constructors start the
        /// list empty.
        /// </summary>
        [NonSerialized, HideInInspector]
        public List<CustomerPartMixInstance> Mixes;

        public CustomerComponentInstance()
        {
            Mixes = new List<CustomerPartMixInstance>();
        }

        public CustomerComponentInstance(string partID)
        {
            this.PartID = partID;
            Mixes = new List<CustomerPartMixInstance>();
        }
    }
}
