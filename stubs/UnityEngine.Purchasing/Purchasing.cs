// Stand-in for the Unity IAP namespace (UnityEngine.Purchasing), which the project names
// (IAPFailedEventArgs) but takes nothing from.
namespace UnityEngine.Purchasing
{
    internal static class NamespaceMarker { }
}
