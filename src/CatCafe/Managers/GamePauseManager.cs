/*
 * Raises pause and resume events to subscribers and measures each pause's length. Zenject injects
 * the Facebook manager and settings, which resume uses to log an app activation event.
 */
using CatCafe.Injection;
using System;
using Zenject;

namespace CatCafe.Managers
{
	public class GamePauseManager
	{
		#region Public Vars

		public OnGamePausedHandler OnGamePaused;
		public OnGameResumedHandler OnGameResumed;
		public TimeSpan PauseDuration { get; private set; }

        #endregion

        #region Private Vars

        private FacebookManager _facebookManager;
        private GlobalSettings _globalSettings;
		private DateTime _pauseStart;

		#endregion

		#region Init

		[Inject]
		private void Initialize(
			FacebookManager facebookManager,
			GlobalSettings globalSettings)
		{
			_facebookManager = facebookManager;
			_globalSettings = globalSettings;
		}

		#endregion

		#region Motherload

		public void TriggerOnGamePaused()
		{
			UnityEngine.Debug.Log("Game paused!");

			if (OnGamePaused != null)
				OnGamePaused();
			// The start time is taken after the paused handlers run, so their run time is not
			// counted in PauseDuration.
			_pauseStart = DateTime.Now;
		}

		public void TriggerOnGameResumed()
		{
			// If resume is called before any pause, _pauseStart is still DateTime's default value,
			// which gives a very large duration.
			PauseDuration = DateTime.Now - _pauseStart;
			UnityEngine.Debug.Log("Game was paused for " + PauseDuration.ToString());

			if (!_globalSettings.SaveLocally && _facebookManager != null)
				_facebookManager.LogAppActivationEvent();

			UnityEngine.Debug.Log("Game resumed!");

			if (OnGameResumed != null)
				OnGameResumed();
		}

#endregion


		public delegate void OnGamePausedHandler();
		public delegate void OnGameResumedHandler();
	}
}
