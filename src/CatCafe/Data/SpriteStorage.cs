using UnityEngine;

namespace CatCafe.Data
{
    /// <summary>
    /// A sprite held in a bundle (a folder under Resources), loaded on first read; null when the
    /// bundle has no sprite of that name.
    /// </summary>
    public class SpriteStorage
    {
        public readonly string Bundle;
        public readonly string SpriteName;
        private Sprite _sprite;

        public SpriteStorage(string bundle, string spriteName)
        {
            Bundle = bundle;
            SpriteName = spriteName;
        }

        public Sprite Sprite => _sprite != null ? _sprite : (_sprite = Resources.Load<Sprite>(Bundle + "/" + SpriteName));
    }
}
