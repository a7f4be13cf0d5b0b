using System.Collections;
using CatCafe.Behaviours;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UIControllers;
using DG.Tweening;
using Spine.Unity;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.CatInfo
{
	/// <summary>
	/// The cat details panel: the shown cat's skeleton, level and heart meter, scaled in and out.
	/// </summary>
	public class CatInfoContainer : UIBehaviour
	{
		public CatInstance _catInstance;
		public float AnimationDuration = 0.2f;

		private LocalizationManager _localizationManager;
		private HeartMeter _heartMeter;
		private Text _level;
		private SkeletonAnimation _catSkeleton;

		[Inject]
		private void Initialise(LocalizationManager localizationManager)
		{
			this._localizationManager = localizationManager;
			this._heartMeter = transform.SearchForNamedChild<HeartMeter>("HeartMeter");
			this._level = transform.SearchForNamedChild<Text>("Level");
			this._catSkeleton = transform.SearchForNamedChild<SkeletonAnimation>("CatSkeleton");
		}

		public void OpenPanel(CatInstance catInstance, string animName)
		{
			gameObject.SetActive(true);
			this._catSkeleton.AnimationName = animName;
			RefreshPanel(catInstance);
		}

		public void RefreshPanel(CatInstance catInstance)
		{
			this._catInstance = catInstance;
			this._level.text = this._localizationManager.GetString("LEVEL") + " " + catInstance.Level;
			this._heartMeter.SetupHeartMeterWithCatInstance(catInstance);
		}

		public IEnumerator AnimateIn()
		{
			transform.DOKill();
			transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			yield return transform.DOScale(1f, AnimationDuration).SetEase(Ease.OutBack).WaitForCompletion();
		}

		/// <summary>
		/// Hides the menu through its controller once the panel has shrunk.
		/// </summary>
		public IEnumerator AnimateOut(UIMenuController menuController)
		{
			transform.DOKill();
			yield return transform.DOScale(0f, AnimationDuration).SetEase(Ease.InBack).WaitForCompletion();
			menuController.Hide();
		}

		/// <summary>
		/// Pops the level text after an upgrade while the XP reward is collected.
		/// </summary>
		public IEnumerator RunCatUpgradeFeedback(CollectibleBehaviour xpIcon)
		{
			yield return this._level.transform.DOScale(1.5f, AnimationDuration).WaitForCompletion();
			yield return this._level.transform.DOScale(1f, AnimationDuration).WaitForCompletion();
		}
	}
}
