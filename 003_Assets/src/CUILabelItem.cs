/*
 * Wraps a UILabel, falling back to this GameObject's own UILabel on enable; ShowText does nothing
 * without a label, and HideText shows an empty string.
 */
using UnityEngine;

public class CUILabelItem : MonoBehaviour {
    public UILabel mLabel;
    private string mText = string.Empty;

    void OnEnable() {
        if (this.mLabel == null) {
            this.mLabel = GetComponent<UILabel>();
        }
    }

    public void ShowText(string _text) {
        if (this.mLabel == null) {
            return;
        }
        this.mText = _text;
        this.mLabel.text = this.mText;
    }

    public void HideText() {
        this.ShowText(string.Empty);
    }
}
