/*
 * Holds an obstacle's position and, on Move, shifts it horizontally by the scroll speed plus its
 * own speed through the Rigidbody2D; subclasses hook _onAwake, which runs after the components are
 * cached.
 */
#pragma warning disable 168

using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(RectTransform))]
public class AcMiniGameArchCastleObj : MonoBehaviour
{
	[SerializeField]
	float				m_moveSpeed		= 0f;

	protected RectTransform	m_trans		= null;
	protected Rigidbody2D	m_rigid		= null;

	public float PosX
	{
		get { return m_trans.anchoredPosition.x; }
	}

	public void SetParentTrans(RectTransform aParent)
	{
		m_trans.SetParent(aParent, false);
	}

	public void SetPos(float x, float y)
	{
		m_trans.anchoredPosition = new Vector2(x, y);
	}
	
	public void SetPosX(float x)
	{
		Vector2 pos = m_trans.anchoredPosition;
		pos.x = x;
		m_trans.anchoredPosition = pos;
	}

	public virtual void Move(float aScrollSpeed)
	{
		Vector3	pos	= m_trans.position;
		// Move works in world space, so the sum is scaled by lossyScale.x to match canvas units.
		pos.x	+= (aScrollSpeed + m_moveSpeed) * m_trans.lossyScale.x;

		m_rigid.MovePosition(pos);
	}

	protected virtual void _onAwake() {}

	private void Awake()
	{
		m_trans = GetComponent<RectTransform>();
		m_rigid	= GetComponent<Rigidbody2D>();
		
		_onAwake();
	}
}
