/*
 * Tests the launched game end to end at its boundary with the platform. Covered are game over and
 * sharing, rewarded and interstitial ad messages, purchase callbacks, calls out to the Android
 * side and saving to PlayerPrefs.json. Each call to the Android side shows up as a line in
 * world.Log, which the tests match exactly. The tests reuse the PagesTests helpers to start, drag
 * and lose a game, and script the World with "click", "wait", "drag" and "send" commands. A second
 * World launched on the first one's DataPath reads what the first one saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// The singleton is looked up again on each use, so after a relaunch this returns whatever
    /// instance is current then.
    /// </summary>
    static GamePlayerPrefsManager Prefs => Singleton<GamePlayerPrefsManager>.Instance;

    static bool Shown(string path) => GameHost.Find(path) != null;

    static string Text(string path) => World.Find<Text>(path).text;

    [Fact]
    public void GameOverKeepsBestShowsResultResetsBoardAndShares()
    {
        var world = new World();
        UnityEngine.Random.InitState(7);
        // A fixed seed keeps the deal the same on every run.
        PagesTests.Play(world);
        world.Do($"drag {PagesTests.Front} {PagesTests.Column1}");
        world.Do("wait 1");
        world.Do($"drag {PagesTests.Front} {PagesTests.Column1}");
        world.Do("wait 1");
        // The two 8s dealt with seed 7 merge into 16.
        PagesTests.Lose(world);
        // Both the score and the best score show 16, the best is saved as PlayerMaxScore, and a
        // screenshot texture is set on the result panel.
        Assert.Equal("16", Text("Panel_Result/Text_Score"));
        Assert.Equal("16", Text("Panel_Result/Text_MaxScore"));
        Assert.Equal(16, Prefs.GetIntData("PlayerMaxScore"));
        Assert.NotNull(World.Find<UnityEngine.UI.RawImage>("Panel_Result/Image_Screenshots/Shoot").texture);
        // The merged card stays in the column for a moment and is cleared within 0.5 s, when the
        // board and the score reset.
        Assert.Equal(1, GameHost.Find(PagesTests.Column1 + "/CardFinalParent").childCount);
        world.Do("wait 0.5");
        Assert.Equal(0, GameHost.Find(PagesTests.Column1 + "/CardFinalParent").childCount);
        Assert.Equal("0", Text("BackGround/Up/Score"));
        world.Do("click Panel_Result/Button_Share");
        string png = Path.Combine(world.DataPath, "ZombieRush.png");
        byte[] bytes = File.ReadAllBytes(png);
        // In a PNG file, bytes 16 to 19 hold the image width, big-endian, from the IHDR chunk. The
        // shared screenshot is therefore as wide as the screen.
        Assert.Equal(Screen.width, bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19]);
        Assert.Contains(world.Log, line => line.StartsWith("[Android] nativeShare ") && line.EndsWith(" " + png));
        world.Do("click Panel_Result/Button_Start");
        Assert.False(Shown("Panel_Result"));
        Assert.Equal("16", Text("BackGround/Up/MaxScore/MaxScoreText"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The first click on the delete button opens a panel, which is closed. Afterwards the count
    /// reads 0/1.
    /// </summary>
    [Fact]
    public void RewardedAdForDeleteComesBackThroughSdkCallBack()
    {
        var world = new World();
        PagesTests.Play(world);
        world.Do("click UI_Down/DeleteBtn");
        world.Do("click Button_Close");
        world.Do("wait 1.5");
        Assert.Equal("0/1", Text("UI_Down/DeleteBtn/Button_Image/DeleteText"));
        // The second click asks the Android side for a rewarded video with the reward name and a
        // placement. The reward then raises the count to 1/1 and saves it as PlayerDeleteNum.
        world.Do("click UI_Down/DeleteBtn");
        Assert.Contains("[Android] showRewardedVideo DeleteNumAdd MIXED_AD_1", world.Log);
        Assert.Equal("1/1", Text("UI_Down/DeleteBtn/Button_Image/DeleteText"));
        Assert.Equal(1, Prefs.GetIntData("PlayerDeleteNum"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Seed 1 deals the cards, and one drag leaves Card4 in column 1 with Card8 and Card2 waiting.
    /// </summary>
    [Fact]
    public void SavedColumnsAndNextCardsComeBackOnTheNextLaunch()
    {
        var world = new World();
        UnityEngine.Random.InitState(1);
        PagesTests.Play(world);
        world.Do($"drag {PagesTests.Front} {PagesTests.Column1}");
        world.Do("wait 1");
        Assert.Equal("Card4=4", Cards(PagesTests.Column1 + "/CardFinalParent"));
        Assert.Equal("Card8=8 Card2=2", Cards("Panel_CardBackGround/CardParent"));
        var again = new World(launch: false, dataPath: world.DataPath);
        again.Launch();
        // The new launch uses a different seed but shows the same cards, so the board and the
        // waiting cards are loaded from the save rather than dealt again.
        UnityEngine.Random.InitState(2);
        again.Do("click Button_Start");
        again.Do("wait 1");
        Assert.Equal("Card4=4", Cards(PagesTests.Column1 + "/CardFinalParent"));
        Assert.Equal("Card8=8 Card2=2", Cards("Panel_CardBackGround/CardParent"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    // Cards under a parent as prefab=value; the waiting card comes before the front card.
    static string Cards(string parent) =>
        string.Join(" ", GameHost.Find(parent).Cast<Transform>().Select(c => c.name.Replace("(Clone)", "=") + c.GetComponent<Card>().Info.Value));

    [Fact]
    public void PlatformUtilCallsReachTheAndroidSide()
    {
        var world = new World();
        var platform = PlatformUtil.Instance();
        // Lines logged at launch are cleared, so the list below holds only this test's calls, in
        // call order.
        world.Log.Clear();
        platform.OnRestoreIAP("a");
        platform.OnBuyGoogs("b", 3.99, 0);
        platform.OnPurchase("c", 1.5);
        platform.OnTDEvent("d");
        platform.OnTDLevel(4);
        platform.OnCloseAdBanner();
        platform.OnShowAdInterstitial("e");
        platform.OpenNum();
        platform.OnShowElect(1, 2, 3, 4);
        platform.OnCloseElect();
        platform.OnShowToast();
        platform.OnGoAppStore();
        platform.OnNativeShare("hi", new Texture2D(4, 4));
        string png = Path.Combine(world.DataPath, "ZombieRush.png");
        Assert.Equal(new[]
        {
            "[Android] onRestoreIAP a unpaid", "[Android] onBuyGoods b 3.99 0 unpaid", "[Android] onPurchase c 1.5 unpaid",
            "[Android] setTdEvent d", "[Android] setTdLevel 4", "[Android] closeAdBanner", "[Android] showInterstitial e",
            "[Android] OpenNum", "[Android] showElect 1 2 3 4", "[Android] closeElect", "[Android] showToast this is unity",
            "Application.OpenURL: https://play.google.com/store/apps/details?id=com.torvedor.SquareBlocks",
            "[Android] nativeShare hi " + png,
        }, world.Log);
        // The shared file starts with the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png)[..4]);
        platform.OnShowAdRewarded("g", "f");
        Assert.Equal("[Android] showRewardedVideo g f", world.Log[^1]);
    }

    [Fact]
    public void RewardedMessagesGiveTheirRewardOnlyWhenWatched()
    {
        var world = new World();
        PagesTests.Play(world);
        var run = UIManager.Instance.GetPage<UIGameRun>();
        CardManager.ReplaceNum = 0;
        // A Rewarded message with 0 gives nothing. With 1, the named reward is granted and saved.
        world.Do("send Rewarded 0 ReplaceNumAdd");
        Assert.Equal("0/1", Text("UI_Down/ReplacementBtn/Button_Image/ReplacementNum"));
        world.Do("send Rewarded 1 ReplaceNumAdd");
        Assert.Equal("1/1", Text("UI_Down/ReplacementBtn/Button_Image/ReplacementNum"));
        Assert.Equal(1, Prefs.GetIntData("PlayerReplaceNum"));
        // With the double-star panel open, a DoubleStar reward closes it, and the star count reads
        // 2 within 1.1 s.
        run.PanalSetActive(true);
        world.Do("send Rewarded 1 DoubleStar");
        Assert.False(Shown("Panel_GameDoubleStar"));
        world.Do("wait 1.1");
        Assert.Equal("2", Text("BackGround/Up/StarBackGround/StarNum"));
        // A ReviveReward that arrives while the revive panel is open keeps the result panel from
        // appearing even after 11 s, and reviveCount ends at 0.
        run.OpenRecive();
        world.Do("send Rewarded 1 ReviveReward");
        world.Do("wait 11");
        Assert.False(Shown("Panel_Result"));
        Assert.Equal(0, GameDataManager.reviveCount);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void InterstitialOpenNumFromTypeAndBuyGoodsMessages()
    {
        var world = new World();
        PagesTests.Play(world);
        var ui = UIManager.Instance;
        // An interstitial Pause opens the pause page. PauseBackGround goes back to the game page,
        // and LevelUp also leaves the pause page closed.
        world.Do("send Interstitial Pause");
        Assert.IsType<Panel_GamePause>(ui.GetTopPage());
        world.Do("send Interstitial PauseBackGround");
        Assert.IsType<UIGameRun>(ui.GetTopPage());
        world.Do("send Interstitial Pause");
        world.Do("send Interstitial LevelUp");
        Assert.IsType<UIGameRun>(ui.GetTopPage());
        Assert.False(Shown("Panel_GamePause"));
        CardManager.DeleteNum = 0;
        // With DeleteNum at 0, OpenNum 0 hides the delete button and leaves the replacement button
        // shown. OpenNum 1 shows it again.
        world.Do("send OpenNum 0");
        Assert.False(Shown("UI_Down/DeleteBtn"));
        Assert.True(Shown("UI_Down/ReplacementBtn"));
        world.Do("send OpenNum 1");
        Assert.True(Shown("UI_Down/DeleteBtn"));
        world.Do("send FromType");
        Assert.Equal(FromType.SDK, Twenty48Data.fromType);
        world.Do("send Interstitial OpenClearing");
        Assert.True(Shown("Panel_Result"));
        world.Do("click Panel_Result/Button_ExemptAdvertising");
        // A purchase result for another product changes nothing. Buying sb_removeads through the
        // "send" command does not set NotAds either. It takes the SDKCallBack message to
        // GameSdkManager, plus one frame, to set NotAds, close the no-ads panel and close the
        // banner.
        EngineLoop.UnitySendMessage("GameSdkManager", "SDKCallBack", "BuyGoods sb_other");
        world.Host.Wait(GameHost.FrameTime);
        Assert.Equal(0, Prefs.GetIntData("NotAds"));
        world.Do("send BuyGoods sb_removeads");
        Assert.Equal(0, Prefs.GetIntData("NotAds"));
        EngineLoop.UnitySendMessage("GameSdkManager", "SDKCallBack", "BuyGoods sb_removeads");
        world.Host.Wait(GameHost.FrameTime);
        Assert.Equal(1, Prefs.GetIntData("NotAds"));
        Assert.False(Shown("Panel_RequestNoAds"));
        Assert.Contains("[Android] closeAdBanner", world.Log);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The file's SaveData property is itself a JSON string holding every saved key, so tests
    /// search it as text.
    /// </summary>
    static string Saved(World world) => System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(world.DataPath, "PlayerPrefs.json")))
        .RootElement.GetProperty("SaveData").GetString();

    [Fact]
    public void PrefsDefaultsOnFirstLaunchAndSavedValuesOverThemNextLaunch()
    {
        var world = new World();
        // These keys default to 1 on a first launch, and the keys in the next list default to 0.
        // The defaults are also written to the file.
        foreach (var key in new[] { "FirstPlay", "FirstDelete", "FirstRepeal", "FirstDrawCard", "FirstMerge1024", "FirstStarEffect",
            "FirstReplace", "LevelNum", "isTeaching", "PlayerStarNum", "PlayerReplaceNum", "PlayerDeleteNum", "PlayerRepealNum",
            "SoundOpen", "MusicOpen", "ShockOpen" })
        {
            Assert.Equal(1, Prefs.GetIntData(key));
        }
        foreach (var key in new[] { "FirstLogin", "FirstLevel", "TotalPoints", "PlayerScore", "PlayerMaxScore", "NotAds" })
        {
            Assert.Equal(0, Prefs.GetIntData(key));
        }
        Assert.Contains("\"ShockOpen\":1", Saved(world));

        var old = new World(launch: false);
        // This save holds only a few keys. The saved values replace the defaults, so 500, 7 and
        // the muted music show at once. Keys missing from it take their defaults and are written
        // back.
        File.WriteAllText(Path.Combine(old.DataPath, "PlayerPrefs.json"),
            """{"SaveData": "{\"FirstLogin\":0,\"FirstLevel\":0,\"PlayerMaxScore\":500,\"PlayerStarNum\":7,\"SoundOpen\":0}"}""");
        old.Launch();
        Assert.Equal("500", Text("Text_MaxScore"));
        Assert.Equal("7", Text("Text_Star_Num"));
        Assert.True(Singleton<SoundManager>.Instance.BgAS.mute);
        Assert.Equal(1, Prefs.GetIntData("ShockOpen"));
        Assert.Equal(1, Prefs.GetIntData("FirstPlay"));
        Assert.Contains("\"FirstPlay\":1", Saved(old));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DeletingSavedColumnsRemovesOnlyTheirKeys()
    {
        var world = new World();
        for (int i = 1; i <= 4; i++)
        {
            // PlayerInfoValue1 to PlayerInfoValue4 hold [2], [4], [6] and [8].
            Prefs.PlayerInfoValueData(new System.Collections.Generic.List<int> { i * 2 }, "PlayerInfoValue" + i);
        }
        // There is no PlayerInfoValue5, so that call changes nothing. Then BoomDelete(2) removes
        // only PlayerInfoValue2.
        Prefs.BoomDelete(5);
        Prefs.BoomDelete(2);
        Assert.Null(Prefs.GetData("PlayerInfoValue2"));
        Assert.Equal("6", Prefs.GetData("PlayerInfoValue3")[0].ToString());
        // Deleting a key that does not exist does not throw. Delete removes the PlayerInfoValue
        // keys but leaves other prefs such as PlayerStarNum.
        Prefs.DelectData("NoSuchKey");
        Prefs.Delete();
        Assert.Null(Prefs.GetData("PlayerInfoValue1"));
        Assert.Null(Prefs.GetData("PlayerInfoValue4"));
        Assert.Equal(1, Prefs.GetIntData("PlayerStarNum"));
        // After the relaunch, PlayerInfoValue3 is still gone. An empty list comes back as an empty
        // list, not null, and settings keep their saved values.
        Prefs.PlayerInfoValueData(new System.Collections.Generic.List<int>(), "PlayerInfoValue2");
        var again = new World(launch: false, dataPath: world.DataPath);
        again.Launch();
        Assert.Null(Prefs.GetData("PlayerInfoValue3"));
        Assert.Equal(0, Prefs.GetData("PlayerInfoValue2").Count);
        Assert.Equal(1, Prefs.GetIntData("SoundOpen"));
    }
}
