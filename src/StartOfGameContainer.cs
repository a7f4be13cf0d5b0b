/*
 * Starts the first-time-playing sequence when the game reports it has started, but only if the
 * inventory marks this as the first play.
 */
using UnityEngine;
using Zenject;
using CatCafe.Managers;
using CatCafe.Interfaces;

public class StartOfGameContainer : MonoBehaviour, IGameStartable
{
    private StartOfGameManager _startOfGameManager;
    private WorldManager _worldManager;
    
    [Inject]
    public void Initialise(StartOfGameManager startOfGameManager, WorldManager worldManager, StartableManager startableManager)
    {
        _startOfGameManager = startOfGameManager;
        _worldManager = worldManager;
        
        startableManager.RegisterForStartup(this);
    }
    
    public void GameStarted()
    {
        if(_worldManager.GetInventory().firstTimePlaying)
        {
            // The coroutine runs on this component, so it stops if this object is disabled or
            // destroyed.
            StartCoroutine(_startOfGameManager.FirstTimeStartingGame());
        }
    }
}
