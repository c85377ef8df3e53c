/*
 * Plays a named group of UI animation steps, then hands the action to the base DelayFunction with
 * the group's AnimationTime. Unknown names and empty groups pass the action straight to
 * AnimationComplete.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIAnimator : BaseUIAnimator
{
    public List<UIAnimatorData> DataList = new List<UIAnimatorData>();

	/// <summary>
	/// Only the first entry whose AnimatorName matches is played; later duplicates are ignored.
	/// </summary>
	public void RunAnimation(string _animatorName,Action _action)
	{
        bool result = false;
        foreach(UIAnimatorData data in DataList)
        {
            if(data.AnimatorName==_animatorName)
            {
                result = true;
                RunAnimation(data,data.AnimationTime,_action);
                return;
            }
        }
        if(!result)
        {
            AnimationComplete(_action);
        }
	}

    /// <summary>
    /// Every step starts through the base overload; the action's timing depends on the group's
    /// AnimationTime, not on the steps.
    /// </summary>
    private void RunAnimation(UIAnimatorData _data,float _delayTime,Action _action)
    {
        if(_data == null)
        {
            AnimationComplete(_action);
            return;
        }
        if(_data.InfoList==null || _data.InfoList.Count==0)
        {
            AnimationComplete(_action);
            return;
        }
        foreach(UIAnimatorInfo info in _data.InfoList)
        {
            RunAnimation(info);
        }
        StartCoroutine(DelayFunction(_delayTime,_action));
    }

}

/// <summary>
/// Serializable so groups can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class UIAnimatorData
{
    public string AnimatorName;
    public float AnimationTime;

    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();   
}
