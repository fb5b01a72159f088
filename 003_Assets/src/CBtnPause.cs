/*
 * Pressing hides the background and plays the width tween forward, releasing restores both, and a
 * click calls GameManager.ChangeGameState.
 */
using UnityEngine;

public class CBtnPause : MonoBehaviour {
	public Transform m_BG;
	public TweenWidth m_tweenWidth;
	private void OnPress(bool isPress){
		if (isPress) {
			m_BG.gameObject.SetActive(false);
			m_tweenWidth.PlayForward();
		}else{
			m_BG.gameObject.SetActive(true);
			m_tweenWidth.PlayReverse();
		}
	}

	private void OnClick(){
		MarsSingelton<GameManager>.Instance.ChangeGameState();
	}
}
