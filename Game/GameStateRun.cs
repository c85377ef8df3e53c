/*
 * Running state. On entry it logs a start event, refills the revive count from Twenty48Data and
 * shows the game page. When the stored flag FirstPlay is 1, it clears the flag before showing the
 * gesture tutorial, so the tutorial appears only once.
 */
using UnityEngine;

public class GameStateRun : BaseGameState{

    public static bool isGameStateRun = false;

    public GameStateRun(){
        state = GameStateEnum.Run;
    }

    public override void EnterState()
    {
        PlatformUtil.Instance().OnTDEvent("开始游戏");
        GameDataManager.reviveCount = Twenty48Data.Revive_Count;
        UIManager.Instance.ShowPage<UIGameRun>();

        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstPlay") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstPlay", 0);
            UIManager.Instance.ShowPage<Panel_Teaching_Gesture>();
        }
    }
    public override void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("HIOHFUIASHNFAD");
        // Only a resume (pauseStatus false) shows an interstitial and re-shows the game page.
        if (!pauseStatus)
        {
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_2");
            UIManager.Instance.ShowPage<UIGameRun>();
        }
        else
        {
            Debug.Log("切出");
        }
    }
}
