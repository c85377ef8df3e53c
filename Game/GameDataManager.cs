/*
 * Loads saved progress from GamePlayerPrefsManager into static fields that other game code reads,
 * through a lazily created instance. GetGameData copies scores, item counts and two card values,
 * then GetInfo fetches the eight stored JSON arrays, and finally TotalPoints is settled.
 * GamePlayerPrefsManager.Init must have run first, since its getters read the store it builds.
 */
using System;
using LitJson;
using UnityEngine;

public class GameDataManager
{
    public static int reviveCount;
    public static int MaxScore;
    public static int ThisScore;
    public static int TotalPoints;
    public static int PlayerStarNum;
    public static int PlayerReplaceNum;
    public static int PlayerDeleteNum;
    public static int PlayerRepealNum;
    public static int theFirstCard;
    public static int theSecondCard;
    public static int LevelNum;
    public static JsonData jd1,jd2,jd3,jd4;
    public static JsonData jd11,jd21,jd31,jd41;
    /// <summary>
    /// This is an instance field, unlike the statics above, and GetGameData sets it.
    /// </summary>
    public DateTime lastDate;
    

    private static GameDataManager instance;
    public static GameDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first access and reused afterwards.
                instance = new GameDataManager();
            }
            return instance;
        }
    }
    
    public void GetGameData()
    {
        MaxScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerMaxScore);
        ThisScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerScore);
        PlayerStarNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerStarNum);
        PlayerReplaceNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerReplaceNum);
        PlayerDeleteNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerDeleteNum);
        PlayerRepealNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerRepealNum);
        theFirstCard = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.playerInfoTheFirst);
        theSecondCard = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.playerInfoTheSecond);

        GetInfo();

        // Set 180 seconds before the moment of loading, so it starts three minutes in the past.
        lastDate = System.DateTime.Now.AddSeconds(-180);
        LevelNum= Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.LevelNum);
        // GameLogic.Start clears FirstLogin and FirstLevel before calling this, so on a first
        // launch this test passes and the else branch runs, reading TotalPoints.
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLogin) != 1)         
        {            
            // Only a stored FirstLevel of 1 with FirstLogin already cleared reaches here: it
            // raises the level-up flag, clears FirstLevel so this runs once, and seeds TotalPoints
            // from the saved PlayerScore.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLevel) == 1)
            {
                Twenty48Data.isLevelUp = true;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.FirstLevel, 0);
                TotalPoints = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.PlayerScore);
                Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.TotalPoints, TotalPoints);
              Debug.Log(TotalPoints);
            }
            else
            {
                TotalPoints = Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.TotalPoints);
                Debug.Log(TotalPoints);
            }
              
        }     
    }
    
    /// <summary>
    /// Fills jd1 to jd4 from the PlayerInfoValue keys and jd11 to jd41 from the PlayerInfoType
    /// keys, each null if that key was never saved.
    /// </summary>
    public void GetInfo()
    {
         jd1 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoValue1);
         jd2 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoValue2);
         jd3 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoValue3);
         jd4 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoValue4);
         jd11 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoType1);   
         jd21 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoType2);   
         jd31 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoType3);   
         jd41 = Singleton<GamePlayerPrefsManager>.Instance.GetData(GamePlayerPrefsManager.PlayerInfoType4);        
    }
}
