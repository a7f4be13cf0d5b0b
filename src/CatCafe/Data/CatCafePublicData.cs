using System;

namespace CatCafe.Data
{
    /// <summary>
    /// The game's "public" block of the user's game record on the platform server.
    /// </summary>
    [Serializable]
    public class CatCafePublicData
    {
    }
}
