/*
 * Extension methods that let a Transform or Button play the click sound or toggle its GameObject
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public static  class TestExtend
{
    /// <summary>
    /// The receiver is ignored; both overloads play the same Button_Click sound.
    /// </summary>
    public static void PlayAudio(this Transform trans)
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Button_Click);
    }

    public static void PlayAudio(this Button btn)
    {
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Button_Click);
    }

    public static void SetActive(this Transform trans,bool isshow)
    {
        trans.gameObject.SetActive(isshow);
    }

    public static void SetActive(this Button btn,bool isshow)
    {
        btn.gameObject.SetActive(isshow);
    }
}
