using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// One delivery waiting in an earned-delivery pool.
    /// </summary>
    [Serializable]
    public class PooledEarnedDeliveryInstance
    {
    }
}
