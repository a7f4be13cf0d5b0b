using System.Collections;
using System.Collections.Generic;
using CatCafe.Animators;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using Talbefen.Extensions;
using UnityEngine;

namespace CatCafe.CustomerGenerator
{
	/// <summary>
	/// Builds a random customer look, name and traits, avoiding parts other customers already use.
	/// </summary>
	public class CustomerRandomizer
	{
		private const int _customerAgeRangeMin = 21;
		private const int _customerAgeRangeMax = 40;

		// keep list of parts to choose from - when we spawn a new customer, we want to try to stay away from parts we've used during this session
		private static IList<string> _otherPartsThisSession = new List<string>();

		private MixAndMatch _mixAndMatch;
		private DataManager _dataManager;
		private PartLookupManager _partLookupManager;
		private WorldManager _worldManager;
		private CustomerNameManager _customerNameManager;
		private CoroutineRunner _coroutineRunner;
		private ResourceManager _resourceManager;

		private Ethnicity _customerEthnicity;
			
		public CustomerRandomizer(DataManager dataManager, PartLookupManager partLookupManager, WorldManager worldManager, CustomerAnimator customerAnimator, CustomerNameManager customerNameManager, 
			CoroutineRunner coroutineRunner, ResourceManager resourceManager)
		{
			_dataManager = dataManager;
			_partLookupManager = partLookupManager;
			_worldManager = worldManager;
			_customerNameManager = customerNameManager;
			_coroutineRunner = coroutineRunner;
			_resourceManager = resourceManager;
			_mixAndMatch = new MixAndMatch(partLookupManager, customerAnimator, resourceManager);

			// Setup a list of components used by customers in the world to avoid choices as much as possible
			if (_otherPartsThisSession.Count == 0)
			{
				List<CustomerInstance> customers = _worldManager.GetAllNonVIPCustomersInWorld();
				foreach (CustomerInstance customer in customers)
				{
					foreach (CustomerComponentInstance component in customer.RandomCustomerInstance.Components)
					{
						_otherPartsThisSession.Add(component.PartID);
					}
				}
			}
		}

