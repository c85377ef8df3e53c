/*
 * Base for game states: GameStateManager calls EnterState on entry, UpdateState every frame and
 * ExitState on leaving, and every hook here does nothing.
 */
using UnityEngine;

public class BaseGameState
{
    public GameStateEnum state;
    
    public virtual void EnterState()
    {
        
    }

    public virtual void UpdateState()
    {
        
    }

    public virtual void ExitState()
    {
        
    }

    public void EnterNextState(GameStateEnum _nextState)
    {
        
    }

    public virtual void OnApplicationPause (bool pauseStatus)
    {
    }


}
