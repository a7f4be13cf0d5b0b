using System.Collections.Generic;
using CatCafe.Data;
using CatCafe.Enums;

namespace CatCafe.Managers
{
    /// <summary>
    /// How likely each colour tag is for an origin: a part's weight is the product of the weights
    /// of its tags, 1 for tags not listed.
    /// </summary>
    public class CustomerEthnicityToColorsManager
    {
        private readonly Dictionary<Ethnicity, Dictionary<string, int>> _tagWeights = new Dictionary<Ethnicity, Dictionary<string, int>>
        {
            { Ethnicity.America, new Dictionary<string, int> { { "FAIR", 3 }, { "BROWN", 2 }, { "BLUE", 2 } } },
            { Ethnicity.China, new Dictionary<string, int> { { "YELLOW", 3 }, { "FAIR", 2 } } },
            { Ethnicity.Ethiopia, new Dictionary<string, int> { { "DARK", 3 }, { "BROWN", 2 } } },
            { Ethnicity.India, new Dictionary<string, int> { { "MEDIUM", 3 }, { "BROWN", 2 }, { "BLACK", 2 } } },
            { Ethnicity.Norway, new Dictionary<string, int> { { "FAIR", 3 }, { "BLOND", 3 }, { "BLUE", 3 } } }
        };

        public int GetWeightForEthnicityAndPart(Ethnicity ethnicity, PartItemData part)
        {
            int weight = 1;
            foreach (string tag in part.TagList)
            {
                if (_tagWeights[ethnicity].TryGetValue(tag, out int tagWeight))
                {
                    weight *= tagWeight;
                }
            }

            return weight;
        }
    }
}
