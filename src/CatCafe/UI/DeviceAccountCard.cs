using UnityEngine;
using Zenject;

namespace CatCafe.UI
{
    /// <summary>
    /// Login scene card for an account found on this device.
    /// </summary>
    public class DeviceAccountCard : MonoBehaviour
    {
        public class Factory : Factory<DeviceAccountCard>
        {
        }
    }
}
