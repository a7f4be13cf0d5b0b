/*
 * Picks and resolves customer first names by choosing one of ten name providers from an ethnicity
 * and a gender flag, then asking that provider for a random entry or an entry by ID. Both public
 * methods go through the same private selector, so a random pick and a later ID lookup with the
 * same ethnicity and gender read the same provider. Each provider is created with the manager and
 * held in a public field. The selector reads the field at call time, so replacing a field changes
 * later results.
 */
using UnityEngine;
using CatCafe.Enums;
using CatCafe.Data;

namespace CatCafe.Managers
{
    public class CustomerNameManager
    {
        #region DBs

        /// <summary>
        /// Each ethnicity has a boy provider and a girl provider, and the selector pairs them by
        /// the isMale flag.
        /// </summary>
        public DataProvider<CustomerNameData> AmericanBoyNamesDB = new DataProvider<CustomerNameData>();
        public DataProvider<CustomerNameData> AmericanGirlNamesDB = new DataProvider<CustomerNameData>();

        public DataProvider<CustomerNameData> ChineseBoyNamesDB = new DataProvider<CustomerNameData>();
        public DataProvider<CustomerNameData> ChineseGirlNamesDB = new DataProvider<CustomerNameData>();

        public DataProvider<CustomerNameData> EthiopianBoyNamesDB = new DataProvider<CustomerNameData>();
        public DataProvider<CustomerNameData> EthiopianGirlNamesDB = new DataProvider<CustomerNameData>();

        public DataProvider<CustomerNameData> IndianBoyNamesDB = new DataProvider<CustomerNameData>();
        public DataProvider<CustomerNameData> IndianGirlNamesDB = new DataProvider<CustomerNameData>();

        public DataProvider<CustomerNameData> NorwegianBoyNamesDB = new DataProvider<CustomerNameData>();
        public DataProvider<CustomerNameData> NorwegianGirlNamesDB = new DataProvider<CustomerNameData>();

        #endregion

        /// <summary>
        /// Returns only the Name of the chosen entry, not its ID, so callers that need a stable
        /// reference must get it elsewhere.
        /// </summary>
        public string GetRandomFirstName(Ethnicity customerEthnicity, bool isMale)
        {
            return GetFirstNameDatabase(customerEthnicity, isMale).GetRandomItem().Name;
        }

        /// <summary>
        /// Searches only the one provider picked from the ethnicity and gender, so the ID must come
        /// from that same provider; passing a different gender or ethnicity looks in another list.
        /// </summary>
        public string LookupFirstName(string nameID, Ethnicity customerEthnicity, bool isMale)
        {
            return GetFirstNameDatabase(customerEthnicity, isMale).GetByID(nameID).Name;
        }

        private DataProvider<CustomerNameData> GetFirstNameDatabase(Ethnicity ethnicity, bool isMale)
        {
            // Default for any ethnicity value not matched below, in either branch; for example,
            // isMale false with an unlisted value still returns the boy list.
            var firstNamesDataProvider = AmericanBoyNamesDB;

            // The gender branch comes first, then the ethnicity switch picks the list within it.
            if (isMale)
            {
                switch (ethnicity)
                {
                    case Ethnicity.America:
                        {
                            firstNamesDataProvider = AmericanBoyNamesDB;
                            break;
                        }
                    case Ethnicity.China:
                        {
                            firstNamesDataProvider = ChineseBoyNamesDB;
                            break;
                        }
                    case Ethnicity.Ethiopia:
                        {
                            firstNamesDataProvider = EthiopianBoyNamesDB;
                            break;
                        }
                    case Ethnicity.India:
                        {
                            firstNamesDataProvider = IndianBoyNamesDB;
                            break;
                        }
                    case Ethnicity.Norway:
                        {
                            firstNamesDataProvider = NorwegianBoyNamesDB;
                            break;
                        }
                }
            }
            else
            {
                // Mirrors the male switch case for case, using the girl lists instead.
                switch (ethnicity)
                {
                    case Ethnicity.America:
                        {
                            firstNamesDataProvider = AmericanGirlNamesDB;
                            break;
                        }
                    case Ethnicity.China:
                        {
                            firstNamesDataProvider = ChineseGirlNamesDB;
                            break;
                        }
                    case Ethnicity.Ethiopia:
                        {
                            firstNamesDataProvider = EthiopianGirlNamesDB;
                            break;
                        }
                    case Ethnicity.India:
                        {
                            firstNamesDataProvider = IndianGirlNamesDB;
                            break;
                        }
                    case Ethnicity.Norway:
                        {
                            firstNamesDataProvider = NorwegianGirlNamesDB;
                            break;
                        }
                }
            }

            return firstNamesDataProvider;
        }
    }
}
