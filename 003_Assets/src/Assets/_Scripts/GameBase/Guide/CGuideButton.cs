/*
 * Relays the OnClick message this component receives to the OnClickEvent delegate, and does
 * nothing when none is set.
 */
using UnityEngine;

namespace Assets._Scripts.GameBase.Guide
{
    public class CGuideButton : MonoBehaviour
    {
        public delegate void OnClickDelegate();
        public OnClickDelegate OnClickEvent;

        void OnClick()
        {
            if (OnClickEvent != null)
                OnClickEvent();
        }
    }
}
