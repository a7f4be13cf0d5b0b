using UnityEngine;

namespace CatCafe.Managers
{
    public class FacebookManager
    {
        public void LogAppActivationEvent()
        {
            Debug.Log("Facebook app activation logged");
        }
    }
}
