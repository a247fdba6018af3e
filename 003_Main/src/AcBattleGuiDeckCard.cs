/*
 * Drives one card slot of the battle deck UI. It loads the card's art and attribute visuals,
 * mirrors the card's cooldown and equip state each frame, and turns vertical pointer drags into
 * skill or equip actions. Setup links a card and starts a loading coroutine, and Update then polls
 * the battle, player and card systems to refresh cooldown text, equip markers and running skills.
 * Pointer down enters Select, a drag up prepares a skill and a drag down prepares an equip;
 * reversing the drag cancels, and pointer up carries out whatever is prepared. The nested drag
 * helper keeps the positions the thresholds are measured from, and the two block flags gate both
 * input and card tint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using uTools;


public class AcBattleGuiDeckCard : LcMonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler, UnityEngine.EventSystems.IDragHandler
{
    [SerializeField] int m_slotNo;
    [SerializeField] UnityEngine.UI.Button m_btn;
    [SerializeField] AcBattleGuiDeckCardImage m_cardImage;
    [SerializeField] UnityEngine.UI.Image m_imgIsEquip;
    [SerializeField] UnityEngine.UI.Image m_imgCdUnderlay;
    [SerializeField] UnityEngine.UI.Text m_txtCdTime;
    [SerializeField] UnityEngine.UI.Text m_txtAttribute;
    [SerializeField] AcUguiImage m_uguiImgAttribute;
    [SerializeField] UnityEngine.UI.Image m_imgCardGround;
    [SerializeField] uTools.uTweener[] m_twListEquip;
    [SerializeField] UnityEngine.UI.Image m_imgUseableArrow;
    [SerializeField] UnityEngine.UI.Image m_imgUseableArrowEquip;
    [SerializeField] UnityEngine.UI.Image m_imgRarity;
    [SerializeField] UnityEngine.UI.Image[] m_imgBlockTarget;

    /// <summary>
    /// Set to Complete either at once for an empty slot or at the end of the load coroutine, and
    /// read by IsCompleteResourceLoadCard.
    /// </summary>
    ELoadState m_resourceLoadCardState;
    AcCardReal m_cardRealLink;
    /// <summary>
    /// Press while a pointer is held on this card; OnPointerDown ignores new presses until
    /// OnPointerUp or CancelCardSkill clears it.
    /// </summary>
    ETouchState m_touchState;
    ECardOperationState m_cardOperationState;
    ESkillInfomationState m_skillInfomationState;
    AcBattleUiDeckCardDrag m_drag;
    /// <summary>
    /// CoolDowning while the cooldown overlay is shown; _updateCooldown uses it to run the show,
    /// refresh and hide steps once each.
    /// </summary>
    ECoolDownSyncState m_cdSyncState;
    /// <summary>
    /// Remaining cooldown in tenths of a second, kept so the text is rebuilt only when the shown
    /// digit changes.
    /// </summary>
    int m_lastCdTime_x_10;

    /// <summary>
    /// Stays white until the load coroutine captures the real card image color, so a tint reset
    /// before loading ends restores white.
    /// </summary>
    Color m_defaultCardColor = Color.white;

    bool m_isBlockSkill;
    bool m_isBlockEquip;

    public int SlotNo { get { return m_slotNo; } }
    public AcCardReal CardRealLink { get { return m_cardRealLink; } }

    /// <summary>
    /// An empty or non-battle card marks the slot loaded at once so callers waiting on
    /// IsCompleteResourceLoadCard do not wait forever. Both paths return true.
    /// </summary>
    public bool Setup(AcCardReal aCardReal, int aGroupId)
    {
        if (aCardReal == null || !aCardReal.UseBattleSystem())
        {
            m_cardRealLink = null;
            _setIsEnable(false, false);
            m_imgCardGround.color = Color.gray;
            m_resourceLoadCardState = ELoadState.Complete;
        }
        else
        {
            m_cardRealLink = aCardReal;
            StartCoroutine(_crtnResourceLoad());
        }

        return true;
    }
    public bool IsCompleteResourceLoadCard()
    {
        return m_resourceLoadCardState == ELoadState.Complete;
    }
    public void SetIsEnable(bool aIsEnable, bool aIsEquip)
    {
        _setIsEnable(aIsEnable, aIsEquip);
    }
    /// <summary>
    /// SkillRunning makes _updateWaitSkillEnd poll each frame until the owner's hero stops its
    /// skill attack.
    /// </summary>
    public void ExecCardSkill()
    {
        m_cardImage.PlayTweenSkillExec(true);

        m_cardOperationState = ECardOperationState.SkillRunning;
    }
    /// <summary>
    /// Always closes the info window and skill range. The skill is aborted only from SkillSetup or
    /// SkillExec, and the equip tween is reversed from EquipSetup or EquipExec. All three states
    /// then return to None, so the next press starts fresh.
    /// </summary>
    public void CancelCardSkill()
    {
        AcBattleGuiSkillInfoWindow.Close();
        AcBattleGuiUtility.CloseSkillRangeOwner(m_cardRealLink == null ? -1 : m_cardRealLink.Id, false);

        if (m_cardOperationState == ECardOperationState.SkillSetup
        || m_cardOperationState == ECardOperationState.SkillExec)
        {
            m_cardImage.PlayTweenSkillSetup(false);

            AcBattleDispatchSkill.AbortSkill(this);
        }
        else if (m_cardOperationState == ECardOperationState.EquipSetup
             || m_cardOperationState == ECardOperationState.EquipExec)
        {
            m_cardImage.PlayTweenEquipSetup(false);
        }

        m_skillInfomationState = ESkillInfomationState.None;
        m_cardOperationState = ECardOperationState.None;
        m_touchState = ETouchState.None;
    }
    public void EquipCard()
    {
        _equipCard(m_slotNo);
    }
    /// <summary>
    /// Skips the work when the flag is unchanged. The arrow is hidden by deactivating its
    /// GameObject, which is separate from the enabled flag that _setIsEnableUsableArrow toggles, so
    /// the arrow shows only when both allow it.
    /// </summary>
    public void BlockInputSkill(bool aIsBlock)
    {
        if (m_isBlockSkill == aIsBlock)
        {
            return;
        }

        LcUtility.SetIsGameObjectActive(m_imgUseableArrow.gameObject, aIsBlock == false);

        m_isBlockSkill = aIsBlock;

        _setBlockCardColor();
    }
    public void ResetCardColor()
    {
        _setBlockCardColor();
    }
    /// <summary>
    /// Same pattern as BlockInputSkill, but it hides both the equip marker and the equip arrow
    /// objects. The card is dimmed only when both blocks are on.
    /// </summary>
    public void BlockInputEquip(bool aIsBlock)
    {
        if (m_isBlockEquip == aIsBlock)
        {
            return;
        }

        LcUtility.SetIsGameObjectActive(m_imgIsEquip.gameObject, aIsBlock == false);
        LcUtility.SetIsGameObjectActive(m_imgUseableArrowEquip.gameObject, aIsBlock == false);

        m_isBlockEquip = aIsBlock;

        _setBlockCardColor();
    }

    protected override void _onDestroy()
    {
        base._onDestroy();
    }
    /// <summary>
    /// m_drag is created here, so the pointer handlers rely on Awake having run before the first
    /// touch.
    /// </summary>
    protected override void _onAwake()
    {
        base._onAwake();

        _setIsEnable(false, false);
        m_resourceLoadCardState = ELoadState.None;
        m_touchState = ETouchState.None;
        m_drag = new AcBattleUiDeckCardDrag();
        m_cdSyncState = ECoolDownSyncState.None;
        m_lastCdTime_x_10 = 0;
        m_cardOperationState = ECardOperationState.None;
        m_skillInfomationState = ESkillInfomationState.None;
    }

    /// <summary>
    /// Cooldown visuals are always hidden here and are shown again only by _updateCooldown. The
    /// equip marker and its tween run only when the card is enabled and equipped.
    /// </summary>
    void _setIsEnable(bool aIsEnable, bool aIsEquip)
    {
        m_btn.enabled = aIsEnable;
        m_cardImage.SetIsEnable(aIsEnable);
        m_imgRarity.enabled = aIsEnable;
        m_imgCdUnderlay.enabled = false;
        m_txtCdTime.enabled = false;

        if (aIsEnable)
        {
            m_imgIsEquip.enabled = aIsEquip;
            _execEquipCardTween(aIsEquip);
            _setIsEnableUsableArrow(true);
        }
        else
        {
            m_imgIsEquip.enabled = false;
            _execEquipCardTween(false);
            _setIsEnableUsableArrow(false);
        }

        m_uguiImgAttribute.SetIsEnable(aIsEnable);
        m_txtAttribute.enabled = aIsEnable;
    }

    /// <summary>
    /// Sets the ground color and attribute sprite straight away, then waits for the card image
    /// before it reads its color. The attribute icon shows the type that GetAdvantageAttributeType
    /// returns for the card's attribute, not the card's own attribute.
    /// </summary>
    System.Collections.IEnumerator _crtnResourceLoad()
    {
        m_cardImage.LoadImage(m_cardRealLink.MdCardRecordLink.file, false);

        EAttributeType attr = (EAttributeType)m_cardRealLink.MdCardRecordLink.attr_type;

        {
            var c = AcColorDefine.GetColorAttribute(attr);
            m_imgCardGround.color = c;
        }

        {
            var winAttr = AcGameUtility.GetAdvantageAttributeType(attr);
            AcBattleGuiResourceHolder.GetCardAttributeRatioBase(winAttr, sprite => {
                m_uguiImgAttribute.ImageLink.sprite = sprite;
            });
        }

        // yield return 0 resumes on the next frame, so this polls once per frame.
        while (m_cardImage.IsLoadComplete() == false)
        {
            yield return 0;
        }

        m_cardImage.SetIsEnable(true);
        
        // Captured only after loading so the block tint can restore it. Alpha is forced to 1
        // because the image may still be faded at this point.
        m_defaultCardColor = m_cardImage.UguiImage.ImageLink.color;
        m_defaultCardColor.a = 1.0f;

        // Format #0.0 keeps one decimal and a leading zero, so 1.5 gives "x 1.5" and 0.8 gives "x
        // 0.8".
        m_txtAttribute.text = "x " + m_cardRealLink.MdCardRecordLink.at_attr_min.ToString("#0.0");

        // star_max is clamped to 1..11 before the lookup, so 0 uses rarity 1 and 15 uses rarity
        // 11.
        AcBattleGuiResourceHolder.GetCardRarity(Mathf.Clamp(m_cardRealLink.MdCardRecordLink.star_max, 1, 11), sprite => {
            m_imgRarity.sprite = sprite;
        });

        m_resourceLoadCardState = ELoadState.Complete;
    }

    /// <summary>
    /// The order matters. The battle-end cancel runs even when the battle is not running. The
    /// silent check follows _updateCooldown because that method re-enables the arrows every frame
    /// while no cooldown is shown, and the silent branch must switch them off again afterwards.
    /// </summary>
    void Update()
    {
        if (m_cardRealLink == null)
        {
            return;
        }

        if (AcBattleUtility.IsBattleEnded())
        {
            if (_canCardOperationStateCancel())
            {
                CancelCardSkill();
            }

            return;
        }

        if (AcBattleUtility.IsBattleRunning() == false)
        {
            return;
        }

        _updateCooldown();

        if( AcBattlePlayerManager.IsForcusPlayerSilent() )
        {
            _setIsEnableUsableArrow(false);
            if (_canCardOperationStateCancel())
            {
                CancelCardSkill();
            }
            return;
        }

        _updateEquip();
        _updateWaitSkillEnd();

        // Repeats the body of CancelCardSkill inline, every frame while the owner is dead.
        if (AcBattlePlayerManager.IsBattlePlayerOwnerDead())
        {
            // スキルの発動中は強制解除
            AcBattleGuiSkillInfoWindow.Close();
            AcBattleGuiUtility.CloseSkillRangeOwner(m_cardRealLink == null ? -1 : m_cardRealLink.Id, false);

            if (m_cardOperationState == ECardOperationState.SkillSetup
            || m_cardOperationState == ECardOperationState.SkillExec)
            {
                m_cardImage.PlayTweenSkillSetup(false);

                AcBattleDispatchSkill.AbortSkill(this);
            }
            else if (m_cardOperationState == ECardOperationState.EquipSetup
                 || m_cardOperationState == ECardOperationState.EquipExec)
            {
                m_cardImage.PlayTweenEquipSetup(false);
            }

            m_skillInfomationState = ESkillInfomationState.None;
            m_cardOperationState = ECardOperationState.None;
            m_touchState = ETouchState.None;
        }
    }

    /// <summary>
    /// Only the skill arrow's enabled flag is compared, and both arrows are always set together, so
    /// they stay in step.
    /// </summary>
    void _setIsEnableUsableArrow(bool aIsEnable)
    {
        if (m_imgUseableArrow.enabled == aIsEnable)
        {
            return;
        }

        m_imgUseableArrow.enabled = aIsEnable;
        m_imgUseableArrowEquip.enabled = aIsEnable;
    }

    /// <summary>
    /// Three phases. In None it waits for a cooldown that starts after the skill exec animation has
    /// ended, then shows the overlay and hides the attribute, card image and arrows. While cooling
    /// down it refreshes the fill each frame and the text only on a tenth change. Once the cooldown
    /// is over it restores everything and returns to None.
    /// </summary>
    void _updateCooldown()
    {
        if (m_cdSyncState == ECoolDownSyncState.None)
        {
            _setIsEnableUsableArrow(true);
            if (m_cardRealLink.BattleCardSystem.IsCoolDown() == true
            && m_cardImage.IsSkillExecAnimationRunning() == false)
            {
                m_lastCdTime_x_10 = _getCdTimeX10(m_cardRealLink.BattleCardSystem.GetCoolDownTime());
                m_txtCdTime.text = _getCdTimeString(m_lastCdTime_x_10);
                m_imgCdUnderlay.fillAmount = m_cardRealLink.BattleCardSystem.GetCoolDownTimeRatio();
                m_txtCdTime.enabled = true;
                m_imgCdUnderlay.enabled = true;
                m_uguiImgAttribute.SetIsEnable(false);
                m_txtAttribute.enabled = false;
                m_cardImage.SetIsEnable(false);
                _setIsEnableUsableArrow(false);
                m_cdSyncState = ECoolDownSyncState.CoolDowning;
            }
        }
        else if (m_cardRealLink.BattleCardSystem.IsCoolDown() == true)
        {
            int nx10 = _getCdTimeX10(m_cardRealLink.BattleCardSystem.GetCoolDownTime());
            if (m_lastCdTime_x_10 != nx10)
            {
                m_lastCdTime_x_10 = nx10;
                m_txtCdTime.text = _getCdTimeString(m_lastCdTime_x_10);
            }

            m_imgCdUnderlay.fillAmount = m_cardRealLink.BattleCardSystem.GetCoolDownTimeRatio();
        }
        else
        {
            m_txtCdTime.enabled = false;
            m_imgCdUnderlay.enabled = false;
            m_uguiImgAttribute.SetIsEnable(true);
            m_txtAttribute.enabled = true;
            m_cardImage.SetIsEnable(true);
            _setIsEnableUsableArrow(true);
            m_cdSyncState = ECoolDownSyncState.None;
        }
    }
    /// <summary>
    /// Truncates toward zero: 3.47 seconds gives 34.
    /// </summary>
    int _getCdTimeX10(float aValue)
    {
        return (int)(aValue * 10.0f);
    }
    /// <summary>
    /// Splits tenths into whole and fractional digits: 34 gives "3.4" and 7 gives "0.7".
    /// </summary>
    string _getCdTimeString(int aCdTime)
    {
        return aCdTime / 10 + "." + aCdTime % 10;
    }

    /// <summary>
    /// Compares against the marker's current state so the equip tweens restart only when the equip
    /// flag changes, not every frame.
    /// </summary>
    void _updateEquip()
    {
        if (m_cardRealLink.BattleCardSystem.IsEquip() != m_imgIsEquip.enabled)
        {
            bool eq = m_cardRealLink.BattleCardSystem.IsEquip();
            m_imgIsEquip.enabled = eq;
            _execEquipCardTween(eq);
        }
    }
    /// <summary>
    /// When the quality setting disables the equip tween, the tweens are switched off even for an
    /// equipped card.
    /// </summary>
    void _execEquipCardTween(bool aIsEquip)
    {
        if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GUI_CARD_EQUIP_TWEEN))
        {
            AcGameUtility.SetIsEnableTweenList(m_twListEquip, aIsEquip);
        }
        else
        {
            AcGameUtility.SetIsEnableTweenList(m_twListEquip, false);
        }
    }

    /// <summary>
    /// Leaves SkillRunning once there is no owner, no linked hero, or the hero is no longer skill
    /// attacking, and closes the skill range at that point.
    /// </summary>
    void _updateWaitSkillEnd()
    {
        if (m_cardOperationState != ECardOperationState.SkillRunning)
        {
            return;
        }

        var pl = AcBattlePlayerManager.GetBattlePlayerOwner();
        if (pl != null
        && pl.IsHeroControllerLinked() == true
        && pl.HeroLink.IsSkillAttacking() == true)
        {
            return;
        }
        AcBattleGuiUtility.CloseSkillRangeOwner(m_cardRealLink == null ? -1 : m_cardRealLink.Id, false);
        m_cardOperationState = ECardOperationState.None;
    }

    /// <summary>
    /// Tells the player object and the skill dispatcher about the slot, then opens the attribute
    /// change display for this card's attribute.
    /// </summary>
    void _equipCard(int aSlotNo)
    {
        AcBattlePlayerManager.GetBattlePlayerOwner().EquipCard(aSlotNo);

        AcBattleDispatchSkill.EquipCard(aSlotNo);

        AcBattleGuiDeciAttributeChange.Open(m_cardRealLink.GetAttributeType());
    }

    bool _canCardOperationStateCancel()
    {
        return m_cardOperationState == ECardOperationState.SkillSetup
        || m_cardOperationState == ECardOperationState.SkillExec
        || m_cardOperationState == ECardOperationState.EquipSetup
        || m_cardOperationState == ECardOperationState.EquipExec;
    }

    /// <summary>
    /// Dims the card only when skill and equip are both blocked: each block target gets alpha 0.5
    /// and the card image turns gray. Otherwise alpha returns to 1 and the captured default color
    /// comes back.
    /// </summary>
    void _setBlockCardColor()
    {
        if (m_isBlockEquip == true
        && m_isBlockSkill == true)
        {
            for (int i = 0; i < m_imgBlockTarget.Length; i++)
            {
                var c = m_imgBlockTarget[i].color;
                c.a = 0.5f;
                m_imgBlockTarget[i].color = c;
            }
            m_cardImage.UguiImage.ImageLink.color = Color.gray;
        }
        else
        {
            for (int i = 0; i < m_imgBlockTarget.Length; i++)
            {
                var c = m_imgBlockTarget[i].color;
                c.a = 1.0f;
                m_imgBlockTarget[i].color = c;
            }
            m_cardImage.UguiImage.ImageLink.color = m_defaultCardColor;
        }
    }

    void _openSkillInfoWindow()
    {
        AcBattleGuiSkillInfoWindow.Open(m_cardRealLink.MdCardSkillRecordLink, false, EAttributeType.None);
        AcBattleGuiUtility.OpenSkillRangeOwner(m_cardRealLink.Id, m_cardRealLink.SkillParamGrowth);
        m_skillInfomationState = ESkillInfomationState.InfomationOpen;
    }
    /// <summary>
    /// The state flag makes this a no-op when this card has no window open, so a release on a plain
    /// Select does not close anything.
    /// </summary>
    void _closeInfoWindow()
    {
        if (m_skillInfomationState == ESkillInfomationState.None)
        {
            return;
        }

        AcBattleGuiSkillInfoWindow.Close();
        AcBattleGuiUtility.CloseSkillRangeOwner(m_cardRealLink == null ? -1 : m_cardRealLink.Id, false);
        m_skillInfomationState = ESkillInfomationState.None;
    }

    /// <summary>
    /// Fills the master text template with the attribute name and the ratio in the same #0.0 format
    /// as the card label.
    /// </summary>
    void _openEquipInfoWindow()
    {
        string attrText = string.Format(AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_CARD_EQUIP_ATTRIBUTE_RATIO),
                                         AcGameUtility.GetAttributeText(m_cardRealLink.GetAttributeType()),
                                         m_cardRealLink.MdCardRecordLink.at_attr_min.ToString("#0.0"));
        AcBattleGuiSkillInfoWindow.Open(string.Empty, attrText, false, m_cardRealLink.GetAttributeType());
        m_skillInfomationState = ESkillInfomationState.InfomationOpen;
    }

    /// <summary>
    /// The checks run in order: battle running, not silenced, not replay or spectate, not fully
    /// blocked, card linked, not in SkillExec, no cooldown, no press already held. A press during
    /// cooldown also resets the operation state to None.
    /// </summary>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData e)
    {
        if (AcBattleUtility.IsBattleRunning() == false)
        {
            return;
        }
        if (AcBattlePlayerManager.IsForcusPlayerSilent())
        {
            return;
        }
        if (AcBattleController.IsReplayOrSpectate() == true)
        {
            return;
        }
        if (m_isBlockEquip == true
        && m_isBlockSkill == true)
        {
            return;
        }

        if (m_cardRealLink == null)
        {
            return;
        }

        if (m_cardOperationState == ECardOperationState.SkillExec)
        {
            return;
        }

        if (m_cardRealLink.BattleCardSystem.IsCoolDown())
        {
            m_cardOperationState = ECardOperationState.None;
            return;
        }

        if (m_touchState != ETouchState.None)
        {
            return;
        }

        m_touchState = ETouchState.Press;

        m_cardImage.PlayTweenSelect(true);

        // Stores the press position, which every later drag test measures from until the first
        // Turn.
        m_drag.Begin(e);

        m_cardOperationState = ECardOperationState.Select;
    }
    /// <summary>
    /// The pointer is released here, so the chosen action is resolved. A release in SkillCancel or
    /// EquipCancel changes no state, and the next press sets Select again.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData e)
    {
        if (AcBattleUtility.IsBattleRunning() == false)
        {
            return;
        }
        if (AcBattlePlayerManager.IsForcusPlayerSilent())
        {
            return;
        }
        if (AcBattleController.IsReplayOrSpectate() == true)
        {
            return;
        }
        if (m_cardRealLink == null)
        {
            return;
        }

        m_touchState = ETouchState.None;

        _closeInfoWindow();

        if (m_cardOperationState == ECardOperationState.None)
        {
            return;
        }
        else if (m_cardOperationState == ECardOperationState.SkillSetup)
        {
            // Skill use is checked again at release, because the cooldown or a block may have
            // started during the drag.
            if (m_cardRealLink.BattleCardSystem.IsCoolDown()
            || m_isBlockSkill == true)
            {
                m_cardImage.PlayTweenSkillSetup(false);
                m_cardOperationState = ECardOperationState.None;
                AcBattleDispatchSkill.AbortSkill(this);
            }
            else
            {
                // A refused dispatch reverts the setup tween. On success, ExecCardSkill moves the
                // card to SkillRunning.
                if (AcBattleDispatchSkill.ExecSkill(this) == false)
                {
                    m_cardImage.PlayTweenSkillSetup(false);
                    m_cardOperationState = ECardOperationState.None;
                }
                else
                {
                    ExecCardSkill();
                }
            }
        }
        else if (m_cardOperationState == ECardOperationState.EquipSetup)
        {
            if (m_isBlockEquip == false)
            {
                // The equip goes ahead only if equip is not blocked at release time.
                AcBattleGuiPlayerNameManager.ClearLastEquipCardSlotNoOwner();
                _equipCard(m_slotNo);
                m_cardImage.PlayTweenEquipExec(true);

                AcBattleGuiAttributeChangeNaviEffect.Play(m_cardRealLink.GetAttributeType(), TransformLink);
            }
        }
        else if (m_cardOperationState == ECardOperationState.Select)
        {
            m_cardOperationState = ECardOperationState.None;
        }
    }
    /// <summary>
    /// This is the drag state machine. Vertical movement against the press position or the last
    /// turn position moves the card between Select, SkillSetup, SkillCancel, EquipSetup and
    /// EquipCancel. While skill is blocked, drags in SkillSetup or SkillCancel are ignored.
    /// </summary>
    public void OnDrag(UnityEngine.EventSystems.PointerEventData e)
    {
        if (AcBattleUtility.IsBattleRunning() == false)
        {
            return;
        }
        if (AcBattlePlayerManager.IsForcusPlayerSilent())
        {
            return;
        }
        if (AcBattleController.IsReplayOrSpectate() == true)
        {
            return;
        }
        if (m_isBlockSkill == true
        && (m_cardOperationState == ECardOperationState.SkillSetup
         || m_cardOperationState == ECardOperationState.SkillCancel))
        {
            return;
        }

        if (m_cardRealLink == null)
        {
            return;
        }

        if (m_cardRealLink.BattleCardSystem.IsCoolDown())
        {
            return;
        }

        // Up is tested first, so a drag down is only considered when the up test fails. For
        // example, a press at y=100 that reaches y=125 gives +25, which is over 20, so SkillSetup
        // starts. Reaching y=110 gives only +10 and stays in Select.
        if (m_cardOperationState == ECardOperationState.Select)
        {
            if (m_isBlockSkill == false
            && m_drag.IsDragUpStart(e)
            && m_drag.IsDargUp(e))
            {
                // スキル使用の予約
                m_drag.Turn(e);

                m_cardImage.PlayTweenSkillSetup(true);

                m_cardOperationState = ECardOperationState.SkillSetup;

                _openSkillInfoWindow();

                AcBattleDispatchSkill.PrepareSkill(this);
            }
            else if (m_drag.IsDragDownStart(e)
                 && m_drag.IsDargDown(e))
            {
                // 装備への予約
                if (m_isBlockEquip == true)
                {
                    return;
                }

                m_drag.Turn(e);

                m_cardImage.PlayTweenEquipSetup(true);

                m_cardOperationState = ECardOperationState.EquipSetup;

                _openEquipInfoWindow();
            }
        }
        else if (m_cardOperationState == ECardOperationState.SkillSetup)
        {
            // While the pointer is not moving down, the turn point follows it. Cancelling
            // therefore needs 20 units down from the highest point reached: a turn at 130 moved to
            // 150 re-anchors at 150, and 125 then gives -25 and cancels.
            if (m_drag.IsDragTurnDownStart(e) == false)
            {
                m_drag.Turn(e);
            }
            else
            {
                if (m_drag.IsDargTurnDown(e))
                {
                    // スキル使用の取り消し
                    m_drag.Turn(e);

                    m_cardImage.PlayTweenSkillSetup(false);

                    m_cardOperationState = ECardOperationState.SkillCancel;

                    _closeInfoWindow();

                    AcBattleDispatchSkill.AbortSkill(this);
                }
            }
        }
        else if (m_cardOperationState == ECardOperationState.EquipSetup)
        {
            // This mirrors the skill case. The turn point tracks downward or level movement, and a
            // rise of more than 20 above the lowest point cancels the equip.
            if (m_drag.IsDragTurnUpStart(e) == false)
            {
                m_drag.Turn(e);
            }
            else
            {
                if (m_drag.IsDargTurnUp(e))
                {
                    // 装備の取り消し
                    m_drag.Turn(e);

                    m_cardImage.PlayTweenEquipSetup(false);

                    m_cardOperationState = ECardOperationState.EquipCancel;

                    _closeInfoWindow();
                }
            }
        }
        else if (m_cardOperationState == ECardOperationState.SkillCancel)
        {
            // While cancelled, the turn point tracks the lowest point, and rising 20 units above
            // it prepares the skill again.
            if (m_drag.IsDragTurnUpStart(e) == false)
            {
                m_drag.Turn(e);
            }
            else
            {
                if (m_drag.IsDargTurnUp(e))
                {
                    // スキル使用の再開

                    m_drag.Turn(e);

                    m_cardImage.PlayTweenSkillSetup(true);

                    m_cardOperationState = ECardOperationState.SkillSetup;

                    _openSkillInfoWindow();

                    AcBattleDispatchSkill.PrepareSkill(this);
                }
            }
        }
        else if (m_cardOperationState == ECardOperationState.EquipCancel)
        {
            // While the equip is cancelled, the turn point tracks the highest point, and dropping
            // 20 units below it prepares the equip again.
            if (m_drag.IsDragTurnDownStart(e) == false)
            {
                m_drag.Turn(e);
            }
            else
            {
                if (m_drag.IsDargTurnDown(e))
                {
                    // 装備への予約

                    m_drag.Turn(e);

                    m_cardImage.PlayTweenEquipSetup(true);

                    m_cardOperationState = ECardOperationState.EquipSetup;

                    _openEquipInfoWindow();
                }
            }
        }
    }

    enum ETouchState
    {
        None,
        Press,
    }

    /// <summary>
    /// Normal flow is None, Select, then SkillSetup or EquipSetup, with SkillCancel and EquipCancel
    /// as reversible side states. SkillRunning follows a successful skill execution.
    /// </summary>
    enum ECardOperationState
    {
        None,

        Select,
        SkillSetup,
        SkillExec,
        SkillRunning,
        SkillCancel,
        EquipSetup,
        EquipExec,
        EquipCancel,
        AttributeExec,
    }

    enum ECoolDownSyncState
    {
        None,
        CoolDowning,
    }

    enum ESkillInfomationState
    {
        None,
        InfomationOpen,
    }

    /// <summary>
    /// Keeps the press position and the last turn position for one card. The direction tests look
    /// only at the y difference against one of them.
    /// </summary>
    class AcBattleUiDeckCardDrag
    {
        Vector2 m_dragStartPos;
        Vector2 m_dragTurnPos;

        public Vector2 DragStartPos { get { return m_dragStartPos; } }
        public Vector2 DragTurnPos { get { return m_dragTurnPos; } }

        /// <summary>
        /// In the units of PointerEventData.position, which are screen pixels. A move must exceed
        /// this, not merely reach it.
        /// </summary>
        const float THRESHOLD_SKILL_USE = 20.0f;

        public bool IsUpStart;
        public bool IsDownStart;

        public void Begin(UnityEngine.EventSystems.PointerEventData e)
        {
            m_dragStartPos = e.position;
        }
        public void Begin(Vector2 e)
        {
            m_dragStartPos = e;
        }
        /// <summary>
        /// Re-anchors the turn tests at the current pointer position. Callers use it both after a
        /// state change and to track the extreme point while the drag continues the other way.
        /// </summary>
        public void Turn(UnityEngine.EventSystems.PointerEventData e)
        {
            m_dragTurnPos = e.position;
        }

        /// <summary>
        /// The Start variants test only the sign of the y difference, while these tests need more
        /// than 20 units. A difference of exactly 20 counts as a start but not as a drag.
        /// </summary>
        public bool IsDargUp(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragStartPos;
            return v.y > THRESHOLD_SKILL_USE;
        }
        public bool IsDragUpStart(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragStartPos;
            return v.y > 0;
        }

        public bool IsDargTurnUp(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragTurnPos;
            return v.y > THRESHOLD_SKILL_USE;
        }
        public bool IsDragTurnUpStart(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragTurnPos;
            return v.y > 0;
        }

        public bool IsDargDown(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragStartPos;
            return v.y < -THRESHOLD_SKILL_USE;
        }
        public bool IsDragDownStart(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragStartPos;
            return v.y < 0;
        }

        public bool IsDargTurnDown(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragTurnPos;
            return v.y < -THRESHOLD_SKILL_USE;
        }
        public bool IsDragTurnDownStart(UnityEngine.EventSystems.PointerEventData e)
        {
            Vector3 v = e.position - m_dragTurnPos;
            return v.y < 0;
        }
    }
}
