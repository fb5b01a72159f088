/*
 * Plays a zombie hand's single clip once: it waits for the skeleton to exist, puts it in setup
 * pose, then starts the non-looping clip when the object reaches world x 10 or less.
 */
using UnityEngine;
using Spine;
using PathologicalGames;

public class ZombieHandBehaviour : MarsBehaviour {
    public SkeletonAnimation myAnimation;
    private bool isInit;
    private bool isUsed;
    private Transform myTransform;
    
	// Use this for initialization
    void OnEnable()
    {
        myTransform = transform;
        myAnimation = this.GetInterfaceComponent<SkeletonAnimation>();
        // Both flags reset on enable, so a reused object poses and plays again.
        isInit = false;
        isUsed = false;
    }
	// Update is called once per frame
	void Update () {
        if (myAnimation == null)
        {
            return;
        }
        if (myAnimation.skeleton != null && !isInit)
        {
            myAnimation.skeleton.SetToSetupPose();
            isInit = true;
        }
        if (myTransform.position.x<=10f&&isInit&&!isUsed)
        {
            myAnimation.state.SetAnimation(0, "animation", false);
            isUsed = true;
        }
	}
}
