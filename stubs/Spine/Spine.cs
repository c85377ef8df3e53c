// Stand-in for Spine runtime (spine-csharp, spine-unity): tracks that play timed animations and raise Complete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public Animation(float duration)
        {
            Duration = duration;
        }

        public float Duration { get; }
    }

    public class TrackEntry
    {
        private bool completed;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; }

        public Animation Animation { get; }

        public bool Loop { get; }

        public float TrackTime { get; set; }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void Advance(float delta)
        {
            float before = TrackTime;
            TrackTime += delta;
            float duration = Animation.Duration;
            bool complete;
            if (Loop)
            {
                complete = duration > 0f && Math.Floor(TrackTime / duration) > Math.Floor(before / duration);
            }
            else
            {
                complete = !completed && TrackTime >= duration;
                completed |= complete;
            }
            if (complete && Complete != null)
            {
                Complete(this);
            }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null)
            {
                throw new ArgumentNullException(nameof(animation), "animation cannot be null.");
            }
            var entry = new TrackEntry(trackIndex, animation, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out var entry) ? entry : null;
        }

        public void Update(float delta)
        {
            var entries = new List<TrackEntry>(tracks.Values);
            foreach (var entry in entries)
            {
                if (GetCurrent(entry.TrackIndex) == entry)
                {
                    entry.Advance(delta);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        private AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new AnimationState();
                }
                return state;
            }
        }

        private void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// In spine-unity this is a ScriptableObject that finds the named animation in its skeleton
    /// data. In this stub the Animation is built from the serialized duration alone, and
    /// animationName is not read.
    /// </summary>
    [Serializable]
    public class AnimationReferenceAsset
    {
        public string animationName;
        public float duration;

        [NonSerialized]
        private Animation animation;

        public Animation Animation
        {
            get
            {
                if (animation == null)
                {
                    animation = new Animation(duration);
                }
                return animation;
            }
        }

        public static implicit operator Animation(AnimationReferenceAsset asset)
        {
            return asset.Animation;
        }
    }
}
