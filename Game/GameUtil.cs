/*
 * Formatting helpers that shorten large scores with unit suffixes, plus a sprite swap loaded from
 * Resources.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class GameUtil{

    /// <summary>
    /// Uses one decimal with K or M. For example, 1234 gives 1.2K and 2500000 gives 2.5M; below
    /// 1000 the plain number is returned.
    /// </summary>
    public static string ShowScore1s(float score)
    {
        if(score >= 1000000)
        {
            return string.Format("{0}M", (score / 1000000f).ToString("0.0"));
        }
        else if(score >= 1000f)
        {
            return string.Format("{0}K", (score / 1000f).ToString("0.0"));
        }
        else
        {
            return score.ToString();
        }
    }

    /// <summary>
    /// Uses two decimals with a suffix stepping by powers of 1000. For example, 1500 gives 1.50K
    /// and 2000000 gives 2.00M; values of 10^12 and above use T.
    /// </summary>
    public static string ShowScore(float score)
    {
        int unit = 1000;
        if(score < unit)
        {
            return score.ToString();
        }
        if(score < Math.Pow(unit,2.0))
        {
            return (score/unit).ToString("f2")+"K";
        }
        if(score < Math.Pow(unit,3.0))
        {
            return (score/Math.Pow(unit,2.0)).ToString("f2") + "M";
        }
        if(score < Math.Pow(unit,4.0))
        {
            return (score/Math.Pow(unit,3.0)).ToString("f2") + "G";
        }
        return (score/Math.Pow(unit,4.0)).ToString("f2") +"T";
    }

    /// <summary>
    /// If Resources.Load finds no sprite at the path, the image sprite is set to null.
    /// </summary>
    public static void ChangeSelf(Image Self)
    {
        string path = "Card/SpecialCard/GoldCup";
        Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        Self.sprite = sprite;
    }
}
