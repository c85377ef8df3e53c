/*
 * Handles messages from the platform SDK as space-separated words whose first word picks the
 * action. Rewarded messages carry a success number and a reward name, Interstitial messages a
 * follow-up screen, and BuyGoods a product id, while FromType and OpenNum set shared flags.
 * Results go to CardManager counts, the save store, UIManager pages, or static fields on
 * Twenty48Data and GameLogic.
 */
using System;

using Common;
using UnityEngine;


public class GameSdkManager : Singleton<GameSdkManager>
{


    public void Init()
    {
    }

    public void SDKCallBack(string _value)
    {
        // For example, "Rewarded 1 ReviveReward" splits into three words: the action, a success
        // number and the reward name.
        string[] getStrs = _value.Split(' ');
        if (getStrs.Length <= 0)
        {
            return;
        }

        string value = getStrs[0];

        if (value == "Rewarded")
        {
            if (getStrs.Length == 1)
            {
                return;
            }

            int args = System.Int32.Parse(getStrs[1]);
            // A second word of 0 ends handling without granting anything.
            if (args == 0)
            {
                return;
            }

            string rewardName = getStrs[2];

            if (rewardName == "DeleteNumAdd")          
            {
                // Sets the count to 1 rather than adding to it, then saves it so the value
                // survives a restart.
                CardManager.DeleteNum=1;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerDeleteNum, CardManager.DeleteNum);         
                        
            }
             else if (rewardName == "ReplaceNumAdd")
            {
                CardManager.ReplaceNum=1;
                Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.PlayerReplaceNum, CardManager.ReplaceNum);    
            }
            
            else if (rewardName == "ReviveReward")
               {
                  UIManager.Instance.GetPage<UIGameRun>().ReviveCallback();
            }
            else if(rewardName == "DoubleStar")
            {
                UIManager.Instance.GetPage<UIGameRun>().DoubleStar();
                UIManager.Instance.GetPage<UIGameRun>().PanalSetActive(false);
            }
            
            
 
        }
        else if( value == "Interstitial")
        {
            if (getStrs.Length == 1)
            {
                return;
            }

            string inter = getStrs[1];
            // Pause shows the pause page, while PauseBackGround and LevelUp both return to
            // UIGameRun.
            if (inter == "Pause")
            {
                Debug.Log("                                    Pause");
                UIManager.Instance.ShowPage<Panel_GamePause>();
                Debug.Log("           HHHHHHHHHHHHHHHHHHHHHHHHHH"  +Twenty48Data.fromType );
                
            }

            else if (inter == "OpenClearing")
            {
                UIManager.Instance.GetPage<UIGameRun>().OpenClearing();
            }
            else if (inter == "PauseBackGround")
            {
               
                Debug.Log("                                   Run");
                UIManager.Instance.ShowPage<UIGameRun>();
            }
             else if (inter == "LevelUp")
            {
                UIManager.Instance.ShowPage<UIGameRun>();
            }
        }
        else if(value == "BuyGoods")
        {
            string good = getStrs[1];
            if (good=="sb_removeads")
            {
                // GameLogic.InitLoad reads this flag and closes rather than shows the banner when
                // it is 1.
                Singleton<GamePlayerPrefsManager>.Instance.SaveData(GamePlayerPrefsManager.NotAds, 1);
                UIManager.Instance.ClosePage<UIGameNotAds>();
                PlatformUtil.Instance().OnCloseAdBanner(); 

            }
        }
        else if(value == "FromType")
        {
            // Sets Twenty48Data.fromType to SDK regardless of any further words.
            Twenty48Data.fromType = FromType.SDK;        
        }
        else if(value == "OpenNum")
        {
            // For example, "OpenNum 3" sets GameLogic.Open to 3.
            GameLogic.Open = int.Parse(getStrs[1]);
        }
        
        
    }
}
