/*
 * Shows one player's live status in the replay or spectator panel: name, hero and card art, skill
 * and HP gauges, level, attack and defence with up/down markers, max HP and card cooldown
 * blinking. Start builds component caches and then reactive properties whose subscriptions write
 * to the UI. Update pushes fresh values from the assigned player each frame, and because a
 * ReactiveProperty notifies only on change, the UI is touched only when a value differs. SetPlayer
 * swaps the player, switches between the data and no-data object sets and loads static art
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// ゲーム内の全プレイヤーのステータス
/// </summary>
public class AcBattleGuiReplayPlayerInfo : MonoBehaviour
{
    public Text PlayerNameText;

    //ヒーローアイコン
    public Image HeroIconImage;

    // ヒーロー属性
    public Image AttributeImage;

    //スキルゲージ
    public Image PowerImage;

    public Image HpImage;

    public Text LevelText;
    public Text AttackText;
    public GameObject AttackUpObject;
    public GameObject AttackDownObject;
    public Text DefenceText;
    public GameObject DefenceUpObject;
    public GameObject DefenceDownObject;
    public Text MaxHpText;

    public Toggle tglSelected;
    public Image imgSelected;

    public GameObject[] CardImageObjects;       //IL2CPP対応 カードの画像を表示する為のオブジェクト
    public GameObject[] CardRarityObjects;      // カードレアリティ表示 IL2CPP対応

    public GameObject[] PlayerParams;

    public GameObject[] NoDataParams;

    // 本体
    AcBattlePlayer player = null;

    //スキルゲージ
    ReactiveProperty<float> skillGuageRatioProperty;

    ReactiveProperty<EAttributeType> attributeProperty;

    //ヒーローレベル
    ReactiveProperty<int> heroLevelProperty;

    ReactiveProperty<float> hpRatioProperty;

    ReactiveProperty<int> attackProperty;
    ReactiveProperty<int> defenceProperty;
    ReactiveProperty<int> maxHpProperty;

    // カードがクールダウン中か
    ReactiveProperty<bool>[] cardIsCooldownProperty;

    //IL2CPP対応 カード画像
    Image[] CardImages;
    uTweenAlpha[] CardTweenAlphas;           // カードの透明度操作

    // IL2CPP対応　レアリティ
    Image[] CardRarities;

    /// <summary>
    /// Falls back to 0 when no player is assigned; GroupIndex below falls back to -1.
    /// </summary>
    public int GroupId
    {
        get
        {
            return (this.player == null) ? 0 : this.player.GroupId;
        }
    }
    public int GroupIndex
    {
        get
        {
            return (this.player == null) ? -1 : this.player.PlayerInfoLink.groupIndex;
        }
    }

    /// <summary>
    /// Returns false when no toggle is wired, so a panel without one is never selected.
    /// </summary>
    public bool IsSelected()
    {
        if (tglSelected == null)
        {
            return false;
        }
        return tglSelected.isOn;
    }

    private void Start()
    {
        // The caches must exist first, because the cooldown subscriptions made in
        // InitializeProperties reach into CardTweenAlphas, and UniRx runs each subscription at
        // once with the current value.
        InitializeComponentCaches();
        InitializeProperties();

        _updateShowPlayerParams();

        if (tglSelected != null)
        {
            tglSelected.OnValueChangedAsObservable()
                .Subscribe(b =>
                {
                    // Only a switch to on with a player set reports the selection, so the false
                    // set just below is ignored.
                    if (b && this.player != null)
                    {
                        AcBattleGuiBattleWatch.SetSelectedPlayer(this.GroupId, this.GroupIndex);
                    }
                });
            // The toggle starts off and non-interactive until SetPlayer supplies a player.
            tglSelected.isOn = false;
            tglSelected.enabled = false;
        }
        if (imgSelected != null)
        {
            imgSelected.enabled = false;
        }
    }

    private void InitializeComponentCaches()
    {
        // Arrays are sized from the inspector object lists, and each card object is expected to
        // carry both an Image and a uTweenAlpha.
        CardImages = new Image[CardImageObjects.Length];
        CardTweenAlphas = new uTweenAlpha[CardImageObjects.Length];
        CardRarities = new Image[CardRarityObjects.Length];

        for (int i = 0; i < CardImageObjects.Length; i++)
        {
            CardImages[i] = CardImageObjects[i].GetComponent<Image>();
            var tw = CardImageObjects[i].GetComponent<uTweenAlpha>();
            // Tweens start fully opaque and stopped; a cooldown later enables them.
            tw.alpha = 1f;
            tw.enabled = false;
            CardTweenAlphas[i] = tw;
        }

        for (int i = 0; i < CardRarityObjects.Length; i++)
        {
            CardRarities[i] = CardRarityObjects[i].GetComponent<Image>();
        }
    }

    private void InitializeProperties()
    {
        skillGuageRatioProperty = new ReactiveProperty<float>();
        skillGuageRatioProperty.Subscribe(value =>
        {
            PowerImage.fillAmount = value;
        });

        attributeProperty = new ReactiveProperty<EAttributeType>();
        attributeProperty.Subscribe(value =>
        {
            // The sprite arrives through a callback, possibly later, and the colour is applied in
            // the same callback so icon and tint stay matched. For an attribute other than Fire,
            // Water or Tree, the holder calls back with null, which clears the sprite.
            AcBattleGuiResourceHolder.GetCardAtrributeSprite(value, (attributeSprite) => 
            {
                    AttributeImage.sprite = attributeSprite;
                    AttributeImage.color = AcColorDefine.GetColorAttribute(value);
            });
        });

        hpRatioProperty = new ReactiveProperty<float>();
        hpRatioProperty.Subscribe(value =>
        {
            HpImage.fillAmount = value;
        });

        heroLevelProperty = new ReactiveProperty<int>();
        heroLevelProperty.Subscribe(value =>
        {
            LevelText.text = StringBufferTemporary.Sbt.ToString(value);
        });

        attackProperty = new ReactiveProperty<int>();
        attackProperty.Subscribe(value =>
        {
            AttackText.text = StringBufferTemporary.Sbt.ToString(value);
        });

        defenceProperty = new ReactiveProperty<int>();
        defenceProperty.Subscribe(value =>
        {
            DefenceText.text = StringBufferTemporary.Sbt.ToString(value);
        });

        maxHpProperty = new ReactiveProperty<int>();
        maxHpProperty.Subscribe(value =>
        {
            MaxHpText.text = StringBufferTemporary.Sbt.ToString(value);
        });

        // There is one cooldown flag per card object, but the subscriptions below are wired by
        // hand for slots 0 to 3, so the inspector must supply at least four card objects.
        cardIsCooldownProperty = new ReactiveProperty <bool>[CardImageObjects.Length];

        for(int i=0;i<CardImageObjects.Length;i++)
        {
            cardIsCooldownProperty[i] = new ReactiveProperty<bool>();
        }

        cardIsCooldownProperty[0].Subscribe(value =>
        {
            // Alpha is reset to opaque on every change, so a card leaving cooldown mid-blink does
            // not stay faded, and entering cooldown starts the blink from full alpha.
            CardTweenAlphas[0].alpha = 1f;
            CardTweenAlphas[0].enabled = value;
        });

        cardIsCooldownProperty[1].Subscribe(value =>
        {
            CardTweenAlphas[1].alpha = 1f;
            CardTweenAlphas[1].enabled = value;
        });

        cardIsCooldownProperty[2].Subscribe(value =>
        {
            CardTweenAlphas[2].alpha = 1f;
            CardTweenAlphas[2].enabled = value;
        });

        cardIsCooldownProperty[3].Subscribe(value =>
        {
            CardTweenAlphas[3].alpha = 1f;
            CardTweenAlphas[3].enabled = value;
        });
    }


    /// <summary>
    /// Accepts null to clear the slot: the data objects hide, the no-data objects show, and the
    /// toggle and highlight turn off. With a player, the static art is loaded once here rather than
    /// every frame.
    /// </summary>
    public void SetPlayer(AcBattlePlayer player)
    {
        this.player = player;
        _updateShowPlayerParams();

        if (player == null)
        {
            if(tglSelected != null)
            {
                tglSelected.enabled = false;
            }
            if (imgSelected != null)
            {
                imgSelected.enabled = false;
            }
        }
        else
        {
            // Static art is loaded only for a non-null player, since it reads the player's hero
            // and deck.
            SetStaticParameters();
            if (tglSelected != null)
            {
                tglSelected.enabled = true;
            }
            if (imgSelected != null)
            {
                imgSelected.enabled = true;
            }
        }
    }

    void SetStaticParameters()
    {
        PlayerNameText.text = player.GetName();
        // The icon key is the hero's shortcut name, an underscore, and the costume number
        // formatted by ToStringBuilder with width 2.
        AcBattleGuiResourceHolder.GetHeroDeckIcon(StringBufferTemporary.Sbt.i + player.BattleHeroReal.HeroRecordLink.NameShortcut + "_" + StringBufferTemporary.Sbt.ToStringBuilder(player.PlayerInfoLink.heroInfo.costumeNo, 2), (iconSprite) => 
        {
            HeroIconImage.sprite = iconSprite;
        });

        // The four card slots are filled from the first four entries of the deck's card list, and
        // each sprite lands when its own load completes.
        AcBattleGuiResourceHolder.GetCard(player.CardDeckLink.CardRealList[0].MdCardRecordLink.file, (cardSprite) => 
        {
            CardImages[0].sprite = cardSprite;
        });
        AcBattleGuiResourceHolder.GetCard(player.CardDeckLink.CardRealList[1].MdCardRecordLink.file, (cardSprite) => 
        {
            CardImages[1].sprite = cardSprite;
        });
        AcBattleGuiResourceHolder.GetCard(player.CardDeckLink.CardRealList[2].MdCardRecordLink.file, (cardSprite) => 
        {
            CardImages[2].sprite = cardSprite;
        });
        AcBattleGuiResourceHolder.GetCard(player.CardDeckLink.CardRealList[3].MdCardRecordLink.file, (cardSprite) => 
        {
            CardImages[3].sprite = cardSprite;
        });

        for (int i = 0; i < CardRarities.Length; i++)
        {
            _setCardRarity(i);
        }
    }

    void _setCardRarity(int idx)
    {
        // star_max is clamped into 1..11 before it selects the rarity sprite, so a value of 0
        // requests the 1 sprite and 14 requests the 11 sprite.
        AcBattleGuiResourceHolder.GetCardRarity(Mathf.Clamp(this.player.CardDeckLink.CardRealList[idx].MdCardRecordLink.star_max, 1, 11), (aSp) =>
        {
            // idx is a parameter, so each callback keeps its own slot even when the loads finish
            // later.
            CardRarities[idx].sprite = aSp;
        });
    }

    void _updateShowPlayerParams()
    {
        // Exactly one of the two object sets is active at any time.
        bool isActive = (player != null);

        foreach (var obj in PlayerParams)
        {
            obj.SetActive(isActive);
        }

        foreach (var obj in NoDataParams)
        {
            obj.SetActive(!isActive);
        }
    }

    void Update()
    {
        // Nothing is refreshed while the slot is empty, so the properties keep their last values
        // until a new player is set.
        if (player != null)
        {
            skillGuageRatioProperty.Value = player.BattlePlayerSkillGauge.GetFillRatio();
            attributeProperty.Value = player.GetCurrentEquipAttribute();
            heroLevelProperty.Value = player.GetHeroLevel();
            hpRatioProperty.Value = player.HeroLink.GetRatioHp();

            UpdateHeroSpecs();
            UpdateCardStatus();
        }
    }

    void UpdateHeroSpecs()
    {
        //表記ブレの影響を受けないよう算出側の数値もintに変換

        //ステータス補正後の値
        List<AcBattleObjectBuffDebuff> buffDebuffList = player.HeroLink.GetBuffDebuffList();

        //攻撃力表示の更新
        int atk = (int)player.BattleHeroReal.TotalAttack;
        // The buffed value comes from the hero's base total plus the current buff/debuff list, and
        // comparing the truncated base with the truncated result chooses the marker. For example,
        // a base of 120.7 and a buffed 150.2 compare as 120 < 150 and show the up marker, while
        // equal values hide both markers.
        int resultAtk = (int)AcBattleUtility.CalcBuffDebuffParam(player.BattleHeroReal.TotalAttack, buffDebuffList, EBuffDebuffPotencyType.Attack, 0, null, null);
        attackProperty.Value = resultAtk;
        if (atk < resultAtk)
        {
            // Each marker is changed only when its state differs, so the steady case makes no
            // SetActive calls.
            if (!AttackUpObject.activeSelf)
            {
                AttackUpObject.SetActive(true);
            }
            if (AttackDownObject.activeSelf)
            {
                AttackDownObject.SetActive(false);
            }
        }
        else if (atk > resultAtk)
        {
            if (AttackUpObject.activeSelf)
            {
                AttackUpObject.SetActive(false);
            }
            if (!AttackDownObject.activeSelf)
            {
                AttackDownObject.SetActive(true);
            }
        }
        else
        {
            if (AttackUpObject.activeSelf)
            {
                AttackUpObject.SetActive(false);
            }
            if (AttackDownObject.activeSelf)
            {
                AttackDownObject.SetActive(false);
            }
        }

        //防御力表示の更新
        int def = (int)player.BattleHeroReal.TotalDefense;
        // Same scheme as attack, using the Defence potency type and the defence markers.
        int resultDef = (int)AcBattleUtility.CalcBuffDebuffParam(player.BattleHeroReal.TotalDefense, buffDebuffList, EBuffDebuffPotencyType.Defence, 0, null, null);
        defenceProperty.Value = resultDef;
        if (def < resultDef)
        {
            if (!DefenceUpObject.activeSelf)
            {
                DefenceUpObject.SetActive(true);
            }
            if (DefenceDownObject.activeSelf)
            {
                DefenceDownObject.SetActive(false);
            }
        }
        else if (def > resultDef)
        {
            if (DefenceUpObject.activeSelf)
            {
                DefenceUpObject.SetActive(false);
            }
            if (!DefenceDownObject.activeSelf)
            {
                DefenceDownObject.SetActive(true);
            }
        }
        else
        {
            if (DefenceUpObject.activeSelf)
            {
                DefenceUpObject.SetActive(false);
            }
            if (DefenceDownObject.activeSelf)
            {
                DefenceDownObject.SetActive(false);
            }
        }

        //最大HP表示の更新
        maxHpProperty.Value = player.HeroLink.MaxHp;
    }

    void UpdateCardStatus()
    {
        for (int i = 0; i < CardTweenAlphas.Length; i++)
        {
            // Requires the deck's card list to hold at least as many cards as there are tween
            // slots.
            cardIsCooldownProperty[i].Value = player.CardDeckLink.CardRealList[i].BattleCardSystem.IsCoolDown();
        }
    }

    /// <summary>
    /// Syncs the toggle with the camera: it is on only when this player's hero control owns the
    /// player camera, and off for an empty slot.
    /// </summary>
    public void CheckToggleOn()
    {
        if (player == null)
        {
            tglSelected.isOn = false;
            return;
        }
        tglSelected.isOn = AcBattleController.IsPlayerCameraOwner(player.HeroControlLink);
    }



    /// <summary>
    /// Points the camera mode selected in AcBattleGuiBattleWatch at this player's hero. An empty
    /// slot does nothing, and a mode outside the three cases is ignored.
    /// </summary>
    void SetCurrentCameraMode(bool aIsReset = false)
    {
        if (player == null)
        {
            return;
        }
        switch (AcBattleGuiBattleWatch.GetSelectedCameraMode())
        {
        case EBattleCameraMode.Player:
            // プレイヤーカメラ
            AcBattleController.StopLiveCameraCoroutine();
            // With aIsReset the switch goes through the team-camera variant; otherwise the player
            // camera is set directly.
            if (aIsReset)
            {
                AcBattleController.SetPlayerCameraFromTeamCamera(player.HeroControlLink);
            }
            else
            {
                AcBattleController.SetPlayerCamera(player.HeroControlLink);
            }
            break;
        case EBattleCameraMode.Live:
            // LIVEカメラ
            AcBattleController.SetLiveCamera(player.HeroControlLink);
            break;
        case EBattleCameraMode.Overhead:
            // 俯瞰カメラ
            AcBattleController.SetOverheadCamera(player.HeroControlLink);
            break;
        }
    }
}
