/*
 * Shows the hero obtained from a gacha. Before display it loads the needed master data, texts and
 * the player's heroes, then fills the name, info, variation, illustrator and voice labels for the
 * hero and variation passed through MainControl's Args. The back path can optionally wait for the
 * gacha sequence to fade the result view out before navigation continues.
 */
using Main.CacheData;
using Main.Common;
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Zalvaza.HeroGacha
{
    class GachaResultView : MainContentView
    {
        [SerializeField] Text txt00HeroName;
        [SerializeField] Text txt00HeroInfo;

        [SerializeField] Text txtHeroVariation;

        [SerializeField] Text txtIllustrator;
        [SerializeField] Text txtCharactorVoice;

        [SerializeField] Image img00HeroRole;

        [SerializeField] GameObject imgNewHero;
        [SerializeField] GameObject imgNewVariation;

        [SerializeField] Button btnReturn;

        /// <summary>
        /// ガチャシーケンス
        /// </summary>
        public HeroGachaSequence GachaSequence;

        /// <summary>
        /// fadeOutで戻るかどうか
        /// </summary>
        public bool IsFadeWhenBack { get; set; }
        /// <summary>
        /// Returns true, and BeforeDisplay reads the confirmed hero ID and variation number from
        /// Args.
        /// </summary>
        public override bool UseMainArgs()
        {
            return true;
        }
        protected override void Start()
        {
            base.Start();

            btnReturn.OnClickAsObservable().Subscribe(_ =>
            {
                Singleton<MainControl>.Instance.OnClickBackButton();
            });

            BtnBack2BtnOther = true;

        }
        /// <summary>
        /// Refreshes the player info header immediately, before any loads. It then emits true once
        /// all loads finish and the labels are filled, or false if any load fails, completing after
        /// that single value either way.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

            return Observable.Create<bool>(obs =>
            {
                Observable.WhenAll(
                    ObservableMasterData.Load<AcMasterDataHero>(),
                    ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                     ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
                    ObservableMasterData.Load<AcMasterDataHeroChallenge>(),
                    ObservableMasterData.Load<AcMasterDataHeroLevel>(),
                    ObservableMasterData.Load<AcMasterDataCardSkill>(),
                    ObservableMasterData.Load<AcMasterDataTicket>(),

                    ObservableUserData.GetHero()
                    ).Subscribe(_ =>
                    {

                        int heroIdConfirm = Singleton<MainControl>.Instance.Args().ConfirmHeroId;
                        int heroVariationNo = Singleton<MainControl>.Instance.Args().ConfirmpVariationNo;
                        // data
                        var stricHeroRecord = AcMasterDataHero.GetById(heroIdConfirm);

                        txt00HeroName.text = stricHeroRecord.Name;
                        txt00HeroInfo.text = stricHeroRecord.Info;

                        txtHeroVariation.text = stricHeroRecord.VariationName(heroVariationNo);


                        txtIllustrator.text = stricHeroRecord.Illust;
                        txtCharactorVoice.text = stricHeroRecord.Cv;

                        //---------------- NEW NEWVARIATION------
                        imgNewHero.SetActive(false);
                        imgNewVariation.SetActive(false);
                        // Only the first entry of the new-hero list is read. Element [1] equal to
                        // 0 shows the new-hero badge, and any other value shows the new-variation
                        // badge. Clearing the list afterwards means a later display shows neither
                        // badge unless new entries are added.
                        if (ObservableUserData.HeroNewList.Count > 0)
                        {
                            imgNewHero.SetActive(ObservableUserData.HeroNewList[0][1] == 0);
                            imgNewVariation.SetActive(!(ObservableUserData.HeroNewList[0][1] == 0));
                            ObservableUserData.HeroNewList.Clear();
                        }
                        // The role icon loads independently and is not awaited, so true may be
                        // emitted before the sprite is set.
                        stricHeroRecord.UiIcon().LoadAssetAsObservable<Sprite>().Subscribe(obj =>
                        {
                            img00HeroRole.sprite = obj;
                        });

                        obs.OnNext(true);
                        obs.OnCompleted();
                    }, e =>
                    {
                        obs.OnNext(false);
                        obs.OnCompleted();
                    });

                // Nothing is released when the subscriber disposes, and the inner WhenAll
                // subscription is not tracked here.
                return Disposable.Create(() =>
                {
                });
            });
        }

        /// <summary>
        /// Without IsFadeWhenBack, back navigation proceeds at once with true.
        /// </summary>
        public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
        {
            if(IsFadeWhenBack)
            {
                return Observable.FromCoroutine<bool>(observer =>
                {
                    return FadeOutCoroutine(observer);
                });
            }
            
            return Observable.Return<bool>(true);
        }

        /// <summary>
        /// Emits false without waiting when there is no sequence or its close has already started,
        /// so a second back press does not start the close twice. Otherwise it starts the close,
        /// polls once per frame until the fade ends, then emits true.
        /// </summary>
        IEnumerator FadeOutCoroutine(UniRx.IObserver<bool> observer)
        {
            if (GachaSequence == null || GachaSequence.IsCloseResultViewStarted())
            {
                observer.OnNext(false);
                observer.OnCompleted();
                yield break;
            }
            GachaSequence.StartCloseResultView();

            if (GachaSequence != null)
            {
                while (!GachaSequence.IsCloseResultViewFadeEnd())
                {
                    yield return null;
                }
            }

            observer.OnNext(true);
            observer.OnCompleted();
        }
    }
}
