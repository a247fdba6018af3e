using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(RectTransform))]
public class AcMiniGameArchCastleEnemy : AcMiniGameArchCastleObj
{
  [SerializeField] GameObject m_goImage = null;
  [SerializeField] GameObject m_goSmoke = null;

  [SerializeField] int m_score = 0;

  float m_probability = 0f;

  bool m_isDestroy = false;
  bool m_preIsDestroy = false;

  uTools.uTweener[] m_smokeTweeners = null;

  public int Score { get { return m_score; } }
  public float Probability { get { return m_probability; } set { m_probability = value; } }
  public bool IsTrgDestroy { get { return !m_preIsDestroy && m_isDestroy; } }
  public bool IsDestroy { get { return m_isDestroy; } }

  public void ResetGame()
  {
    m_goImage.SetActive(true);
    m_goSmoke.SetActive(false);
    m_isDestroy = false;
    m_preIsDestroy = false;
  }

  void OnTriggerEnter2D(Collider2D aOther)
  {
    if (aOther.gameObject.layer == AcMiniGameBody.LAYER_ID_HERO && !m_isDestroy)
    {
      m_isDestroy = true;
      m_goSmoke.SetActive(true);
      for (int i = 0, max = m_smokeTweeners.Length; i < max; i++)
      {
        m_smokeTweeners[i].RePlay(uTools.PlayDirection.Forward);
      }
      m_goImage.SetActive(false);
    }
  }

  public override void Move(float aScrollSpeed)
  {
    base.Move(aScrollSpeed);

    m_preIsDestroy = m_isDestroy;
  }
  protected override void _onAwake()
  {
    if (m_goSmoke != null)
    {
      m_smokeTweeners = m_goSmoke.GetComponentsInChildren<uTools.uTweener>();
    }
  }
}
