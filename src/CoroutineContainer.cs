using UnityEngine;

/// <summary>
/// An empty component on its own GameObject, so plain classes have somewhere to run coroutines.
/// </summary>
public class CoroutineContainer : MonoBehaviour
{
}
