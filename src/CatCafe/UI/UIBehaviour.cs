using UnityEngine;

namespace CatCafe.UI
{
    /// <summary>
    /// Base of the game's UI components; a UIMenuController shows and hides the one it is given.
    /// </summary>
    public class UIBehaviour : MonoBehaviour
    {
        public virtual void ShowMenu()
        {
            gameObject.SetActive(true);
        }

        public virtual void HideMenu()
        {
            gameObject.SetActive(false);
        }
    }
}
