/*
 * Draws a cat's heart progress toward its next level as a fill bar and a count. Initialize finds
 * the child images and text during injection, so SetupHeartMeterWithCatInstance must run after
 * injection.
 */
using CatCafe.Data;
using CatCafe.Instances;
using CatCafe.Managers;
using Talbefen.Extensions;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.CatInfo
{
	public class HeartMeter : MonoBehaviour
	{
		private long _currentHearts;
		private long _heartsRequiredToNextLevel;
		
		//images
		private Image _barFill;
		private Image _barBorder;
		private Image _barGlow;
		private Text _heartValue;

		private CatManager _catManager;

		[Inject]
		private void Initialize(CatManager catManager)
		{
			this._catManager = catManager;
			this.GetReferences();
		}
		private void GetReferences()
		{
			this._barFill = transform.SearchForNamedChild<Image>("Bar/Image");
			this._barBorder = transform.SearchForNamedChild<Image>("Bar/Border");
			this._barGlow = transform.SearchForNamedChild<Image>("Bar/BarGlow");

			this._heartValue = transform.SearchForNamedChild<Text>("HeartValue");
		}

		private void Start()
		{
		}
		public void SetupHeartMeterWithCatInstance(CatInstance cat)
		{
			CatItemData catData = cat.Data as CatItemData;
			
			this._currentHearts = cat.HeartsForLevel;
			this._heartsRequiredToNextLevel = this._catManager.GetHeartRequirementsToUpgradeForRarityAndLevel(catData.Rarity, cat.Level);

			// The fill is current hearts over required hearts: 3 of 5 gives 0.6.
			float heartsPercent = (float)this._currentHearts / (float)this._heartsRequiredToNextLevel;

			this._barFill.fillAmount = heartsPercent;

			// At or above the requirement, including 0 of 0, the bar turns pink and shows its glow
			// instead of its border.
			if (this._currentHearts >= this._heartsRequiredToNextLevel)
			{
				this._heartValue.color = Color.white;
				this._barFill.color = ColourReference.GetColour(ColourEnum.HeartPink);
				
				_barBorder.enabled = false;
				_barGlow.enabled = true;
			}
			else
			{
				this._heartValue.color = ColourReference.GetColour(ColourEnum.IncompleteBar);
				this._barFill.color = ColourReference.GetColour(ColourEnum.IncompleteBar);

				_barBorder.enabled = true;
				_barGlow.enabled = false;
			}

			// The count is capped at the requirement, so 7 hearts of 5 reads 5/5.
			this._heartValue.text = Math.Min(this._currentHearts, this._heartsRequiredToNextLevel).ToString() + "/" + this._heartsRequiredToNextLevel.ToString();

		}
	}
}
