using UnityEngine;

/// <summary>
/// IAnimatorHolder for a hero model outside the battle hero (e.g. the home model): the state
/// and tag of the model's animator, no group.
/// </summary>
public class AcHeroAnimatorHolder : MonoBehaviour, IAnimatorHolder
{
	private Animator m_animator;
	private int m_damageLayerIndex = -1;

	public int GroupId { get { return (int)EGroupId.None; } }

	private Animator Anim
	{
		get
		{
			if (m_animator == null)
			{
				m_animator = GetComponent<Animator>();
				if (m_animator != null)
				{
					m_damageLayerIndex = m_animator.GetLayerIndex("Damage Layer");
				}
			}
			return m_animator;
		}
	}

	public int GetStateHash()
	{
		Animator anim = Anim;
		if (anim == null)
		{
			return 0;
		}
		return anim.IsInTransition(0) ? anim.GetNextAnimatorStateInfo(0).shortNameHash : anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
	}

	public int GetStateTagHash()
	{
		Animator anim = Anim;
		if (anim == null)
		{
			return 0;
		}
		return anim.IsInTransition(0) ? anim.GetNextAnimatorStateInfo(0).tagHash : anim.GetCurrentAnimatorStateInfo(0).tagHash;
	}

	public bool IsDamaging()
	{
		Animator anim = Anim;
		return anim != null && m_damageLayerIndex >= 0 && anim.GetLayerWeight(m_damageLayerIndex) > Mathf.Epsilon;
	}
}
