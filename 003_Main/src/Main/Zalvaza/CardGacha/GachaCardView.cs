/*
 * Shows the cards from a card gacha draw one at a time, then hands off to a single or multiple
 * result view. BeforeDisplay loads master and user card data, reads the draw result from
 * MainControl's args, and fills the cards list and the running total. OnViewComplate shows the
 * first card, and each Next click takes another entry with SetCardInfo until none remain. Then a
 * transition effect hides the hero and opens the result view. SetCardInfo turns input blocking on,
 * and WaitTweener turns it off once the one-shot tweens it waits on have finished.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using structure;
using uTools;
using Main.Common;
using Main.CacheData;
using Main.World;
using Main.Util;
using Main.Controller;
using System.Runtime.CompilerServices;

namespace Main.Zalvaza.CardGacha
{

    internal class GachaCardView : MainContentView
    {
        // ===========================================================
        // SerializeFields
        // ===========================================================
        [SerializeField]
        private CardImageControl cardImage;
        [SerializeField]
        private GameObject imgNew;
        [SerializeField]
        private Image imgGainRarity0;
        [SerializeField]
        private GameObject imgLight;
        [SerializeField]
        private Text txtCardPage;
        [SerializeField]
        private Text txtGetCount;
        [SerializeField]
        private Button btnNext;
        [SerializeField]
        private Button btnSkip;
        [SerializeField]
        private GameObject imgFE01;
        [SerializeField]
        private GameObject imgFE02;
        [SerializeField]
        private CardGachaResultView cardGachaResultView;
        [SerializeField]
        private MultipleGachaResultView multipleGachaResultView;
        [SerializeField]
        private float transitionDuration = 0.6f;

        // ===========================================================
        // Fields
        // ===========================================================
        private IList<CardInfo> cards = new List<CardInfo>();
        /// <summary>
        /// Tweeners under the parents of imgGainRarity0 and imgLight, gathered in Start.
        /// SetCardInfo replays them filtered by tweenGroup, and WaitTweener waits on them in this
        /// order.
        /// </summary>
        private uTweener[] twnResultRoot;

        /// <summary>
        /// CanvasGroup on the parent of imgGainRarity0. Its alpha is reset to 0 before each card is
        /// shown.
        /// </summary>
        private CanvasGroup canvasGroup;
        /// <summary>
        /// Sum of count over all drawn entries, lowered by each entry's count as it is shown. For
        /// example, entries with counts 2, 1 and 3 give 6, and showing the entry with count 3
        /// leaves 3.
        /// </summary>
        private int totalCardCount;
        private int cardId;
        /// <summary>
        /// True only for exactly one drawn entry whose count is 1. This selects the single result
        /// view and hides the page, count and skip controls.
        /// </summary>
        private bool isSingle;

        // ===========================================================
        // Methods for/from SuperClass/Interfaces
        // ===========================================================
        protected override void Start()
        {
            base.Start();

            canvasGroup = imgGainRarity0.transform.parent.GetComponent<CanvasGroup>();
            var a = imgGainRarity0.transform.parent.GetComponentsInChildren<uTweener>();
            var b = imgLight.transform.parent.GetComponentsInChildren<uTweener>();
            // Rarity-side tweeners come first, then light-side ones, which sets the order
            // WaitTweener waits in.
            twnResultRoot = a.Concat(b).ToArray();

            // While entries remain, Next shows the next card and completes at once. After the last
            // card, it waits for the transition effect and then opens the result view.
            btnNext.OnClickAsync(_ =>
            {
                if (cards.Count > 0) {
                    SetCardInfo();
                } else {
                    if (isSingle) {
                        // For a single draw the card is flipped to its back and the single result
                        // view is shown. Multiple draws hide the card and show the multiple result
                        // view instead.
                        return Singleton<HomeTransitionEffect>.Instance
                            .ShowAndWaitEffect(transitionDuration)
                            .SelectMany(__ =>
                            {
                                // The IsValid check skips hiding the hero when the MainControl
                                // singleton is not valid, so the result view still opens.
                                if (Singleton<MainControl>.IsValid) {
                                    Singleton<MainControl>.Instance.HeroManager.ChangeHeroVisibility(false);
                                }
                                cardImage.FrontToBack();
                                cardGachaResultView.ShowNoStack();
                                return Observable.ReturnUnit();
                            });

                    } else {
                        return Singleton<HomeTransitionEffect>.Instance
                            .ShowAndWaitEffect(transitionDuration)
                            .SelectMany(__ =>
                            {
                                if (Singleton<MainControl>.IsValid) {
                                    Singleton<MainControl>.Instance.HeroManager.ChangeHeroVisibility(false);
                                }
                                cardImage.Hide(1f);
                                multipleGachaResultView.ShowNoStack();
                                return Observable.ReturnUnit();
                            });
                    }
                }
                return Observable.ReturnUnit();
            });

            // Skip is only visible for multiple draws. It goes straight to the multiple result
            // view without showing the remaining cards one by one.
            btnSkip.OnClickAsync(_ =>
            {
                return Singleton<HomeTransitionEffect>.Instance
                    .ShowAndWaitEffect(transitionDuration)
                    .SelectMany(__ =>
                    {
                        if (Singleton<MainControl>.IsValid) {
                            Singleton<MainControl>.Instance.HeroManager.ChangeHeroVisibility(false);
                        }
                        cardImage.Hide(1f);
                        multipleGachaResultView.ShowNoStack();
                        return Observable.ReturnUnit();
                    });
            });

            // The first card appears only after the view completes. This relies on BeforeDisplay
            // having filled cards.
            OnViewComplate.AsObservable().Subscribe(_ =>
            {
                SetCardInfo();
            });

            imgNew.SetActive(false);
            imgFE01.SetActive(false);
            imgFE02.SetActive(false);
        }

        /// <summary>
        /// Waits for all card-related master data, the CARD and MAIN text groups and a refreshed
        /// user card list. On success it resets the draw state and emits true. If any load fails it
        /// emits false; both paths complete.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                Observable.WhenAll(
                    ObservableMasterData.Load<AcMasterDataCard>(),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                    ObservableMasterData.Load<AcMasterDataCardSkill>(),
                    ObservableMasterData.Load<AcMasterDataCardExp>(),
                    ObservableMasterData.Load<AcMasterDataTicket>(),
                    ObservableUserData.GetCard(true)
                )
                .Subscribe(_ =>
                {
                    canvasGroup.alpha = 0f;
                    cards.Clear();
                    totalCardCount = 0;
                    var res = Singleton<MainControl>.Instance.Args().ResPlayCardGacha;
                    // One entry with count 1 gives true. One entry with count 3, or two entries
                    // with count 1, gives false.
                    isSingle = res.forEffect.Count == 1 && res.forEffect[0].count == 1;
                    txtCardPage.transform.parent.gameObject.SetActive(!isSingle);
                    txtGetCount.transform.parent.gameObject.SetActive(!isSingle);

                    // Every entry is queued as-is, so one entry with count above 1 becomes a
                    // single card page with a count-up.
                    res.forEffect.ForEach(c =>
                    {
                        totalCardCount += c.count;
                        cards.Add(c);
                    });

                    btnSkip.gameObject.SetActive(!isSingle);

                    obs.OnNext(true);
                    obs.OnCompleted();

                }, (e) =>
                {
                    obs.OnNext(false);
                    obs.OnCompleted();
                });

                return Disposable.Create(() =>
                {
                });
            });
        }

        /// <summary>
        /// Takes one entry with Pop and looks up its master record and the player's owned card. It
        /// shows the card front, then sets the badge, rarity sprite, tweens, flash, voice and sound
        /// effect. Finally it starts WaitTweener to release input blocking.
        /// </summary>
        void SetCardInfo()
        {
            canvasGroup.alpha = 0f;
            imgFE01.SetActive(false);
            imgFE02.SetActive(false);
            var gachaCard = cards.Pop();
            totalCardCount -= gachaCard.count;

            cardId = gachaCard.cardId;
            var card = Singleton<AcMasterDataCard>.Instance.GetRecordById(cardId);
            // Owned counts come from the user card data that BeforeDisplay refreshed with
            // GetCard(true).
            var ownCard = ObservableUserData.Card.Get(cardId);

            // Blocking stays on from here until WaitTweener finishes, so Next cannot pop another
            // entry mid-animation.
            Singleton<MainControl>.Instance.SetBlocking(true);
            cardImage.ShowCardFrontAsObservable(cardId, gachaCard.limitBreak, true)
            .Subscribe(_ =>
            {
                if (!isSingle) {
                    txtCardPage.text = string.Format("{0}", totalCardCount);
                }

                // New is shown when every owned copy came from this draw. Drawing 2 and owning 2
                // shows it; owning 5 does not.
                if (gachaCard.count == ownCard.count) {
                    imgNew.SetActive(true);
                } else {
                    imgNew.SetActive(false);
                }
                // The sprite path ends in star_max as two digits, so star_max 3 loads
                // "...RarityText03".
                LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Main/MenuZalvazaRoot/ui_Main_MenuZalvazaRoot_RarityText" + card.star_max.ToString("D2"), true)
                                     .Subscribe(sprite => imgGainRarity0.sprite = sprite);
                txtGetCount.text = string.Empty;

                // アニメーション再生
                for (int i = 0; i < twnResultRoot.Length; i++) {
                    uTweener tw = twnResultRoot[i];

                    // Group 0 always plays. Group 1 plays for star_max below 4, and group 2 plays
                    // for star_max 4 and above.
                    if (card.star_max < 4) {
                        if (tw.tweenGroup != 0 && tw.tweenGroup != 1) {
                            continue;
                        }
                    } else {
                        if (tw.tweenGroup != 0 && tw.tweenGroup != 2) {
                            continue;
                        }
                    }

                    // For multiple draws a text tween counts up from 0 to the entry's count.
                    // Single draws keep the tween's own range.
                    if (tw is uTweenText && !isSingle) {
                        ((uTweenText)tw).from = 0;
                        ((uTweenText)tw).to = gachaCard.count;
                    }

                    tw.RePlayCustom(PlayDirection.Forward);
                }

                // フラッシュエフェクト
                if (card.star_max < 4) {
                    imgFE01.SetActive(true);
                } else {
                    imgFE02.SetActive(true);
                }

                Singleton<HeroManager>.Instance.PlayVoice(83);

                // Sound effect by star_max: 1 or less uses RESULT00, 2 uses RESULT01, 3 uses
                // RESULT02 and 4 uses RESULT03. Anything above 4 falls back to RESULT00.
                if (card.star_max <= 1) {
                    Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_CARDGACHA_RESULT00);
                } else if (card.star_max <= 2) {
                    Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_CARDGACHA_RESULT01);
                } else if (card.star_max <= 3) {
                    Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_CARDGACHA_RESULT02);
                } else if (card.star_max <= 4) {
                    Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_CARDGACHA_RESULT03);
                } else {
                    Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_CARDGACHA_RESULT00);
                }

                StartCoroutine(WaitTweener());
            });
        }

        /// <summary>
        /// Waits frame by frame on each tweener in turn while it is active in the hierarchy, set to
        /// play once and enabled. Looping or inactive tweeners are passed over. After the loop,
        /// input blocking is released.
        /// </summary>
        IEnumerator WaitTweener()
        {
            for (int i = 0; i < twnResultRoot.Length; i++) {
                while (twnResultRoot[i].gameObject.activeInHierarchy
                && twnResultRoot[i].loopStyle == uTweener.Style.Once
                && twnResultRoot[i].enabled) {
                    yield return null;
                }
            }
            Singleton<MainControl>.Instance.SetBlocking(false);
        }
    }

    /// <summary>
    /// Plain data holder for a gacha id, a pattern number and a playable flag. Serializable lets
    /// Unity store it in serialized fields.
    /// </summary>
    [Serializable]
    public class GachaItem
    {
        public int gachaId = 0;
        public int pattern = 0;
        public bool playable = false;
    }
}
