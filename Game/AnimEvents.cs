/*
 * Animation-event receiver that asks the game-run page to restore its combo effect.
 */
using UnityEngine;

public class AnimEvents : MonoBehaviour
{
    public void showMsg()
    {
        //恢复combo动画作用时应执行的操作
        UIManager.Instance.GetPage<UIGameRun>().ComboEffectRecover();
    }
}
