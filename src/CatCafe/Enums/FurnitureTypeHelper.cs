/*
 * Maps Normal, Rug, Wall and FloorObject to red, green, blue and yellow, and any other
 * FurnitureType value to black.
 */
using UnityEngine;

namespace CatCafe.Enums
{
	public class FurnitureTypeHelper
	{
		public static Color GetColor(FurnitureType furnitureType)
		{
			switch (furnitureType)
			{
				case FurnitureType.Normal:
					return Color.red;
				case FurnitureType.Rug:
					return Color.green;
				case FurnitureType.Wall:
					return Color.blue;
				case FurnitureType.FloorObject:
					return Color.yellow;
				default:
					return Color.black;
			}
		}
	}
}
