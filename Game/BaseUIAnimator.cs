/*
 * Plays one tween described by a UIAnimatorInfo, either on this object's own transform or on
 * another target, after an optional delay. RunAnimation picks the target, then hands a callback to
 * the DelayFunction coroutine, which calls AnimationComplete once the delay ends. The callback
 * sets the start value and tweens to the end value over AniTime with DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaseUIAnimator : MonoBehaviour
{

    public void RunAnimation(UIAnimatorInfo _info)
    {
        Transform target;
        // Coroutines cannot start on an inactive GameObject, so this object is activated first
        // even when the tween is aimed at another target.
        if (!transform.gameObject.activeSelf)
        {
            transform.SetActive(true);
        }

        // None and Self both animate this object; any other target type uses _info.Target.
        if (_info.targetType == UIAnimatorInfo.AniTargetType.None || _info.targetType == UIAnimatorInfo.AniTargetType.Self)
        {
            target = transform;
        }
        else
        {
            target = _info.Target.transform;
        }

        if (target == null)
        {
            return;
        }

        if (_info.aniType == UIAnimatorInfo.AniType.None)
        {
            return;
        }

        // The start value is only applied when the delay ends, so until then the target keeps its
        // current position, scale, colour or alpha.
        StartCoroutine(DelayFunction(_info.delayTime, () =>
        {
            if (_info.aniType == UIAnimatorInfo.AniType.Move)
            {
                target.localPosition = _info.StartPosition;
                target.DOLocalMove(_info.EndPosition, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Scale)
            {
                target.localScale = _info.StartScale;
                target.DOScale(_info.EndScale, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Color)
            {
                // A Color animation needs an Image on the target; without one the callback does
                // nothing.
                var img = target.GetComponent<Image>();
                if (img == null) { return; }
                img.color = _info.StartColor;
                img.DOColor(_info.EndColor, _info.AniTime);
            }
            else if (_info.aniType == UIAnimatorInfo.AniType.Fade)
            {
                // Fade prefers a CanvasGroup, so the whole group fades. It falls back to an Image
                // and does nothing if neither is present.
                var canGroup = target.GetComponent<CanvasGroup>();
                if (canGroup != null)
                {
                    canGroup.alpha = _info.StartFade;
                    canGroup.DOFade(_info.EndFade, _info.AniTime);
                    return;
                }
                var img = target.GetComponent<Image>();
                if (img != null)
                {
                    // A zero-length DOFade sets the starting alpha at once, before the real fade
                    // begins.
                    img.DOFade(_info.StartFade, 0);
                    img.DOFade(_info.EndFade, _info.AniTime);
                }
            }
        }));

    }

    protected void AnimationComplete(System.Action _action)
    {
        if (_action == null) { return; }
        _action();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the delay stretches or pauses with Time.timeScale.
    /// </summary>
    protected IEnumerator DelayFunction(float _delayTime, System.Action _action)
    {
        yield return new WaitForSeconds(_delayTime);
        AnimationComplete(_action);
    }
}
