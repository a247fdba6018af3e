/*
 * Shows one card, built from three sprites and a set of rarity star objects, and animates it with
 * the uTweeners found under it. Awake records the tweens with their starting durations and alphas.
 * Start gathers all star objects into one list, which Play needs, and hides the card. Play then
 * fills in the card and starts StatePlay, which plays the tweens picked by rarity, waits for the
 * non-looping ones, restores their durations and hides the card if asked. Reverse runs active
 * tweens backwards, then hides the card.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Main.World {
	/// <summary>
	/// 道場などでのスキル進化表示に用いられる
	/// </summary>
	public class CardImage : MonoBehaviour {
		[SerializeField] private Image			m_imageCardBase;
		[SerializeField] private Image			m_imageCard;
		[SerializeField] private Image			m_imageStar;
		[SerializeField] private Text			m_textLimitBreak;
		[SerializeField] private Text			m_textName;
		[SerializeField] private GameObject[] imgRarityCommon;
		[SerializeField] private GameObject[] imgRarity1;
		[SerializeField] private GameObject[] imgRarity2;
		[SerializeField] private GameObject[] imgRarity3;
		[SerializeField] private GameObject[] imgRarity4;
		private List<uTools.uTweener> m_tweens;
		private List<UniRx.Tuple<uTools.uTweenAlpha, float>> m_tweensAlpha;
		private List<GameObject> imgRarityAll;
		private bool m_deactive;
		private int cardRare;
		private List<float> m_tweenDurations;

		public void Play(AcMasterDataCardRecord card, int limitBreak, Sprite imgCard, Sprite imgStar, Sprite imgCardBase, bool effect = false, bool deactive = false, bool reverse = false, float timeModifier = 1.0f){
			m_imageCard.sprite = imgCard;
			m_imageStar.sprite = imgStar;
			m_imageCardBase.sprite = imgCardBase;
			m_deactive = deactive;
			// すべてのスターを非表示に
			imgRarityAll.ForEach (obj => obj.SetActive(false));
		    // A limit break of 0 hides the whole panel around the text; SetLimitBreakText, by
		    // contrast, always shows the panel.
		    if (limitBreak == 0) {
		        m_textLimitBreak.transform.parent.gameObject.SetActive(false);
		    }
		    else {
		        m_textLimitBreak.transform.parent.gameObject.SetActive(true);
		        m_textLimitBreak.text = StringBufferTemporary.Sbt.ToString(limitBreak);
	        }
	        if (card != null) {
			    // When card is null, cardRare keeps its value from the last card, and that value
			    // still decides which tween groups StatePlay runs.
			    cardRare = card.star_max;
    			m_textName.text = card.Name();
				// スターを表示
				if(effect){
					imgRarityCommon.ForEachIdx(  (obj, i) => obj.SetActive(true));
					// star_max picks one extra star set: up to 2 uses imgRarity1, 3 to 4
					// imgRarity2, 5 to 6 imgRarity3, anything higher imgRarity4. For example,
					// star_max 5 shows imgRarityCommon plus imgRarity3.
					if (card.star_max <= 2) {
						imgRarity1.ForEachIdx(  (obj, i) => obj.SetActive(true));
					} else if (card.star_max <= 4) {
						imgRarity2.ForEachIdx(  (obj, i) => obj.SetActive(true));
					} else if (card.star_max <= 6) {
						imgRarity3.ForEachIdx(  (obj, i) => obj.SetActive(true));
					} else {
						imgRarity4.ForEachIdx(  (obj, i) => obj.SetActive(true));
					}
				}
			}
			this.gameObject.SetActive(true);
			StartCoroutine (StatePlay(reverse, timeModifier));
		}

		public void SetLimitBreakText(int limitBreak) {
			if (!m_textLimitBreak.transform.parent.gameObject.activeSelf) {
				m_textLimitBreak.transform.parent.gameObject.SetActive(true);
			}
			m_textLimitBreak.text = StringBufferTemporary.Sbt.ToString(limitBreak);
		}
		
		private IEnumerator StatePlay(bool reverse, float timeModifier){
			// すべて透過度をリセット
			m_tweensAlpha.ForEach(twna => { if (twna.Item1._canvasGroup != null) twna.Item1._canvasGroup.alpha = twna.Item2; });
			var count = m_tweens.Count;
			for (var i = 0;i < count;i++) {
				// Group 0 always plays, group 1 only for cards below 4 stars, and group 2 only for
				// 4 stars or more. For cardRare 5, groups 0 and 2 play and group 1 is skipped.
				if (cardRare < 4 && m_tweens[i].tweenGroup == 2) continue;
				if (cardRare >= 4 && m_tweens[i].tweenGroup == 1) continue;
				// The scaled duration is put back from m_tweenDurations at the end, so repeated
				// plays do not compound. A 0.5 duration with timeModifier 2 runs for 1.0 and is
				// then reset to 0.5.
				m_tweens[i].duration *= timeModifier;
				if (!reverse) {
					m_tweens[i].RePlayCustom(uTools.PlayDirection.Forward);
				} else {
					m_tweens[i].RePlayCustom(uTools.PlayDirection.Reverse);
				}
			}
			for (var i = 0; i < count; i ++) {
				// Only the groups played above are waited on. Looping tweens are skipped
				// because they never disable themselves.
				if ((cardRare < 4 && m_tweens[i].tweenGroup == 1) || (cardRare >= 4 && m_tweens[i].tweenGroup == 2) || m_tweens[i].tweenGroup == 0) {
					while (m_tweens[i].loopStyle == AnimationOrTween.Loop.None && m_tweens[i].enabled) {
						yield return null;
					}
				}
			}
			for (var i = 0;i < count;i++) {
				m_tweens[i].duration = m_tweenDurations[i];
			}
			if(m_deactive)	gameObject.SetActive(false);
		}

		public void Reverse() {
			m_deactive = true;
			// Started by name, so the string has to match the coroutine's method name.
			StartCoroutine("_Reverse");
		}

		private IEnumerator _Reverse() {
			var count = m_tweens.Count;
			for (var i = 0;i < count;i++) {
				// Only tweens on active objects are reversed and waited on; tweenGroup is not
				// consulted here.
				if (!m_tweens[i].gameObject.activeInHierarchy) continue;
				m_tweens[i].RePlayCustom(uTools.PlayDirection.Reverse);
			}
			for (var i = 0; i < count; i ++) {
				while (m_tweens[i].gameObject.activeInHierarchy && m_tweens[i].loopStyle == AnimationOrTween.Loop.None && m_tweens[i].enabled) {
					yield return null;
				}
			}
			if(m_deactive)	gameObject.SetActive(false);
		}

		void Awake(){
			m_tweens = new List<uTools.uTweener>();
			m_tweensAlpha = new List<UniRx.Tuple<uTools.uTweenAlpha, float>>();
			m_tweenDurations = new List<float>();
			GetComponentsInChildren<uTools.uTweener>().ForEachIdx((twn, i) => {
				// Disabled so that no tween plays on its own before Play or Reverse starts it.
				twn.enabled = false;
				m_tweens.Add(twn);
				// m_tweenDurations is filled in step with m_tweens, so index i in one matches
				// index i in the other.
				m_tweenDurations.Add(twn.duration);
				if (twn is uTools.uTweenAlpha) {
					var twna = twn as uTools.uTweenAlpha;
					if (twna._canvasGroup != null) {
						m_tweensAlpha.Add(new UniRx.Tuple<uTools.uTweenAlpha, float>(twna, twna._canvasGroup.alpha));
					}
				}
			});
		}

	    // Use this for initialization
	    void Start() {
			imgRarityAll = new List<GameObject>();
			imgRarityCommon.ForEachIdx((obj, i) => imgRarityAll.Add(obj));
			imgRarity1.ForEachIdx((obj, i) => imgRarityAll.Add(obj));
			imgRarity2.ForEachIdx((obj, i) => imgRarityAll.Add(obj));
			imgRarity3.ForEachIdx((obj, i) => imgRarityAll.Add(obj));
			imgRarity4.ForEachIdx((obj, i) => imgRarityAll.Add(obj));
			gameObject.SetActive(false);
	    }
	}
}
