using System;
using UnityEngine;

/// <summary>
/// One tween a UI animator runs: what it moves, how, after what delay and for how long.
/// </summary>
[Serializable]
public class UIAnimatorInfo
{
    public AniTargetType targetType;
    public GameObject Target;
    public AniType aniType;
    public float delayTime;
    public float AniTime;
    public Vector3 StartPosition;
    public Vector3 EndPosition;
    public Vector3 StartScale;
    public Vector3 EndScale;
    public Color StartColor;
    public Color EndColor;
    public float StartFade;
    public float EndFade;

    public enum AniTargetType
    {
        None,
        Self,
        Target,
    }

    public enum AniType
    {
        None,
        Move,
        Scale,
        Color,
        Fade,
    }
}
