/*
 * Base minimap icon that follows one battle object. Each frame it runs UpdateColor, then maps the
 * object's world x and z to the icon's anchored x and y, scaled by the pivot rate.
 */
using UnityEngine;

public class AcBattleMinimapIcon : MonoBehaviour
{
	protected AcBattleObject m_targetObj;

	protected RectTransform m_trans;

	public AcBattleObject Target
	{
		get
		{
			return m_targetObj;
		}
	}

	public virtual void UpdatePosition(ref AcBattleMinimap.pivot aPivot, float dt)
	{
		UpdateColor(dt);
		Vector3 position = m_targetObj.trans.position;
		Vector2 anchoredPosition = Vector2.zero;
		// World z becomes map y; with rate 2.2, a world x of 100 lands at map x 220.
		anchoredPosition.x = position.x * aPivot.rate.x;
		anchoredPosition.y = position.z * aPivot.rate.y;
		m_trans.anchoredPosition = anchoredPosition;
	}

	public virtual void UpdateColor(float dt)
	{
	}

	private void Awake()
	{
		m_trans = GetComponent<RectTransform>();
	}
}
