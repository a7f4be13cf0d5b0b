using System;

namespace CatCafe.Data
{
    /// <summary>
    /// An in-game event; EventImagePath names the sprite of its event currency.
    /// </summary>
    [Serializable]
    public class IGEventItemData : ItemData
    {
        public string EventImagePath;
    }
}
