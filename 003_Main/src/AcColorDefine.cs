/*
 * Holds the game's UI color palette as serializable groups on a singleton instance, so values set
 * in the Inspector replace the field defaults. Static lookups map card attributes, team sides,
 * group ids and reward tiers onto those groups. The attribute and team lookups first check
 * Singleton<AcColorDefine>.IsValid and return Color.black when there is no instance or the enum
 * value has no case. The target UI and time reward getters read Instance directly without that
 * check. Team colors go through a private helper that scales RGB by a factor and then forces alpha
 * back to 1.
 */
using UnityEngine;

public class AcColorDefine : Singleton<AcColorDefine>
{
    /// <summary>
    /// Static half-transparent black; Unity does not serialize static fields, so it is not part of
    /// the Inspector-edited palette.
    /// </summary>
    public static Color C_00_00_00_05 = new Color(0f, 0f, 0f, 0.5f);

    //カードカラー
    [System.Serializable]
    public class CardColor
    {
        /// <summary>
        /// Both GetColorAttribute overloads resolve to these three colors, so Tree and WOOD from
        /// the two attribute enums both yield the tree color.
        /// </summary>
        public Color fire = new Color(1f,74f/255f,47f/255f,1f);
        public Color water = new Color(47f/255f,128f/255f,245f/255f,1f);
        public Color tree = new Color(24f/255f,160f/255f,4f/255f,1f);
    }
    /// <summary>
    /// Each group is an instance field with defaults; the static getters reach it through
    /// Singleton&lt;AcColorDefine&gt;.Instance, so callers see the scene instance's serialized
    /// values.
    /// </summary>
    [SerializeField] CardColor m_CardColor = new CardColor();

