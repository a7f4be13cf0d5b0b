using CatCafe.Instances;
using Spine.Unity;
using UnityEngine;

namespace CatCafe.UI.CatInventory
{
	/// <summary>
	/// A card in the cat inventory: the cat it shows, or null, and the cat's animated skeleton.
	/// </summary>
	public class CatInventoryCards : MonoBehaviour
	{
		public ItemInstance ItemInstance;
		public SkeletonAnimation _skeletonAnimation;

		private void Awake()
		{
			_skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
		}
	}
}
