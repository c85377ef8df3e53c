/*
 * Each public method passes its serialized Spine animation to Play. Play starts that animation
 * once, with no looping, on track 0 of this object's SkeletonGraphic, and runs the callback when
 * that entry raises Complete.
 */
using System;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays a card's Spine effects on the SkeletonGraphic beside it and calls back once each ends.
/// </summary>
public class EffectPlay : MonoBehaviour
{
    public AnimationReferenceAsset drawCard;
    public AnimationReferenceAsset merge;
    public AnimationReferenceAsset boom;

    public void PlayDrawCard(Card card, Action callback)
    {
        Play(drawCard, callback);
    }

    public void PlayMergeAnimation(Card card, Action callback)
    {
        Play(merge, callback);
    }

    public void PlayBoomAnimation(Card card, Action callback)
    {
        Play(boom, callback);
    }

    private void Play(AnimationReferenceAsset asset, Action callback)
    {
        Spine.TrackEntry entry = GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, asset, false);
        Spine.AnimationState.TrackEntryDelegate onComplete = null;
        // The handler is declared before it is assigned so that it can unsubscribe itself, which
        // makes the callback run at most once for each Play.
        onComplete = delegate(Spine.TrackEntry trackEntry)
        {
            trackEntry.Complete -= onComplete;
            if (callback != null)
            {
                callback();
            }
        };
        entry.Complete += onComplete;
    }
}
