/*
 * Same flow as UIAnimator, but the group is picked by AniType (None, Enable or Disable) from
 * UIEDAnimatorData entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIPageAnimator : BaseUIAnimator
{
    public List<UIEDAnimatorData> DataList = new List<UIEDAnimatorData>();

    /// <summary>
    /// The first entry with a matching aniType wins; with none, the action completes at once
    /// through AnimationComplete.
    /// </summary>
    public void RunAnimation(UIEDAnimatorData.AniType _aniType,Action _action)
    {
        bool result = false;
        foreach (UIEDAnimatorData data in DataList)
        {
            if (data.aniType == _aniType)
            {
                result = true;
                RunAnimation(data,data.AnimationTime, _action);
                return;
            }
        }
        if (!result)
        {
            AnimationComplete(_action);
        }
    }

    /// <summary>
    /// A null group or one with no steps completes immediately. Otherwise every step starts and the
    /// action goes to DelayFunction with AnimationTime.
    /// </summary>
    private void RunAnimation(UIEDAnimatorData _data, float _delayTime, Action _action)
    {
        if (_data == null)
        {
            AnimationComplete(_action);
            return;
        }
        if (_data.InfoList == null || _data.InfoList.Count == 0)
        {
            AnimationComplete(_action);
            return;
        }
        foreach (UIAnimatorInfo info in _data.InfoList)
        {
            RunAnimation(info);
        }
        StartCoroutine(DelayFunction(_delayTime, _action));
    }
}
