/*
 * Drives the card-stacking board through a World harness. Each test either starts fresh or writes
 * a PlayerPrefs save and launches on it, sends click and drag commands by hierarchy path, and
 * advances simulated time with Host.Wait. It then checks column contents, on-screen texts, stored
 * prefs and that EngineLoop recorded no exceptions. The helpers read live state: Front is the
 * draggable card, Values gives a column's cards in stacking order, Saved gives the persisted array
 * for a column, and Pref reads an int pref. Merges and deals only settle after waits, so Drop
 * polls with Until before a fixed settle wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoardTests
{
    /// <summary>
    /// A column number from 1 to 4 is appended to this path to reach that column's LineController.
    /// </summary>
    const string Column = "Panel_CardBackGround/BackGround/BackGround";
    const string FrontSlot = "UI_Down/NextCardsBackGround/theFirstCard";
    const string Score = "BackGround/Up/Score";
    const string Stars = "BackGround/Up/StarBackGround/StarNum";
    const string Revive = "Panel_Resurrection/Static_Image_Bg/";
    /// <summary>
    /// Columns 1 to 3 hold eight alternating 2 and 4 cards and column 4 holds seven, so one more
    /// card on column 4 fills the board.
    /// </summary>
    const string FullBoard = "\"PlayerInfoValue1\":[2,4,2,4,2,4,2,4],\"PlayerInfoValue2\":[2,4,2,4,2,4,2,4],\"PlayerInfoValue3\":[2,4,2,4,2,4,2,4],\"PlayerInfoValue4\":[2,4,2,4,2,4,2]";

    static World Play()
    {
        // A default World launches with the first-launch save, so the gesture tutorial closed by
        // PagesTests.Play is shown.
        var world = new World();
        PagesTests.Play(world);
        return world;
    }

    // A later launch on a save holding the given keys (they win over the defaults here), then Play.
    static World Resume(string keys)
    {
        // Launch is held back so the save file can be written into DataPath before Launch reads
        // it.
        var world = new World(launch: false);
        var save = "{\"FirstLogin\":0,\"FirstLevel\":0,\"FirstPlay\":0,\"NullInfo\":0,\"playerInfoTheFirst\":2,\"PlayerInfoBottom\":4," + keys + "}";
        // The save object is stored as a JSON string under SaveData inside the PlayerPrefs.json
        // dictionary, so it is serialized twice.
        File.WriteAllText(Path.Combine(world.DataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(new Dictionary<string, string> { ["SaveData"] = save }));
        world.Launch();
        // Unlike Play, no tutorial close follows the start click; the 0.6 s wait lets the saved
        // columns and the dealt cards appear.
        world.Do("click Button_Start");
        world.Host.Wait(0.6f);
        return world;
    }

    static World Relaunch(World world)
    {
        // Reusing the DataPath lets the new World read back whatever the previous one saved, as a
        // restart would.
        var next = new World(launch: false, dataPath: world.DataPath);
        next.Launch();
        return next;
    }

    /// <summary>
    /// The last Card under CardParent is the front card; the deal test shows the one before it is
    /// the disabled waiting card.
    /// </summary>
    static Card Front() => GameHost.Find("Panel_CardBackGround/CardParent").GetComponentsInChildren<Card>().Last();
    static LineController Line(int n) => World.Find<LineController>(Column + n);
    /// <summary>
    /// Cards come in stacking order, oldest first: dropping 16 and then 8 on an empty column gives
    /// [16, 8].
    /// </summary>
    static int[] Values(int n) => Line(n).listCard.Select(c => c.Info.Value).ToArray();
    static int Pref(string key) => Singleton<GamePlayerPrefsManager>.Instance.GetIntData(key);
    /// <summary>
    /// Gives null when nothing is stored for the column, which the bomb tests use to see a cleared
    /// column.
    /// </summary>
    static int[] Saved(int n) => Singleton<GamePlayerPrefsManager>.Instance.GetData("PlayerInfoValue" + n)?.ToJson() is string json ? JsonSerializer.Deserialize<int[]>(json) : null;
    static string Text(string path) => World.Find<Text>(path)?.text;
    static bool Shown(string path) => GameHost.Find(path) != null;
    /// <summary>
    /// The first entry of ActivePages is taken as the page on top.
    /// </summary>
    static string Top() => GameHost.ActivePages()[0].name;

    /// <summary>
    /// Polls every 0.05 s for at most the given seconds (100 polls at the default 5 s), then
    /// asserts, so a condition that never holds fails the test instead of hanging it.
    /// </summary>
    static void Until(World world, Func<bool> done, float seconds = 5f)
    {
        for (float t = 0; t < seconds && !done(); t += 0.05f)
        {
            world.Host.Wait(0.05f);
        }
        Assert.True(done());
    }

    static void Drag(World world, int value, string target)
    {
        // The front card's value is overwritten before the drag, so tests choose card values
        // without controlling the random deal.
        Front().Info.Value = value;
        // Do returns an empty string when the drag found its source and target.
        Assert.Equal(string.Empty, world.Do("drag " + FrontSlot + " " + target));
    }

    // Spends a star on the first draw (closing its tutorial), the power-up picked by the seeded random.
    static void Draw(World world, int seed)
    {
        // The seed fixes which special card is drawn; in these tests seed 0 gives Boom, 1 gives
        // Replace and 5 gives AllPower.
        UnityEngine.Random.InitState(seed);
        world.Do("click UI_Down/DrawCardBtn");
        // Closes the draw-card tutorial shown on the first use of the button.
        world.Do("click Button_Close");
        world.Host.Wait(0.6f);
    }

    // Drops a card of this value on the column and waits until the column and the next front card have settled.
    static void Drop(World world, int value, int column, params int[] after)
    {
        Drag(world, value, Column + column);
        // With no expected values given, only the fixed wait below follows the drag.
        if (after.Length > 0)
        {
            Until(world, () => Values(column).SequenceEqual(after));
        }
        // Lets the waiting card slide into the front slot before the next drag.
        world.Host.Wait(0.7f);
    }

    [Fact]
    public void PlayShowsBoardGestureTutorialAndDealsTwoCards()
    {
        var world = new World();
        world.Do("click Button_Start");
        // The fresh save shows the gesture tutorial over the board before play starts.
        Assert.Equal("Panel_Teaching_Gesture", Top());
        world.Do("click Button_Close");
        world.Host.Wait(0.5f);
        Assert.Equal("Panel_GameRun", Top());
        Assert.All(Enumerable.Range(1, 4), n => Assert.Empty(Values(n)));
        var cards = GameHost.Find("Panel_CardBackGround/CardParent").GetComponentsInChildren<Card>();
        // cards[0] is the waiting card stored as PlayerInfoBottom and cards[1] the front card
        // stored as playerInfoTheFirst.
        Assert.Equal(new[] { Pref("PlayerInfoBottom"), Pref("playerInfoTheFirst") }, cards.Select(c => c.Info.Value));
        // The front card is dealt from a wider range (2 to 64) than the waiting card (2 to 8).
        Assert.Contains(cards[1].Info.Value, new[] { 2, 4, 8, 16, 32, 64 });
        Assert.Contains(cards[0].Info.Value, new[] { 2, 4, 8 });
        Assert.True(cards[1].enabled && !cards[0].enabled);
        Assert.Equal(GameHost.Find(FrontSlot).position, cards[1].transform.position);
        Assert.Equal("0", Text(Score));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DroppedCardsStackThenMergeInAChainWithScoreComboAndLevelUp()
    {
        var world = Play();
        // Two 4s merge into 8, scoring 8 at chain step 1.
        Drop(world, 4, 2, 4);
        Drop(world, 4, 2, 8);
        world.Host.Wait(0.2f);
        Assert.Equal("8", Text(Score));
        // 8 points fill 0.08 of the bar; with the level test's 100-point carry, level 1 takes 100
        // points.
        Assert.Equal(0.08f, World.Find<Image>("BackGround/Up/Level_ProgressBar/Image_ProgressBar").fillAmount, 3);
        Drop(world, 16, 1, 16);
        Drop(world, 8, 1, 16, 8);
        Drop(world, 4, 1, 16, 8, 4);
        // 4 on [16, 8, 4] merges into 8, then 16, then 32, three chain steps in a row.
        Drag(world, 4, Column + 1);
        Until(world, () => Values(1).SequenceEqual(new[] { 32 }));
        world.Host.Wait(0.2f);
        Assert.Equal("144", Text(Score)); // 8 + 8×1 + 16×2 + 32×3: merged value times chain step
        Assert.Equal("Cool", World.Find<Image>("Panel_Good/Image_Good").sprite.name);
        // 144 passes the 100 points of level 1, so the level-up banner shows and LevelNum becomes
        // 2.
        Assert.True(Shown("LeveUp"));
        Assert.Equal("等级 2", Text("BackGround/Up/Text_Level"));
        Assert.Equal(2, Pref("LevelNum"));
        // After 2.5 s both the combo image and the level-up banner have been removed.
        world.Host.Wait(2.5f);
        Assert.False(Shown("Panel_Good/Image_Good"));
        Assert.False(Shown("LeveUp"));
        Assert.Equal(new[] { 32 }, Saved(1));
        Drop(world, 8, 1, 32, 8);
        int calls = 0;
        // Passing the same object as source and target still runs the callback, once, after the
        // tween.
        Line(1).UI.SetCardPosWithTween1(Line(1).listCard[1].gameObject, Line(1).listCard[1].gameObject, () => calls++);
        world.Host.Wait(0.2f);
        Assert.Equal(1, calls);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DiscardOnTheDeleteAreaOrWithDeleteAndRefillByAd()
    {
        var world = Play();
        var dropped = Front();
        int waiting = Pref("PlayerInfoBottom");
        // Dropping the front card on the delete button discards it and brings the waiting card
        // forward.
        Assert.Equal(string.Empty, world.Do("drag " + FrontSlot + " UI_Down/DeleteBtn"));
        world.Host.Wait(1f);
        Assert.True(dropped == null);
        Assert.Equal(waiting, Front().Info.Value);
        // The drag discard used the one available delete, leaving 0 of 1 in both the text and the
        // pref.
        Assert.Equal("0/1", Text("UI_Down/DeleteBtn/Button_Image/DeleteText"));
        Assert.Equal(0, Pref("PlayerDeleteNum"));
        // With none left, the click (after the first-use delete tutorial is closed) asks for a
        // rewarded video; the reward is applied at once, refilling the count to 1/1.
        world.Do("click UI_Down/DeleteBtn");
        world.Do("click Button_Close");
        Assert.Contains("[Android] showRewardedVideo DeleteNumAdd MIXED_AD_1", world.Log);
        Assert.Equal("1/1", Text("UI_Down/DeleteBtn/Button_Image/DeleteText"));
        var pressed = Front();
        // With a delete available, clicking the button discards the front card without any drag.
        world.Do("click UI_Down/DeleteBtn");
        world.Host.Wait(1.2f);
        Assert.True(pressed == null);
        Assert.Equal("0/1", Text("UI_Down/DeleteBtn/Button_Image/DeleteText"));
        Assert.Equal(0, Pref("PlayerDeleteNum"));
        // No card was ever placed, so every column is still empty.
        Assert.All(Enumerable.Range(1, 4), n => Assert.Empty(Values(n)));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReplaceSwapsFrontAndWaitingCardThenRefillsByAd()
    {
        var world = new World();
        UnityEngine.Random.InitState(2); // a deal whose front and waiting cards differ
        PagesTests.Play(world);
        int front = Pref("playerInfoTheFirst"), waiting = Pref("PlayerInfoBottom");
        // The first use opens the exchange tutorial; once it is closed the front and waiting cards
        // swap, spending the single replace.
        world.Do("click UI_Down/ReplacementBtn");
        world.Do("click Button_Close");
        world.Host.Wait(0.6f);
        var cards = GameHost.Find("Panel_CardBackGround/CardParent").GetComponentsInChildren<Card>();
        var now = cards.Single(c => c.enabled);
        Assert.Equal(waiting, now.Info.Value);
        Assert.Equal(GameHost.Find(FrontSlot).position, now.transform.position);
        Assert.Equal(front, cards.Single(c => !c.enabled).Info.Value);
        Assert.Equal("0/1", Text("UI_Down/ReplacementBtn/Button_Image/ReplacementNum"));
        Assert.Equal(0, Pref("PlayerReplaceNum"));
        // With no replaces left the click asks for a rewarded video and refills the count without
        // swapping the cards.
        world.Do("click UI_Down/ReplacementBtn");
        Assert.Contains("[Android] showRewardedVideo ReplaceNumAdd MIXED_AD_1", world.Log);
        Assert.Equal("1/1", Text("UI_Down/ReplacementBtn/Button_Image/ReplacementNum"));
        Assert.Equal(waiting, cards.Single(c => c.enabled).Info.Value);
        Draw(world, 1);
        Assert.Equal(CardType.Replace, Front().Info.Type);
        Assert.Equal(waiting, Front().Info.Value); // the swap icon keeps the swapped-in card's value
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DrawSpendsAStarForASpecialCard()
    {
        var world = Play();
        // Seed 5 draws an AllPower card of value 1, spending the only star.
        Draw(world, 5);
        Assert.Equal(CardType.AllPower, Front().Info.Type);
        Assert.Equal(1, Front().Info.Value);
        Assert.Equal("AllPower", Front().GetComponent<Image>().sprite.name);
        Assert.Equal("0", Text(Stars));
        Assert.Equal(0, Pref("PlayerStarNum"));
        // A value-1 card dropped on an empty column stays as 1.
        Drop(world, 1, 1, 1);
        // With no stars the draw button leaves a Normal front card and the count at 0; the
        // tutorial does not show again.
        world.Do("click UI_Down/DrawCardBtn");
        world.Host.Wait(0.6f);
        Assert.Equal(CardType.Normal, Front().Info.Type);
        Assert.Equal("0", Text(Stars));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DrawnBombThatMergesClearsItsColumn()
    {
        var world = Play();
        // Column 2 becomes [8, 16] and column 3 [4] before the bomb is drawn.
        Drop(world, 8, 2, 8);
        Drop(world, 16, 2, 8, 16);
        Drop(world, 4, 3, 4);
        Draw(world, 0);
        Assert.Equal(CardType.Boom, Front().Info.Type);
        // The bomb, set to 16, merges with the top 16 into 32, and the merge then clears the whole
        // column.
        Drag(world, 16, Column + 2);
        // CardFinalParent holds the merge animation's card, so the column is only settled when it
        // is empty too.
        Until(world, () => Values(2).Length == 0 && World.Find<Transform>(Column + "2/CardFinalParent").childCount == 0);
        Assert.Null(Saved(2));
        Assert.Equal(new[] { 4 }, Values(3));
        world.Host.Wait(0.3f);
        // Only the single 16 + 16 merge scores: 32 × 1.
        Assert.Equal("32", Text(Score));
        // The cleared column takes cards again.
        Drop(world, 8, 2, 8);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void A2048GivesAStarLeavesTheColumnAndDrawsAFreeSpecialCard()
    {
        // Type 1 marks a Normal card (see the saved-columns test); with FirstMerge1024 at 0 the
        // double-star panel shows instead of the 1024-or-2048 tutorial that a fresh save gets.
        var world = Resume("\"FirstMerge1024\":0,\"PlayerInfoValue1\":[1024,512],\"PlayerInfoType1\":[1,1]");
        // 512 + 512 makes 1024, which merges with the saved 1024 into 2048, and the 2048 leaves
        // the column empty.
        Drag(world, 512, Column + 1);
        Until(world, () => Shown("Panel_GameDoubleStar"));
        Assert.Empty(Values(1));
        world.Host.Wait(1.2f);
        // The 2048 raised the stars from the starting 1 to 2 and dealt a special front card for
        // free.
        Assert.Equal("2", Text(Stars));
        Assert.NotEqual(CardType.Normal, Front().Info.Type);
        world.Do("click Panel_GameDoubleStar/Static_Image_Bg/Button_Double");
        Assert.False(Shown("Panel_GameDoubleStar"));
        world.Host.Wait(1.2f);
        // The double button adds one more star, giving 3.
        Assert.Equal("3", Text(Stars));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FullBoardOpensReviveCountdownAndSkipEndsTheGame()
    {
        var world = Resume(FullBoard);
        // The 8 fills column 4's eighth slot without merging, so all four columns are full.
        Drop(world, 8, 4, 2, 4, 2, 4, 2, 4, 2, 8);
        Assert.True(Shown("Panel_Resurrection"));
        // The skip button is hidden while the revive countdown runs.
        Assert.False(Shown(Revive + "Button_Close"));
        float fill = World.Find<Image>(Revive + "Image_Time").fillAmount;
        world.Host.Wait(5f);
        // In 5 s the countdown image loses more than 0.45 of its fill.
        Assert.True(World.Find<Image>(Revive + "Image_Time").fillAmount < fill - 0.45f);
        world.Do("click " + Revive + "Button_Close");
        Assert.False(Shown("Panel_Resurrection"));
        Assert.True(Shown("Panel_Result"));
        world.Host.Wait(0.6f);
        // Skipping ends the game: the result page shows and every column is cleared.
        Assert.All(Enumerable.Range(1, 4), n => Assert.Empty(Values(n)));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void FirstUseTutorialsShowOnce()
    {
        var world = Play();
        // Each button shows its tutorial on the first click only; the second click stays on the
        // board.
        foreach (var (button, page) in new[] { ("ReplacementBtn", "Panel_Teaching_Exchange"), ("DeleteBtn", "Panel_Teaching_Delete"), ("DrawCardBtn", "Panel_Teaching_DrawCard") })
        {
            world.Do("click UI_Down/" + button);
            Assert.Equal(page, Top());
            world.Do("click Button_Close");
            world.Host.Wait(1.2f);
            world.Do("click UI_Down/" + button);
            Assert.Equal("Panel_GameRun", Top());
            world.Host.Wait(1.2f);
        }
        Drop(world, 512, 1, 512);
        // 512 on 512 makes the first 1024 of a fresh save, which opens its tutorial and not the
        // double-star panel.
        Drag(world, 512, Column + 1);
        Until(world, () => Top() == "Panel_Teaching_1024or2048");
        Assert.False(Shown("Panel_GameDoubleStar"));
        world = Relaunch(world);
        world.Do("click Button_Start");
        // After the relaunch no gesture tutorial shows, since the tutorials already seen are kept
        // in the save.
        Assert.Equal("Panel_GameRun", Top());
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void UndoRebuildsTheColumnAndGivesTheCardBack()
    {
        var world = Play();
        Drop(world, 16, 1, 16);
        Drop(world, 16, 1, 32);
        // Repeal restores the column as it was before the last drop and returns the dropped card
        // to the front slot.
        Line(1).Repeal();
        world.Host.Wait(0.1f);
        Assert.Equal(new[] { 16 }, Values(1));
        Assert.Equal(16, Front().Info.Value);
        Assert.True(Front().enabled);
        Assert.Equal(GameHost.Find(FrontSlot).position, Front().transform.position);
        Drop(world, 16, 1, 32);
        Draw(world, 0);
        Drop(world, 8, 2, 8); // the drawn bomb
        Drop(world, 16, 2, 8, 16);
        // Undoing the second drop on column 2 brings back the bomb as it was placed, still of type
        // Boom.
        Line(2).Repeal();
        world.Host.Wait(0.1f);
        Assert.Equal(new[] { 8 }, Values(2));
        Assert.Equal(CardType.Boom, Line(2).listCard[0].Info.Type);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void MergeChainsAndTheWildcardScoreByStep()
    {
        var world = Play();
        Drop(world, 16, 1, 16);
        Drop(world, 8, 1, 16, 8);
        // [16, 8] plus a 1 gives 16 × 1 and then 32 × 2, so the score goes from 0 to 80.
        Drop(world, 1, 1, 32);
        Assert.Equal("80", Text(Score)); // the 1 took 8: 16×1 + 32×2
        Drop(world, 1, 2, 1);
        // On column 2 the 1 takes the value 32 and the pair merges into 64, adding 64 × 1 to the
        // 80.
        Drop(world, 32, 2, 64);
        Assert.Equal("144", Text(Score)); // 8 + 8×1 + 16×2 + 32×3: merged value times chain step
        Drop(world, 64, 3, 64);
        Drop(world, 8, 3, 64, 8);
        // 8 on [64, 8] merges into 16 once, adding 16 to make 160, and the stored column follows.
        Drop(world, 8, 3, 64, 16);
        Assert.Equal("160", Text(Score));
        Assert.Equal(new[] { 64, 16 }, Saved(3));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ForecastOfTheDocExampleMatchesTheChain()
    {
        var world = Play();
        Drop(world, 8, 1, 8);
        Drop(world, 4, 1, 8, 4);
        int before = CardManager.DetermineTotalPoints;
        // The total and score list are worked out at drop time, before any animation: 8 × 1 + 16 ×
        // 2 = 40, while the column still shows [8, 4].
        Drag(world, 4, Column + 1);
        Assert.Equal(before + 40, CardManager.DetermineTotalPoints);
        Assert.Equal(new[] { 16 }, Line(1).DetermineScoreList);
        Assert.Equal(new[] { 8, 4 }, Values(1));
        Until(world, () => Values(1).SequenceEqual(new[] { 16 }));
        world.Host.Wait(0.3f);
        Assert.Equal("40", Text(Score));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LevelUpCarriesTheSurplus()
    {
        // 130 points at level 1 carry over: 100 are spent on the level and 30 remain.
        var world = Resume("\"LevelNum\":1,\"TotalPoints\":130");
        Assert.Equal("等级 2", Text("BackGround/Up/Text_Level"));
        Assert.Equal(2, Pref("LevelNum"));
        Assert.Equal(30, Pref("TotalPoints"));
        // 30 points fill 0.15 of the level-2 bar, so level 2 takes 200 points.
        Assert.Equal(0.15f, World.Find<Image>("BackGround/Up/Level_ProgressBar/Image_ProgressBar").fillAmount, 3);
        Assert.True(Shown("LeveUp"));
    }

    [Fact]
    public void FullBoardRevivesByAdKeepingFourCardsPerColumn()
    {
        var world = Resume(FullBoard);
        // GrayBack marks a full column: column 1 has eight cards, column 4 only seven.
        Assert.True(Shown(Column + "1/GrayBack") && !Shown(Column + "4/GrayBack"));
        // A full column refuses the card: the column stays at eight and the card returns to the
        // front slot.
        Assert.Equal(string.Empty, world.Do("drag " + FrontSlot + " " + Column + "1"));
        Assert.Equal(8, Values(1).Length);
        Assert.Equal(GameHost.Find(FrontSlot).position, Front().transform.position);
        Drag(world, 8, Column + 4);
        Until(world, () => Values(4).Length == 8);
        // The revive panel does not open at once; it appears between 0.4 s and 0.6 s after the
        // board fills.
        world.Host.Wait(0.4f);
        Assert.False(Shown("Panel_Resurrection"));
        world.Host.Wait(0.2f);
        Assert.True(Shown("Panel_Resurrection"));
        world.Do("click " + Revive + "Button_Resurrection");
        Assert.False(Shown("Panel_Resurrection"));
        // Reviving keeps the first four cards of each column, [2, 4, 2, 4], and saves them.
        Until(world, () => Enumerable.Range(1, 4).All(n => Values(n).Length == 4));
        world.Host.Wait(0.6f);
        Assert.All(Enumerable.Range(1, 4), n => Assert.Equal(new[] { 2, 4, 2, 4 }, Saved(n)));
        Assert.False(Shown(Column + "1/GrayBack"));
        // Play goes on after the revive: an 8 lands on the trimmed column as its fifth card.
        Drop(world, 8, 1, 2, 4, 2, 4, 8);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void BombKeptInAColumnClearsItWhenMergedAfterRelaunch()
    {
        // Type 3 marks the 16 in column 3 as a bomb kept in the save.
        var world = Resume("\"PlayerInfoValue1\":[4],\"PlayerInfoType1\":[1],\"PlayerInfoValue3\":[8,16],\"PlayerInfoType3\":[1,3]");
        Assert.Equal(CardType.Boom, Line(3).listCard[1].Info.Type);
        // 16 on the saved bomb 16 merges and clears column 3, leaving column 1 alone.
        Drag(world, 16, Column + 3);
        Until(world, () => Values(3).Length == 0);
        Assert.Null(Saved(3));
        Assert.Equal(new[] { 4 }, Values(1));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SavedColumnsComeBackWithSpecialCardsAndWithout2048()
    {
        // Types 1, 3 and 2 load as Normal, Boom and Replace; the saved 2048 is dropped on load.
        var world = Resume("\"playerInfoTheFirst\":16,\"PlayerInfoBottom\":8,\"PlayerInfoValue1\":[64,8,2048],\"PlayerInfoType1\":[1,3,1],\"PlayerInfoValue2\":[4,16],\"PlayerInfoType2\":[2,1]");
        Assert.Equal(new[] { 64, 8 }, Values(1));
        Assert.Equal(new[] { CardType.Normal, CardType.Boom }, Line(1).listCard.Select(c => c.Info.Type));
        Assert.Equal("Boom", Line(1).listCard[1].transform.Find("Image").GetComponent<Image>().sprite.name);
        Assert.Equal(CardType.Replace, Line(2).listCard[0].Info.Type);
        // The load writes column 1 back without the 2048.
        Assert.Equal(new[] { 64, 8 }, Saved(1));
        Assert.Equal(16, Front().Info.Value);
        Drop(world, 16, 3, 16);
        world = Relaunch(world);
        world.Do("click Button_Start");
        world.Host.Wait(0.6f);
        Assert.Equal(new[] { 64, 8 }, Values(1));
        Assert.Equal(CardType.Boom, Line(1).listCard[1].Info.Type);
        Assert.Equal(new[] { 4, 16 }, Values(2));
        // After the relaunch the dropped 16 is still in column 3 and the waiting 8 has become the
        // front card.
        Assert.Equal(new[] { 16 }, Values(3));
        Assert.Empty(Values(4));
        Assert.Equal(8, Front().Info.Value);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EarnedStarIsKeptOnTheNextLaunch()
    {
        var world = Resume("\"FirstMerge1024\":0,\"PlayerInfoValue1\":[512],\"PlayerInfoType1\":[1]");
        // 512 on 512 makes 1024, which earns a star here, raising the count from 1 to 2.
        Drop(world, 512, 1, 1024);
        world.Host.Wait(1.2f);
        Assert.Equal("2", Text(Stars));
        world = Relaunch(world);
        // The start page reads the kept count after the relaunch.
        Assert.Equal("2", Text("Text_Star_Num"));
    }
}
