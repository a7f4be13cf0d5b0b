using System;

namespace CatCafe.Instances
{
    /// <summary>
    /// Proof of a payment, passed along with the purchase it paid for.
    /// </summary>
    [Serializable]
    public class TransactionReceiptInstance
    {
    }
}
