using CatCafe.Managers;
using CatCafe.UI.CatInventory;
using Zenject;

namespace CatCafe.UIControllers
{
	/// <summary>
	/// Drives the cat inventory menu, whose cards show the cats in the world.
	/// </summary>
	public class CatInventoryController : UIMenuController
	{
		private WorldManager _worldManager;

		[Inject]
		public void Initialise(CatInventoryContainer catInventoryContainer, WorldManager worldManager)
		{
			this._worldManager = worldManager;
			SetUIBehaviour(catInventoryContainer);
		}

		public override void ShowMenu()
		{
			base.ShowMenu();
			ResetMenu();
		}

		/// <summary>
		/// Fills the cards in order with the world's cats; cards beyond the last cat are emptied.
		/// </summary>
		public void ResetMenu()
		{
			var cats = this._worldManager.GetAllCats();
			CatInventoryCards[] cards = this._uiBehaviour.GetComponentsInChildren<CatInventoryCards>(true);
			for (int i = 0; i < cards.Length; i++)
			{
				cards[i].ItemInstance = i < cats.Count ? cats[i] : null;
			}
		}
	}
}
