/*
 * Stateless static helpers used across the game: frame-scaled easing toward a target for float,
 * Vector3 and Quaternion; batch control of uTweener arrays; sprite, canvas and UI widget helpers;
 * the fire/water/tree affinity cycle and its conversions; and lookups into master data and game
 * singletons. Every tween-array method first passes the IsEnableTweenList guard and then hands
 * each entry to the single-tween helper, which skips null entries. Nothing is stored between
 * calls; the only outside state read comes from singleton and master-data instances.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// ゲーム内ユーティリティ
/// </summary>
public static class AcGameUtility
{
    /// <summary>
    /// 補間計算(float)
    /// </summary>
    static public float CalcInterpolation(float aNow, float aTarget, float aInter, float aDeltaTime)
    {
        // A near-zero rate means no easing at all: the value snaps to the target at once.
        if (aInter < Mathf.Epsilon)
            return aTarget;

        // Delta time is clamped to 0..1, so a long frame hitch cannot push the step factor past
        // aInter.
        aDeltaTime = Mathf.Clamp01(aDeltaTime);

        float diff = aTarget - aNow;
        float move = diff * aInter * aDeltaTime;
        float moveAbs = Mathf.Abs(move);

        // Snapping here stops endless tiny approach steps and overshoot. Example: now 0, target
        // 10, aInter 5, dt 0.016 gives move 0.8 and returns 0.8; with aInter 100 and dt 0.02 the
        // move of 20 exceeds the distance 10 and returns 10. A zero dt gives move 0 and therefore
        // also snaps to the target.
        if (moveAbs < 0.001f ||                         // 微小時
            moveAbs > Mathf.Abs(diff) - Mathf.Epsilon)  // 超過時
        {
            aNow = aTarget;
        }
        else
        {
            aNow += move;
        }

        return aNow;
    }

    /// <summary>
    /// 補間計算(Vector3)
    /// </summary>
    static public Vector3 CalcInterpolation(Vector3 aNow, Vector3 aTarget, float aInter, float aDeltaTime, float aMaxSpeed = 0f)
    {
        // Unlike the float overload, small steps are not snapped here, so a zero dt returns aNow
        // unchanged.
        aDeltaTime = Mathf.Clamp01(aDeltaTime);

        var diff = aTarget - aNow;
        var distance = diff.magnitude;
        var move = distance * aInter * aDeltaTime;

        // Returns the target when already within 0.00001, when this step would pass it, or when
        // the rate is near zero.
        if (distance < 0.00001f ||
            distance < (move - Mathf.Epsilon) ||    // 超過時
            aInter < Mathf.Epsilon)
        {
            return aTarget;
        }

        // 移動量が最大速度を超えない
        if (aMaxSpeed > Mathf.Epsilon &&
            move > aMaxSpeed)
        {
            // aMaxSpeed caps the distance of this single call, not a per-second rate, since move
            // already includes dt; 0 disables the cap. Example: from the origin toward (10,0,0)
            // with aInter 5 and dt 0.1, move is 5; with aMaxSpeed 2 the result is (2,0,0), without
            // it (5,0,0).
            return aNow + diff.normalized * aMaxSpeed;
        }

        return aNow + diff * (aInter * aDeltaTime);
    }

    /// <summary>
    /// 補間計算(Quaternion)
    /// </summary>
    static public Quaternion CalcInterpolation(Quaternion aNow, Quaternion aTarget, float aInter, float aDeltaTime)
    {
        if (aInter < Mathf.Epsilon)
            return aTarget;

        // The slerp fraction is rate times dt clamped to 0..1, so aInter 4 at dt 0.1 moves 40% of
        // the remaining angle and any product at or above 1 lands on the target.
        float t = Mathf.Clamp01(aInter * aDeltaTime);

        return Quaternion.Slerp(aNow, aTarget, t);
    }

    /// <summary>
    /// TWリスト有効フラグ取得
    /// </summary>
    public static bool IsEnableTweenList(uTweener[] aTwList)
    {
        // False for null or empty arrays; a non-empty array whose entries are all null still
        // counts as enabled.
        return aTwList != null && 0 < aTwList.Length;
    }

    /// <summary>
    /// TWリスト有効フラグ設定
    /// </summary>
    public static void SetIsEnableTweenList(uTweener[] aTwList, bool aIsEnable)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return;
        }

        for (int i = 0; i < aTwList.Length; ++i)
        {
            // Null slots are skipped rather than throwing.
            if (aTwList[i] == null) continue;
            aTwList[i].enabled = aIsEnable;
        }
    }

    /// <summary>
    /// TW再生
    /// </summary>
    public static void PlayTweenBegining(uTweener aTw, bool aIsPlayForward = true)
    {
        // The list variants pass every slot straight here and rely on this check to skip nulls;
        // true maps to PlayDirection.Forward and false to Reverse.
        if (aTw == null)
        {
            return;
        }

        aTw.RePlayCustom(
            aIsPlayForward ? PlayDirection.Forward : PlayDirection.Reverse);
    }

    /// <summary>
    /// TW再生
    /// </summary>
    public static void PlayTweenListBegining(uTweener[] aTwList, bool aIsPlayForward)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return;
        }


        for (int i = 0; i < aTwList.Length; ++i)
        {
            PlayTweenBegining(aTwList[i], aIsPlayForward);
        }
    }

    /// <summary>
    /// TW再生
    /// </summary>
    public static void PlayTweenListBegining(uTweener[] aTwList, bool aIsPlayForward, int aCount)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return;
        }

        if (aCount <= 0)
        {
            return;
        }

        // Plays only the first aCount entries, capped at the array length: with 3 tweens and
        // aCount 5 all three play, with aCount 2 only indices 0 and 1.
        var count = aTwList.Length >= aCount ? aCount : aTwList.Length;

        for (int i = 0; i < count; ++i)
        {
            PlayTweenBegining(aTwList[i], aIsPlayForward);
        }
    }

    /// <summary>
    /// TWスキップ再生
    /// </summary>
    public static void PlayTweenSkip(uTweener aTw, bool aIsPlayForward)
    {
        if (aTw == null)
        {
            return;
        }

        aTw.SkipCustom(
            aIsPlayForward ? PlayDirection.Forward : PlayDirection.Reverse);
    }

    /// <summary>
    /// TWスキップ再生
    /// </summary>
    public static void PlayTweenListSkip(uTweener[] aTwList, bool aIsPlayForward)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return;
        }

        for (int i = 0; i < aTwList.Length; ++i)
        {
            PlayTweenSkip(aTwList[i], aIsPlayForward);
        }
    }

    /// <summary>
    /// TWスキップ再生
    /// </summary>
    public static void PlayTweenListSkip(uTweener[] aTwList, bool aIsPlayForward, int aCount)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return;
        }

        if (aCount <= 0)
        {
            return;
        }

        // Same cap as the play variant; zero or negative counts were already rejected above.
        var count = aTwList.Length >= aCount ? aCount : aTwList.Length;

        for (int i = 0; i < count; ++i)
        {
            PlayTweenSkip(aTwList[i], aIsPlayForward);
        }
    }

    /// <summary>
    /// TW終了時コールバック登録
    /// </summary>
    public static bool RegistTweenListEndCallback(uTweener[] aTwList, UnityEngine.Events.UnityAction aTweenEndCallback)
    {
        if (!IsEnableTweenList(aTwList))
        {
            return false;
        }

        if (aTweenEndCallback == null)
        {
            return false;
        }

        // The callback goes on the tween that ends last, judged by delay + duration. Ties keep the
        // earliest index, and if every total is 0 it falls back to the first non-null entry.
        float totalTime = 0f;
        int maxIdx = 0;

        // Example: entries [null, delay 0.2 + duration 1.0, delay 0.5 + duration 0.5] pick index
        // 1, because index 0 is null and 1.0 at index 2 does not beat 1.2.
        for (int i = 0; i < aTwList.Length; i++)
        {
            if (aTwList[i] == null) continue;

            float nowTime = aTwList[i].delay + aTwList[i].duration;

            // The null test on the current pick lets the first non-null entry replace a null index
            // 0 even when its total is 0.
            if (totalTime < nowTime || aTwList[maxIdx] == null)
            {
                totalTime = nowTime;
                maxIdx = i;
            }
        }

        // Reached only when every entry is null, so no listener is added.
        if (aTwList[maxIdx] == null)
        {
            return false;
        }

        // AddListener appends, so registering the same callback twice makes it run twice when the
        // tween finishes.
        aTwList[maxIdx].onFinished.AddListener(aTweenEndCallback);

        return true;
    }

    /// <summary>
    /// 対象GOのCanvasを取得して、ルートCanvasがあればそのWorldCameraを返す
    /// </summary>
    public static Camera GetCanvasCamera(GameObject aGo)
    {
        // Only Canvas components on aGo itself are searched, not its parents or children; the
        // first root canvas found supplies the camera.
        Canvas[] canvasList = aGo.GetComponents<Canvas>();

        if ( LcUtility.IsNullOrEmptyArray(canvasList) ) return null;

        for ( int i = 0; i < canvasList.Length; ++i )
        {
            if ( canvasList[i].isRootCanvas )
            {
                return canvasList[i].worldCamera;
            }
        }

        return null;
    }

    /// <summary>
    /// Textureからスプライトに変換
    /// </summary>
    static public Sprite ConvertTextureToSprite(Texture2D aTex)
    {
        if (aTex == null)
        {
            return null;
        }

        // Covers the whole texture with a centred pivot; each call creates a new Sprite.
        return Sprite.Create(
            aTex,
            new Rect(0f, 0f, aTex.width, aTex.height),
            new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Object(SpriteかTexture2D)から、Spriteを取得.
    /// Texture2Dの場合は変換したSpriteを返す
    /// </summary>
    static public Sprite GetSprite(UnityEngine.Object aObj)
    {
		if (aObj == null)
		{
			return null;
		}
		
        // A Sprite argument is returned as the same instance, so the renaming below applies to
        // that sprite itself; any type other than Sprite or Texture2D yields null.
        var sprite = aObj as Sprite;

        if (sprite == null)
        {
            var tex = aObj as Texture2D;

            if (tex != null)
            {
                sprite = AcGameUtility.ConvertTextureToSprite((aObj) as Texture2D);
            }
        }

        if (sprite != null)
        {
            sprite.name = aObj.name;
        }

        return sprite;
    }

    static public Sprite GetSpriteFromAtlasGameObject(GameObject aGo)
    {
        if (aGo == null) return null;

        // The prefab is cloned only to read its SpriteRenderer; the returned sprite is the
        // referenced sprite asset, so destroying the clone does not destroy it.
        GameObject inst = GameObject.Instantiate(aGo) as GameObject;

        SpriteRenderer sr = inst.GetComponent<SpriteRenderer>();

        //No supported asset
        if (sr == null)
        {
            GameObject.Destroy(inst);
            return null;
        }

        Sprite spr = sr.sprite;

        GameObject.Destroy(inst);

        return spr;
    }
    /// <summary>
    /// Keeps the image's RGB and replaces only alpha: colour (0.2, 0.4, 0.6, 1) with aAlpha 0.5
    /// gives (0.2, 0.4, 0.6, 0.5); a null image gives white at that alpha.
    /// </summary>
    static public Color GetImageRgba(Image aImg, float aAlpha)
    {
        if (aImg == null)
        {
            return new Color(1f, 1f, 1f, aAlpha);
        }

        Color col = aImg.color;

        col.a = aAlpha;

        return col;
    }
    /// <summary>
    /// Textにテキスト設定.
    /// Textがnullの時は何もしない
    /// </summary>
	static public void SetTextAndTextColor(Text aText, string aStr, Color aColor)
	{
		if (aText == null)
		{
			return;
		}

		aText.text = aStr;
		aText.color = aColor;
	}

    /// <summary>
    /// Imageの配列に対して.spriteを設定する
    /// </summary>
    static public void SetSpriteToImageList(Image[] aList, Sprite aSprite)
    {
        if (LcUtility.IsNullOrEmptyArray(aList)) return;

        for (int i = 0; i < aList.Length; i++)
        {
            // Every element receives the same sprite, and passing null clears them all.
            aList[i].sprite = aSprite;
        }
    }

    /// <summary>
    /// Imageの配列に対して有効無効設定
    /// </summary>
    static public void SetIsImageGameObjectActiveArray(Image[] aList, bool aIsActive)
    {
        if (LcUtility.IsNullOrEmptyArray(aList))
        {
            return;
        }

        for (int i = 0; i < aList.Length; ++i)
        {
            // Toggles each image's whole GameObject, not just the Image component.
            LcUtility.SetIsGameObjectActive(aList[i].gameObject, aIsActive);
        }
    }

    /// <summary>
    /// Linear, unclamped interpolation: min 100, max 300, ratio 0.25 gives 150, while ratio 1.5
    /// extrapolates to 400.
    /// </summary>
    static public float CalcGrowthParamFloat(float aMinValue, float aMaxValue, float aRatio)
    {
        float fullLenth = aMaxValue - aMinValue;
        return aMinValue + (fullLenth * aRatio);
    }

    /// <summary>
    /// 相性有利属性を取得
    /// </summary>
    public static EAttributeType GetAdvantageAttributeType(EAttributeType aAttributeType)
    {
        // The cycle is Fire beats Tree, Water beats Fire, Tree beats Water; this returns the
        // attribute the argument is strong against, and None for any value outside the three.
        switch (aAttributeType)
        {
            case EAttributeType.Fire:
                return EAttributeType.Tree;
            case EAttributeType.Water:
                return EAttributeType.Fire;
            case EAttributeType.Tree:
                return EAttributeType.Water;
        }

        return EAttributeType.None;
    }

    /// <summary>
    /// 相性不利属性を取得
    /// </summary>
    public static EAttributeType GetDisadvantageAttributeType(EAttributeType aAttributeType)
    {
        // Returns the attribute that beats the argument, the inverse direction of the cycle above.
        switch (aAttributeType)
        {
            case EAttributeType.Fire:
                return EAttributeType.Water;
            case EAttributeType.Water:
                return EAttributeType.Tree;
            case EAttributeType.Tree:
                return EAttributeType.Fire;
        }

        return EAttributeType.None;
    }

    /// <summary>
    /// 相性有利属性判定
    /// </summary>
    public static bool IsWinAttributeType(EAttributeType aAttackerAttributeType, EAttributeType aDamagedAttributeType)
    {
        // For the three elements this matches GetAdvantageAttributeType(attacker) == damaged; any
        // other attacker never wins.
        switch (aAttackerAttributeType)
        {
            case EAttributeType.Fire:
                return aDamagedAttributeType == EAttributeType.Tree;
            case EAttributeType.Water:
                return aDamagedAttributeType == EAttributeType.Fire;
            case EAttributeType.Tree:
                return aDamagedAttributeType == EAttributeType.Water;
        }

        return false;
    }

    /// <summary>
    /// attack_attr -> card_attr
    /// </summary>
    public static EAttributeType ConvertAtkAttrToCardAttr(battle.ATK_ATTR aAttr)
    {
        // The value is tested as a bitmask in fire, water, tree order, so a value carrying both
        // the FIRE and WATER bits converts to Fire.
        if ((aAttr & battle.ATK_ATTR.FIRE) == battle.ATK_ATTR.FIRE)
        {
            return EAttributeType.Fire;
        }

        if ((aAttr & battle.ATK_ATTR.WATER) == battle.ATK_ATTR.WATER)
        {
            return EAttributeType.Water;
        }

        if ((aAttr & battle.ATK_ATTR.TREE) == battle.ATK_ATTR.TREE)
        {
            return EAttributeType.Tree;
        }

        return EAttributeType.None;
    }

    /// <summary>
    /// card_attr -> attack_attr
    /// </summary>
    public static battle.ATK_ATTR ConvertCardAttrToAtkAttr(EAttributeType aAttr)
    {
        switch (aAttr)
        {
            case EAttributeType.Fire:
                return battle.ATK_ATTR.FIRE;
            case EAttributeType.Water:
                return battle.ATK_ATTR.WATER;
            case EAttributeType.Tree:
                return battle.ATK_ATTR.TREE;
        }

        return battle.ATK_ATTR.NONE;
    }

    /// <summary>
    /// 属性名テキスト
    /// </summary>
    public static string GetAttributeText(EAttributeType aAttr)
    {
        switch (aAttr)
        {
            // Tree uses the WOOD text entry; None and every other value fall through to the NONE
            // entry.
            case EAttributeType.Fire: return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_ATTR_FIRE);
            case EAttributeType.Water: return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_ATTR_WATER);
            case EAttributeType.Tree: return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_ATTR_WOOD);
        }

        return AcMasterDataText.GetText(TEXT_ID_COMMON.TX_COMMON_ATTR_NONE);
    }

    /// <summary>
    /// grow_type_infoのratio_levelからカーブを見ながら伸び率の割合を算出して返す
    /// </summary>
    /// <param name="aGrowthTypeRatioLevel">grow_typeの値</param>
    /// <param name="aLevel">判定を行いたいレベル値</param>
    public static float GetLevelGrowthRatio(int aGrowthTypeRatioLevel, int aLevel)
    {
        // Levels outside 1..99 are clamped before the lookup (level 150 reads the 99 row, 0 reads
        // row 1), and the ratio read from master data is clamped to 0..1.
        int level = Mathf.Clamp(aLevel, 1, 99);
        float ratio = Singleton<AcMasterDataHeroLevel>.Instance.GetRatioByIdLevel(aGrowthTypeRatioLevel, level);
        ratio = Mathf.Clamp(ratio, 0f, 1f);
        
        return ratio;
    }

    /// <summary>
    /// 指定されたボイスにあった口パク再生リソースが存在したら再生する
    /// </summary>
    public static void PlayHeroVoiceRipSync(AcMasterDataSoundVoiceRecord aRecord, Vector3 aPosition, AcHeroFaceTextureController aHeroFaceController)
    {
        if (aRecord == null)
        {
            return;
        }

        // Without a record or a file path nothing plays; the voice plays even when no face
        // controller is given, and lip sync is added only when one is.
        string filePath = aRecord.@file;

        if (string.IsNullOrEmpty(filePath))
        {
            return;
        }

        AcAudioManager.PlayVoice3D(filePath, aPosition, 0f, 0f);

        //口パクさせつつボイスを再生
        if (aHeroFaceController != null)
        {
            aHeroFaceController.PlayLipSync(aRecord, 0f, 0);
        }
    }

    /// <summary>
    /// カスタムバトルかどうか
    /// </summary>
    public static bool IsCustomBattle()
    {
        if (Singleton<AcGameStatus>.Instance == null)
        {
            return false;
        }

        // True only when the status singleton exists, has a battle room, and that room's type is
        // FRIEND.
        return Singleton<AcGameStatus>.Instance.battleRoom != null &&
            Singleton<AcGameStatus>.Instance.battleRoom.battleType == common.BattleType.FRIEND;
    }

    /// <summary>
    /// 観戦かリプレイかどうか
    /// </summary>
    public static bool IsReplayOrSpectateBattle()
    {
        return AcBattleController.IsReplayOrSpectate();
    }

    /// <summary>
    /// フォロー上限を取得
    /// </summary>
    public static int GetFollowLimit(int aFollowerCount)
    {
        // Falls back to a limit of 20 when either master row is missing.
        var dataUpgrade = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_UPGRADE");
        var dataLimit = AcMasterDataAll.GetById("ACCOUNT_FOLLOW_LIMIT");

        if (dataUpgrade == null || dataLimit == null)
        {
            return 20;
        }

        int currentLv = 0;

        // param2..param6 of the upgrade row are follower thresholds checked from the highest down,
        // and the first one met picks the same-numbered param of the limit row. Example:
        // thresholds 10, 50, 100, 500, 1000 with 60 followers fail param6 to param4, meet param3
        // at 50, give level 2 and return dataLimit.param3; fewer than param2 followers return
        // param1.
        if ((int)dataUpgrade.param6 <= aFollowerCount)
            currentLv = 5;
        else if ((int)dataUpgrade.param5 <= aFollowerCount)
            currentLv = 4;
        else if ((int)dataUpgrade.param4 <= aFollowerCount)
            currentLv = 3;
        else if ((int)dataUpgrade.param3 <= aFollowerCount)
            currentLv = 2;
        else if ((int)dataUpgrade.param2 <= aFollowerCount)
            currentLv = 1;

        switch (currentLv)
        {
            case 1:
                return (int)dataLimit.param2;
            case 2:
                return (int)dataLimit.param3;
            case 3:
                return (int)dataLimit.param4;
            case 4:
                return (int)dataLimit.param5;
            case 5:
                return (int)dataLimit.param6;
        }

        return (int)dataLimit.param1;
    }
}
