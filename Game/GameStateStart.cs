/*
 * Start state whose only entry action is showing the UIGameStart page.
 */
using UnityEngine;

public class GameStateStart : BaseGameState
{

    public GameStateStart()
    {
        state = GameStateEnum.Start;
    }

    public override void EnterState()
    {
        UIManager.Instance.ShowPage<UIGameStart>();
    }

}
