using UnityEngine;

namespace CatCafe.UI.Canvases
{
    /// <summary>
    /// Canvas that collectable rewards are parented to while they fly to the status panel.
    /// </summary>
    public class CollectableCanvas : MonoBehaviour
    {
    }
}
