/*
 * Moves an ItemRarity one level down or up by its integer value, clamping at 0 and at the count of
 * enum names minus 1.
 */
using System;
using UnityEngine;

namespace CatCafe.Enums
{
	public class ItemRarityHelper
	{
		public static ItemRarity Downgrade(ItemRarity rarity)
		{
			int newValue = (int)rarity - 1;
			if (newValue < 0)
			{
				newValue = 0;
			}
			return (ItemRarity)newValue;
		}

		public static ItemRarity Upgrade(ItemRarity rarity)
		{
			int newValue = (int)rarity + 1;
			// With four names, upgrading value 3 gives 4, which is clamped back to 3.
			int numItemRarityLevels = Enum.GetNames(typeof(ItemRarity)).Length;
			if (newValue >= numItemRarityLevels)
			{
				newValue = numItemRarityLevels - 1;
			}
			return (ItemRarity)newValue;
		}
	}
}