    /// チームの色.
    [System.Serializable]
    public class TeamColor
    {
        /// <summary>
        /// The alpha given here never reaches callers, because _getTeamSideColor overwrites alpha
        /// with 1 after scaling.
        /// </summary>
        public Color friend = new Color(231f / 255f, 218f / 255f, 0f / 255f, 1f);   // 味方.
        public Color enemy = new Color(206f / 255f, 54f / 255f, 226f / 255f, 1f);  // 敵.
        public Color free = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);   // フリー.
    }
    [SerializeField]    TeamColor m_TeamColor = new TeamColor();

    /// チームのUI名前の色.
    [System.Serializable]
    public class TeamUINameColor
    {
        /// <summary>
        /// Unlike the team colors, these keep their alpha of 199/255 (about 0.78), since
        /// _getTeamUINameColor returns them unchanged.
        /// </summary>
        public Color team1 = new Color(27f / 255f, 42f / 255f, 122f / 255f, 199f / 255f);   // Team1.
        public Color team2 = new Color(122f / 255f, 30f / 255f, 30f / 255f, 199f / 255f);    // Team2.
        public Color free = new Color(255f / 255f, 255f / 255f, 255f / 255f, 199f / 255f);    // フリー.
    }
    [SerializeField] TeamUINameColor m_TeamUINameColor = new TeamUINameColor();

    //対象のUIの色
    [System.Serializable]
    public class TargetUIColor
    {
        /// <summary>
        /// Both target colors are semi-transparent at 160/255 (about 0.63); normal has the same RGB
        /// as the default tree card color.
        /// </summary>
        public Color normal = new Color(24f / 255f, 160f / 255f, 4f / 255f, 160f / 255f);       // 通常
        public Color engage = new Color(255f / 255f, 122f / 255f, 0f / 255f, 160f / 255f);    // エンゲージ時
    }
    [SerializeField] TargetUIColor m_TargetUIColor = new TargetUIColor();

    //リセマラリワードアイコンの色
    [System.Serializable]
    public class TimeRewardIconColor
    {
        /// <summary>
        /// Indexed by reward tier 1 to 6 in GetTimeRewardIconColor, in field order.
        /// </summary>
        public Color normal = new Color(103f / 255f, 65f / 255f, 49f / 255f, 255f / 255f);
        public Color silver = new Color(192f / 255f, 192f / 255f, 192f / 255f, 255f / 255f);
        public Color gold = new Color(230f / 255f, 180f / 255f, 34f / 255f, 255f / 255f);
        public Color platinum = new Color(229f / 255f, 228f / 255f, 226f / 255f, 255f / 255f);
        public Color ext1 = new Color(73f / 255f, 0f / 255f, 127f / 255f, 255f / 255f);
        public Color ext2 = new Color(167f / 255f, 107f / 255f, 223f / 255f, 255f / 255f);
    }
    [SerializeField] TimeRewardIconColor m_TimeRewardIconColor = new TimeRewardIconColor();

    //リセマラリワードフォントの色
    [System.Serializable]
    public class TimeRewardFontColor
    {
        /// <summary>
        /// Same defaults as the icon group but serialized separately, so font and icon colors for a
        /// tier can be set independently.
        /// </summary>
        public Color normal = new Color(103f / 255f, 65f / 255f, 49f / 255f, 255f / 255f);
        public Color silver = new Color(192f / 255f, 192f / 255f, 192f / 255f, 255f / 255f);
        public Color gold = new Color(230f / 255f, 180f / 255f, 34f / 255f, 255f / 255); 
        public Color platinum = new Color(229f / 255f, 228f / 255f, 226f / 255f, 255f / 255f);
        public Color ext1 = new Color(73f / 255f, 0f / 255f, 127f / 255f, 255f / 255f);
        public Color ext2 = new Color(167f / 255f, 107f / 255f, 223f / 255f, 255f / 255f);
    }
    [SerializeField] TimeRewardFontColor m_TimeRewardFontColor = new TimeRewardFontColor();

    /**
     * 属性に対する色を取得.
     */
    public static Color GetColorAttribute(EAttributeType aAttribute)
    {
        // Without a live singleton the result is opaque black instead of an exception.
        if(! Singleton<AcColorDefine>.IsValid ) { return Color.black; }
        switch( aAttribute )
        {
            case EAttributeType.Fire:   { return Singleton<AcColorDefine>.Instance.m_CardColor.fire; }
            case EAttributeType.Water:  { return Singleton<AcColorDefine>.Instance.m_CardColor.water; }
            case EAttributeType.Tree:   { return Singleton<AcColorDefine>.Instance.m_CardColor.tree; }
        }
        // An attribute with no case here, such as a fourth enum value, also yields black.
        return Color.black;
    }

    /**
     * 属性に対する色を取得.
     */
    public static Color GetColorAttribute(structure.AttributeType aAttribute)
    {
        if(! Singleton<AcColorDefine>.IsValid ) { return Color.black; }
        switch( aAttribute )
        {
            case structure.AttributeType.FIRE:   { return Singleton<AcColorDefine>.Instance.m_CardColor.fire; }
            case structure.AttributeType.WATER:  { return Singleton<AcColorDefine>.Instance.m_CardColor.water; }
            case structure.AttributeType.WOOD:   { return Singleton<AcColorDefine>.Instance.m_CardColor.tree; }
        }
        return Color.black;
    }

    /**
     * チームサイドの色を取得（名前などの色）.
     */
    public static Color GetTeamSideColorFont( ETeamSide aTeamSide )
    {
        // A factor of 1 leaves the team color unchanged apart from alpha.
        return _getTeamSideColor( aTeamSide, 1f );
    }

    /**
     * チームサイドの色を取得（名前などの色）.
     */
    public static Color GetTeamSideColorHalfFont( ETeamSide aTeamSide )
    {
        // A factor of 0.5 halves each RGB channel, e.g. the friend default (231, 218, 0)/255
        // becomes about (0.45, 0.43, 0) at alpha 1.
        return _getTeamSideColor( aTeamSide, 0.5f );
    }
    
    /**
     * チームサイドの色を取得.
     */
    private static Color _getTeamSideColor( ETeamSide aTeamSide, float aDenom )
    {
        if(! Singleton<AcColorDefine>.IsValid ) { return Color.black; }
        
        // Starting from black means a side with no case comes out as opaque black.
        Color now = Color.black;
        switch( aTeamSide )
        {
            // Color times float scales all four channels, alpha included, which is why alpha is
            // reset after the switch.
            case ETeamSide.Friend:  { now = Singleton<AcColorDefine>.Instance.m_TeamColor.friend * aDenom; break; }
            case ETeamSide.Enemy:   { now = Singleton<AcColorDefine>.Instance.m_TeamColor.enemy * aDenom; break; }
            case ETeamSide.Free:    { now = Singleton<AcColorDefine>.Instance.m_TeamColor.free * aDenom; break; }
        }
        now.a = 1.0f;
        return now;
    }

    /**
     * チームサイドの色を取得.
     */
    private static Color _getTeamSideColor( EGroupId aTeamSide, float aDenom )
    {
        // Same scaling as the ETeamSide version, keyed by group id: Blue uses friend, Red uses
        // enemy, Free uses free.
        if(! Singleton<AcColorDefine>.IsValid ) { return Color.black; }
        
        Color now = Color.black;
        switch( aTeamSide )
        {
            case EGroupId.Blue: { now = Singleton<AcColorDefine>.Instance.m_TeamColor.friend * aDenom; break; }
            case EGroupId.Red:    { now = Singleton<AcColorDefine>.Instance.m_TeamColor.enemy * aDenom; break; }
            case EGroupId.Free:    { now = Singleton<AcColorDefine>.Instance.m_TeamColor.free * aDenom; break; }
        }
        now.a = 1.0f;
        return now;
    }

    /**
     * チームサイドの色を取得（名前などの色）.
     */
    private static Color _getTeamUINameColor( EGroupId aGroupId )
    {
        // Returns the stored color as is, with no scaling and with its own alpha.
        if(! Singleton<AcColorDefine>.IsValid ) { return Color.black; }
        
        switch( aGroupId )
        {
            case EGroupId.Blue:  { return Singleton<AcColorDefine>.Instance.m_TeamUINameColor.team1; }
            case EGroupId.Red:   { return Singleton<AcColorDefine>.Instance.m_TeamUINameColor.team2; }
            case EGroupId.Free:  { return Singleton<AcColorDefine>.Instance.m_TeamUINameColor.free; }
        }
        return Color.black;
    }

    /**
     * チームサイドの色を取得（アイコン用）.
     */
    public static Color GetTeamSideColorIcon( ETeamSide aTeamSide )  { return _getTeamSideColor( aTeamSide, 1f ); }
    /// <summary>
    /// Full-brightness team color, for either a team side or a group id.
    /// </summary>
    public static Color GetTeamSideColorIcon( EGroupId aTeamSide )  { return _getTeamSideColor( aTeamSide, 1f ); }

    /**
     * チームサイドの色を取得（名前などの色）.
     * 半分暗くした色を取得.
     */
    public static Color GetTeamSideColorHalfIconIcon( ETeamSide aTeamSide )  { return _getTeamSideColor( aTeamSide, 0.5f ); }
    /// <summary>
    /// Half-brightness counterparts of the icon getters.
    /// </summary>
    public static Color GetTeamSideColorHalfIconIcon( EGroupId aTeamSide )  { return _getTeamSideColor( aTeamSide, 0.5f ); }

    /**
     * フレンドか敵かで逆の色を使用する色を取得（アイコン用）.
     */
    public static Color GetTeamSideColorFriendOrEnemyInverse( int aGroupId, int aGroupIdOwn )
    {
        // The free group always gets the free team color.
        if( aGroupId == (int)EGroupId.Free ) { return _getTeamSideColor( ETeamSide.Free, 1f ); }

        // For any other id this picks Blue when the id is not Blue and Red when it is, then casts
        // that EGroupId to ETeamSide, so the chosen color depends on how the two enums' numeric
        // values line up.
        return _getTeamSideColor( (ETeamSide) (aGroupId != (int)EGroupId.Blue ? EGroupId.Blue : EGroupId.Red), 1f );
    }

    /**
     * チームサイドの色を取得（名前などの色）.
     */
    public static Color GetTeamUINameColor( int aGroupId )    { return _getTeamUINameColor( (EGroupId) aGroupId ); }
    public static Color GetTeamUINameColor( EGroupId aGroupId )    { return _getTeamUINameColor( aGroupId ); }
    
    /**
     * ターゲットUIの基礎色.
     */
    public static Color GetTargetUINormalColor()
    {
        // Unlike the attribute and team getters, there is no IsValid check before reading
        // Instance.
        return Singleton<AcColorDefine>.Instance.m_TargetUIColor.normal;
    }

    /**
     * ターゲットUIの交戦中の色.
     */
    public static Color GetTargetUIEngageColor()
    {
        return Singleton<AcColorDefine>.Instance.m_TargetUIColor.engage;
    }

    /**
     * リセマラリワードアイコンの色
     */
    public static Color GetTimeRewardIconColor(int aType)
    {
        // Tiers 1 to 6 map in order to normal, silver, gold, platinum, ext1 and ext2; any other
        // value, including 0 or negatives, falls back to normal.
        switch (aType)
        {
            case 1:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.normal;
                }
            case 2:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.silver;
                }
            case 3:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.gold;
                }
            case 4:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.platinum;
                }
            case 5:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.ext1;
                }
            case 6:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.ext2;
                }
            default:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardIconColor.normal;
                }
        }
    }

    /**
    * リセマラリワードフォントの色
    */
    public static Color GetTimeRewardFontColor(int aType)
    {
        // Same tier mapping as the icon colors, read from the separately serialized font group.
        switch (aType)
        {
            case 1:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.normal;
                }
            case 2:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.silver;
                }
            case 3:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.gold;
                }
            case 4:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.platinum;
                }
            case 5:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.ext1;
                }
            case 6:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.ext2;
                }
            default:
                {
                    return Singleton<AcColorDefine>.Instance.m_TimeRewardFontColor.normal;
                }
        }
    }
}
