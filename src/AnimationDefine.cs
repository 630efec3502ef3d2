/*
 * Sets a Spine skeleton's skin and plays one animation on track 0, looping it if asked.
 */
using Spine.Unity;

[System.Serializable]
public class AnimationDefine
{
    public string animation;
    public string animSkin;
    public bool loop;

    public void applyTo(SkeletonAnimation anim)
    {
        anim.Skeleton.SetSkin(animSkin);
        anim.AnimationState.SetAnimation(0, animation, loop);
    }
}
