using System;
using System.Collections.Generic;
using CatCafe.Enums;

namespace CatCafe.CustomerGenerator
{
	/// <summary>
	/// Tables the randomizer draws a customer from. Part type names match PartItemData.Type in
	/// Data/Parts.
	/// </summary>
	public static class CustomerRandomizerHelper
	{
		public static readonly Dictionary<Ethnicity, int> EthnicityWeights = new Dictionary<Ethnicity, int>
		{
			{ Ethnicity.America, 4 }, { Ethnicity.China, 2 }, { Ethnicity.Ethiopia, 1 }, { Ethnicity.India, 2 }, { Ethnicity.Norway, 1 }
		};

		/// <summary>
		/// Chance that a customer gets a part of each type, picked in this order.
		/// </summary>
		public static readonly Dictionary<string, float> PartTypesToProbability = new Dictionary<string, float>
		{
			{ "Skin", 1f }, { "Eyes", 1f }, { "Hair", 0.9f }, { "Top", 1f }
		};

		/// <summary>
		/// Types whose parts may repeat on customers of one session.
		/// </summary>
		public static readonly string[] IndependentPartTypes = { "Skin", "Eyes" };

		/// <summary>
		/// Types picked with the origin's colour weights.
		/// </summary>
		public static readonly string[] EthnicityBasedPartTypes = { "Skin", "Eyes", "Hair" };

		public static readonly Array PersonalityTypes = Enum.GetValues(typeof(PersonalityType));
		public static readonly Array StarSigns = Enum.GetValues(typeof(StarSign));

		public static bool DoesContain(string[] array, string value)
		{
			return Array.IndexOf(array, value) != -1;
		}
	}
}
