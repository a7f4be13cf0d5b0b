// Stand-in for Unity IAP (UnityEngine.Purchasing). The project names the namespace but uses none of
// its members, so only the failure reasons live here: nothing is ever bought through it (unpaid).
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { }
}
