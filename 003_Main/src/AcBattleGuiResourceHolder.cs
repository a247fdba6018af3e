/*
 * Static front end that loads UI sprites by building asset paths from a name, type or number and
 * handing the result to a callback. Each getter picks one of five AcResourceCache instances, which
 * are created in Awake and disposed in OnDestroy. The getter then goes through
 * _loadAsyncAssetBundle or _loadAsyncResources, which differ only in the flag passed to LoadAsync;
 * only the attribute icons use the latter. Every loaded object passes through _getSprite, so a
 * Texture2D asset is converted to a Sprite before the callback sees it.
 */
using System;

using UnityEngine;

public class AcBattleGuiResourceHolder : Singleton<AcBattleGuiResourceHolder>
{
    /// <summary>
    /// Indexed by the cut-in type cast to int, so the enum values must be 0 and 1 in this order.
    /// </summary>
    private static string[] m_CutInTypePrefix = new string[]
    {
        string.Empty, // NORMAL
        "dead_", // DEAD
    };

    private AcResourceCache m_cutin;
    private AcResourceCache m_num;
    private AcResourceCache m_cardAttribute;
    private AcResourceCache m_etc;
    private AcResourceCache m_heroCard;

    /// <summary>
    /// An unknown attribute calls back synchronously with null instead of loading; the three known
    /// attributes each map to a suffix.
    /// </summary>
    public static void GetCardAtrributeSprite(EAttributeType aAttr, Action<Sprite> aCallback)
    {
        string name = string.Empty;
        switch (aAttr)
        {
        case EAttributeType.Fire:
            name = "fire00";
            break;
        case EAttributeType.Water:
            name = "water00";
            break;
        case EAttributeType.Tree:
            name = "tree00";
            break;
        default:
            aCallback(null);
            return;
        }
        Instance._loadAsyncResources(Instance.m_cardAttribute, StringBufferTemporary.Sbt.i + "Common/ui_cmn_icon_type_" + name, aCallback);
    }

    /// <summary>
    /// Same mapping as GetCardAtrributeSprite, but with the deck-type path.
    /// </summary>
    public static void GetCardAttributeRatioBase(EAttributeType aAttr, Action<Sprite> aCallback)
    {
        string name = string.Empty;
        switch (aAttr)
        {
        case EAttributeType.Fire:
            name = "fire00";
            break;
        case EAttributeType.Water:
            name = "water00";
            break;
        case EAttributeType.Tree:
            name = "tree00";
            break;
        default:
            aCallback(null);
            return;
        }
        Instance._loadAsyncResources(Instance.m_cardAttribute, StringBufferTemporary.Sbt.i + "Common/ui_cmn_deck_type_" + name, aCallback);
    }

    public static void GetCutInSprite(string filePath, Action<Sprite> aCallback)
    {
        // Takes a full path, such as one returned by GetCutInSpritePath.
        Instance._loadAsyncAssetBundle(Instance.m_cutin, filePath, aCallback);
    }

    public static string GetCutInSpritePath(HeroCutInType aType, string aFileName, int aPatternId)
    {
        // The dead type adds its prefix before the file name, and the pattern id is formatted by
        // ToStringBuilder with width 2.
        return StringBufferTemporary.Sbt.i + "Hero/ui_battle_hero_cutin_" + m_CutInTypePrefix[(int)aType] + aFileName + "_" + StringBufferTemporary.Sbt.ToStringBuilder(aPatternId, 2);
    }

