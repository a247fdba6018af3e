/*
 * Coordinates three CardImage views of one card (back, front and a front-to-back transition),
 * along with a hide overlay, a level-up tween and a charge-energy object. ShowCardBackAsObservable
 * and ShowCardFrontAsObservable load the card's three sprites, play one view, and store the
 * sprites in imgCards and the id in cardId. FrontToBack, BackToFront and Hide reuse the stored
 * sprites and id to replay views without loading again, so a Show call must finish first.
 * limitBreak is shared by all views.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;
using System;

namespace Main.World {
	public class CardImageControl : Singleton<CardImageControl> {
		[SerializeField] private CardImage		backCardImage;
		[SerializeField] private CardImage		frontCardImage;
		[SerializeField] private CardImage		frontToBackImage;
		[SerializeField] private GameObject		imgHideHero;
		[SerializeField] private uTools.uTweenAlpha		imgLevelUp;
		[SerializeField] private GameObject imgChargeEnergy;
		/// <summary>
		/// Holds card art, rarity star and card base in that order, matching the sprite arguments
		/// of CardImage.Play.
		/// </summary>
		[HideInInspector] public Sprite[]		imgCards = new Sprite[3];
		private int cardId;
		private int limitBreak;

		public void SetLimitBreak(int limitBreak) {
			this.limitBreak = limitBreak;
			// Only visible views are updated now; hidden ones pick up the stored value the next
			// time they are played.
			if (backCardImage.gameObject.activeSelf) {
				backCardImage.SetLimitBreakText(limitBreak);
			}
			if (frontCardImage.gameObject.activeSelf) {
				frontCardImage.SetLimitBreakText(limitBreak);
			}
			if (frontToBackImage.gameObject.activeSelf) {
				frontToBackImage.SetLimitBreakText(limitBreak);
			}
		}

		public void FrontToBack() {
			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			imgHideHero.gameObject.SetActive(false);
			frontCardImage.gameObject.SetActive(false);
			frontToBackImage.Play(card, limitBreak, imgCards[0], imgCards[1], imgCards[2]);
		}

		public void BackToFront() {
			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			imgHideHero.gameObject.SetActive(false);
			backCardImage.gameObject.SetActive(false);
			// Same transition as FrontToBack, played in reverse, and left visible at the end.
			frontToBackImage.Play(card, limitBreak, imgCards[0], imgCards[1], imgCards[2], false, false, true);
		}

		public void Hide(float durationModifier = 1.0f){
			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			imgHideHero.gameObject.SetActive(false);
			imgChargeEnergy.SetActive(false);
			// There are three ways out. A visible front is hidden at once. A visible back is
			// animated backwards before hiding. Otherwise the back view is played reversed with
			// deactive set, so it animates out at durationModifier speed and then hides itself.
			if (frontCardImage.gameObject.activeSelf) {
				frontCardImage.gameObject.SetActive(false);
			}
			else if (backCardImage.gameObject.activeSelf) {
				backCardImage.Reverse();
			}
			else {
				frontToBackImage.gameObject.SetActive(false);
				backCardImage.Play(card, limitBreak, imgCards[0], imgCards[1], imgCards[2], false, true, true, durationModifier);
			}
			// Reset after the card lookup above, so later calls see id 0 until the next Show
			// finishes loading.
			cardId = 0;
		}

		public void EffectLevelUp() {
			imgLevelUp.alpha = 0;
			// Switching the object off and on restarts it from alpha 0, even while an earlier
			// level-up effect is still running. Start's onFinished subscription resets and hides
			// it again when the tween ends.
			imgLevelUp.gameObject.SetActive(false);
			imgLevelUp.gameObject.SetActive(true);
			imgLevelUp.RePlayCustom(uTools.PlayDirection.Forward);
		}

		public void EffectChargeEnergy(bool on){
			imgChargeEnergy.SetActive(on);
		}

		/// <summary>
		/// カードの画像を非同期で読み込みます
		/// </summary>
		/// <param name="cardId">Card identifier.</param>
		/// <param name="back">If set to <c>true</c> back.</param>
		/// <param name="effect">If set to <c>true</c> effect.</param>
		private void LoadImages (int cardId, bool back, bool effect = false){
			var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
			var rarity = card.star_max;
			string pathCard = Singleton<AcMasterDataCard>.Instance.GetSkillCardHighResoFileById(cardId);
			string pathStar = card.ImageRarity();
			string pathCardBase = Singleton<AcMasterDataCard>.Instance.GetSkillCardBackHighResoFileById(card.attr_type, rarity);
			// The three loads run in parallel, and the result array keeps the order of the
			// arguments.
			Observable.WhenAll(
				pathCard.LoadAssetAsObservable<Sprite>(),
				pathStar.LoadAssetAsObservable<Sprite>(),
				pathCardBase.LoadAssetAsObservable<Sprite>()
			).Subscribe(s => {
				imgHideHero.gameObject.SetActive(effect);
				this.cardId = cardId;
				if (back) {
					backCardImage.Play(card, limitBreak, s[0], s[1], s[2]);
				} else {
					frontCardImage.Play(card, limitBreak, s[0], s[1], s[2], effect);
				}
				imgCards[0] = s[0];
				imgCards[1] = s[1];
				imgCards[2] = s[2];
			});
		}

		public UniRx.IObservable<Unit> ShowCardBackAsObservable(int cardId, int limitBreak){
			this.limitBreak = limitBreak;
			return LoadImagesAsObservable(cardId, true);
		}
		
		public UniRx.IObservable<Unit> ShowCardFrontAsObservable(int cardId, int limitBreak, bool effect = false){
			this.limitBreak = limitBreak;
			return LoadImagesAsObservable(cardId, false, effect);
		}

		/// <summary>
		/// カードの画像を非同期で読み込みます
		/// </summary>
		/// <param name="cardId">Card identifier.</param>
		/// <param name="back">If set to <c>true</c> back.</param>
		/// <param name="effect">If set to <c>true</c> effect.</param>
		private UniRx.IObservable<Unit> LoadImagesAsObservable (int cardId, bool back, bool effect = false){
			return Observable.Create<Unit> (obs => {
				var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
				var rarity = card.star_max;
				string pathCard = Singleton<AcMasterDataCard>.Instance.GetSkillCardHighResoFileById(cardId);
				string pathStar = card.ImageRarity();
				string pathCardBack = Singleton<AcMasterDataCard>.Instance.GetSkillCardBackHighResoFileById(card.attr_type, rarity);
				Observable.WhenAll (
					pathCard.LoadAssetAsObservable<Sprite>(),
					pathStar.LoadAssetAsObservable<Sprite>(),
					pathCardBack.LoadAssetAsObservable<Sprite>()
				).Subscribe (s => {
					imgHideHero.gameObject.SetActive(effect);
					this.cardId = cardId;
					if (back) {
						backCardImage.Play(card, limitBreak, s[0], s[1], s[2]);
					} else {
						frontCardImage.Play(card, limitBreak, s[0], s[1], s[2], effect);
					}
					imgCards[0] = s[0];
					imgCards[1] = s[1];
					imgCards[2] = s[2];
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				}, e => {
					// A load error is reported exactly like success, with one Unit and completion,
					// so subscribers continue whether or not the images appeared.
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				});
				// The returned disposable does nothing, so unsubscribing does not stop the loads
				// or the play.
				return Disposable.Create(() => {});
			});
		}

		protected override void Awake() {
			base.Awake();
		}

		void Start() {
			imgHideHero.SetActive(false);
			imgLevelUp.gameObject.SetActive(false);
			imgLevelUp.onFinished.AsObservable().Subscribe(_ => {
				imgLevelUp.alpha = 0;
				imgLevelUp.gameObject.SetActive(false);
			});
			imgChargeEnergy.SetActive(false);
		}
	}
}
