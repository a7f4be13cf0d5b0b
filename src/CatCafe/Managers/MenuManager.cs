using System.Collections.Generic;
using CatCafe.UI;

namespace CatCafe.Managers
{
    /// <summary>
    /// Keeps one menu bar menu open at a time and highlights the button of the open one.
    /// </summary>
    public class MenuManager
    {
        readonly List<MenuButtonBase> _menuButtons = new List<MenuButtonBase>();

        public void AddButtonToManagedMenuButtons(MenuButtonBase menuButton)
        {
            _menuButtons.Add(menuButton);
        }

        /// <summary>
        /// Closes every menu, then opens the clicked button's menu unless it was the open one.
        /// </summary>
        public void MenuButtonClicked(MenuButtonBase menuButton)
        {
            bool open = !menuButton.Controller.IsShowing;
            DeselectAllButtons(true);
            if (open)
            {
                menuButton.Controller.ShowMenu();
                menuButton.SetButtonHighlightStatus(true);
            }
        }

        public void DeselectAllButtons(bool hideMenus)
        {
            foreach (MenuButtonBase menuButton in _menuButtons)
            {
                if (hideMenus && menuButton.Controller.IsShowing)
                {
                    menuButton.Controller.HideMenu();
                }
                menuButton.SetButtonHighlightStatus(false);
            }
        }
    }
}
