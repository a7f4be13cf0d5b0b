using System;
using System.Collections.Generic;

namespace CatCafe.Instances
{
    /// <summary>
    /// What a photo goal asks for, kept as JSON in the goal's VarString: the cats the photo must
    /// show, and whether it has been taken.
    /// </summary>
    [Serializable]
    public class SnapshotObjectiveInstance
    {
        public List<string> CatIDs = new List<string>();
        public bool IsComplete;
    }
}
