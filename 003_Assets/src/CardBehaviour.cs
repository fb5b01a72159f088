using UnityEngine;

/// <summary>
/// A drawn card's light, played when its scratch is done, and its removal at the end of a round.
/// </summary>
public class CardBehaviour : MarsBehaviour
{
    public TweenAlpha lightAlpha;

    public void PlayLight()
    {
        lightAlpha.gameObject.SetActive(true);
        lightAlpha.ResetToBeginning();
        lightAlpha.PlayForward();
    }

    /// <summary>
    /// The icon sits under the card's icon point, so it goes with the card.
    /// </summary>
    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