		public RandomCustomerInstance RandomizeCustomer(bool instant)
		{
			_mixAndMatch.Reset();

			List<string[]> clashList = new List<string[]>();

			_customerEthnicity = Talbefen.Extensions.RandomExtensions.WeightedDictionary<Ethnicity>.GetWeightedValue(CustomerRandomizerHelper.EthnicityWeights);

			// sex
			var female = Random.value <= 0.3f;

			// With no interactions yet the first customer is always male and America.
			if (_worldManager.GetTotalInteractionCount() == 0)
			{
				female = false;
				_customerEthnicity = Ethnicity.America;
			}

			if (female)
			{
				clashList.Add(new string[] {"MALE"});
			}
			else
			{
				clashList.Add(new string[] {"FEMALE"});
			}

			if (_customerEthnicity == Ethnicity.America)
			{
				clashList.Add(new string[] {"ASIAN"});
				clashList.Add(new string[] {"AFRICAN"});
				// Two-tag entries clash only when a part carries both tags; single-tag entries
				// clash on that tag alone.
				clashList.Add(new string[] {"SKIN", "YELLOW"});
				clashList.Add(new string[] {"SKIN", "DARK"});
			}
			else if (_customerEthnicity == Ethnicity.China)
			{
				clashList.Add(new string[] {"SKIN", "MEDIUM"});
				clashList.Add(new string[] {"SKIN", "DARK"});
				clashList.Add(new string[] {"EYES", "GREEN"});
				clashList.Add(new string[] {"EYES", "BLUE"});
				clashList.Add(new string[] {"EYES", "BROWN"});
				clashList.Add(new string[] {"HAIR", "BLACK"});
				clashList.Add(new string[] {"HAIR", "BLOND"});
				clashList.Add(new string[] {"HAIR", "DARK"});
				clashList.Add(new string[] {"HAIR", "LIGHT"});
				clashList.Add(new string[] {"HAIR", "GREY"});
				clashList.Add(new string[] {"HAIR", "RED"});
				clashList.Add(new string[] {"AFRICAN"});
			}
			else if (_customerEthnicity == Ethnicity.Ethiopia)
			{
				clashList.Add(new string[] {"SKIN", "MEDIUM"});
				clashList.Add(new string[] {"SKIN", "FAIR"});
				clashList.Add(new string[] {"SKIN", "YELLOW"});

				clashList.Add(new string[] {"EYES", "GREEN"});
				clashList.Add(new string[] {"ASIAN"});

				clashList.Add(new string[] {"HAIR", "BROWN"});
				clashList.Add(new string[] {"HAIR", "DARK"});
				clashList.Add(new string[] {"HAIR", "BLACK"});
				clashList.Add(new string[] {"HAIR", "BLOND"});
				clashList.Add(new string[] {"HAIR", "LIGHT"});
				clashList.Add(new string[] {"HAIR", "GREY"});
				clashList.Add(new string[] {"HAIR", "RED"});
			}
			else if (_customerEthnicity == Ethnicity.Norway)
			{
				clashList.Add(new string[] {"SKIN", "MEDIUM"});
				clashList.Add(new string[] {"SKIN", "DARK"});
				clashList.Add(new string[] {"SKIN", "YELLOW"});
				clashList.Add(new string[] {"HAIR", "DARK"});
				clashList.Add(new string[] {"ASIAN"});
				clashList.Add(new string[] {"AFRICAN"});
			}
			else if (_customerEthnicity == Ethnicity.India)
			{
				clashList.Add(new string[] {"SKIN", "YELLOW"});
				clashList.Add(new string[] {"SKIN", "FAIR"});
				clashList.Add(new string[] {"HAIR", "LIGHT"});
				clashList.Add(new string[] {"HAIR", "BLOND"});
				clashList.Add(new string[] {"ASIAN"});
				clashList.Add(new string[] {"AFRICAN"});
			}


			// pick the parts
			List<CustomerComponentInstance> components = new List<CustomerComponentInstance>();

			// Shared parts are always added, with no chance or clash check.
			List<PartItemData> sharedBaseParts = _partLookupManager.GetAllPartsOfType("Shared");
			foreach (PartItemData part in sharedBaseParts)
			{
				components.Add(new CustomerComponentInstance(part.ID));
			}

			// for each part from the dictionary randomise a part from that category and updaet the list
			foreach (KeyValuePair<string, float> partTypeProbPair in CustomerRandomizerHelper.PartTypesToProbability)
			{
				string type = partTypeProbPair.Key;
				float probability = partTypeProbPair.Value;

				List<PartItemData> list = _partLookupManager.GetAllPartsOfType(type);
				// Each chosen part adds its own clash arrays, so dictionary order decides which
				// parts limit later ones.
				PartItemData part = PickOne(list, probability, clashList);

				if (part != null)
				{
					components.Add(new CustomerComponentInstance(part.ID));

					if (!_otherPartsThisSession.Contains(part.ID))
					{
						_otherPartsThisSession.Add(part.ID);
					}
				}
			}

			// get name
			string name = _customerNameManager.GetRandomFirstName(_customerEthnicity, !female);
			// Max is exclusive for ints, so ages run 21 to 39.
			int age = UnityEngine.Random.Range(_customerAgeRangeMin, _customerAgeRangeMax);
			string occupation = _dataManager.CustomerOccupationDB.GetRandomItemID();
			PersonalityType persType = (PersonalityType) CustomerRandomizerHelper.PersonalityTypes.GetValue(UnityEngine.Random.Range(0, CustomerRandomizerHelper.PersonalityTypes.Length));
			StarSign starSign = (StarSign) CustomerRandomizerHelper.StarSigns.GetValue(UnityEngine.Random.Range(0, CustomerRandomizerHelper.StarSigns.Length));

			//apply it to the spine rig
			_mixAndMatch.Components = components;
			
			// Applied on the runner since this class is not a MonoBehaviour; the instance is
			// returned before the parts finish applying.
			_coroutineRunner.StartCoroutine(_mixAndMatch.Apply(instant));
			
			return new RandomCustomerInstance(female, name, age, occupation, _customerEthnicity, persType, starSign, components, false);
		}

		public void ApplyCustomerParts(List<CustomerComponentInstance> CustomerParts, bool instant)
		{
			_mixAndMatch.Reset();
			_mixAndMatch.Components = CustomerParts;
			
			_coroutineRunner.StartCoroutine(_mixAndMatch.Apply(instant));
		}

