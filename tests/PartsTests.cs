/*
 * Tests the game's smaller parts one at a time, on a simulated engine loop. Covered are the timer
 * manager, the UI animators, the object pool, level-table parsing, score text, the sound manager,
 * the collision relays, dragging and a few helpers. Tests that need no scene call Bare, which
 * resets the static state and routes the data path and logging into a fresh World that is not
 * launched. Frames then drives time in fixed 1/60 s steps. Tests that need the whole game build a
 * launched World and script it with text commands. Most tests end by checking
 * EngineLoop.Exceptions, so an exception thrown inside a frame fails the test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Every bit of simulated time advances in steps of this size, so the delays below turn into
    /// whole frame counts.
    /// </summary>
    const float Frame = 1f / 60f;

    /// <summary>
    /// Each Bare test gets its own World folder and log. The data path and the log sink are set
    /// after the two resets, so saved files land under world.DataPath and log lines reach
    /// world.Log, where the assertions read them.
    /// </summary>
    static void Bare()
    {
        var world = new World(launch: false);
        World.ResetStatics();
        EngineLoop.Reset();
        Application.persistentDataPath = world.DataPath;
        EngineLoop.LogSink = world.Log.Add;
    }

    /// <summary>
    /// Runs round(seconds / Frame) frames. For example, 0.4 s gives 24 frames and 2 * Frame gives
    /// 2. Elapsed time is therefore always a whole number of frames.
    /// </summary>
    static void Frames(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            EngineLoop.RunFrame(Frame);
        }
    }

    [Fact]
    public void TimersFireBySecondsFramesTicksEndOfFrameAndStart()
    {
        Bare();
        var target = new GameObject("Panel");
        var timers = Singleton<TimeReckonManager>.Instance;
        var fired = new List<string>();
        int ticks = 0;
        timers.CreateTimeReckon("second", target).StartTimerForSecond(0.5f, () => fired.Add("second"));
        timers.CreateTimeReckon("frame", target).StartTimerForFrame(3, () => fired.Add("frame"));
        // Three ticks 0.1 s apart, then the finishing callback; the tick count is checked at the
        // end.
        timers.CreateTimeReckon("ticks", target).StartTimerForPreMoment(3, 0.1f, () => ticks++, () => fired.Add("ticks"));
        timers.CreateTimeReckon("end", target).StartForEndOfFrame(() => fired.Add("end"));
        timers.CreateTimeReckon("start", target).StartTimerLaterInStart(() => fired.Add("start"));
        EngineLoop.RunFrame(Frame);
        // After one frame only the Start-delayed timer and then the end-of-frame timer have fired,
        // in that order.
        Assert.Equal(new[] { "start", "end" }, fired);
        // Two more frames make three in total, which is what the frame timer waits for.
        Frames(2 * Frame);
        Assert.Equal(new[] { "start", "end", "frame" }, fired);
        // 24 more frames bring the total to 27 frames, about 0.45 s. The three 0.1 s ticks (0.3 s)
        // are done, but the 0.5 s timer is not.
        Frames(0.4f);
        Assert.Equal(new[] { "start", "end", "frame", "ticks" }, fired);
        // Six more frames make 33 frames, about 0.55 s, which passes the 0.5 s timer.
        Frames(0.1f);
        Assert.Equal(new[] { "start", "end", "frame", "ticks", "second" }, fired);
        Assert.Equal(3, ticks);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// A second timer created under a name already in use takes the first one's place. The first
    /// timer's callback never fires, and only the second can be looked up by that name.
    /// </summary>
    [Fact]
    public void NamedTimersReplaceUnnamedOnesGetNewNamesAndFiredTimersGo()
    {
        Bare();
        var target = new GameObject("Panel");
        var timers = Singleton<TimeReckonManager>.Instance;
        var fired = new List<string>();
        var first = timers.CreateTimeReckon("Over", target);
        first.StartTimerForSecond(0.1f, () => fired.Add("first"));
        var second = timers.CreateTimeReckon("Over", target);
        second.StartTimerForSecond(0.1f, () => fired.Add("second"));
        Assert.Same(second, timers.GetTimeReckonBaseName("Over"));
        // Select is lazy, so the three unnamed timers are created only when ToArray runs on the
        // next line. Names are "Timer For " plus the target's name, and repeats get a counter
        // starting at 0.
        var names = Enumerable.Range(0, 3).Select(i => timers.CreateTimeReckon(target).ReckonName);
        Assert.Equal(new[] { "Timer For Panel", "Timer For Panel0", "Timer For Panel1" }, names.ToArray());
        var zero = timers.CreateTimeReckon("zero", target);
        // A zero count with null callbacks still runs to the end without throwing, and countIndex
        // finishes at 1.
        zero.StartTimerForPreMoment(0, 0.05f, null, null);
        Frames(0.3f);
        Assert.Equal(new[] { "second" }, fired);
        Assert.Equal(1, zero.countIndex);
        // These variables are never reassigned, so == null can only be true through the engine's
        // overloaded equality for destroyed objects. The line checks that all three timers were
        // destroyed once they fired or were replaced.
        Assert.True(first == null && second == null && zero == null);
        Assert.Null(timers.GetTimeReckonBaseName("Over"));
        Assert.Null(GameObject.Find("Timer For Over"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// A null target selects AniTargetType.Self, so the animation acts on the animator's own
    /// object. Otherwise it acts on the given target.
    /// </summary>
    static UIAnimatorInfo Info(UIAnimatorInfo.AniType type, GameObject target, float delay, float time)
    {
        return new UIAnimatorInfo
        {
            aniType = type,
            targetType = target == null ? UIAnimatorInfo.AniTargetType.Self : UIAnimatorInfo.AniTargetType.Target,
            Target = target, delayTime = delay, AniTime = time,
        };
    }

    /// <summary>
    /// Move acts on the page after 0.2 s and lasts 0.3 s. Scale and colour act on the icon after
    /// 0.1 s for 0.2 s. The fade acts on the page's CanvasGroup. The "Show" entry's 0.5 s
    /// AnimationTime decides when the callback runs.
    /// </summary>
    [Fact]
    public void UIAnimatorsMoveScaleColourAndFadeAfterTheirDelay()
    {
        Bare();
        var page = new GameObject("Page");
        page.AddComponent<RectTransform>();
        var group = page.AddComponent<CanvasGroup>();
        var icon = new GameObject("Icon");
        icon.transform.SetParent(page.transform);
        var image = icon.AddComponent<Image>();
        var move = Info(UIAnimatorInfo.AniType.Move, null, 0.2f, 0.3f);
        move.StartPosition = new Vector3(0, -100, 0);
        move.EndPosition = new Vector3(0, 50, 0);
        var scale = Info(UIAnimatorInfo.AniType.Scale, icon, 0.1f, 0.2f);
        scale.EndScale = new Vector3(2, 2, 1);
        var colour = Info(UIAnimatorInfo.AniType.Color, icon, 0.1f, 0.2f);
        colour.StartColor = new Color(1, 0, 0, 1);
        colour.EndColor = new Color(0, 1, 0, 1);
        var fade = Info(UIAnimatorInfo.AniType.Fade, null, 0.1f, 0.2f);
        fade.EndFade = 1;
        var animator = page.AddComponent<UIAnimator>();
        animator.DataList.Add(new UIAnimatorData { AnimatorName = "Hide", AnimationTime = 0.1f });
        animator.DataList.Add(new UIAnimatorData { AnimatorName = "Show", AnimationTime = 0.5f, InfoList = { move, scale, colour, fade } });
        bool shown = false;
        animator.RunAnimation("Show", () => shown = true);
        // At 0.15 s the move's 0.2 s delay is still running, and the position is still zero, not
        // the StartPosition. The start value is applied only once the delay ends.
        Frames(0.15f);
        Assert.Equal(Vector3.zero, page.transform.localPosition);
        Assert.False(shown);
        // About 0.55 s in total has now passed, beyond every delay plus duration (at most 0.5 s)
        // and the 0.5 s AnimationTime. Each value has reached its end and the callback has run.
        Frames(0.4f);
        Assert.True(shown);
        Assert.Equal(new Vector3(0, 50, 0), page.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 1), icon.transform.localScale);
        Assert.Equal(new Color(0, 1, 0, 1), image.color);
        Assert.Equal(1f, group.alpha);

        // Both fades target the icon itself, which has an Image but no CanvasGroup, so the
        // fade-out is read from the Image's alpha. Only the Disable entry runs here.
        var trigger = icon.AddComponent<UITriggerAnimator>();
        var fadeIn = Info(UIAnimatorInfo.AniType.Fade, null, 0, 0.2f);
        fadeIn.EndFade = 1;
        var fadeOut = Info(UIAnimatorInfo.AniType.Fade, null, 0, 0.2f);
        fadeOut.StartFade = 1;
        trigger.DataList.Add(new UIEDAnimatorData { aniType = UIEDAnimatorData.AniType.Enable, AnimationTime = 0.2f, InfoList = { fadeIn } });
        trigger.DataList.Add(new UIEDAnimatorData { aniType = UIEDAnimatorData.AniType.Disable, AnimationTime = 0.2f, InfoList = { fadeOut } });
        bool hidden = false;
        trigger.RunAnimation(UIEDAnimatorData.AniType.Disable, () => hidden = true);
        Frames(0.3f);
        Assert.True(hidden);
        Assert.Equal(0f, image.color.a);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Get makes the prefab at the given path under the column. Return deactivates the object,
    /// moves it under CardManager.CardParent and clears the child Image's alpha. A later Get hands
    /// the same object back, active, with localPosition reset.
    /// </summary>
    [Fact]
    public void PoolHandsOutCardsAndTakesThemBack()
    {
        Bare();
        CardManager.CardParent = new GameObject("CardParent").transform;
        var column = new GameObject("Column");
        var card = GameObjectPool.Get("Card/Card8", column);
        Assert.Equal("Card8(Clone)", card.name);
        Assert.Same(column.transform, card.transform.parent);
        card.transform.localPosition = new Vector3(50, 60, 0);
        GameObjectPool.Return(card);
        Assert.False(card.activeSelf);
        Assert.Same(CardManager.CardParent, card.transform.parent);
        Assert.Equal(0f, card.transform.Find("Image").GetComponent<Image>().color.a);
        Assert.Same(card, GameObjectPool.Get("Card/Card8", column));
        Assert.True(card.activeSelf);
        Assert.Equal(Vector3.zero, card.transform.localPosition);
        GameObjectPool.Return(card);
        // Get2 also places the object at a world position. Once the pooled card is out, a second
        // Get2 must make a new object, which still gets the position and the parent.
        var at = new Vector3(100, 200, 0);
        Assert.Same(card, GameObjectPool.Get2("Card/Card8", column, at, Quaternion.identity));
        Assert.Equal(at, card.transform.position);
        var made = GameObjectPool.Get2("Card/Card8", column, at, Quaternion.identity);
        Assert.NotSame(card, made);
        Assert.Equal(at, made.transform.position);
        Assert.Same(column.transform, made.transform.parent);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// A parked object is handed out again only for the same path, so asking for Card16 does not
    /// take the parked Card8. Return1 also resets the Text colour to opaque white before parking
    /// the object.
    /// </summary>
    [Fact]
    public void PoolReusesOnlyUnderTheMatchingKeyAndReturn1ResetsTextAlpha()
    {
        Bare();
        var parked = new GameObject("CardParent").transform;
        CardManager.CardParent = parked;
        var column = new GameObject("Column");
        var card = GameObjectPool.Get("Card/Card8", column);
        GameObjectPool.Return(card);
        Assert.NotSame(card, GameObjectPool.Get("Card/Card16", column));
        var combo = GameObjectPool.Get("Card/NumCombo", column);
        combo.GetComponent<Text>().color = new Color(1, 0.5f, 0, 0.2f);
        GameObjectPool.Return1(combo);
        Assert.Equal(new Color(1, 1, 1, 1), combo.GetComponent<Text>().color);
        Assert.Same(parked, combo.transform.parent);
        Assert.Same(combo, GameObjectPool.Get("Card/NumCombo", column));
        Assert.Same(card, GameObjectPool.Get("Card/Card8", column));
    }

    [Fact]
    public void PlayerDefsSkipLinesWithOtherFieldCountsAndEndWithTheTable()
    {
        Bare();
        // The level table comes from this test, through the Resources stand-in's cache (cleared by the next Reset).
        var cache = (IDictionary)typeof(Resources).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // The cache key is the pair (path, "text"). The line "2,2,2" has three fields instead of
        // five. Judging by the values, the fourth field feeds LevelUpNum and the fifth feeds Ads.
        cache[("Data/LevelDate", "text")] = new TextAsset("1,1,1,100,0\n2,2,2\n3,3,3,300,1\n");
        var defs = new PlayerDefs();
        Assert.Equal(100, defs.GetPlayerDefByLevel(1).LevelUpNum);
        // The level whose line had the wrong field count is missing, and so is any level past the
        // end of the table.
        Assert.Null(defs.GetPlayerDefByLevel(2));
        Assert.Equal(1, defs.GetPlayerDefByLevel(3).Ads);
        Assert.Null(defs.GetPlayerDefByLevel(4));
    }

    /// <summary>
    /// ShowScore moves up one unit (K, M, G, T) at each factor of 1000 and keeps two decimals, so
    /// 1234567 gives "1.23M". ShowScore1s keeps one decimal and goes no higher than M, so 2e9 gives
    /// "2000.0M".
    /// </summary>
    [Fact]
    public void ScoreTextChangesUnitAtEachThousand()
    {
        Assert.Equal("999", GameUtil.ShowScore(999));
        Assert.Equal("1.00K", GameUtil.ShowScore(1000));
        Assert.Equal("1.23M", GameUtil.ShowScore(1234567));
        Assert.Equal("1.00G", GameUtil.ShowScore(1e9f));
        Assert.Equal("2.00T", GameUtil.ShowScore(2e12f));
        Assert.Equal("999", GameUtil.ShowScore1s(999));
        Assert.Equal("1.0K", GameUtil.ShowScore1s(1000));
        Assert.Equal("1.0M", GameUtil.ShowScore1s(1000000));
        Assert.Equal("2000.0M", GameUtil.ShowScore1s(2e9f));
    }

    /// <summary>
    /// A launched World starts GameBGM looping on BgAS. Button clicks play Button_Click as a
    /// one-shot on EffAS.
    /// </summary>
    [Fact]
    public void SoundManagerPlaysMusicAndEffectsMutesAndVibrates()
    {
        var world = new World();
        var sound = Singleton<SoundManager>.Instance;
        Assert.True(sound.BgAS.isPlaying && sound.BgAS.loop);
        Assert.Equal("GameBGM", sound.BgAS.clip.name);
        world.Do("click Button_Praise");
        Assert.Equal("Button_Click", sound.EffAS.playedOneShots.Single().name);
        sound.SetSoundVolume(0.4f);
        sound.SetMusicVolume(0.6f);
        // SetSoundVolume lands on BgAS and SetMusicVolume lands on EffAS.
        Assert.Equal((0.4f, 0.6f), (sound.BgAS.volume, sound.EffAS.volume));
        // SetSoundOpen(false) mutes BgAS. After SetMusicOpen(false) the second click adds no
        // one-shot, so the list still holds one.
        sound.SetSoundOpen(false);
        sound.SetMusicOpen(false);
        world.Do("click Button_Praise");
        Assert.True(sound.BgAS.mute);
        Assert.Single(sound.EffAS.playedOneShots);
        sound.PlayShcok();
        Assert.Contains("Handheld.Vibrate", world.Log);
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// The switches are saved by one launch and read by the next launch on the same DataPath.
    /// SoundOpen 0 leaves the music muted and not playing, while MusicOpen 1 leaves EffAS unmuted.
    /// </summary>
    [Fact]
    public void SoundSettingsAreReadAtLaunchAndSwitchTheRightSource()
    {
        var first = new World();
        var prefs = Singleton<GamePlayerPrefsManager>.Instance;
        prefs.SaveData("SoundOpen", 0);
        prefs.SaveData("MusicOpen", 1);
        prefs.SaveData("ShockOpen", 0);
        var world = new World(launch: false, first.DataPath);
        world.Launch();
        var sound = Singleton<SoundManager>.Instance;
        Assert.True(sound.BgAS.mute);
        Assert.False(sound.EffAS.mute);
        Assert.Equal("GameBGM", sound.BgAS.clip.name);
        Assert.False(sound.BgAS.isPlaying);
        // Turning SoundOpen back on starts the music. Turning MusicOpen off stops an effect that
        // is already playing.
        sound.SetSoundOpen(true);
        Assert.True(sound.BgAS.isPlaying);
        sound.EffAS.clip = sound.GetAudioClipBaseIndex(SoundManager.LevelUp);
        sound.EffAS.Play();
        sound.SetMusicOpen(false);
        Assert.False(sound.EffAS.isPlaying);
        // With ShockOpen saved as 0, PlayShcok does not vibrate until SetShcokOpen(true).
        sound.PlayShcok();
        Assert.DoesNotContain("Handheld.Vibrate", world.Log);
        sound.SetShcokOpen(true);
        sound.PlayShcok();
        Assert.Contains("Handheld.Vibrate", world.Log);
    }

    /// <summary>
    /// Records each object that reaches the role's trigger and collision hooks, so the test can see
    /// what the relays pass on.
    /// </summary>
    class Role : RoleCtrl
    {
        public readonly List<GameObject> Hits = new List<GameObject>();

        public Role(GameObject go) : base(go)
        {
        }

        protected override void TriggerEnter(Collider other) => Hits.Add(other.gameObject);

        protected override void CollisionEnter(Collision collision) => Hits.Add(collision.gameObject);
    }

    [Fact]
    public void CollisionRelaysReachTheControllerAndRolesPause()
    {
        Bare();
        var player = new GameObject("Player");
        player.AddComponent<Collider>();
        var animator = player.AddComponent<Animator>();
        var role = new Role(player);
        role.AddTriggerComponent<BoxTriggerComponent>(role, BoxType.None);
        role.AddCollisionComponent<BoxCollisionComponent>(role, BoxType.None);
        var box = new GameObject("Box");
        var boxCollider = box.AddComponent<Collider>();
        box.AddComponent<BoxTriggerComponent>();
        box.AddComponent<BoxCollisionComponent>();
        var wall = new GameObject("Wall");
        var wallCollider = wall.AddComponent<Collider>();
        // The wall carries only a bare collider, while the box also carries both relay components.
        // Only the box reaches the role, once through the trigger and once through the collision.
        player.SendMessage("OnTriggerEnter", wallCollider);
        player.SendMessage("OnTriggerEnter", boxCollider);
        player.SendMessage("OnCollisionEnter", new Collision(wallCollider));
        player.SendMessage("OnCollisionEnter", new Collision(boxCollider));
        Assert.Equal(new[] { box, box }, role.Hits);
        // Pausing a role disables its Animator, and continuing turns it back on.
        role.OnPause();
        Assert.False(animator.enabled);
        role.OnContinue();
        Assert.True(animator.enabled);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DraggableTransformFollowsTheMouseWhilePressed()
    {
        // The handle is 100 by 100 at (200, 200) with a collider. The pointer rests over it for
        // two frames before the press.
        Bare();
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var handle = new GameObject("Handle");
        handle.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        handle.transform.position = new Vector3(200, 200, 0);
        handle.AddComponent<Collider>();
        handle.AddComponent<DraggableTransform>();
        EnginePointer.Move(new Vector2(200, 200));
        Frames(2 * Frame);
        EnginePointer.Press(new Vector2(200, 200));
        // Six moves, then one still frame before the release, so either OnMouseDrag/Update order ends on the pointer.
        for (int i = 1; i <= 7; i++)
        {
            EnginePointer.Move(new Vector2(200 + 10 * Math.Min(i, 6), 200 + 5 * Math.Min(i, 6)));
            EngineLoop.RunFrame(Frame);
        }
        // After the release, moving the pointer to (400, 400) leaves the handle where the drag
        // ended, at (260, 230).
        EnginePointer.Release(new Vector2(260, 230));
        EnginePointer.Move(new Vector2(400, 400));
        EngineLoop.RunFrame(Frame);
        Assert.Equal(new Vector3(260, 230, 0), handle.transform.position);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SmallHelpersShowScoreWaitAFrameSwitchButtonsAndHideTheCombo()
    {
        var world = new World();
        world.Do("click Button_Start");
        world.Do("wait 0.5");
        var run = UIManager.Instance.GetPage<UIGameRun>();
        // Setting FinalScore to 1500 shows "1.50K" within 0.1 s, the same format ShowScore gives.
        CardManager.FinalScore = 1500;
        world.Do("wait 0.1");
        Assert.Equal("1.50K", World.Find<Text>("BackGround/Up/Score").text);

        bool called = false;
        // Such runs the action only after the coroutine has waited one frame. It has not been
        // called when StartCoroutine returns, and it has been called after one RunFrame.
        run.transform.GetComponent<CardManager>().StartCoroutine(Core.Instance.Such(() => called = true));
        Assert.False(called);
        EngineLoop.RunFrame(Frame);
        Assert.True(called);

        var sound = Singleton<SoundManager>.Instance;
        int clicks = sound.EffAS.playedOneShots.Count;
        var score = World.Find<Text>("BackGround/Up/Score").transform;
        // SetActive hides the score object. PlayAudio adds exactly one one-shot on EffAS.
        TestExtend.SetActive(score, false);
        TestExtend.PlayAudio(score);
        Assert.False(score.gameObject.activeSelf);
        Assert.Equal(clicks + 1, sound.EffAS.playedOneShots.Count);

        var revive = run.transform.Find("Panel_Resurrection/Static_Image_Bg/Button_Resurrection").gameObject;
        // Add hides the revive button and Adds shows it again. Each change can be seen within 0.1
        // s.
        var switches = new GameObject("Switches").AddComponent<test>();
        switches.Add();
        world.Do("wait 0.1");
        Assert.False(revive.activeSelf);
        switches.Adds();
        world.Do("wait 0.1");
        Assert.True(revive.activeSelf);

        // The "Cool" combo image appears at once and is removed within 1.1 s.
        run.ComboEffect("Cool");
        Assert.NotNull(World.Find<Image>("Panel_Good/Image_Good"));
        world.Do("wait 1.1");
        Assert.Null(World.Find<Image>("Panel_Good/Image_Good"));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
