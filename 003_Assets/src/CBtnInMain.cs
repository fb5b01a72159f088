/*
 * Main-menu button whose click spawns an effect, runs the registered callbacks and, for the
 * sound-effect and music marks, toggles that audio setting and swaps its on/off objects. OnEnable
 * syncs those objects with the AudioManager state. Clicks are ignored while the main controller's
 * isClickPlay flag or the UI manager's second-menu flag is set.
 */
using UnityEngine ;

public class CBtnInMain : MonoBehaviour 
{
    public enum BtnMark
    {
        Play,       //播放
        Sound,      //音效
        Store,      //商店
        SoundEffect,//游戏音效
        Music,      //背景音乐
        Back,       //回退
        About,      //关于
        Task,       //任务
        Next,
        Previous,
        Gift,       //礼包
        Rank        //游戏排行
    }



    public delegate void OnClickDelegate();
    public OnClickDelegate OnClickCallBack;
    public OnClickDelegate OnClickEffect;

    public BtnMark btnMark;
	public TweenScale btnScale; 

    public GameObject displayOn;
    public GameObject displayOff;

    bool isOn = true;

    void OnEnable()
    {
        DisplayIsOn(isOn);

        // The default effect is added only when no handler is assigned, so repeated enables don't
        // stack it.
        if(OnClickEffect == null)
        {
            OnClickEffect+= ClickEffect;
        }

        // For the two audio marks, the AudioManager state overrides the isOn default applied
        // above.
        switch(btnMark)
        {
            case BtnMark.SoundEffect:
                DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsSoundEffectOn());
            break;
            case BtnMark.Music:
                DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsMusicOn());
            break;
        }
    }

    void ClickEffect()
    {
        Instantiate((MarsSingelton<UIManager>.Instance.mainController as CMainController).effectTemp, (MarsSingelton<UIManager>.Instance.mainController as CMainController).effectBatPoint.position, Quaternion.identity);
    }

    void OnPress(bool isPress)
    {
		if(btnScale == null)
			return;
		if(isPress)
		{
			btnScale.PlayForward();
		}
		else
		{
			btnScale.PlayReverse();
		}

    }

	void OnClick()
    {
        // If either flag is true, no effect, callback or toggle runs.
        if((MarsSingelton<UIManager>.Instance.mainController as CMainController).isClickPlay || MarsSingelton<UIManager>.Instance.isOpenSecondMenu)
        {
            return;
        }

        if(OnClickEffect!=null)
        { 
            OnClickEffect();
        }
        if(OnClickCallBack!=null)
        {
            OnClickCallBack();
        }
      
        switch(btnMark)
        {
            case BtnMark.SoundEffect:
                ClickBtnSoundEffect();
            break;
            case BtnMark.Music:
                ClickBtnMusic();
            break;
        }

    }

    /// <summary>
    /// Drops every earlier callback, whereas AddClickCallBack appends to the chain.
    /// </summary>
    public void SetClickCallBack( OnClickDelegate _event )
    {
        OnClickCallBack = null;
        OnClickCallBack += _event;
    }

    public void AddClickCallBack( OnClickDelegate _event )
    {
        OnClickCallBack += _event;
    }

    /// <summary>
    /// The setting is switched first, then read back, so the objects show the new state.
    /// </summary>
    void ClickBtnMusic()
    {
        MarsSingelton<AudioManager>.Instance.SwitchMusic();
        DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsMusicOn());
    }
    void ClickBtnSoundEffect()
    {
        MarsSingelton<AudioManager>.Instance.SwitchSfx();
        DisplayIsOn(MarsSingelton<AudioManager>.Instance.GetIsSoundEffectOn());
    }

    /// <summary>
    /// Does nothing unless both objects are assigned; the parameter hides the isOn field.
    /// </summary>
    void DisplayIsOn(bool isOn)
    {

        if(displayOn != null && displayOff != null)
        {
            displayOff.SetActive(!isOn);
            displayOn.SetActive(isOn);
        }

    }
}
