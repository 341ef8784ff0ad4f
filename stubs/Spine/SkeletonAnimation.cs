// Stand-in for Spine's runtime (Spine.Unity.SkeletonAnimation, Spine.AnimationState): it keeps the
// animation set on each track; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName;
        public bool Loop;
    }

    public class AnimationState
    {
        private Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Only name and loop are kept; Spine also links the new entry to the replaced one for
        /// mixing.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry { AnimationName = animationName, Loop = loop };
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        }

        public override string ToString()
        {
            return string.Join(", ", tracks.Select(track => "track " + track.Key + ": " + track.Value.AnimationName + (track.Value.Loop ? " looping" : "")));
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState AnimationState = new AnimationState();
    }
}
