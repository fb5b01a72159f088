/*
 * Runs the end-of-run results screen. Init resets numbers, tweens and colliders and starts the
 * menu's opening Spine animation. When that animation finishes, the idle animation loops and a
 * coroutine records and shows the best score, then Update counts the run's score up frame by
 * frame. EndShowCurrentScore is reached when the count passes the score or is called from outside;
 * it settles the final numbers, grants holy points and enables the continue and ad colliders. In
 * endless mode it may also show a rank tip. The best score is kept in DataManager for endless mode
 * and in GameRecord otherwise.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class CUIEndController : CUIController
{
    public string animOpenMenu;
    public string animIdleMenu;

    public Transform animTrans;

    public GameObject bestScoreGo;

    public CUINumber scoreNum;
    public CUINumber bestScoreNum;
    public CUINumber holyNum;
    public CUINumber gemNum;

    public TweenScale scoreNumScale;
    public TweenScale newBestScoreScale;
    public TweenScale holyNumScale;
    public TweenScale gemNumScale;

    public TweenPosition adPos;


    public Collider bgCollider;
    public Collider continueCollider;
    public Collider adCollider;

    /// <summary>
    /// Best score as read before this run's score was written; used for the label and for the
    /// new-best check.
    /// </summary>
    private int currentBestScore;
    private bool isShowBestScore;
    private bool isInit;
    private bool isStartShowCurrentScore;
    private bool isEndShow;

    private SkeletonAnimation menuAnim;
    private TweenScale bestScoreScale;
    private AudioClip sound_addscore;
    private AudioClip sound_addscorefinish;
    private AudioClip sound_bestscore;

    private LoopClip sfxObj_addscore;

    /// <summary>
    /// Only the background collider is live until the count ends. Sounds are loaded once and kept
    /// across later Init calls.
    /// </summary>
    public override void Init ()
	{
		base.Init ();

        isEndShow = false;
        isShowBestScore = false;
        currentBestScore = 0;
        bestScoreGo.SetActive(false);
        scoreNum.Reset();
        bestScoreNum.Reset();
        holyNumScale.ResetToBeginning();
        gemNumScale.ResetToBeginning();
        adPos.ResetToBeginning();
        holyNum.Reset();
        gemNum.Reset();
        bgCollider.enabled = true;
        continueCollider.enabled = false;
        adCollider.enabled = false;
        InitAnim();

        isStartShowCurrentScore = false;

        if (sound_addscore == null)
        {
            sound_addscore = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_End_AddScore");
        }

        if (sound_addscorefinish == null)
        {
            sound_addscorefinish = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_End_AddFinish");
        }

        if (sound_bestscore == null)
        {
            sound_bestscore = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_End_BestScore");
        }
	}

    void Update()
    {
        if (isStartShowCurrentScore == true)
        {
            ShowCurrentScore();
        }
    }

    /// <summary>
    /// The track entry's Complete event chains into ShowNumbers once the non-looping opening
    /// animation ends.
    /// </summary>
    void InitAnim()
    {
        if (animTrans != null)
        {
            menuAnim = animTrans.GetComponent<SkeletonAnimation>();
        }

        if (menuAnim.skeleton != null)
        {
            menuAnim.skeleton.SetToSetupPose();
        }
        
        menuAnim.state.SetAnimation(0, animOpenMenu, false);
        menuAnim.state.GetCurrent(0).Complete += ShowNumbers;
    }
    


    void ShowNumbers(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        menuAnim.state.SetAnimation(0, animIdleMenu, true);

        StartCoroutine(ShowEndInfos());
    }
    

    /// <summary>
    /// Reads the mode's previous best into currentBestScore, then writes the current score to that
    /// best property, both before and after the 0.2 s wait. The label and the old number appear
    /// only when the previous best is above 0.
    /// </summary>
    IEnumerator ShowEndInfos()
    {
        if (MarsSingelton<GameInfo>.Instance.IsEndLess == true)
        {
            currentBestScore = MarsSingelton<DataManager>.Instance.BestRankScore;
            MarsSingelton<DataManager>.Instance.BestRankScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        }
        else
        {
            currentBestScore = MarsSingelton<GameRecord>.Instance.BestScore;
            MarsSingelton<GameRecord>.Instance.BestScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        }

        Debug.Log("current bestscore is " + currentBestScore);

        if (currentBestScore > 0)
        {
            ShowBestScoreLabel();
        }

        yield return new WaitForSeconds(0.2f);

        if (MarsSingelton<GameInfo>.Instance.IsEndLess == true)
        {
            MarsSingelton<DataManager>.Instance.BestRankScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        }
        else
        {
            MarsSingelton<GameRecord>.Instance.BestScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
        }

        if (isShowBestScore == true)
        {
            DrawBestScoreNumber(currentBestScore);
        }

        yield return new WaitForSeconds(0.1f);

        StartShowCurrentScore();
    }

    void ShowBestScoreLabel()
    {
        Debug.Log("show best score");
        bestScoreGo.SetActive(true);

        if (bestScoreScale == null)
        {
            bestScoreScale = bestScoreGo.GetComponent<TweenScale>();
        }

        bestScoreScale.ResetToBeginning();
        bestScoreScale.PlayForward();



        isShowBestScore = true;
    }

    /// <summary>
    /// If no label was shown because the previous best was 0, the label appears first and the
    /// number follows after 0.2 s; otherwise the new-best tween plays and the number redraws at
    /// once.
    /// </summary>
    IEnumerator StartShowBestScore()
    {
        if (isShowBestScore == false)
        {
            ShowBestScoreLabel();

            yield return new WaitForSeconds(0.2f);
            if (MarsSingelton<GameInfo>.Instance.IsEndLess == false)
            {
                DrawBestScoreNumber(MarsSingelton<GameRecord>.Instance.BestScore);
            }
            else
            {
                DrawBestScoreNumber(MarsSingelton<DataManager>.Instance.BestRankScore);
            }
        }
        else
        {
            newBestScoreScale.ResetToBeginning();
            newBestScoreScale.PlayForward();
            if (MarsSingelton<GameInfo>.Instance.IsEndLess == false)
            {
                DrawBestScoreNumber(MarsSingelton<GameRecord>.Instance.BestScore);
            }
            else
            {
                DrawBestScoreNumber(MarsSingelton<DataManager>.Instance.BestRankScore);
            }
        }
    }

    /// <summary>
    /// Counting starts from 0 toward the run's score; Update calls ShowCurrentScore each frame
    /// while isStartShowCurrentScore is set.
    /// </summary>
    void StartShowCurrentScore()
    {
        sfxObj_addscore = MarsSingelton<AudioManager>.Instance.PlayLoopSfx(sound_addscore);
        isStartShowCurrentScore = true;

        _theScore = 0;
        _currentScore = MarsSingelton<GameInfo>.Instance.GetCurrentScore();
    }

    int _theScore = 0;
    int _currentScore = 0;

    /// <summary>
    /// Adds 20 per frame but draws only on even frame numbers. For a score of 95 the count goes 20,
    /// 40, 60, 80, then 100 passes 95 and EndShowCurrentScore draws 95 exactly.
    /// </summary>
    void ShowCurrentScore()
    {
        _theScore += 20;
        if (_theScore <= _currentScore)
        {
            if (Time.frameCount % 2 == 0)
            {
                DrawScoreNumber(_theScore);
            }
        }
        else
        {
            EndShowCurrentScore();
        }
    }

    /// <summary>
    /// The isStartShowCurrentScore guard makes this body run once per count even if it is called
    /// again from outside; the flag is cleared inside.
    /// </summary>
    public void EndShowCurrentScore()
    {
        if (isStartShowCurrentScore == true)
        {
            isEndShow = true;
            continueCollider.enabled = true;
            adCollider.enabled = true;

            if (sfxObj_addscore != null)
            {
                MarsSingelton<AudioManager>.Instance.RemoveLoopClip(sfxObj_addscore);
            }
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_addscorefinish);

            isStartShowCurrentScore = false;
            _theScore = _currentScore;
            DrawScoreNumber(_theScore);

            if (scoreNumScale != null)
            {
                scoreNumScale.ResetToBeginning();
                scoreNumScale.PlayForward();
            }

            // Holy points are the score divided by 1000 with integer division, so 2500 gives 2 and
            // 999 gives 0.
            MarsSingelton<GameInfo>.Instance.AddCurrentHoly(MarsSingelton<GameInfo>.Instance.GetCurrentScore() / 1000);
            DrawHolyNumber(MarsSingelton<GameInfo>.Instance.GetCurrentHoly());
            DrawGemNumber(MarsSingelton<GameInfo>.Instance.GetCurrentGem());

            adPos.PlayForward();

            // Compares the best record of the current mode with the best saved before this run.
            if ((MarsSingelton<GameInfo>.Instance.IsEndLess == true ? MarsSingelton<DataManager>.Instance.BestRankScore : MarsSingelton<GameRecord>.Instance.BestScore) > currentBestScore)
            {
                StartCoroutine(StartShowBestScore());
                MarsSingelton<AudioManager>.Instance.PlayObjSfx(sound_bestscore);
            }

            bgCollider.enabled = false;

            // The rank is 1-based while IsGetRankAward takes rank minus one, so rank 1 checks
            // index 0. Only ranks 1 to 3 have a tip.
            if (MarsSingelton<GameInfo>.Instance.IsEndLess == true)
            {
                int _theRank = MarsSingelton<DataManager>.Instance.GetMyRankSort();
                if (MarsSingelton<DataManager>.Instance.IsGetRankAward(_theRank - 1) == false)
                {
                    switch (_theRank)
                    {
                        case 1:
                            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_First, null); break;
                        case 2:
                            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Second, null); break;
                        case 3:
                            MarsSingelton<CUITipController>.Instance.tipOthers.Show(TipType.T_Third, null); break;
                        default: break;
                    }
                }
            }
            
        }
    }

    /// <summary>
    /// These helpers skip drawing when the number widget is missing; the holy and gem ones also
    /// play their scale tween.
    /// </summary>
    void DrawBestScoreNumber(int theCount)
    {
        if (bestScoreNum != null)
        {
            bestScoreNum.DrawUINumber(theCount);
        }
    }

    void DrawScoreNumber(int theCount)
    {
        if (scoreNum != null)
        {
            scoreNum.DrawUINumber(theCount);
        }
    }

    void DrawHolyNumber(int theCount)
    {
        if (holyNum != null)
        {
            holyNumScale.PlayForward();
            holyNum.DrawUINumber(theCount);
        }
    }

    void DrawGemNumber(int theCount)
    {
        if (gemNum != null)
        {
            gemNumScale.PlayForward();
            gemNum.DrawUINumber(theCount);
        }
    }
}
