/*
 * Plays the effect for a used skill card, then hides or removes itself. Play starts a coroutine
 * that loads the card image and picks a star sprite and a fire, tree or water base sprite from
 * star_max. It then waits until Start has cached the child tweeners, replays them all and waits
 * until each is disabled. Suspend hides the object when IsCached is true and destroys it
 * otherwise. A missing card image suspends at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using uTools;

public class AcFxHeroSkill : MonoBehaviour
{
	[SerializeField]
	Image m_imageCardBase;
	[SerializeField]
	Image m_imageCard;
	[SerializeField]
	Image m_imageStar;

	[SerializeField]
	Sprite[]	m_sprRedCardBases;
	[SerializeField]
	Sprite[]	m_sprGreenCardBases;
	[SerializeField]
	Sprite[]	m_sprBlueCardBases;
	[SerializeField]
	Sprite[]	m_sprStars;

	public bool IsCached
	{
		get;
		set;
	}

	public void Suspend()
	{
		if (IsCached)
		{
			gameObject.SetActive(false);
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	public void Resume()
	{
		gameObject.SetActive(true);
	}

	public bool IsActive { get { return gameObject.activeSelf; } }

	const string m_prefabNamePrefix = "ui_game_skill_";

	public void Play(AcCardReal aCard)
	{
		StartCoroutine(StatePlay(aCard));
	}

	IEnumerator StatePlay(AcCardReal aCard)
	{
		Sprite spr = Singleton<AcBattleFactory>.Instance.GetCardImage(aCard.MdCardRecordLink.file);

		if (spr == null)
		{
			Suspend();
			yield break;
		}

		m_imageCard.sprite = spr;

		{
			// Example: star_max 5 picks m_sprStars[min(5, length-1)] and card base index min(4,
			// length-1). The star index uses the count and the base index uses count minus 1; the
			// clamp to 1..11 and the Min calls keep both indexes in range.
			int star_count = Mathf.Clamp(aCard.MdCardRecordLink.star_max, 1, 11);
			m_imageStar.sprite = m_sprStars[Mathf.Min(star_count, m_sprStars.Length - 1)];

			Sprite[] card_bases = null;
			switch (aCard.GetAttributeType())
			{
				case EAttributeType.Fire: card_bases = m_sprRedCardBases; break;
				case EAttributeType.Tree: card_bases = m_sprGreenCardBases; break;
				case EAttributeType.Water: card_bases = m_sprBlueCardBases; break;
			}
			m_imageCardBase.sprite = card_bases[Mathf.Min(star_count - 1, card_bases.Length - 1)];

			// Start may not have run yet when Play is called in the same frame, so the coroutine
			// waits until m_tweens is filled.
			while (m_tweens == null)
			{
				yield return null;
			}
		}
		{
			int playCount = m_tweens.Length;
			for (int i = 0; i < playCount; ++i)
			{
				m_tweens[i].RePlayForwardAndSampleFrom();
			}

			for (int i = 0; i < playCount; ++i)
			{
				// Waits on each tweener in turn; one already disabled passes immediately.
				while (m_tweens[i].enabled)
				{
					yield return null;
				}
			}
		}

		Suspend();
	}

	uTweener[] m_tweens = null;
	void Start()
	{
		m_tweens = GetComponentsInChildren<uTweener>();
	}
}
