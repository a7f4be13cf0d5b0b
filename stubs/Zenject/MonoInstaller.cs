// Stand-in for Zenject's MonoInstaller: a component whose InstallBindings fills the Container the
// host gives it (or that injects it).
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        public DiContainer Container { get; set; }

        public virtual void InstallBindings() { }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }
}
