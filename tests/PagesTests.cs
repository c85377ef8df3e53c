/*
 * Checks the pages around the board: start page buttons, settings switches, the no-ads panel,
 * pause and app pause or resume interstitials, the run, revive and result states, and the
 * UIManager page stack. Play and Lose are also used by BoardTests to get into and out of a game.
 * Pages are checked by whether a hierarchy path is found or by the type UIManager reports on top.
 * Side effects are checked in stored prefs and in world.Log lines, such as the logged Android ad
 * and event calls.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PagesTests
{
    public const string Front = "UI_Down/NextCardsBackGround/theFirstCard";
    public const string Column1 = "Panel_CardBackGround/BackGround/BackGround1";

    static GamePlayerPrefsManager Prefs => Singleton<GamePlayerPrefsManager>.Instance;

    static bool Shown(string path) => GameHost.Find(path) != null;

    // Play from the start page, close the first-play tutorial and wait for the deal.
    public static void Play(World world)
    {
        world.Do("click Button_Start");
        world.Do("click Button_Close");
        // The wait lets the two cards be dealt before a test drags or clicks.
        world.Do("wait 1");
    }

    // Open the revive panel as a full board does and skip it once the skip button shows.
    public static void Lose(World world)
    {
        // OpenRecive is called directly instead of filling the board.
        UIManager.Instance.GetPage<UIGameRun>().OpenRecive();
        // The skip button only shows after the countdown, which BoardTests shows is hidden at
        // first.
        world.Do("wait 5.5");
        // An empty result means the click found the skip button.
        Assert.Equal("", world.Do("click Panel_Resurrection/Static_Image_Bg/Button_Close"));
    }

    [Fact]
    public void StartPageOpensSettingsNoAdsAndPlay()
    {
        var world = new World();
        // The start page has no rank button.
        Assert.False(Shown("Button_Rank"));
        world.Do("click Button_Praise");
        // The praise button opens no URL.
        Assert.DoesNotContain(world.Log, line => line.StartsWith("Application.OpenURL"));
        world.Do("click Button_Sitting");
        // Settings replaces the start page instead of covering it.
        Assert.True(Shown("UIGameSetting"));
        Assert.False(Shown("Panel_GameStart"));
        // Button_Black leaves settings and brings the start page back.
        world.Do("click Button_Black");
        world.Do("click Button_ExemptAdvertising");
        Assert.True(Shown("Panel_RequestNoAds"));
        world.Do("click Static_Image_Bg/Button_Close");
        world.Do("click Button_Start");
        Assert.True(Shown("Panel_GameRun"));
        Assert.False(Shown("Panel_GameStart"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SettingsSwitchesAreStoredAndAppliedToSound()
    {
        var world = new World();
        var sound = Singleton<SoundManager>.Instance;
        world.Do("click Button_Sitting");
        world.Do("click Button_SoundOpen");
        world.Do("click Button_MusicOpen");
        world.Do("click Button_ShockOpen");
        // Each switch turned off stores 0 under its own key.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Prefs.GetIntData("SoundOpen"), Prefs.GetIntData("MusicOpen"), Prefs.GetIntData("ShockOpen") });
        Assert.True(sound.BgAS.mute);
        Assert.True(sound.EffAS.mute);
        sound.PlayShcok();
        // With the shock switch off, PlayShcok logs no vibration.
        Assert.DoesNotContain("Handheld.Vibrate", world.Log);
        world.Do("click Button_Black");
        Assert.False(Shown("UIGameSetting"));
        world.Do("click Button_Sitting");
        // On reopening, the switches show their Close buttons, matching the stored off states.
        Assert.True(Shown("Button_SoundClose") && Shown("Button_MusicClose") && Shown("Button_ShockClose"));
        world.Do("click Button_SoundClose");
        // Turning sound back on stores 1 and unmutes BgAS.
        Assert.Equal(1, Prefs.GetIntData("SoundOpen"));
        Assert.False(sound.BgAS.mute);
        Assert.True(Shown("Button_SoundOpen"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void NoAdsBuyDoesNothingAndCloseReturnsToResult()
    {
        var world = new World();
        world.Do("click Button_ExemptAdvertising");
        world.Do("click Static_Image_Bg/Button_Ok");
        // Ok on the no-ads panel makes no purchase call and leaves NotAds at 0.
        Assert.DoesNotContain(world.Log, line => line.Contains("onBuyGoods"));
        Assert.Equal(0, Prefs.GetIntData("NotAds"));
        world.Do("click Static_Image_Bg/Button_Close");
        Assert.False(Shown("Panel_RequestNoAds"));
        Play(world);
        Lose(world);
        // The no-ads panel also opens from the result page, and closing it returns there.
        world.Do("click Panel_Result/Button_ExemptAdvertising");
        Assert.True(Shown("Panel_RequestNoAds"));
        world.Do("click Static_Image_Bg/Button_Close");
        Assert.False(Shown("Panel_RequestNoAds"));
        Assert.True(Shown("Panel_Result"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PauseButtonShowsInterstitialThenPausePage()
    {
        var world = new World();
        Play(world);
        world.Do("click BackGround/Up/Button_Pause");
        // The pause button logs the INTER_AD_2 interstitial before the pause page opens on top.
        Assert.Contains("[Android] showInterstitial INTER_AD_2", world.Log);
        Assert.IsType<Panel_GamePause>(UIManager.Instance.GetTopPage());
        // The pause page shows the star count, still 1.
        Assert.Equal("1", World.Find<Text>("Text_Star_Num").text);
        world.Do("click Button_Close");
        Assert.False(Shown("Panel_GamePause"));
        Assert.IsType<UIGameRun>(UIManager.Instance.GetTopPage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void AppResumeDuringPlayShowsInterstitialAndBoard()
    {
        var world = new World();
        Play(world);
        world.Do("click BackGround/Up/Button_Pause");
        world.Log.Clear();
        world.Do("pause");
        // An app pause alone logs no interstitial.
        Assert.DoesNotContain(world.Log, line => line.Contains("showInterstitial"));
        world.Do("resume");
        // Resume logs the interstitial and closes the pause page, leaving the board on top.
        Assert.Contains("[Android] showInterstitial INTER_AD_2", world.Log);
        Assert.False(Shown("Panel_GamePause"));
        Assert.IsType<UIGameRun>(UIManager.Instance.GetTopPage());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StatesShowTheirPagesFromStartToRunToOverAndBack()
    {
        var world = new World();
        // Resuming on the start page shows no interstitial.
        world.Do("resume");
        Assert.DoesNotContain(world.Log, line => line.Contains("showInterstitial"));
        Assert.IsType<UIGameStart>(UIManager.Instance.GetTopPage());
        world.Do("click Button_Start");
        Assert.True(Shown("Panel_Teaching_Gesture"));
        // Starting logs the start event exactly once and opens the gesture tutorial.
        Assert.Single(world.Log, "[Android] setTdEvent 开始游戏");
        world.Do("click Button_Close");
        var run = UIManager.Instance.GetPage<UIGameRun>();
        run.OpenRecive();
        Assert.True(Shown("Panel_Resurrection"));
        world.Do("click Panel_Resurrection/Static_Image_Bg/Button_Resurrection");
        // After one revive, the next full board skips the revive panel and opens the result page
        // with the INTER_AD_3 interstitial.
        run.OpenRecive();
        Assert.False(Shown("Panel_Resurrection"));
        Assert.True(Shown("Panel_Result"));
        Assert.Contains("[Android] showInterstitial INTER_AD_3", world.Log);
        world.Log.Clear();
        // Resuming on the result page shows no interstitial.
        world.Do("resume");
        Assert.DoesNotContain(world.Log, line => line.Contains("showInterstitial"));
        // Restarting from the result page logs the start event again and does not repeat the
        // gesture tutorial.
        world.Do("click Panel_Result/Button_Start");
        Assert.False(Shown("Panel_Result"));
        Assert.False(Shown("Panel_Teaching_Gesture"));
        Assert.Contains("[Android] setTdEvent 开始游戏", world.Log);
        run.OpenRecive();
        // The new game allows a revive again.
        Assert.True(Shown("Panel_Resurrection"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PageStackShowsAndClosesBackToThePageBeneath()
    {
        var world = new World();
        var ui = UIManager.Instance;
        // Pages never shown yet are not found.
        Assert.Null(ui.GetPage<UIGameSetting>());
        Assert.Null(ui.GetPage<Panel_GamePause>());
        // Closing with only the start page open leaves it on top.
        ui.ClosePage();
        Assert.IsType<UIGameStart>(ui.GetTopPage());
        Assert.True(Shown("Panel_GameStart"));
        world.Do("click Button_Sitting");
        // The SDK callback is delivered by UnitySendMessage and handled within a frame, hiding the
        // no-ads button once the purchase is reported.
        EngineLoop.UnitySendMessage("GameSdkManager", "SDKCallBack", "BuyGoods sb_removeads");
        world.Host.Wait(GameHost.FrameTime);
        world.Do("click Button_Black");
        Assert.IsType<UIGameStart>(ui.GetTopPage());
        Assert.False(Shown("UIGameSetting"));
        Assert.False(Shown("Button_ExemptAdvertising"));
        world.Do("click Button_Start");
        Assert.True(Shown("Panel_GameRun"));
        ui.ShowPage<UIGameRun>();
        // Showing the page already on top does not open the gesture tutorial again.
        Assert.False(Shown("Panel_Teaching_Gesture"));
        Assert.IsType<UIGameRun>(ui.GetTopPage());
        // Showing the pause page twice keeps the board beneath it, and a single close removes it.
        ui.ShowPage<Panel_GamePause>();
        ui.ShowPage<Panel_GamePause>();
        Assert.True(Shown("Panel_GameRun"));
        world.Do("click Button_Close");
        Assert.False(Shown("Panel_GamePause"));
        Assert.IsType<UIGameRun>(ui.GetTopPage());
        Assert.Empty(EngineLoop.Exceptions);
    }
}
