using UnityEngine;

/// <summary>
/// A grey card of the card tab: comes in, goes out, and comes in large (InB) to carry the next
/// drawn card. Each move plays its tweens from the beginning; the card to scratch is spawned by
/// CTabCard.SpawnGreyCard, set on the onFinished of the tween that ends the move.
/// </summary>
public class CardAnimation : MonoBehaviour
{
    public UITweener[] tweensIn;

    public UITweener[] tweensOut;

    public UITweener[] tweensInB;

    public void CardAnimIn()
    {
        PlayTweens(tweensIn);
    }

    public void CardAnimOut()
    {
        PlayTweens(tweensOut);
    }

    public void CardAnimInB()
    {
        PlayTweens(tweensInB);
    }

    private void PlayTweens(UITweener[] tweens)
    {
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }
    }
}
