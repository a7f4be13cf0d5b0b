/*
 * Places a boundary object just to the right of the unlocked play area and labels its lock with
 * the next unlock level. It registers with StartableManager in Start, and GameStarted sets the
 * first position from TotalUnlockedArea. After that, each OnUpdateWorldArea event repositions it
 * and refreshes the label.
 */
using CatCafe.CameraControl;
using CatCafe.Interfaces;
using CatCafe.Managers;
using Talbefen.Extensions;
using UnityEngine;
using Zenject;

namespace CatCafe.Behaviours
{
	public class WorldBoundaryBehaviour : MonoBehaviour, IGameStartable
	{
		[Inject] private ExpansionManager _expansionManager;
		[Inject] private StartableManager _startableManager;

		[Inject] private LocalizationManager _localisationManager;
		
		private CameraController _cameraController;
		private ExpansionLockBehaviour _elb;
		
		private void Awake()
		{
			_cameraController = Camera.main.GetComponent<CameraController>();
			_elb = transform.SearchForNamedChild<ExpansionLockBehaviour>("LockBehaviour");
		}

		private void Start()
		{
			_startableManager.RegisterForStartup(this);
			
			_expansionManager.OnUpdateWorldArea += HandleUpdateWorldArea;
		}
		
		public void GameStarted()
		{
			SetVisibleArea(_expansionManager.TotalUnlockedArea);
			UpdateLockIcon();
		}

		private void HandleUpdateWorldArea(Rect area)
		{
			SetVisibleArea(area);
			UpdateLockIcon();
		}

		private void UpdateLockIcon()
		{
			int nextUnlockLevel = _expansionManager.GetNextUnlockLevel();
			
			// A next level of -1 means nothing is left to unlock, so the lock is hidden and no
			// label is built.
			if (nextUnlockLevel == -1)
			{
				_elb.SetVisible(false);
				return;
			}
			
			// The localized text is used as a format string with the level at slot {0}.
			string labelText = string.Format(_localisationManager.GetString("LEVEL_LOCK_TEXT"), nextUnlockLevel);
			
			_elb.UpdateLabel(labelText);
		}

		public void SetVisibleArea(Rect area)
		{
			Vector2 areaMax = area.max;

			Vector2 cameraSize = _cameraController.GetCameraSize();

			float cameraMargin = _expansionManager.CameraMargin;

			int numberOfExpansions = _expansionManager.GetNumberOfUnlockedExpansions();
			// With more than one expansion the boundary sits a margin past the area's right edge.
			// Otherwise it goes from the area's centre: with centre 0, camera width 8.9 and margin
			// 2, x = 0 + 17.8 + 1 = 18.8. In both cases y is 0.
			if (numberOfExpansions > 1)
			{
				transform.position = new Vector2(areaMax.x + cameraMargin, 0);
			}
			else
			{
				transform.position = new Vector2(area.center.x + (cameraSize.x * 2) + (cameraMargin / 2), 0);
			}
		}
	}
}
