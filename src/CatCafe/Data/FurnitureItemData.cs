using System;

namespace CatCafe.Data
{
    /// <summary>
    /// A row of Data/Furniture, read by JsonUtility, so it must stay Serializable.
    /// </summary>
    [Serializable]
    public class FurnitureItemData : ItemData
    {
        public string PreviewResourcePath;
        public bool UsesForegroundRenderer;
        public float RendererOffsetX;
        public float RendererOffsetY;
    }
}
