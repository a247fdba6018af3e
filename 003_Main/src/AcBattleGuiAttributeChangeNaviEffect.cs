/*
 * Flies an attribute icon from a given transform to the attribute icon owner supplied by the
 * player name manager. The static Play forwards to the singleton instance. The instance converts
 * both end points into this object's local space by briefly reparenting the tween's transform,
 * then adds optional x/y offsets. It waits for the attribute sprite before tinting the icon and
 * starting the position tween and the tween group. The icon is hidden in Awake until a sprite
 * arrives, and OnTweenEnd hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;

/// <summary>
/// 属性変化のナビゲーションエフェクト用グループ.
/// </summary>
public class AcBattleGuiAttributeChangeNaviEffect : Singleton<AcBattleGuiAttributeChangeNaviEffect> {
  // ---------------------------------------------
  // serialize members

  /// <summary>
  /// 属性アイコン.
  /// </summary>
  [SerializeField]
  private Image m_imgIcon = null;

  /// <summary> tween position.</summary>
  [SerializeField]
  private uTweenPosition m_twPos = null;

  /// <summary> tween group play-object.</summary>
  [SerializeField]
  private AcUguiTweenGroup m_twgrpPlay = null;

  /// <summary> 移動元調整有効化フラグ.</summary>
  [SerializeField]
  private bool m_isEnableFromOffset = false;

  /// <summary> 移動先調整有効化フラグ.</summary>
  [SerializeField]
  private bool m_isEnableToOffset = false;

  /// <summary> 移動元調整.</summary>
  [SerializeField]
  private Vector3 m_fromOffset = new Vector3(0.0f, 0.0f, 0.0f);

  /// <summary> 移動先調整.</summary>
  [SerializeField]
  private Vector3 m_toOffset = Vector3.zero;

  // ---------------------------------------------
  // public methods

  /// <summary>
  /// ナビゲーションエフェクト再生.
  /// </summary>
  /// <param name="aAttr">属性.</param>
  /// <param name="aFrom">再生開始位置.</param>
  public static void Play(EAttributeType aAttr, Transform aFrom)
  {
    // Does nothing when no instance exists, so callers need no check of their own.
    if (!Singleton<AcBattleGuiAttributeChangeNaviEffect>.IsValid) {
      return;
    }
    
    Singleton<AcBattleGuiAttributeChangeNaviEffect>.Instance._play(aAttr, aFrom);
  }

  // ---------------------------------------------
  // protected methods

  protected override void Awake()
  {
    base.Awake();

    // 属性アイコン非表示.
    LcUtility.SetIsGameObjectActive(m_imgIcon.gameObject, false);
  }

  // ---------------------------------------------
  // private methods

  /// <summary>
  /// ナビゲーションエフェクト再生.
  /// </summary>
  /// <param name="aAttr">属性.</param>
  /// <param name="aFrom">再生開始位置.</param>
  private void _play(EAttributeType aAttr, Transform aFrom)
  {
    // 移動先決定.
    var toParent = AcBattleGuiPlayerNameManager.GetAttributeIconTransformOwner();
    // Without a destination owner the tween's end points are left unchanged and nothing plays.
    if (toParent == null) {
      return;
    }

    // Parking the tween object at the owner's origin and then reparenting it keeps its world
    // position, because SetParent keeps world position by default. Its localPosition then becomes
    // the owner's origin expressed in this object's space.
    m_twPos.transform.SetParent(toParent);
    m_twPos.transform.localPosition = Vector3.zero;

    m_twPos.transform.SetParent(transform);
    var toPos = m_twPos.transform.localPosition;
    if (m_isEnableToOffset) {
      // Only x and y of the offset are added; z keeps the converted value.
      toPos.x += m_toOffset.x;
      toPos.y += m_toOffset.y;
    }
    m_twPos.to = toPos;

    // The same reparent trick yields the start point from aFrom, and the tween object ends up
    // parented back under this transform.
    m_twPos.transform.SetParent(aFrom);
    m_twPos.transform.localPosition = Vector3.zero;

    m_twPos.transform.SetParent(transform);
    var fromPos = m_twPos.transform.localPosition;
    if (m_isEnableFromOffset) {
      fromPos.x += m_fromOffset.x;
      fromPos.y += m_fromOffset.y;
    }
    m_twPos.from = fromPos;

    // アイコンのスプライト取得後に再生
    AcBattleGuiResourceHolder.GetCardAtrributeSprite(aAttr, delegate(Sprite aSp) {

      // Sprite, tint and playback are all set inside the callback, so nothing shows before the
      // sprite is delivered.
      m_imgIcon.sprite = aSp;
      m_imgIcon.color = AcColorDefine.GetColorAttribute(aAttr);

      AcGameUtility.PlayTweenBegining(m_twPos, true);
      m_twgrpPlay.Play(true);

      // 属性アイコン表示.
      LcUtility.SetIsGameObjectActive(m_imgIcon.gameObject, true);
    });
  }

  // ---------------------------------------------
  // animation event methods

  public void OnTweenEnd()
  {
    // 属性アイコン非表示.
    LcUtility.SetIsGameObjectActive(m_imgIcon.gameObject, false);
  }
}
