/*
 * Opens the cat info panel for the cat on this inventory card, passing the name of the animation
 * the card's skeleton is playing; a card with no cat instance does nothing.
 */
using CatCafe.Instances;
using CatCafe.UI.CatInventory;
using CatCafe.UIControllers;
using UnityEngine;
using Zenject;

namespace CatCafe.UI.CatInfo
{
	public class CatInfoOpenButton : MonoBehaviour
	{
		private CatInfoController _catInfoController;

		[Inject]
		private void Initialise(CatInfoController catInfoController)
		{
			this._catInfoController = catInfoController;
		}

		public void OpenCatInfo()
		{
			CatInstance catInstance = (CatInstance)this.GetComponent<CatInventoryCards>().ItemInstance;

			if (catInstance != null)
			{
				string animName = this.GetComponent<CatInventoryCards>()._skeletonAnimation.AnimationName;
				//tell cat panel to open, showing this catinstance data
				this._catInfoController.ShowInfoPanel(catInstance, animName);
			}
		}
	}
}
