/*
 * Pairs a Spine slot name with an attachment key and an optional Sprite, forming one mix entry in
 * a customer part's Mixes list.
 */
using System;
using UnityEngine;
using Spine.Unity;

namespace CatCafe.Instances
{
    [Serializable]
    public class CustomerPartMixInstance
    {
        public Sprite sprite;

        [SpineSlot]
        public string slot;

        [SpineAttachment]
        public string key;

        /// <summary>
        /// Leaves sprite null; SetSprite can fill it in later.
        /// </summary>
        public CustomerPartMixInstance(string slot, string key)
        {
            this.slot = slot;
            this.key = key;
            this.sprite = null;
        }

        public CustomerPartMixInstance(string slot, string key, Sprite sprite)
        {
            this.slot = slot;
            this.key = key;
            this.sprite = sprite;
        }

        public void SetSprite(Sprite sp)
        {
            this.sprite = sp;
        }
    }
}
