/*
 * Shows a day count in a label and replays an optional scale tween from its start; Reset blanks
 * the label.
 */
using UnityEngine;


public class CBagDateDisplay : MarsBehaviour
{
    public TweenScale dateTw;

    public UILabel lbDate;

    public void ShowDate(int _days)
    {
        if (dateTw != null)
        {
            dateTw.ResetToBeginning();
            dateTw.PlayForward();
        }
        lbDate.text = _days.ToString();
    }

    public void Reset()
    {
        lbDate.text = string.Empty;
    }
}
