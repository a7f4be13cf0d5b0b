/*
 * Opens and closes the cat info panel by driving CatInfoContainer's populate, refresh and
 * animation coroutines. Each show or hide stops the container's running coroutines first, so a new
 * animation replaces one that has not finished.
 */
using UnityEngine;
using UnityEngine.UI;

using CatCafe.Managers;
using CatCafe.UI.CatInfo;
using CatCafe.Instances;
using CatCafe.Data;
using CatCafe.Enums;
using Zenject;
using Talbefen.Extensions;
using CatCafe.UI.ToolTip;
using DG.Tweening;
using CatCafe.Interfaces;

namespace CatCafe.UIControllers
{
	public class CatInfoController : UIMenuController
	{
		private CatInfoContainer _catInfoContainer;
		private TooltipController _tooltipController;

		[Inject]
		public void Initialise(CatInfoContainer catInfoContainer, TooltipController tooltipController, BackButtonManager backButtonManager)
		{
			this._catInfoContainer = catInfoContainer;
			this._tooltipController = tooltipController;

			SetUIBehaviour(this._catInfoContainer);

			// Registers this menu with the back button manager under the key CatInfo with the
			// value 100.
			InitialiseBackButton(backButtonManager, "CatInfo", 100);
		}

		public void ShowInfoPanel(CatInstance catInstance, string animName)
		{
			base.ShowMenu();
			_catInfoContainer.OpenPanel(catInstance, animName);
			// The in-animation starts only if the container is active after OpenPanel.
			if (_catInfoContainer.gameObject.activeSelf)
			{
				this._catInfoContainer.StopAllCoroutines();
				this._catInfoContainer.StartCoroutine(this._catInfoContainer.AnimateIn());
			}
		}
		/// <summary>
		/// Starts the out-animation, handing this controller to the container, without calling
		/// base.HideMenu here.
		/// </summary>
		public override void HideMenu()
		{
			if (_catInfoContainer.gameObject.activeSelf)
			{
				this._catInfoContainer.StopAllCoroutines();
				this._catInfoContainer.StartCoroutine(this._catInfoContainer.AnimateOut(this));
				this._tooltipController.HideAllTooltips();
			}
		}
		/// <summary>
		/// Works like HideMenu but leaves tooltips alone and returns whether a hide started.
		/// </summary>
		public bool HideCatInfo()
		{
			if (_catInfoContainer.gameObject.activeSelf)
			{
				this._catInfoContainer.StopAllCoroutines();
				this._catInfoContainer.StartCoroutine(this._catInfoContainer.AnimateOut(this));
				return true;
			}
			return false;
		}

		public void ResetContainer(CatInstance catInstance)
		{
			this._catInfoContainer.RefreshPanel(catInstance);
		}

		public override void Hide()
		{
			base.HideMenu();
			this._catInfoContainer.HideMenu();
		}
	}
}
