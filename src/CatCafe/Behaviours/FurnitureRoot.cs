using UnityEngine;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// Scene object that holds the placed furniture as its children.
    /// </summary>
    public class FurnitureRoot : MonoBehaviour
    {
    }
}
