/*
 * Card guide animation hooks: three methods play their assigned clip on the Animator by the clip's
 * name, and SpawnLargeCardEvent reports this card's cardIndex to the OnSpawnCard listener, if one
 * is set.
 */
using UnityEngine;

public class CCardGuideAnim : MonoBehaviour
{

    public int cardIndex;
    public Animator cardAnim;
    public AnimationClip animIn;
    public AnimationClip animOut;
    public AnimationClip animLarge;

    public OnSpawnCardDelegate OnSpawnCard;
    public delegate void OnSpawnCardDelegate(int _cardIndex);

    #region 动画事件

    public void CardAnimIn()
    {
        this.PlayAnimation(animIn);
    }

    public void CardAnimOut()
    {       
        this.PlayAnimation(animOut);
    }

    public void SpawnLargeCardEvent()
    {
        if (OnSpawnCard != null)
        {
            OnSpawnCard(cardIndex);
        }
    }

    public void CardAnimInB()
    {
        this.PlayAnimation(animLarge);
    }

    #endregion

    private void PlayAnimation(AnimationClip anim)
    {
        // A missing clip is skipped without error, but cardAnim must be assigned because it is
        // used without a null check.
        if (anim != null)
        {
            cardAnim.Play(anim.name);
        }
    }
}