		// this function will apply weights to the parts based on the  EthnicitiesToColorsManager, and choose from them based on both the array of weights, and the default probability passed in
		// for example if partProbability is 0.5f, only 50% of part types (e.g. background, left news etc...) will be chosen from. 
		// then there is a check, that the part chosen is not in the "clashing array", essentially the array of parts already chosen/equipped
		// for example if (femaleOnly) is true then no part that contains the tag "Male" will be added to the array, and vice versa.
		// if some parts are being used already in the game (the customer is a repeat customer), then they will be rotated onto other unique parts... until no choice is left.
		private PartItemData PickOne(List<PartItemData> choices, float partProbability, List<string[]> clashList)
		{
			// some parts may not be applied every time
			if (UnityEngine.Random.Range(0f, 1f) > partProbability)
			{
				return null;
			}

			List<PartItemData> uniqueParts = new List<PartItemData>();
			List<PartItemData> possibleParts = new List<PartItemData>();
			Dictionary<PartItemData, int> weightedDict = new Dictionary<PartItemData, int>();

			// first collect a list of unique parts for this instance
			foreach (PartItemData part in choices)
			{
				bool ok = true;
				bool usedPartBefore = false;
				// first check unique order
				if (_otherPartsThisSession.Contains(part.ID))
				{
					usedPartBefore = true;
				}

				foreach (string[] clash in clashList)
				{
					int numberOfMatches = 0;
					foreach (string tag in clash)
					{
						if (part.TagList.Contains(tag))
						{
							numberOfMatches++;
						}
					}

					if (numberOfMatches == clash.Length)
					{
						ok = false;
					}
				}

				// Parts marked unselectable or under a VIPParts path never go to random customers.
				if (!part.RandomCustomerChoosable || part.Path.Contains("VIPParts"))
				{
					ok = false;
				}
				
				if (ok)
				{
					// available list
					possibleParts.Add(part);

					// unique list 
					if (!usedPartBefore)
					{
						// Independent part types are never placed in the unique list, so they are
						// always drawn from every possible part, reused or not.
						if (System.Array.IndexOf(CustomerRandomizerHelper.IndependentPartTypes, part.Type) == -1)
						{
							uniqueParts.Add(part);
						}
					}	
				}
			}

			// it's possible not even the possibleParts list is filled, ie all parts for that shared type were incompatible
			if (possibleParts.Count == 0)
			{
				return null;
			}
			
			PartItemData retVal;
			
			if (uniqueParts.Count > 0)
			{
				// Only the first part's type is tested, taking the whole list as one type.
				if (CustomerRandomizerHelper.DoesContain(CustomerRandomizerHelper.EthnicityBasedPartTypes, uniqueParts[0].Type))
				{
					// the random choice uses the weights assigned to the options for the ethnicity of the customer
					foreach (PartItemData part in uniqueParts)
					{
						int ethnicityWeight = _dataManager.EthnicitiesToColorsManager.GetWeightForEthnicityAndPart(_customerEthnicity, part);
						// Weights come from the ethnicity table; a zero weight makes a part
						// unlikely or impossible depending on the weighted picker.
						weightedDict.Add(part, ethnicityWeight);
					}

					retVal = Talbefen.Extensions.RandomExtensions.WeightedDictionary<PartItemData>.GetWeightedValue(weightedDict);
				}
				else
				{
					// if not, it can be truly random
					int rnd = UnityEngine.Random.Range(0, uniqueParts.Count);
					retVal = uniqueParts[rnd];
				}
			}
			else
			{
				if (CustomerRandomizerHelper.DoesContain(CustomerRandomizerHelper.EthnicityBasedPartTypes, possibleParts[0].Type))
				{
					// the random choice uses the weights assigned to the options for the ethnicity of the customer
					foreach (PartItemData part in possibleParts)
					{
						int ethnicityWeight = _dataManager.EthnicitiesToColorsManager.GetWeightForEthnicityAndPart(_customerEthnicity, part);
						weightedDict.Add(part, ethnicityWeight);
					}

					retVal = Talbefen.Extensions.RandomExtensions.WeightedDictionary<PartItemData>.GetWeightedValue(weightedDict);
				}
				else
				{
					int rnd = UnityEngine.Random.Range(0, possibleParts.Count);
					retVal = possibleParts[rnd];
				}
			}

			// The weighted picker can return null, so this guard turns it into no part.
			if (retVal == null)
			{
				Debug.Log("COULD NOT CHOOSE A PART");
				Debug.Log(possibleParts.ToString());
				Debug.Log(uniqueParts.ToString());
				Debug.Log(CustomerRandomizerHelper.DoesContain(CustomerRandomizerHelper.EthnicityBasedPartTypes, possibleParts[0].Type));
				Debug.Log(weightedDict.ToString());
				return null;
			}

			foreach (string[] tagCheck in retVal.ClashArrays)
			{
				// Shared list grows here, so later part types in this customer see the new
				// clashes.
				clashList.Add(tagCheck);
			}

			return retVal;
		}

		public void Cleanup()
		{
			_mixAndMatch.CleanUp();
		}
	}
}
