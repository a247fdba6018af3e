/*
 * Shows one card image for a master-data card record. LoadAsync keeps the record and loads an
 * image pair from a path built from the record's file name. The first color comes from the card's
 * attribute and the second is white. Callers can check IsValid for a stored record, IsLoadComplete
 * for the load, and GetCardSprite for the foreground sprite. Destruction disposes the image pair
 * and drops the record.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiBattleInfoBoardCard : LcMonoBehaviour
{
  // ---------------------------------------------
  // serialize members

  /// <summary>
  /// カード画像.
  /// </summary>
  [SerializeField]
  private AcUguiImageBgFgPair m_imgBgFgCard = null;

  /// <summary>
  /// カードレコードのリンク.
  /// </summary>
  private AcMasterDataCardRecord m_cardRecordLink;

  public AcMasterDataCardRecord CardRecordLink {
    get { return m_cardRecordLink; }
  }

  // ---------------------------------------------
  // public methods

  /// <summary>
  /// クリア.
  /// </summary>
  public void Clear()
  {
    m_imgBgFgCard.Clear();
  }

  /// <summary>
  /// ロードして表示.
  /// </summary>
  /// <param name="aCardRecord">カードレコード.</param>
  public void LoadAsync(AcMasterDataCardRecord aCardRecord)
  {
    // A null record only clears the image; m_cardRecordLink keeps whatever it held before.
    if (aCardRecord == null) {
      m_imgBgFgCard.Clear();
      return;
    }
    m_cardRecordLink = aCardRecord;

    // The card's attr_type is cast to EAttributeType to pick the attribute color.
    m_imgBgFgCard.LoadAsync((string)(StringBufferTemporary.Sbt.i
                                     + "CardUI/Deck00/ui_game_deck_"
                                     + aCardRecord.file),
                                           AcColorDefine.GetColorAttribute((EAttributeType)aCardRecord.attr_type),
                                           Color.white,// 白で上書きする
                                           true,
                                           null);
  }

  // ---------------------------------------------
  /// <summary>
  /// 有効かどうか.
  /// </summary>
  /// <returns>true:有効.</returns>
  public bool IsValid()
  {
    // True once any non-null record has been passed to LoadAsync.
    return m_cardRecordLink != null;
  }

  /// <summary>
  /// 読込が完了しているかどうか.
  /// </summary>
  /// <returns>true:完了.</returns>
  public bool IsLoadComplete()
  {
    return m_imgBgFgCard.IsLoadComplete();
  }

  public Sprite GetCardSprite()
  {
    // Only the foreground sprite is exposed.
    return m_imgBgFgCard.SpriteFg;
  }
  
  // ---------------------------------------------
  // protected methods
  protected override void _onDestroy()
  {
    // 破棄.
    m_imgBgFgCard.Dispose();
    // The image pair is disposed before the record link is dropped and the base teardown runs.
    m_cardRecordLink = null;

    base._onDestroy();
  }
}
