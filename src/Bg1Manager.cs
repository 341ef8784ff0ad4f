using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class Bg1Manager : MonoBehaviour
{
    public SkeletonAnimation skeletonTree;
    // Start is called before the first frame update
    void Start()
    {
        // Tracks 0 and 1 play at the same time, so the frog loop layers over the tree loop.
        skeletonTree.AnimationState.SetAnimation(0, "play1", true);
        skeletonTree.AnimationState.SetAnimation(1, "frog", true);
    }
    
}
