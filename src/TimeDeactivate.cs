/*
 * Returns a Spine-animated pooled object to ObjectPools after timeDefaulDeactivate seconds of
 * active time. It then clears animation track 0 and sets the skeleton to its setup pose, so the
 * next reuse starts from that pose.
 */
using UnityEngine;
using Spine.Unity;

public class TimeDeactivate : MonoBehaviour
{
    protected float timeDeactivate;
    [SerializeField]
    protected float timeDefaulDeactivate;
    SkeletonAnimation theSkeletonAnimation;
    // Use this for initialization
    void Start()
    {
        theSkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        // The timer advances only while Update runs and is zeroed when the object is pooled, so
        // each activation gets the full delay.
        timeDeactivate += Time.deltaTime;
        if (timeDeactivate >= timeDefaulDeactivate)
        {
            Singleton<ObjectPools>.Instance.Deactivate(gameObject);
            timeDeactivate = 0;
            theSkeletonAnimation.state.ClearTrack(0);
            theSkeletonAnimation.skeleton.SetToSetupPose();
        }
    }
}
