/*
 * Menu button for the cat inventory, whose icon has four states: default or alert, each either
 * normal or highlighted. Highlight changes swap the icon at once and keep the alert state. Alert
 * changes come from CatManager's upgrade-status event and go through the paw erase animation while
 * keeping the highlight state. _currentIcon holds both, and the icon size is derived from it. The
 * button registers with MenuManager and StartableManager when injected, and GameStarted loads the
 * sprites.
 */
using CatCafe.Enums;
using CatCafe.Interfaces;
using CatCafe.Managers;
using CatCafe.UIControllers;
using DG.Tweening;
using Facebook.Unity;
using Talbefen.Extensions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.CatInventory
{
	public class CatInventoryButton : MenuButtonBase, IGameStartable
	{
		/// <summary>
		/// Seconds passed to the soft guidance hint when the alert turns on.
		/// </summary>
		private const float CAT_INVENTORY_SOFT_GUIDANCE_DELAY = 5f;

		private ResourceManager _resourceManager;
		private CatManager _catManager;
		private MenuManager _menuManager;
		private HintsManager _hintsManager;

		private StartableManager _startableManager;

		private const IconSpriteType _defaultNormalCatIcon = IconSpriteType.CatInventoryNormal;
		private const IconSpriteType _defaultHighlightedCatIcon = IconSpriteType.CatInventoryNormalHighlighted;

		private const IconSpriteType _alertNormalCatIcon = IconSpriteType.CatInventoryAlert;
		private const IconSpriteType _alertHighlightedCatIcon = IconSpriteType.CatInventoryAlertHighlighted;

		/// <summary>
		/// The current state that every switch below keys off; a state that matches no case leaves
		/// the icon unchanged.
		/// </summary>
		private IconSpriteType _currentIcon = IconSpriteType.CatInventoryNormal;
		private Sprite _defaultNormalCatSprite;
		private Sprite _defaultHighlightedCatSprite;
		private Sprite _alertNormalCatSprite;
		private Sprite _alertHighlightedCatSprite;

		private GameObject _catPaw;
		private Image _catImage;
		private ParticleSystem _ps;

		private CatInfoController _catInfoController;
		
		[Inject]
		private void Initialise(ResourceManager resourceManager, CatManager catManager, MenuManager menuManager, CatInventoryController catInventoryController, CatInfoController catInfoController, HintsManager hintsManager, StartableManager startableManager)
		{
			this._resourceManager = resourceManager;
			this._catManager = catManager;
			this._menuManager = menuManager;

			this.Controller = catInventoryController;
			this._catInfoController = catInfoController;

			this._hintsManager = hintsManager;
			this._startableManager = startableManager;

			this._menuManager.AddButtonToManagedMenuButtons(this);

			// Upgrade-status changes from CatManager drive SetButtonAlertStatus.
			this._catManager.OnCatUpgradeStatusChanged += new CatManager.OnCatUpgradeStatusChangedHandler(this.HandleCatUpgradeStatusChanged);

			_startableManager.RegisterForStartup(this);
		}

		void Awake()
		{
			// Children are looked up by name, so these children must exist under the button.
			_catImage = this.transform.SearchForNamedChild<Image>("CatInventoryIcon");
			_catPaw = this.transform.SearchForNamedChild("CatPaw").gameObject;
			_ps = this.transform.SearchForNamedChild<ParticleSystem>("Particle System");
		}

		/// <summary>
		/// Runs when StartableManager reports that the game has started, after the registration in
		/// Initialise.
		/// </summary>
		public void GameStarted()
		{
			this._defaultNormalCatSprite = _resourceManager.GetSpriteFromEnum(_defaultNormalCatIcon);
			this._defaultHighlightedCatSprite = _resourceManager.GetSpriteFromEnum(_defaultHighlightedCatIcon);

			this._alertNormalCatSprite = _resourceManager.GetSpriteFromEnum(_alertNormalCatIcon);
			this._alertHighlightedCatSprite = _resourceManager.GetSpriteFromEnum(_alertHighlightedCatIcon);
		}

		public void OpenCatInventory()
		{
			// While the cat info panel is open, a press closes it and resets the inventory menu
			// rather than going through MenuManager.
			if (this._catInfoController.IsShowing)
			{
				this._catInfoController.HideMenu();
				(this.Controller as CatInventoryController).ResetMenu();
			}
			else
			{
				this._menuManager.MenuButtonClicked(this);
			}
		}

		public override void SetButtonHighlightStatus(bool highlighted)
		{
			// Highlighting keeps the alert state, so alert normal becomes alert highlighted; an
			// icon that is already highlighted stays as it is.
			if (highlighted)
			{
				switch (_currentIcon)
				{
					case (_defaultNormalCatIcon):
						SetNewIcon(_defaultHighlightedCatIcon);
						break;
					case (_alertNormalCatIcon):
						SetNewIcon(_alertHighlightedCatIcon);
						break;
				}
			}
			else
			{
				switch (_currentIcon)
				{
					case (_defaultHighlightedCatIcon):
						SetNewIcon(_defaultNormalCatIcon);
						break;
					case (_alertHighlightedCatIcon):
						SetNewIcon(_alertNormalCatIcon);
						break;
				}
			}
			
			// Normal icons are sized 60 by 60 and highlighted ones 100 by 100, whichever path set
			// them.
			ResizeCatImage();
		}

		public void SetButtonAlertStatus(bool alert)
		{
			// The alert keeps the highlight state but changes through the erase animation. The
			// soft guidance hint is set even when the icon already matches.
			if (alert)
			{
				switch (_currentIcon)
				{
					case _defaultNormalCatIcon:
						AnimateIconChange(_alertNormalCatIcon);
						break;
					case _defaultHighlightedCatIcon:
						AnimateIconChange(_alertHighlightedCatIcon);
						break;
				}

				this._hintsManager.SoftGuidance.SetCatHintGuidanceActive(true, CAT_INVENTORY_SOFT_GUIDANCE_DELAY);
			}
			else
			{
				switch (_currentIcon)
				{
					case (_alertNormalCatIcon):
						AnimateIconChange(_defaultNormalCatIcon);
						break;
					case (_alertHighlightedCatIcon):
						AnimateIconChange(_defaultHighlightedCatIcon);
						break;
				}

				this._hintsManager.SoftGuidance.SetCatHintGuidanceActive(false);
			}

			ResizeCatImage();
		}

		private void HandleCatUpgradeStatusChanged(bool catsAvailableForUpgrade)
		{
			this.SetButtonAlertStatus(catsAvailableForUpgrade);
		}

		private void ResizeCatImage()
		{
			switch (_currentIcon)
			{
				case (_defaultNormalCatIcon):
				case (_alertNormalCatIcon):
					_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 60);
					_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);
					break;
				case (_defaultHighlightedCatIcon):
				case (_alertHighlightedCatIcon):
					_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 100);
					_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);
					break;
			}
		}

		private void SetNewIcon(IconSpriteType newIcon)
		{
			_currentIcon = newIcon;
			_catImage.sprite = _resourceManager.GetSpriteFromEnum(newIcon);
		}

		/// <summary>
		/// _currentIcon changes at once, before the animation, so a highlight change made
		/// mid-animation sees the new state. Stopping coroutines cancels any erase already running.
		/// </summary>
		void AnimateIconChange(IconSpriteType newIcon)
		{
			_currentIcon = newIcon;
			StopAllCoroutines();
			StartCoroutine(EraseChalk());
		}

		IEnumerator EraseChalk()
		{
			// Only a change to a normal, non-highlighted icon plays the paw: it moves down, plays
			// particles, shakes, swaps the sprite, shakes back and moves up, each step taking 0.15
			// s.
			if (_currentIcon == _defaultNormalCatIcon || _currentIcon == _alertNormalCatIcon)
			{
				yield return _catPaw.transform.DOLocalMove(new Vector3(0, -110, 0), 0.15f).WaitForCompletion();

				_ps.Play();

				Vector3 shakeRotation = new Vector3(0, 0, 15);
				yield return _catPaw.transform.DORotate(shakeRotation, 0.15f).WaitForCompletion();
				yield return _catPaw.transform.DORotate(-shakeRotation, 0.15f).WaitForCompletion();
				yield return _catPaw.transform.DORotate(shakeRotation, 0.15f).WaitForCompletion();

				// The sprite swaps mid-shake at normal size. SetButtonHighlightStatus then
				// reapplies the controller's showing state, which may switch to the highlighted
				// variant at 100.
				_catImage.sprite = _resourceManager.GetSpriteFromEnum(_currentIcon);
				_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 60);
				_catImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60);

				this.SetButtonHighlightStatus(this.Controller.IsShowing);

				yield return _catPaw.transform.DORotate(-shakeRotation, 0.15f).WaitForCompletion();
				yield return _catPaw.transform.DORotate(Vector3.zero, 0.15f).WaitForCompletion();

				yield return _catPaw.transform.DOLocalMove(new Vector3(0, -175, 0), 0.15f);
			}
			else
			{
				// A stopped erase may have left the paw over the icon, so it goes back up.
				_catPaw.transform.DOKill();
				_catPaw.transform.DORotate(Vector3.zero, 0.15f);
				_catPaw.transform.DOLocalMove(new Vector3(0, -175, 0), 0.15f);
				this.SetNewIcon(this._currentIcon);
			}
		}
	}
}
