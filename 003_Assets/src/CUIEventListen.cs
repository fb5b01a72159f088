/*
 * Per-GameObject UI listener that stores one click delegate chain and one press delegate with
 * their EventArgs, and forwards click and press messages to them, passing itself as sender.
 */
using UnityEngine;

public class CUIEventListen : MarsBehaviour {
    public delegate void VoidDelegate(object sender, System.EventArgs e);
	public VoidDelegate onClick;

    public delegate void BoolDelegate(object sender, System.EventArgs e, bool state);
    public BoolDelegate onPress;

    public System.EventArgs eventArgs;
    public System.EventArgs pressArgs;

    private AudioClip onClickSfx;

    public void RegisterEvent(VoidDelegate _onClick, System.EventArgs e) {
	    this.onClick += _onClick;
        this.eventArgs = e;
    }
    
    internal void RegisterEvent(BoolDelegate _event, System.EventArgs e) {
        this.onPress = _event;
        this.pressArgs = e;
    }

    void OnClick() {
        if (this.onClick != null) {
            // The click sound is loaded on the first handled click and then cached; clicks play it
            // only when a handler is registered.
            if (onClickSfx == null) {
                onClickSfx = MarsSingelton<AudioManager>.Instance.LoadMusic("Sfx/SfxUI/UI_ClickBtn");
            }
            MarsSingelton<AudioManager>.Instance.PlayObjSfx(onClickSfx);
            this.onClick(this, this.eventArgs);
        }
    }

    void OnPress(bool isPress) {
        if (this.onPress != null) {
            this.onPress(this, pressArgs, isPress);    
        }
    }
}
