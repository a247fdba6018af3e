/*
 * Fills a panel describing one player by user id: name, team-coloured backgrounds, hero icon,
 * per-slot card art, rarity, attribute icon and multiplier text. It also shows a mark when that
 * player's card level total exceeds the owner's by more than a master-data threshold. An invalid
 * id or an unknown player clears the name, turns the backgrounds black and clears the hero and
 * card sprites. Sprites come through AcBattleGuiResourceHolder callbacks and are applied inside
 * those callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiKillPlayerInfo : LcMonoBehaviour {

    [SerializeField]
    private Image m_imgBg;

    [SerializeField]
    private Image m_imgBg2;

    [SerializeField]
    private Text m_txtName;

    [SerializeField]
    private AcUguiImageBgFgPair m_imgBgFgHero;

    [SerializeField]
    private AcUguiImageBgFgPair[] m_cardList;
    [SerializeField]
    private Image[] m_imgCardRarityList;
    [SerializeField]
    private Text[] m_txtCardAttributeList;
    [SerializeField]
    private Image[] m_imgCardAttributeList;


    [SerializeField]
    private GameObject m_goDeamonIconRoot;

    [SerializeField]
    private Image m_imgDeamonIcon;

    public void Setup(int aPlayerId) {
        // This clearing path leaves the rarity, attribute and mark widgets as they were.
        if (AcGameDefine.IsInvalidId(aPlayerId)) {
            // IDが空の場合は無視してクリア.
            m_imgBg.color = Color.black;
            m_imgBg2.color = Color.black;
            m_txtName.text = string.Empty;
            this._setSprite(null, Color.clear, Color.clear, m_imgBgFgHero);
            // カードクリア.
            for (int i = 0; i < m_cardList.Length; ++i) {
                this._setSprite(null, Color.clear, Color.clear, m_cardList[i]);
            }
            return;
        }

        // A well-formed id with no matching player is cleared the same way.
        AcBattlePlayer iBtlPlayer = AcBattlePlayerManager.GetBattlePlayerByUserId(aPlayerId);

        if(null == iBtlPlayer) {
            // いないプレイヤーID.
            m_imgBg.color = Color.black;
            m_imgBg2.color = Color.black;
            m_txtName.text = string.Empty;
            this._setSprite(null, Color.clear, Color.clear, m_imgBgFgHero);
            // カードクリア.
            for (int i = 0; i < m_cardList.Length; ++i) {
                this._setSprite(null, Color.clear, Color.clear, m_cardList[i]);
            }
            return;
        }

        Color iGroupColor = AcBattleUtility.GetTeamUINameColor(iBtlPlayer.GroupId);

        m_txtName.text = iBtlPlayer.GetName();
        m_imgBg.color = iGroupColor;
        m_imgBg2.color = iGroupColor;

        
        // ヒーロー情報.
        AcBattleGuiResourceHolder.GetHeroDeckIcon(
            (string)(StringBufferTemporary.Sbt.i + iBtlPlayer.GetHeroShortcutName() + "_" + StringBufferTemporary.Sbt.ToStringBuilder(iBtlPlayer.PlayerInfoLink.heroInfo.costumeNo, 2)),
            (Sprite aSp) => {
                // The hero key is the shortcut name, an underscore and the costume number built
                // with ToStringBuilder width 2; the sprite is drawn white over the team colour.
                this._setSprite(aSp, iGroupColor, Color.white, m_imgBgFgHero);
            }
        );

        // カード情報.
        for (int i = 0; i < m_cardList.Length; ++i) {
            // A missing card, or one without a master record, clears that slot's art only.
            AcCardReal iCardReal = iBtlPlayer.GetCardReal(i);
            if(null == iCardReal || null == iCardReal.MdCardRecordLink) {
                // カード情報なし.
                this._setSprite(null, Color.clear, Color.clear, m_cardList[i]);
            } else {
                this._setCard(i, iCardReal);
            }
        }

        // カードレベル合計の差が一定以上の場合マークを表示.
        if (AcMasterDataAll.GetById("BATTLE_RIVAL_CARD_LV").param1 < iBtlPlayer.GetCardLevelTotal() - AcBattlePlayerManager.GetCardLevelTotalOwner()) {
            // Example: a threshold of 10, a player total of 55 and an owner total of 40 gives a
            // difference of 15, so the mark shows; a difference of exactly 10 does not.
            LcUtility.SetIsGameObjectActive(m_goDeamonIconRoot, true);

            string iSpName = "ui_icon_DemonMark";
            if (
                iBtlPlayer.IsGroupId(AcBattlePlayerManager.GetBattlePlayerOwnerGroupId()) // 勢力が同じ場合は、味方のアイコンを表示
            ) {
                // A player in the owner's group gets the other sprite; either sprite is tinted
                // with the player's team icon colour.
                iSpName = "ui_icon_LeadeMark";
            }

            AcBattleGuiResourceHolder.GetDeamonIcon(
                iSpName,
                (Sprite aSp) => {
                    m_imgDeamonIcon.sprite = aSp;
                    m_imgDeamonIcon.color = AcColorDefine.GetTeamSideColorIcon((EGroupId)iBtlPlayer.GroupId);
                }
            );
        } else {
            LcUtility.SetIsGameObjectActive(m_goDeamonIconRoot, false);
        }
    }

    /// <summary>
    /// Fills one slot: card art over an attribute-coloured background, a rarity sprite, an
    /// advantage-attribute icon and the multiplier text.
    /// </summary>
    private void _setCard(int aSlotNo, AcCardReal aCardReal) {
        // カード.
        AcBattleGuiResourceHolder.GetCard(
            aCardReal.MdCardRecordLink.file,
            (Sprite aSp) => {
                Color iBgColor = AcColorDefine.GetColorAttribute((EAttributeType)aCardReal.MdCardRecordLink.attr_type);
                this._setSprite(aSp, iBgColor, Color.white, m_cardList[aSlotNo]);
            }
        );
        // レアリティ.
        AcBattleGuiResourceHolder.GetCardRarity(
            Mathf.Clamp(aCardReal.MdCardRecordLink.star_max, 1, 11),
            (Sprite aSp) => {
                // The rarity requested is star_max clamped to 1..11, so 0 requests 1 and 15
                // requests 11.
                m_imgCardRarityList[aSlotNo].sprite = aSp;
            }
        );
        // 属性一致倍率.
        EAttributeType iAttributeType = (EAttributeType)aCardReal.MdCardRecordLink.attr_type;
        // The icon shows the attribute this card is advantaged against, not the card's own
        // attribute.
        EAttributeType iAdvantageAttrType = AcGameUtility.GetAdvantageAttributeType(iAttributeType);
        AcBattleGuiResourceHolder.GetCardAttributeRatioBase(
            iAdvantageAttrType,
            (Sprite aSp) => {
                m_imgCardAttributeList[aSlotNo].sprite = aSp;
            }
        );
        // Formatted with "{0:#0.0}", so an at_attr_min of 2 reads "x 2.0".
        m_txtCardAttributeList[aSlotNo].text = (string)(StringBufferTemporary.Sbt.i + "x " + StringBufferTemporary.Sbt.ToString(aCardReal.MdCardRecordLink.at_attr_min, "{0:#0.0}"));
    }
    #region MonoBehaviour functions.
    protected override void _onAwake() {
        base._onAwake();
    }
    #endregion

    private void _setSprite(Sprite aSpFg, Color aBgColor, Color aFgColor, AcUguiImageBgFgPair aImgBgFg) {
        // A slot without a bg/fg pair is skipped.
        if (null == aImgBgFg) {
            return;
        }

        aImgBgFg.SetBgColor(aBgColor);
        aImgBgFg.SetFgColor(aFgColor);
        aImgBgFg.SetFgSprite(aSpFg);
    }
}
