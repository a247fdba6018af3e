/*
 * Shows the owner hero's attack, defence and life, and rewrites a text only when its value
 * changes. Attack and defence show the total after the hero's buffs and debuffs are applied; life
 * shows the raw total. When the shown value differs from the base total, an up or down indicator
 * object is activated and its tween group is played. On the frame the owner is first found,
 * background images are tinted with the team colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiHeroStatus : LcMonoBehaviour {
    [SerializeField]
    private Text m_txtAttack;
    [SerializeField]
    private Text m_txtDefence;
    [SerializeField]
    private Text m_txtLife;

    [SerializeField]
    private GameObject[] m_goListAttack;
    [SerializeField]
    private AcUguiTweenGroupList m_twgrplistAttack;

    [SerializeField]
    private GameObject[] m_goListDefence;
    [SerializeField]
    private AcUguiTweenGroupList m_twgrplistDefence;

    [SerializeField]
    private GameObject[] m_goListLife;
    [SerializeField]
    private AcUguiTweenGroupList m_twgrplistLife;


    [SerializeField]
    private Image[] m_imgBgColorChangeList;

    /// <summary>
    /// Start at 0 to match the "0" texts, so a first value of 0 causes no update.
    /// </summary>
    private int m_lastAttack;
    private int m_lastDefence;
    private int m_lastLife;

    private AcBattlePlayer m_ownerBattlePlayerLink;

    #region MonoBehaviour functions.
    protected override void _onAwake() {
        base._onAwake();

        m_txtAttack.text = "0";
        m_txtDefence.text = "0";
        m_txtLife.text = "0";

        m_lastAttack = 0;
        m_lastDefence = 0;
        m_lastLife = 0;

        LcUtility.SetIsGameObjectActiveArray(m_goListAttack, false);
        LcUtility.SetIsGameObjectActiveArray(m_goListDefence, false);
        LcUtility.SetIsGameObjectActiveArray(m_goListLife, false);
    }
    #endregion

    #region Update.
    private void Update() {
        if (!AcBattleUtility.IsBattleRunning()) {
            // バトルが動いてないので今は動作ナシ.
            return;
        }

        // The lookup is retried each frame; the tint runs once, on the frame the owner is found.
        if (null == m_ownerBattlePlayerLink) {
            m_ownerBattlePlayerLink = AcBattlePlayerManager.GetBattlePlayerOwner();
            if (null == m_ownerBattlePlayerLink) {
                return;
            }

            EGroupId iEGroupId = (EGroupId)m_ownerBattlePlayerLink.GroupId;
            Color iBgColor = AcColorDefine.GetTeamSideColorIcon(iEGroupId);
            for (int i = 0; i < m_imgBgColorChangeList.Length; ++i) {
                Color iCurrentColor = m_imgBgColorChangeList[i].color;
                // Keeps each image's own alpha: an image at 0.5 stays at 0.5 with the team RGB.
                iBgColor.a = iCurrentColor.a;
                m_imgBgColorChangeList[i].color = iBgColor;
            }
        }
        
        List<AcBattleObjectBuffDebuff> iBuffDebuffList = m_ownerBattlePlayerLink.HeroLink.GetBuffDebuffList();

        float iTAttack = m_ownerBattlePlayerLink.BattleHeroReal.TotalAttack;
        this._updateText(
            m_txtAttack,
            (int)iTAttack,
            (int)AcBattleUtility.CalcBuffDebuffParam(iTAttack, iBuffDebuffList, EBuffDebuffPotencyType.Attack),
            m_twgrplistAttack,
            m_goListAttack,
            ref m_lastAttack
        );

        float iTDefense = m_ownerBattlePlayerLink.BattleHeroReal.TotalDefense;
        this._updateText(
            m_txtDefence,
            (int)iTDefense,
            (int)AcBattleUtility.CalcBuffDebuffParam(iTDefense, iBuffDebuffList, EBuffDebuffPotencyType.Defence),
            m_twgrplistDefence,
            m_goListDefence,
            ref m_lastDefence
        );

        float iTLife = m_ownerBattlePlayerLink.BattleHeroReal.TotalLife;
        // Life passes the same value twice, so its indicator is only ever hidden, never played.
        this._updateText(
            m_txtLife,
            (int)iTLife,
            (int)iTLife,
            m_twgrplistLife,
            m_goListLife,
            ref m_lastLife
        );

    }

    /// <summary>
    /// aDefaultValue is the unmodified total and aValue the shown one; aLastValue is updated
    /// through ref so the next frame can skip equal values.
    /// </summary>
    private void _updateText(Text aText, int aDefaultValue, int aValue, AcUguiTweenGroupList aTwGroupList, GameObject[] aGoList, ref int aLastValue) {
        

        if (aLastValue == aValue) {
            // 値に変更がない時.
            return;
        }

        // Both indicators are hidden first, so an unchanged-from-base value leaves none showing.
        LcUtility.SetIsGameObjectActiveArray(aGoList, false);

        // 値の変更を反映.
        aText.text = StringBufferTemporary.Sbt.ToString(aValue);
        aLastValue = aValue;

        if(null == aTwGroupList) {
            // パラパラ演出なし.
            return;
        }

        if(LcUtility.IsNullOrEmptyArray(aGoList)) {
            // パラパラ演出なし.
            return;
        }

        if(aDefaultValue == aValue) {
            // 元の値から変化がなければパラパラ演出なし.
            return;
        }

        // Example: base 100 buffed to 120 shows indicator 0 with group 0; debuffed to 80 shows
        // indicator 1 with group 1. Both the list and the groups need at least two entries.
        if(aDefaultValue < aValue) {
            // パラパラ演出ありの増.
            LcUtility.SetIsGameObjectActive(aGoList[0], true);
            aTwGroupList.TweenGroupList[0].Initialize();
            aTwGroupList.Play(0, true);
        } else {
            // パラパラ演出ありの減.
            LcUtility.SetIsGameObjectActive(aGoList[1], true);
            aTwGroupList.TweenGroupList[1].Initialize();
            aTwGroupList.Play(1, true);
        }
    }

    #endregion
}
