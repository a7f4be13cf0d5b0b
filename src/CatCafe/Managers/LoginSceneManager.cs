using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Runs the login scene; its StartableManager sits on the same GameObject.
    /// </summary>
    public class LoginSceneManager : MonoBehaviour
    {
        [Inject]
        StartableManager _startableManager;

        void Start()
        {
            _startableManager.GameStarted();
        }
    }
}
