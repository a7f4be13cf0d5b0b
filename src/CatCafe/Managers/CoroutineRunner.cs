/*
 * Runs queued coroutines one at a time, in the order they were added, on this MonoBehaviour. Both
 * add methods start LoadCoroutines only if it is not already draining the queue. One
 * customer-entry coroutine can be queued at a time. It can be stopped, and the slot opens again
 * only after ClearLoadingCustomerCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
	public class CoroutineRunner : MonoBehaviour
	{
		private List<IEnumerator> coroutinesToRun = new List<IEnumerator>();
		private bool loadingCoroutines;
		private IEnumerator customerToRunCoroutine;

		public void AddCoroutineToLoad(IEnumerator coroutine)
		{
			coroutinesToRun.Add(coroutine);
			if (!loadingCoroutines)
			{
				StartCoroutine(LoadCoroutines());
			}
		}

		private IEnumerator LoadCoroutines()
		{
			loadingCoroutines = true;
			// Waiting one frame before draining lets coroutines added in the same frame join this
			// run.
			yield return null;

			while (coroutinesToRun.Count > 0)
			{
				IEnumerator currentCoroutine = coroutinesToRun[0];
				
				yield return StartCoroutine(currentCoroutine);
				// The coroutine is removed only after it finishes, so index 0 stays the running
				// one.
				coroutinesToRun.Remove(currentCoroutine);				
			}
			loadingCoroutines = false;
		}

		public void StartLoadingCustomerToEnter(IEnumerator coroutineToRun)
		{
			// While a customer coroutine is still held, later requests are ignored, even after
			// StopLoadingCustomerToEnter, because that method keeps the reference.
			if (customerToRunCoroutine == null)
			{
				customerToRunCoroutine = coroutineToRun;
				coroutinesToRun.Add(coroutineToRun);
				if (!loadingCoroutines)
				{
					StartCoroutine(LoadCoroutines());
				}
			}
		}

		public void StopLoadingCustomerToEnter()
		{
			if (customerToRunCoroutine != null)
			{
				StopCoroutine(customerToRunCoroutine);
				coroutinesToRun.Remove(customerToRunCoroutine);
			}
		}

		public void ClearLoadingCustomerCoroutine()
		{
			coroutinesToRun.Remove(customerToRunCoroutine);
			customerToRunCoroutine = null;
		}
	}
}
