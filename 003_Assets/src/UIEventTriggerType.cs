/// <summary>
/// The button events BaseView.RemoveCBtnEvent can clear.
/// </summary>
public enum UIEventTriggerType
{
    OnClick,
    OnPress
}
