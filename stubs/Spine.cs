// Stand-in for the Spine runtime's SkeletonAnimation: it only remembers the skin and animation set.
using UnityEngine;

namespace Spine
{
    [System.Serializable]
    public class Skeleton
    {
        public string skin;

        public void SetSkin(string name)
        {
            skin = name;
        }
    }

    [System.Serializable]
    public class AnimationState
    {
        public string animation;

        public void SetAnimation(int track, string name, bool loop)
        {
            animation = name;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton Skeleton = new Skeleton();
        public AnimationState AnimationState = new AnimationState();
    }
}
