/*
 * Base for battle name widgets, holding the depth value and target sibling index that
 * AcBattleGuiNameSorter reads and swaps. Both reset to zero on awake; the depth field is protected
 * so subclasses can set it.
 */
using UnityEngine;


public class AcBattleGuiNameBase : LcMonoBehaviour
{
	protected float	m_sortPosZ		= 0f;
	protected int	m_sortIndex		= 0;
	
	
	//-------------------------------------------------------------------------
	public float GetSortPosZ()
	{
		return m_sortPosZ;
	}
	
	
	//-------------------------------------------------------------------------
	public int GetSortIndex()
	{
		return m_sortIndex;
	}
	
	
	//-------------------------------------------------------------------------
	public void SetSortIndex( int aIndex )
	{
		m_sortIndex = aIndex;
	}
	
	
	//-------------------------------------------------------------------------
	protected override void _onAwake()
	{
		base._onAwake();
		
		m_sortPosZ	= 0f;
		m_sortIndex	= 0;
	}
}
