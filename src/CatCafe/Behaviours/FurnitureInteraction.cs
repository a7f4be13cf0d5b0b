using UnityEngine;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// The spot beside an interactive furniture where a cat stands to use it.
    /// </summary>
    public class FurnitureInteraction : MonoBehaviour
    {
        public bool IsReserved;
    }
}
