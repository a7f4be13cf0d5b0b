using CatCafe.UIControllers;
using UnityEngine;

namespace CatCafe.UI
{
    /// <summary>
    /// A menu bar button managed by the MenuManager; it opens and closes its controller's menu.
    /// </summary>
    public abstract class MenuButtonBase : MonoBehaviour
    {
        public UIMenuController Controller;

        public abstract void SetButtonHighlightStatus(bool highlighted);
    }
}
