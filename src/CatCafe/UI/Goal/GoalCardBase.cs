using UnityEngine;

namespace CatCafe.UI.Goal {
    /// <summary>
    /// A card in the goal list.
    /// </summary>
    public class GoalCardBase : MonoBehaviour {
    }
}
