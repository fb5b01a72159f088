using UnityEngine;

/// <summary>
/// The face of a drawn card: its icon goes under iconPoint, with a count, a star rating or a
/// lease in days.
/// </summary>
public class CardItem : MarsBehaviour
{
    public Transform iconPoint;

    public CUINumber numDisplay;

    public CStarDisplay starDisplay;

    public CBagDateDisplay dateDisplay;

    public Transform GetIconPoint()
    {
        return iconPoint;
    }

    public void ShowNum(int _count)
    {
        numDisplay.DrawUINumber(_count);
    }

    public void ShowStar(int _count)
    {
        starDisplay.ShowLightStars(_count);
    }

    /// <summary>
    /// Callers show the count and the stars themselves, but not the date, so it is shown here.
    /// </summary>
    public void ShowDate(int _days)
    {
        dateDisplay.gameObject.SetActive(true);
        dateDisplay.ShowDate(_days);
    }
}
