/*
 * Startup MonoBehaviour that boots the game and then drives the state machine each frame. Start
 * loads static data, builds the save store, seeds defaults on a first login, starts background
 * music, loads saved progress into GameDataManager and finally starts GameStateManager. Later
 * steps read values the earlier ones set up. Update and OnApplicationPause forward to the current
 * game state.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour {
	 /// <summary>
	 /// Start sets this to true, which makes InitLoad skip the score upload and banner steps.
	 /// </summary>
	 public static bool isDebug;
	 public static bool isMove;
	 public static int Open = 1;

    private bool isLoading;
    private float loadingValue;
    
    
    // Use this for initialization
    private void Start () {
	    
	    isDebug = true;
	    Application.targetFrameRate = 60;
	    isMove = true;
	    GameStaticDataManager.LoadData();
	    // Must come before every GetIntData call below, since it builds the store they read.
	    Singleton<GamePlayerPrefsManager>.Instance.Init();
	    Singleton<GameSdkManager>.Instance.Init();
	 
	    // FirstLogin defaults to 1 in a new save, and resetting it to 0 here makes this block run
	    // only on the first launch.
	    if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLogin)==1)
	    {
		    Debug.Log(Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.FirstLevel));
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.FirstLogin, 0);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.FirstLevel, 0);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerMaxScore, 0);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerStarNum, 1);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerDeleteNum, 1);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerRepealNum, 1);
		    Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReplaceNum, 1);
	    }
	    
	    Singleton<SoundManager>.Instance.Init();
	    Singleton<SoundManager>.Instance.PlaySound(SoundManager.GameBGM);
	    GameDataManager.Instance.GetGameData();
	    InitLoad();
    }

    private void Update()
    {
        GameStateManager.Instance.Update();
    }

    private void InitLoad()
    {
        
        GameStateManager.Instance.Init();
        isLoading = false;   
        if(isDebug)return;
        
        PlatformUtil.Instance().OnUploadScore(GameDataManager.MaxScore, GameDataManager.LevelNum);
        
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData(GamePlayerPrefsManager.NotAds) == 0)
        {
            // NotAds stays 0 until GameSdkManager records the remove-ads purchase.
            PlatformUtil.Instance().OnShowAdBanner("BANNER_AD_1");

        }
        else
        {
	         
            PlatformUtil.Instance().OnCloseAdBanner();
        }
        
      
        
  
       
    }
    



    public void OnApplicationPause (bool pauseStatus)
    {
        GameStateManager.Instance.OnApplicationPause(pauseStatus);
    }
}
