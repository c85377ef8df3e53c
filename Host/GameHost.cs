// The start: plays the engine host's part (scenes, frames, pointer, Android messages) for the game.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// Length of one simulated frame, a sixtieth of a second. Every command moves time forward in
    /// steps of this size.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Resets the engine loop and sets persistentDataPath before any object exists. It then
    /// subscribes the scene-1 builder, and only after that builds the logo scene, so the handler is
    /// already in place if that scene leads to build index 1.
    /// </summary>
    public GameHost(string dataPath)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = dataPath;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 1)
            {
                BuildGameScene();
            }
        };
        BuildLogoScene();
    }

    /// <summary>
    /// Builds the logo scene in code: a camera, a canvas named Logo with Background and Logo image
    /// children, and a LogoCtrl set to start from white at zero alpha.
    /// </summary>
    static void BuildLogoScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var logo = new GameObject("Logo");
        logo.AddComponent<RectTransform>();
        logo.AddComponent<Canvas>();
        foreach (var name in new[] { "Background", "Logo" })
        {
            var child = new GameObject(name);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(logo.transform);
            child.AddComponent<Image>();
        }
        var ctrl = logo.AddComponent<LogoCtrl>();
        ctrl.logoAnimationData.animationTimes = 1f;
        ctrl.logoAnimationData.isUseColor = true;
        ctrl.logoAnimationData.startColor = new Color(1f, 1f, 1f, 0f);
    }

    static void BuildGameScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("GameLogic").AddComponent<GameLogic>();
    }

    /// <summary>
    /// Runs whole frames: seconds divided by FrameTime, rounded, and at least one. For 0.5 that is
    /// 30 frames; for 0 or a tiny value it is still one frame.
    /// </summary>
    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++)
        {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// Active pages, top page first: the UI root's layers from the top, each layer's last sibling first.
    /// </summary>
    public static List<Transform> ActivePages()
    {
        var pages = new List<Transform>();
        var root = GameObject.Find("UIRoot");
        // Without a UIRoot the start index is -1, so the result is empty. Only direct children of
        // a layer count as pages.
        for (int i = root == null ? -1 : root.transform.childCount - 1; i >= 0; i--)
        {
            var layer = root.transform.GetChild(i);
            for (int j = layer.childCount - 1; j >= 0; j--)
            {
                if (layer.GetChild(j).gameObject.activeInHierarchy)
                {
                    pages.Add(layer.GetChild(j));
                }
            }
        }
        return pages;
    }

    public static Transform Find(string path)
    {
        foreach (var page in ActivePages())
        {
            // A path equal to a page's own name yields that page; otherwise Transform.Find
            // resolves it as a slash path below the page. The first active hit from the top page
            // wins, so a popup shadows objects of the same name beneath it.
            var found = page.name == path ? page : page.Find(path);
            if (found != null && found.gameObject.activeInHierarchy)
            {
                return found;
            }
        }
        return null;
    }

    public string Execute(string line)
    {
        // Splits off the command word only. The remainder may keep leading spaces, which the Trim
        // below removes. Blank lines and lines starting with # do nothing.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return string.Empty;
        }
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "wait":
                // Invariant culture keeps the decimal point a dot whatever the machine's locale.
                Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                return string.Empty;
            case "click":
            {
                var target = Find(arg);
                if (target == null)
                {
                    return "no such object: " + arg;
                }
                // Press and release happen together at the object's world position. One frame then
                // runs so the click is handled before the next command.
                EnginePointer.Press(target.position);
                EnginePointer.Release(target.position);
                Wait(FrameTime);
                return string.Empty;
            }
            case "drag":
            {
                var ends = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var from = ends.Length == 2 ? Find(ends[0]) : null;
                var to = ends.Length == 2 ? Find(ends[1]) : null;
                if (from == null || to == null)
                {
                    // With two paths this names the one not found, or the first if both are
                    // missing. With another word count it names the first word, or the whole
                    // argument if there is none.
                    return "no such object: " + (ends.Length == 2 && from != null ? ends[1] : ends.Length > 0 ? ends[0] : arg);
                }
                Vector2 start = from.position;
                Vector2 end = to.position;
                EnginePointer.Press(start);
                // Ten steps of a tenth each, one frame apiece, end on the target. With the frame
                // after the release, a drag takes eleven frames.
                for (int i = 1; i <= 10; i++)
                {
                    EnginePointer.Move(Vector2.Lerp(start, end, i / 10f));
                    Wait(FrameTime);
                }
                EnginePointer.Release(end);
                Wait(FrameTime);
                return string.Empty;
            }
            case "send":
                // BuyGoods messages are refused with a note. Anything else goes whole to
                // GameSdkManager's SDKCallBack, followed by one frame.
                if (arg.Split(' ')[0] == "BuyGoods")
                {
                    return "not delivered: BuyGoods (billing answers unpaid)";
                }
                EngineLoop.UnitySendMessage("GameSdkManager", "SDKCallBack", arg);
                Wait(FrameTime);
                return string.Empty;
            case "pause":
            case "resume":
                EngineLoop.ApplicationPause(words[0] == "pause");
                Wait(FrameTime);
                return string.Empty;
            case "screen":
                return Screen();
            default:
                return "unknown command: " + words[0];
        }
    }

    /// <summary>
    /// The active pages as an indented tree, top page first, each object with its text.
    /// </summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var page in ActivePages())
        {
            Describe(page, 0, text);
        }
        return text.ToString().TrimEnd();
    }

    static void Describe(Transform node, int depth, StringBuilder text)
    {
        // Each depth level indents two spaces, and a non-empty Text is added after a colon. For
        // example, a page Score holding Text_Score with text 120 prints Score, then an indented
        // line Text_Score: 120. A child that is not activeSelf is skipped along with its whole
        // subtree.
        text.Append(' ', depth * 2).Append(node.name);
        var label = node.GetComponent<Text>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            text.Append(": ").Append(label.text);
        }
        text.AppendLine();
        for (int i = 0; i < node.childCount; i++)
        {
            if (node.GetChild(i).gameObject.activeSelf)
            {
                Describe(node.GetChild(i), depth + 1, text);
            }
        }
    }
}
