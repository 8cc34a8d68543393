// Stands in for the Spine runtime (Spine, Spine.Unity): no skeleton is drawn; each animation lasts AnimationState.DefaultDuration seconds and raises Complete at its end (every loop when looping).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public bool Loop { get; }
        public float AnimationEnd { get; }
        public float TrackTime { get; internal set; }
        internal TrackEntry(bool loop, float end) { Loop = loop; AnimationEnd = end; }
    }

    public class AnimationState
    {
        /// <summary>Length in seconds of every animation (the stand-in has no skeleton data).</summary>
        public static float DefaultDuration = 1f;
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// The animation name is ignored here, so any name plays, while the Spine runtime throws
        /// for a name that the skeleton lacks.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry(loop, DefaultDuration);
        }

        public void Update(float delta)
        {
            var completed = new List<TrackEntry>();
            foreach (var e in tracks)
            {
                if (e == null) continue;
                float before = e.TrackTime;
                e.TrackTime += delta;
                bool done = e.Loop ? Math.Floor(e.TrackTime / e.AnimationEnd) > Math.Floor(before / e.AnimationEnd) : before < e.AnimationEnd && e.TrackTime >= e.AnimationEnd;
                if (done) completed.Add(e);
            }
            foreach (var e in completed) Complete?.Invoke(e);
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        /// <summary>
        /// Never read here, while the Spine runtime applies this skin when it initializes.
        /// </summary>
        public string initialSkinName;
        AnimationState state;

        public AnimationState AnimationState { get { Initialize(false); return state; } }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite) return;
            state = new AnimationState();
        }

        protected virtual void Awake() { Initialize(false); }
        public virtual void Update() { state?.Update(Time.deltaTime); }
    }
}
