/*
 * Runs the intro sequence: timed steps hide the channel logo and the logo and start the cartoon
 * animation, and when it ends a black tween slides in before GameScene loads.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class CartoonController : MonoBehaviour
{

    public TweenPosition blackPos;
    public SkeletonAnimation logo;
    public Animator cartoon;
    public Animator whitemask;
    public GameObject logoGo;
    public GameObject channelLogoGo;
    public CUISkip skip;

    bool isLogoEnd;


    // Use this for initialization
    void Start()
    {
        StartCoroutine("StartWhiteOut");
        isLogoEnd = false;
    }

    void WhiteIn(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        whitemask.Play("BlackMaskIn");
        StartCoroutine(StartWhiteOut());
    }

    public IEnumerator StartWhiteOut()
    {
        // The delays add up: channel logo hidden at 2.5 s, logo at 4.5 s, cartoon started and skip
        // callback handed over at 5.8 s.
        yield return new WaitForSeconds(2.5f);
        channelLogoGo.SetActive(false);
        yield return new WaitForSeconds(2f);
        logoGo.SetActive(false);
        logo.gameObject.SetActive(false);
        isLogoEnd = true;
        yield return new WaitForSeconds(1.3f);
        skip.Enter(OnCartoonEnd);
        cartoon.Play("catoon-1");

    }

    void BeginCartoon(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        logo.gameObject.SetActive(false);
        cartoon.Play("catoon-1");

    }


    //动画结束最后时回调
    public void OnCartoonEnd()
    {
        blackPos.PlayForward();
        // GoToGameScene runs only once the black tween has finished playing forward.
        blackPos.SetOnFinished(GoToGameScene);
    }

    void GoToGameScene()
    {
        Application.LoadLevel("GameScene");
    }


}
