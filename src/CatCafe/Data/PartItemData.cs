using System;
using System.Collections.Generic;

namespace CatCafe.Data
{
    /// <summary>
    /// One customer body part. Type is its category (for example "Shared" or "Hair"), TagList its
    /// tags (for example "MALE", "SKIN", "DARK"), and each entry of ClashArrays a tag set that a
    /// later part must not carry in full once this part is chosen.
    /// </summary>
    [Serializable]
    public class PartItemData : ItemData
    {
        public string Type;
        public string Path;
        public bool RandomCustomerChoosable = true;
        public List<string> TagList = new List<string>();
        public List<string[]> ClashArrays = new List<string[]>();
    }
}
