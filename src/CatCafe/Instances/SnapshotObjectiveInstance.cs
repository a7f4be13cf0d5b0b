using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// What a photo goal asks for, kept as JSON in the goal's VarString.
    /// </summary>
    [Serializable]
    public class SnapshotObjectiveInstance
    {
    }
}
