using UnityEngine;
using Zenject;

namespace CatCafe.UI.InputBlocking
{
    /// <summary>
    /// Full-screen panel that swallows taps while it is shown.
    /// </summary>
    public class InputBlocker : MonoBehaviour
    {
        public class Factory : Factory<InputBlocker>
        {
        }
    }
}
