using UnityEngine;

namespace CatCafe.UI.Canvases
{
    /// <summary>
    /// Canvas that floaty texts are parented to when no parent is given.
    /// </summary>
    public class FloatyTextCanvas : MonoBehaviour
    {
    }
}
