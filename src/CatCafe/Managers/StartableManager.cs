/*
 * Holds back game-wide updates until the game starts: it pauses Zenject's TickableManager on
 * injection, and GameStarted resumes it and notifies each registered IGameStartable. Its own
 * Update drives IGameTickable objects, but tick registrations are queued and applied only at the
 * start of the next Update, so a Tick that registers or unregisters never changes _tickables while
 * the loop walks it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Zenject;

using CatCafe.UI;
using CatCafe.Interfaces;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    public class StartableManager : MonoBehaviour
    {
        TickableManager _tickableManager;

        IList<IGameStartable> _startables = new List<IGameStartable>();
        IList<IGameTickable> _tickables = new List<IGameTickable>();
        Queue<IGameTickable> _tickablesToRemove = new Queue<IGameTickable>();
        Queue<IGameTickable> _tickablesToAdd = new Queue<IGameTickable>();
        
        bool _isGameStarted = false;
        bool _hasChanges = false;

        [Inject]
        void Initialise( TickableManager tickableManager ) {
            _tickableManager = tickableManager;
            // Paused at once so Zenject tickables cannot run before GameStarted resumes them.
            _tickableManager.Pause();
        }

        public void GameStarted() {
            foreach( IGameStartable startable in _startables ) {
                startable.GameStarted();
            }
            _tickableManager.Resume();
            _isGameStarted = true;
        }

        public bool IsGameStarted() { return _isGameStarted; }

        #region Startup
        /// <summary>
        /// A second registration of the same object is ignored; a startable registered after the
        /// game has started gets GameStarted at once, so late registrants still receive the call.
        /// </summary>
        public void RegisterForStartup( IGameStartable startable ) {
            if( !_startables.Contains( startable ) ) {
                _startables.Add( startable );
                if( _isGameStarted ) {
                    startable.GameStarted();
                }
            }
        }

        public void DeregisterForStartup( IGameStartable startable ) {
            if( _startables.Contains( startable ) ) {
                _startables.Remove( startable );
            }
        }
        #endregion

        #region Tick
        public void RegisterForTickUpdates( IGameTickable tickable ) {
            // Clears any pending removal of the same object first, so unregistering and then
            // registering again in one frame keeps it ticking.
            _tickablesToRemove = new Queue<IGameTickable>( _tickablesToRemove.Where( t => t != tickable ) );
            if( !_tickables.Contains( tickable ) ) { 
                _tickablesToAdd.Enqueue( tickable );
                _hasChanges = true;
            }
        }

        public void UnregisterForTickUpdates( IGameTickable tickable ) {
            _tickablesToAdd = new Queue<IGameTickable>( _tickablesToAdd.Where( t => t != tickable ) );
            _tickablesToRemove.Enqueue( tickable );
            _hasChanges = true;
        }

        void Update() {
            if( _hasChanges ) {
                while( _tickablesToAdd.Count > 0 ) {
                    _tickables.Add( _tickablesToAdd.Dequeue() );
                }
                // Each call drops the other's pending change, so the last call in a frame wins.
                while( _tickablesToRemove.Count > 0 ) {
                    _tickables.Remove( _tickablesToRemove.Dequeue() );
                }
                _hasChanges = false;
            }
            
            // Queued changes are applied even before the start, but nothing ticks until
            // GameStarted sets the flag.
            if( _isGameStarted ) {
                foreach( IGameTickable item in _tickables ) {
                    item.Tick();
                }
            }
        }
        #endregion
    }
}
