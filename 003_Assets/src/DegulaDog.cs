/*
 * Runs a decorative Spine dog. On enable it plays the entrance clip, and when that clip completes
 * it barks, loops an idle and starts random idle cycling. Update counts idleTime down, then picks
 * idle A (with a bark) or idle B. Each plays a one-shot clip, queues a loop after it and resets
 * idleTime. GoOut plays the exit clip and deactivates the object when it completes. The completion
 * handlers unsubscribe themselves, so each fires once.
 */
using UnityEngine;

public class DegulaDog : MarsBehaviour
{
    public string animIn;

    public string animOut;

    public string[] animIdles;

    public SkeletonAnimation animController;

    private bool isRuchang;

    private float idleTime;

    private AudioClip sfx_jiao;

    private void OnEnable()
    {
        isRuchang = false;

        if(sfx_jiao == null)
        {
            // The bark clip is loaded once and kept across re-enables.
            sfx_jiao = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxCommon/Dog_Jiao");
        }

        Ruchang();
    }

    private void Ruchang ()
    {
        idleTime = 1;

        animController.timeScale = 1;

        animController.state.SetAnimation(0, animIn, false);

        animController.state.Complete += RuchangEnd;
    }

    private void RuchangEnd (Spine.AnimationState state, int trackIndex, int loopCount)
    {
        isRuchang = true;

        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_jiao);

        animController.state.SetAnimation(0, animIdles[1], true);

        animController.state.Complete -= RuchangEnd;
    }

    public void GoOut()
    {
        animController.timeScale = 1;

        animController.state.SetAnimation(0, animOut, false);

        animController.state.Complete += GooutEnd;

        isRuchang = false;
    }

    private void GooutEnd (Spine.AnimationState state, int trackIndex, int loopCount)
    {
        animController.state.Complete -= GooutEnd;

        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (!isRuchang)
        {
            return;
        }

        if (idleTime <= 0)
        {
            // Random.Range with ints excludes the upper bound, so this gives 0 or 1 with even
            // odds.
            int ranIdle = Random.Range(0, 2);

            if (ranIdle == 0)
            {
                PlayIdleA();
            }
            else
            {
                PlayIdleB();
            }
        }
        else
        {
            idleTime -= Time.deltaTime;
        }
    }

    private void PlayAnim(string animName)
    {
        // Resets the skeleton pose so bones from the previous clip do not carry over.
        animController.skeleton.SetToSetupPose();

        animController.timeScale = 1;

        animController.state.SetAnimation(0, animName, false);
    }

    private void AddAnim(string animName)
    {
        animController.state.AddAnimation(0, animName, true, 0);
    }

    //播放闲置动画A
    private void PlayIdleA()
    {
        MarsSingelton<AudioManager>.Instance.PlayObjSfx(sfx_jiao);

        // With the int overload, the next wait is 4 or 5 seconds.
        idleTime = Random.Range(4, 6);

        PlayAnim(animIdles[0]);

        AddAnim(animIdles[2]);
    }

    private void PlayIdleB()
    {
        idleTime = Random.Range(4, 6);

        PlayAnim(animIdles[1]);

        AddAnim(animIdles[3]);
    }
}