    public static void GetNum(int aNum, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_num, StringBufferTemporary.Sbt.i + "Battle/UI/num/ui_num_scoretable_" + StringBufferTemporary.Sbt.ToStringBuilder(aNum, 2), aCallback);
    }

    public static void GetAlphabet(string aAlphabet, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_num, StringBufferTemporary.Sbt.i + "Battle/UI/num/ui_num_alphabet_" + aAlphabet, aCallback);
    }

    public static void GetCardRarity(int aRarity, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_num, StringBufferTemporary.Sbt.i + "CardUI/Star/ui_game_deck_star" + StringBufferTemporary.Sbt.ToStringBuilder(aRarity, 2), aCallback);
    }

    public static void GetMissionTypeIcon(int aMissionType, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_etc, StringBufferTemporary.Sbt.i + "Icon/ui_ms_type_" + StringBufferTemporary.Sbt.ToStringBuilder(aMissionType, 4), aCallback);
    }

    /// <summary>
    /// A term type other than 30, 40, 20 or 10 leaves the name empty, so the request still goes out
    /// for the bare prefix path.
    /// </summary>
    public static void GetMissionTermTypeIcon(int aMissionTermType, Action<Sprite> aCallback)
    {
        string name = string.Empty;
        switch (aMissionTermType)
        {
            case 30: name = "Daily"; break;     // デイリー
            case 40: name = "Weekly"; break;    // ウィークリー
            case 20: name = "Tutorial"; break;  // チュートリアル
            case 10: name = "Event"; break;     // イベント
        }
        Instance._loadAsyncAssetBundle(Instance.m_etc, StringBufferTemporary.Sbt.i + "Icon/ui_icon_Mission_" + name, aCallback);
    }

    public static void GetRewardTypeIcon(int aRewardType, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_etc, StringBufferTemporary.Sbt.i + "Icon/ui_reward_type_" + StringBufferTemporary.Sbt.ToStringBuilder(aRewardType, 4), aCallback);
    }

    public static void GetHeroIcon(string aShortcutName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_heroCard, StringBufferTemporary.Sbt.i + "Hero/ui_game_hero_" + aShortcutName, aCallback);
    }

    public static void GetHeroDeckIcon(string aShortcutName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_heroCard, StringBufferTemporary.Sbt.i + "Hero/ui_game_deck_" + aShortcutName, aCallback);
    }

    /// <summary> ヒーローの顔アイコンを取得する </summary>
    public static void GetHeroPhoto(string aShortcutName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_heroCard, StringBufferTemporary.Sbt.i + "HeroHome/ui_Main_MenuAccountRoot_HERO_" + aShortcutName, aCallback);
    }

    /// <summary>
    /// Must build exactly the path that GetHeroPhoto used, since the cache entry is looked up by
    /// that string.
    /// </summary>
    public static void UnloadHeroPhoto(string aShortcutName)
    {
        string sbt = StringBufferTemporary.Sbt.i + "HeroHome/ui_Main_MenuAccountRoot_HERO_" + aShortcutName;
        Instance.m_heroCard.Unload(sbt);
    }

    public static void GetCard(string aShortcutName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_heroCard, StringBufferTemporary.Sbt.i + "CardUI/Deck00/ui_game_deck_" + aShortcutName, aCallback);
    }

    public static void GetChatIcon(string aIconName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_etc, StringBufferTemporary.Sbt.i + "Icon/" + aIconName, aCallback);
    }

    public static void GetDeamonIcon(string aIconName, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_etc, StringBufferTemporary.Sbt.i + "Icon/" + aIconName, aCallback);
    }

    /// <summary>
    /// Uses the path as given, with no prefix added.
    /// </summary>
    public static void GetIcon(string aIconPath, Action<Sprite> aCallback)
    {
        Instance._loadAsyncAssetBundle(Instance.m_etc, aIconPath, aCallback);
    }

    protected override void OnDestroy()
    {
        // Disposes every cache before the base singleton teardown.
        m_cutin.Dispose();
        m_num.Dispose();
        m_cardAttribute.Dispose();
        m_etc.Dispose();
        m_heroCard.Dispose();
        base.OnDestroy();
    }

    protected override void Awake()
    {
        base.Awake();
        // The caches are created here; if one is still null, the loaders return without calling
        // the callback.
        m_cutin = new AcResourceCache();
        m_num = new AcResourceCache();
        m_cardAttribute = new AcResourceCache();
        m_etc = new AcResourceCache();
        m_heroCard = new AcResourceCache();
    }

    private Sprite _getSprite(UnityEngine.Object aObj)
    {
        if (aObj == null)
        {
            return null;
        }

        // A Sprite asset is used directly, a Texture2D is wrapped through AcGameUtility, and any
        // other type yields null.
        Sprite cutInSprite = aObj as Sprite;
        if (cutInSprite == null)
        {
            Texture2D cutInTex = aObj as Texture2D;
            if (cutInTex != null)
            {
                cutInSprite = AcGameUtility.ConvertTextureToSprite(cutInTex);
            }
        }

        if (cutInSprite != null)
        {
            // The sprite takes the source asset's name, which also names a sprite built from a
            // texture.
            cutInSprite.name = aObj.name;
        }

        return cutInSprite;
    }
    private void _loadAsyncAssetBundle(AcResourceCache aCache, string aPath, Action<Sprite> aCallback)
    {
        // A null cache or an empty path returns quietly without invoking the callback, so callers
        // get no answer at all in those cases.
        if (aCache == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(aPath))
        {
            return;
        }

        aCache.LoadAsync(aPath, false,
            delegate (UnityEngine.Object aObj)
            {
                // A null callback is allowed; the load still runs.
                if (aCallback != null)
                {
                    aCallback(Instance._getSprite(aObj));
                }
            }
        );
    }

    private void _loadAsyncResources(AcResourceCache aCache, string aPath, Action<Sprite> aCallback)
    {
        if (aCache == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(aPath))
        {
            return;
        }

        // Passing true here is the only difference from _loadAsyncAssetBundle.
        aCache.LoadAsync(aPath, true,
            delegate (UnityEngine.Object aObj)
            {
                if (aCallback != null)
                {
                    aCallback(Instance._getSprite(aObj));
                }
            }
        );
    }
}
