/*
 * Handles the end of a round. It reports any newly crossed 50-point milestone, stores a new best
 * score and shows an interstitial ad and the clearing screen. Half a second later it resets the
 * card state. The milestone loop must run before MaxScore is overwritten, because IsFirstScore
 * compares against the old best.
 */
using UnityEngine;

public class GameStateOver : BaseGameState{

    /// <summary>
    /// Thresholds checked in the delayed callback. One counts when the previous best was at or
    /// below it and the final score is above it.
    /// </summary>
    int[] operationScores = { 
        0,
        100000,
        300000,
        500000 
    };

    public GameStateOver(){
        state = GameStateEnum.Over;
    }

    public override void EnterState()
    {
        
        bool isFirst = false;
        int scoreStep = 0;
        // Checks thresholds 0, 50, 100 … 50000. scoreStep ends as the highest step the final score
        // newly reached. Example: MaxScore 120, FinalScore 260 → 150, 200 and 250 qualify, so
        // scoreStep = 5.
        for (int i = 0; i <= 1000; i++)
        {
            if (IsFirstScore(i * 50))
            {
                isFirst = true;
                scoreStep = i;
            }
        }
        if (!GameLogic.isDebug && isFirst)
        {
            PlatformUtil.Instance().OnTDLevel(scoreStep);
        }
        // Keeps the old best so the delayed callback can still compare against it after MaxScore
        // is replaced below.
        float lastMaxScore = GameDataManager.MaxScore;
        if (CardManager.FinalScore > GameDataManager.MaxScore)
        {
            GameDataManager.MaxScore = CardManager.FinalScore;
            Debug.Log(CardManager.FinalScore);
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerMaxScore", GameDataManager.MaxScore);
        }
        PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_3");
        UIManager.Instance.GetPage<UIGameRun>().OpenClearing();
        TimeReckon timeReckon = Singleton<TimeReckonManager>.Instance.CreateTimeReckon(UIManager.Instance.GetPage<UIGameRun>().gameobject);
        timeReckon.StartTimerForSecond(0.5f, delegate
        {
            Debug.Log(lastMaxScore);
            isFirst = false;
            int passedScore = 0;
            for (int k = 0; k < operationScores.Length;k++ )
            {
                if (lastMaxScore <= operationScores[k] && CardManager.FinalScore > operationScores[k])
                {
                    isFirst = true;
                    passedScore = operationScores[k];
                    Debug.Log(isFirst);
                }
            }
            // FinalScore is cleared only here, half a second after entry, so the log at the end of
            // EnterState still sees the final value.
            CardManager.isReset = true;
            CardManager._instance.Reset();
            CardManager.FinalScore = 0;
        });
        Debug.Log(CardManager.FinalScore);
    }

    public override void ExitState()
    {
        // In debug mode the platform call is skipped, just as level reporting is skipped in
        // EnterState.
        if (GameLogic.isDebug)
        {
            return;
        }
        PlatformUtil.Instance().OnCloseElect();
    }
    /// <summary>
    /// True when _score is above the stored best and at or below the final score. Example: best 120
    /// and final 260 give true for 150 and false for 100.
    /// </summary>
    private bool IsFirstScore(int _score)
    {
        if (GameDataManager.MaxScore < _score && CardManager.FinalScore >= _score)
        {
            return true;
        }
        return false;
    }
}
