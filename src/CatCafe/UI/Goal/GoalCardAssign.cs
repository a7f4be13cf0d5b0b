/*
 * Declares a goal card type that adds nothing to GoalCardBase.
 */
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CatCafe.UI.Goal {
    public class GoalCardAssign : GoalCardBase {
    }
}
