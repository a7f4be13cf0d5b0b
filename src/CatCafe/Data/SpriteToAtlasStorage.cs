namespace CatCafe.Data
{
    /// <summary>
    /// Where an icon's sprite lives: the atlas (bundle or Resources folder) and the sprite's name in
    /// it.
    /// </summary>
    public class SpriteToAtlasStorage
    {
        public readonly string Atlas;
        public readonly string SpriteName;

        public SpriteToAtlasStorage(string atlas, string spriteName)
        {
            Atlas = atlas;
            SpriteName = spriteName;
        }
    }
}
