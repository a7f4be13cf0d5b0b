/*
 * Reports an app activation to the Facebook SDK through FB.ActivateApp.
 */
using Facebook.Unity;

namespace CatCafe.Managers
{
    public class FacebookManager
    {
        public void LogAppActivationEvent()
        {
            FB.ActivateApp();
        }
    }
}
