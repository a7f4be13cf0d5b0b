using System.Collections.Generic;
using CatCafe.Enums;
using CatCafe.Instances;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Look-ups on a customer's generated look and bio. CheckForCustomerArrival says whether new
    /// customers may arrive (off during the first-time intro).
    /// </summary>
    public class CustomerManager
    {
        public bool CheckForCustomerArrival = true;

        private LocalizationManager _localizationManager;

        [Inject]
        public void Initialise(LocalizationManager localizationManager)
        {
            _localizationManager = localizationManager;
        }

        public List<CustomerComponentInstance> GetCustomerParts(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.Components;
        }

        public string GetCustomerName(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.FirstName;
        }

        /// <summary>
        /// The occupation's localisation key.
        /// </summary>
        public string GetCustomerOccupation(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.Occupation;
        }

        public string GetDisplayableCustomerOccupation(CustomerInstance customer)
        {
            return _localizationManager.GetString(GetCustomerOccupation(customer));
        }

        public CatTrait[] GetDesiredTraitsForCustomer(CustomerInstance customer)
        {
            return customer.DesiredTraits;
        }
    }
}
