/*
 * Serializable animation group selected by an AniType value instead of a name, with the same
 * duration and step list as UIAnimatorData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class UIEDAnimatorData
{
    public AniType aniType;
    public float AnimationTime;

    public List<UIAnimatorInfo> InfoList = new List<UIAnimatorInfo>();   

    public enum AniType
    {
        None,
        Enable,
        Disable,
    }
}
