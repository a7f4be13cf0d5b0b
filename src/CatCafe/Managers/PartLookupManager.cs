using System.Collections.Generic;
using System.Linq;
using CatCafe.Data;

namespace CatCafe.Managers
{
    /// <summary>
    /// The customer body parts, loaded from Data/Parts, looked up by type or ID.
    /// </summary>
    public class PartLookupManager
    {
        private readonly DataProvider<PartItemData> _parts = DataManager.Load<PartItemData>("Data/Parts");

        public List<PartItemData> GetAllPartsOfType(string type)
        {
            return _parts.Items.Where(part => part.Type == type).ToList();
        }

        public PartItemData GetPartByID(string partID)
        {
            return _parts.GetByID(partID);
        }
    }
}
