// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton animation that keeps the name of
// the animation it plays, shown in the screen text. Not Spine: nothing is drawn.
namespace Spine
{
    public class TrackEntry
    {
        public string animationName;
    }

    public class AnimationState
    {
        internal TrackEntry current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return current = new TrackEntry { animationName = animationName };
        }

        public void ClearTrack(int trackIndex) { current = null; }
    }

    public class Skeleton
    {
        public void SetToSetupPose() { }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        public AnimationState state { get; } = new AnimationState();

        public Skeleton skeleton { get; } = new Skeleton();

        internal override string Describe()
        {
            return state.current == null ? null : "animation " + state.current.animationName;
        }
    }
}
