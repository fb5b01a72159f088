/*
 * Helpers for wiring button GameObjects to CUIEventListen. Each register method fetches the
 * listener, or adds one if it is absent, then hands it a click or press delegate plus the
 * EventArgs passed back on each call. RemoveCBtnEvent drops all handlers of one type, and
 * ClearCBtnEvent removes the listener component entirely. The press helpers play the button's
 * UITweener forward while it is held and in reverse on release.
 */
using System;
using UnityEngine;

public class BaseView: MarsBehaviour {

    public void AddCBtnClickEvent(GameObject btnGo, CUIEventListen.VoidDelegate _event, System.EventArgs e = null) {
        CUIEventListen listen = btnGo.GetComponent<CUIEventListen>();
        if (listen == null) {
            listen = btnGo.AddComponent<CUIEventListen>();
        }
        // Click handlers accumulate with +=, but the stored args are replaced, so every click
        // handler receives the args of the last registration.
        listen.RegisterEvent(_event, e);
    }

    public void AddCbtnPressEvent(GameObject btnGo, CUIEventListen.BoolDelegate _event, System.EventArgs e = null) {
        CUIEventListen listen = btnGo.GetComponent<CUIEventListen>();
        if (listen == null) {
            listen = btnGo.AddComponent<CUIEventListen>();
        }
        // Press registration replaces any earlier press handler and args instead of adding to
        // them.
        listen.RegisterEvent(_event, e);
    }

    public void QuickAddCBtnPressEvent(GameObject btnGo) {
        CUIEventListen listen = btnGo.GetComponent<CUIEventListen>();
        if (listen == null) {
            listen = btnGo.AddComponent<CUIEventListen>();
        }
        // Overload resolution picks the private PressButton here, since only its signature matches
        // BoolDelegate.
        listen.RegisterEvent(PressButton, null);
    }

    public void RemoveCBtnEvent(GameObject btnGo,
         UIEventTriggerType type = UIEventTriggerType.OnClick) {
        
        CUIEventListen listen = btnGo.GetComponent<CUIEventListen>();
        if (null == listen) {
            return;
        }
        switch (type) { 
            case UIEventTriggerType.OnClick:
                listen.onClick = null;
                break;
            case UIEventTriggerType.OnPress:
                listen.onPress = null;
                break;
            default:
                break;
        }
    }
    
    public void ClearCBtnEvent(GameObject btnGo) {
        CDebug.Log.Message("clear");
        CUIEventListen listen = btnGo.GetComponent<CUIEventListen>();
        if (null != listen) {
            // Destroying the component removes the click and press handlers together.
            GameObject.Destroy(listen);
        }
    }

    protected void PressButton(GameObject go, bool state) {
        UITweener tweener = go.GetComponent<UITweener>();
        if (null == tweener) {
            CDebug.Log.Message("tweener is null");
            return;
        }
        if (state) {
            tweener.PlayForward();
        } else {
            tweener.PlayReverse();
        }    
    }

    private void PressButton(System.Object sender, System.EventArgs e, bool state) {
        GameObject go = (sender as CUIEventListen).gameObject;
        if (go == null) { 
            return;
        }
        UITweener tweener = go.GetComponent<UITweener>();
        if (null == tweener) {
            CDebug.Log.Message("tweener is null");
            return;
        }
        if (state) {
            tweener.PlayForward();
        } else {
            tweener.PlayReverse();
        }
    }
}
