/*
 * Shows one achievement entry by cloning the icon for a target id from the task controller's item
 * grid into pointIcon. Afterwards it fades the entry with tAlpha, and
 * UIManager.RemoveFirstAchievement runs when the fade finishes.
 */
using UnityEngine;

public class CItemCompleteAchievement : MarsBehaviour {
    public Transform pointIcon;
    public TweenAlpha tAlpha;
    public GameObject killIcon;

    CUITaskController taskController;

    GameObject targetIcon;
    public void ShowAchievement(int _targetID) {
        // Ids below 300 also show killIcon; for example, 150 shows it and 300 does not.
        if (_targetID < 300) {
            killIcon.SetActive(true);
        }
        taskController = MarsSingelton<UIManager>.Instance.taskController as CUITaskController;
        Transform tempTrans = GetIconTrans(_targetID);
        if (tempTrans == null) {
            Debug.Log("temp transform is null");
        }
        targetIcon = (Instantiate(tempTrans) as Transform).gameObject;
        if (targetIcon == null) {
            Debug.Log("target icon is null " + _targetID);
        }

        // Local position and scale are reset after reparenting so the clone sits centered at unit
        // size under pointIcon.
        targetIcon.transform.parent = pointIcon;
        targetIcon.transform.localPosition = Vector3.zero;
        targetIcon.transform.localScale = Vector3.one;

        C_Invoke(HideAchievement, 1f);
    }

    void HideAchievement() {
        tAlpha.SetOnFinished(new EventDelegate.Callback(MarsSingelton<UIManager>.Instance.RemoveFirstAchievement));
        tAlpha.PlayForward();
    }

    public void HideAchievement(EventDelegate.Callback del) {
        tAlpha.SetOnFinished(del);
        tAlpha.PlayForward();
    }

    Transform GetIconTrans(int _targetID) {
        Debug.Log("target ID is " + _targetID);
        return taskController.itemGrid.GetIcon(_targetID);
    }
}
