using UnityEngine;

namespace CatCafe.Data
{
    /// <summary>
    /// A sprite held in a bundle (a folder under Resources), loaded when read; null when the bundle
    /// has no sprite of that name.
    /// </summary>
    public class SpriteStorage
    {
        private readonly string _bundle;
        private readonly string _spriteName;

        public SpriteStorage(string bundle, string spriteName)
        {
            _bundle = bundle;
            _spriteName = spriteName;
        }

        public Sprite Sprite => Resources.Load<Sprite>(_bundle + "/" + _spriteName);
    }
}
