using CatCafe.Managers;
using CatCafe.UI;

namespace CatCafe.UIControllers
{
	/// <summary>
	/// Tracks whether a menu is showing and shows or hides the UI behaviour that draws it.
	/// </summary>
	public class UIMenuController
	{
		protected UIBehaviour _uiBehaviour;

		public bool IsShowing { get; private set; }

		public void SetUIBehaviour(UIBehaviour uiBehaviour)
		{
			this._uiBehaviour = uiBehaviour;
		}

		public virtual void ShowMenu()
		{
			IsShowing = true;
			this._uiBehaviour.ShowMenu();
		}

		public virtual void HideMenu()
		{
			IsShowing = false;
			this._uiBehaviour.HideMenu();
		}

		/// <summary>
		/// Hides the menu at once; behaviours call it when their out animation has finished.
		/// </summary>
		public virtual void Hide()
		{
			HideMenu();
		}

		protected void InitialiseBackButton(BackButtonManager backButtonManager, string menuName, int priority)
		{
			backButtonManager.AddBackButtonAction(menuName, HandleBackButton, priority);
		}

		/// <summary>
		/// Takes the back press only while the menu is showing.
		/// </summary>
		private bool HandleBackButton()
		{
			if (!IsShowing)
			{
				return false;
			}
			HideMenu();
			return true;
		}
	}
}
