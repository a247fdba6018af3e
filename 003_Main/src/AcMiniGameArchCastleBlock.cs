using UnityEngine;


[RequireComponent(typeof(BoxCollider2D))]
public class AcMiniGameArchCastleBlock : AcMiniGameArchCastleObj
{

  [SerializeField] RectTransform m_imageTrans = null;
  [SerializeField] Vector2 m_blockSize = new Vector2(64f, 64f);
  BoxCollider2D m_collider;

  float m_defaultY;

  public void SetSize(int aWidthBlock, int aHeightBlock)
  {
    var size = new Vector2(m_blockSize.x * aWidthBlock, m_blockSize.y * aHeightBlock);
    m_trans.sizeDelta = size;
    m_collider.size = size;
    m_collider.offset = size * 0.5f;

    Vector2 scale = m_imageTrans.localScale;
    var imageSize = new Vector2(size.x / scale.x, size.y / scale.y);
    m_imageTrans.sizeDelta = imageSize;
  }

  public void SetFloatSize(int aWidthBlock, int aHeightBlock, int aFloatSize)
  {
    var size = new Vector2(m_blockSize.x * aWidthBlock, m_blockSize.y * aHeightBlock);
    m_trans.sizeDelta = size;
    m_collider.size = size;
    m_collider.offset = size * 0.5f;

    Vector2 scale = m_imageTrans.localScale;
    var imageSize = new Vector2(size.x / scale.x, size.y / scale.y);
    m_imageTrans.sizeDelta = imageSize;

    var pos = m_trans.anchoredPosition;
    pos.y = m_defaultY + m_blockSize.y * aFloatSize;
    m_trans.anchoredPosition = pos;
  }
  protected override void _onAwake()
  {
    m_collider = GetComponent<BoxCollider2D>();
  }
  void Start()
  {
    m_defaultY = m_trans.anchoredPosition.y;
  }
}
