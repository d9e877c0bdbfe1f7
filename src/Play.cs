using UnityEngine;
using Spine.Unity;

public class Play : MonoBehaviour
{
    /// <summary>Shows the object and plays its animation from the start.</summary>
    public void PlayAM()
    {
        gameObject.SetActive(true);
        SkeletonAnimation animation = GetComponent<SkeletonAnimation>();
        animation.state.SetAnimation(0, animation.AnimationName, false);
    }
}
