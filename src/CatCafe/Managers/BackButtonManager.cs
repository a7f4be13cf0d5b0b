using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// On the back key, runs the registered actions from the highest priority down until one
    /// accepts the press by returning true.
    /// </summary>
    public class BackButtonManager
    {
        readonly Dictionary<string, KeyValuePair<int, Func<bool>>> _actions = new Dictionary<string, KeyValuePair<int, Func<bool>>>();

        [Inject]
        public void Initialise(CoroutineContainer coroutineContainer)
        {
            coroutineContainer.StartCoroutine(ListenForBackButton());
        }

        /// <summary>
        /// A menu registering again under the same name replaces its earlier action.
        /// </summary>
        public void AddBackButtonAction(string menuName, Func<bool> action, int priority)
        {
            _actions[menuName] = new KeyValuePair<int, Func<bool>>(priority, action);
        }

        IEnumerator ListenForBackButton()
        {
            while (true)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    foreach (KeyValuePair<int, Func<bool>> action in _actions.Values.OrderByDescending(action => action.Key))
                    {
                        if (action.Value())
                        {
                            break;
                        }
                    }
                }
                yield return null;
            }
        }
    }
}
