// Plain stand-in for the Spine runtime (SkeletonAnimation, Spine, Spine.Unity): it draws nothing.
// Each animation is a length and timed events from the placeholder skeleton data; playing it
// raises those events as their times pass.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name;
    }

    public class Event
    {
        public EventData Data;
    }

    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event EventDelegate Event;

        internal void raise(string name)
        {
            Event?.Invoke(this, 0, new Spine.Event { Data = new EventData { Name = name } });
        }
    }

    public class Bone
    {
        public float worldX;
        public float worldY;
        public float rotation;
    }

    public class Slot
    {
        public Bone bone = new Bone();
        public float a = 1;
    }

    public class Skeleton
    {
        Dictionary<string, Slot> mSlots = new Dictionary<string, Slot>();

        public string Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }

        public Slot FindSlot(string slotName)
        {
            if (!mSlots.TryGetValue(slotName, out Slot slot))
            {
                slot = new Slot();
                mSlots[slotName] = slot;
            }
            return slot;
        }

        public void SetSlotsToSetupPose()
        {
            foreach (Slot slot in mSlots.Values)
            {
                slot.a = 1;
            }
        }

        public void SetToSetupPose()
        {
            SetSlotsToSetupPose();
        }
    }
}

namespace Spine.Unity
{
    /// <summary>
    /// Placeholder skeleton data: per animation name, a length in seconds and its events.
    /// </summary>
    public class SkeletonDataAsset : Object
    {
        public Dictionary<string, (float length, (float time, string name)[] events)> animations =
            new Dictionary<string, (float, (float, string)[])>();

        public SkeletonDataAsset add(string animation, float length, params (float time, string name)[] events)
        {
            animations[animation] = (length, events);
            return this;
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public bool loop = true;
    public float timeScale = 1;
    public Spine.AnimationState state;
    public Spine.Skeleton skeleton;
    string mAnimationName;
    float mTime;
    bool mFresh;
    int mVersion;

    /// <summary>
    /// Setting a new name starts that animation from its start; the current name does nothing.
    /// </summary>
    public string AnimationName
    {
        get { return mAnimationName; }
        set
        {
            if (value != mAnimationName)
            {
                mAnimationName = value;
                mTime = 0;
                mFresh = true;
                mVersion++;
            }
        }
    }

    void Awake()
    {
        state = new Spine.AnimationState();
        skeleton = new Spine.Skeleton();
    }

    void Update()
    {
        if (mAnimationName == null || skeletonDataAsset == null || !skeletonDataAsset.animations.TryGetValue(mAnimationName, out var anim))
        {
            return;
        }
        float to = mTime + Time.deltaTime * timeScale;
        while (true)
        {
            float end = System.Math.Min(to, anim.length);
            if (!raise(anim.events, mTime, end))
            {
                return;
            }
            if (to < anim.length || !loop || anim.length <= 0)
            {
                mTime = end;
                return;
            }
            to -= anim.length;
            mTime = 0;
            mFresh = true;
        }
    }

    /// <summary>
    /// Raises the events timed in (from, to], or [from, to] on a fresh start; false once a
    /// handler has started another animation.
    /// </summary>
    bool raise((float time, string name)[] events, float from, float to)
    {
        int version = mVersion;
        bool fresh = mFresh;
        mFresh = false;
        foreach (var e in events)
        {
            if ((fresh ? e.time >= from : e.time > from) && e.time <= to && gameObject.activeInHierarchy)
            {
                state.raise(e.name);
                if (version != mVersion)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
