using System.Collections.Generic;

namespace Talbefen.Extensions
{
    public static class RandomExtensions
    {
        public static class WeightedDictionary<T>
        {
            /// <summary>
            /// Picks a key with chance weight / total weight; keys of weight 0 or less are never
            /// picked. When no key has a positive weight the default of T (null) is returned.
            /// </summary>
            public static T GetWeightedValue(Dictionary<T, int> weights)
            {
                int total = 0;
                foreach (KeyValuePair<T, int> pair in weights)
                {
                    if (pair.Value > 0)
                    {
                        total += pair.Value;
                    }
                }
                if (total <= 0)
                {
                    return default(T);
                }

                int roll = UnityEngine.Random.Range(0, total);
                foreach (KeyValuePair<T, int> pair in weights)
                {
                    if (pair.Value <= 0)
                    {
                        continue;
                    }
                    if (roll < pair.Value)
                    {
                        return pair.Key;
                    }
                    roll -= pair.Value;
                }
                return default(T);
            }
        }
    }
}
