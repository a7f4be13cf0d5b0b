using System.Collections;
using System.Collections.Generic;
using CatCafe.Animators;
using CatCafe.Data;
using CatCafe.Instances;
using CatCafe.Managers;
using Spine;

namespace CatCafe.CustomerGenerator
{
	/// <summary>
	/// Dresses a customer's skeleton in its parts: each part's attachment (key = part ID, slot =
	/// part type, taken from the skeleton data) goes into the skin "customersSkin" and is shown.
	/// </summary>
	public class MixAndMatch
	{
		public List<CustomerComponentInstance> Components = new List<CustomerComponentInstance>();

		private readonly PartLookupManager _partLookupManager;
		private readonly CustomerAnimator _customerAnimator;

		public MixAndMatch(PartLookupManager partLookupManager, CustomerAnimator customerAnimator, ResourceManager resourceManager)
		{
			_partLookupManager = partLookupManager;
			_customerAnimator = customerAnimator;
		}

		/// <summary>
		/// Starts a new list, so a list handed in earlier (a saved customer's) is left as it is.
		/// </summary>
		public void Reset()
		{
			Components = new List<CustomerComponentInstance>();
		}

		/// <summary>
		/// Unless instant, one part goes on per frame.
		/// </summary>
		public IEnumerator Apply(bool instant)
		{
			Skeleton skeleton = _customerAnimator.SkeletonAnimation.Skeleton;
			Skin skin = new Skin("customersSkin");
			skeleton.SetSkin(skin);
			skeleton.SetSlotsToSetupPose();
			foreach (CustomerComponentInstance component in Components)
			{
				PartItemData part = _partLookupManager.GetPartByID(component.PartID);
				CustomerPartMixInstance mix = new CustomerPartMixInstance(part.Type, part.ID);
				component.Mixes = new List<CustomerPartMixInstance> { mix };
				int slotIndex = skeleton.FindSlotIndex(mix.slot);
				skin.SetAttachment(slotIndex, mix.key, skeleton.GetAttachment(slotIndex, mix.key));
				skeleton.SetAttachment(mix.slot, mix.key);
				if (!instant)
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// Puts the skeleton back in its default skin.
		/// </summary>
		public void CleanUp()
		{
			_customerAnimator.ResetSkin();
		}
	}
}
