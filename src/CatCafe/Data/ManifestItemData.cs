using System;

namespace CatCafe.Data
{
    /// <summary>
    /// One downloadable file named in the DLC manifest.
    /// </summary>
    [Serializable]
    public class ManifestItemData : ItemData
    {
    }
}
