/*
 * Scrolls a ScrollRect back to its top with a value tween and keeps a button's clickability in
 * step with the scroll position. A click calls StartScrollToTop, which disables the button and
 * plays the tween from the current vertical position to 1. Awake writes each tween value back into
 * the ScrollRect. Both tween updates and user scrolling pass through UpdateButtonEnable, which
 * makes the button clickable below the top and, once the top is reached, re-enables it but leaves
 * it non-interactable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;
using UnityEngine.Serialization;

[RequireComponent(typeof(uTools.uTweenValue))]
public class BtnScrollToTop : MonoBehaviour
{
    #region serialize field
    [SerializeField]
    private Button m_btnScrollToTop = null;
    [SerializeField]
    private uTweenValue m_twValueScrollToTop = null;
    [SerializeField]
    private ScrollRect m_scroll = null;
    #endregion serialize field

    public void StartScrollToTop()
    {
        var scrollPosCorrection = _correctionScrollPos(m_scroll.verticalNormalizedPosition);
        // Positions that snap to 1 count as already at the top and start no tween: 0.995 is
        // ignored, while 0.9 tweens from 0.9 to 1.
        if (scrollPosCorrection < 1f)
        {
            // The button stays disabled through the tween, and UpdateButtonEnable turns enabled
            // back on once the top is reached.
            m_btnScrollToTop.enabled = false;

            if (m_scroll != null)
            {
                m_twValueScrollToTop.from = m_scroll.verticalNormalizedPosition;
                m_twValueScrollToTop.to = 1f;
                m_twValueScrollToTop.Stop();
                m_twValueScrollToTop.Play(uTools.PlayDirection.Forward);
            }
        }
    }

    void Awake()
    {
        m_btnScrollToTop.interactable = false;
        m_twValueScrollToTop.enabled = false;

        m_btnScrollToTop.OnClickAsObservable().Subscribe(_ => { StartScrollToTop(); });
        m_twValueScrollToTop.ReactiveValue.Subscribe(
            x =>
            {
                if (m_scroll != null)
                {
                    float posY = x;
                    m_scroll.verticalNormalizedPosition = posY;

                    UpdateButtonEnable(posY);
                }
            }
        );

        if (m_scroll != null)
        {
            m_scroll.onValueChanged.AddListener(
                (Vector2 x) =>
                {
                    UpdateButtonEnable(m_scroll.verticalNormalizedPosition);
                }
            );
        }
    }

    private float _correctionScrollPos(float aScrollPos)
    {
        // Values within 0.01 of 1 are treated as exactly the top, so both the click check and the
        // button state see them as the top.
        if (aScrollPos <= 1.01f && aScrollPos >= 0.99f)
        {
            return 1f;
        }
        else
        {
            return aScrollPos;
        }
    }

    private void UpdateButtonEnable(float scrollPos)
    {
        scrollPos = _correctionScrollPos(scrollPos);

        if (scrollPos < 1f && !m_btnScrollToTop.interactable)
        {
            m_btnScrollToTop.interactable = true;
        }
        else if (scrollPos >= 1f && m_btnScrollToTop.interactable)
        {
            // Reaching the top restores the component that StartScrollToTop disabled, but leaves
            // it non-interactable until the position drops below the top again.
            m_btnScrollToTop.enabled = true;
            m_btnScrollToTop.interactable = false;
        }
    }

    [ContextMenu("_init")]
    private void _init()
    {
        m_twValueScrollToTop = GetComponent<uTweenValue>();
        m_twValueScrollToTop.duration = 0.2f;
        m_twValueScrollToTop.easeType = EaseType.easeInQuad;
        m_twValueScrollToTop.from = 0f;
        m_twValueScrollToTop.to = 1f;

        if( m_btnScrollToTop != null ) m_btnScrollToTop.targetGraphic.color = new Color(1f, 1f, 1f, 0f);
    }
}
