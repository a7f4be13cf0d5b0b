using System;
using System.Collections.Generic;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    /// <summary>
    /// The generated look and bio of a customer, saved so the same customer is rebuilt on load.
    /// </summary>
    [Serializable]
    public class RandomCustomerInstance
    {
        public bool IsFemale;
        public string FirstName;
        public int Age;
        public string Occupation;
        public Ethnicity Ethnicity;
        public PersonalityType PersonalityType;
        public StarSign StarSign;
        /// <summary>
        /// Starts as an empty list, so a default-built customer has no parts rather than null.
        /// </summary>
        public List<CustomerComponentInstance> Components = new List<CustomerComponentInstance>();
        public bool IsVIP;

        /// <summary>
        /// Used by object initialisers, such as the VIP one in DebugCommands. Every field stays at
        /// its default.
        /// </summary>
        public RandomCustomerInstance()
        {
        }

        public RandomCustomerInstance(bool isFemale, string firstName, int age, string occupation, Ethnicity ethnicity,
            PersonalityType personalityType, StarSign starSign, List<CustomerComponentInstance> components, bool isVIP)
        {
            IsFemale = isFemale;
            FirstName = firstName;
            Age = age;
            Occupation = occupation;
            Ethnicity = ethnicity;
            PersonalityType = personalityType;
            StarSign = starSign;
            // The caller's list is kept, not copied, and may be null.
            Components = components;
            IsVIP = isVIP;
        }
    }
}
