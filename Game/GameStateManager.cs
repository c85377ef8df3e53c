/*
 * Owns the game's three states and switches between them. Init registers Start, Run and Over keyed
 * by their enum value and enters Start. GameLogic then calls Update each frame, which runs the
 * current state's UpdateState.
 */
using UnityEngine;

using System.Collections.Generic;


public class GameStateManager
{
    private static GameStateManager instance;
    private Dictionary<int, BaseGameState> stateDic;
    private BaseGameState curGameState;
   

    private GameStateManager()
    {
       
    }
    public static GameStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }

            return instance;
        }
    }

    public void Init()
    {
        stateDic=new Dictionary<int, BaseGameState>();
        stateDic.Add((int)GameStateEnum.Start,new GameStateStart());
        stateDic.Add((int)GameStateEnum.Run,new GameStateRun());
        stateDic.Add((int)GameStateEnum.Over,new GameStateOver());

        curGameState = stateDic[(int) GameStateEnum.Start];
        curGameState.EnterState();
        Debug.Log(curGameState);
    }
    
    public void Update(){
        // This is null before Init, so early frames do nothing.
        if (curGameState!=null)
        {
            curGameState.UpdateState();
        }
    }
    
    public void EnterNextState(GameStateEnum _nextState){
        // Unregistered states are ignored and the current state keeps running.
        if (!stateDic.ContainsKey((int) _nextState))
        {
            return;
        }
        // The old state exits before the new one enters, so its cleanup runs first.
        curGameState.ExitState();
        curGameState = stateDic[(int) _nextState];
        curGameState.EnterState();
    }

    public void OnApplicationPause(bool pauseStatus)
    {
        if (curGameState!=null)
        {
            curGameState.OnApplicationPause(pauseStatus);
        }
    }
       
}
