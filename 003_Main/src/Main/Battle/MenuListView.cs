/*
 * Runs the battle menu screen. Each button writes the chosen battle mode, hero, costume and deck
 * into the shared MainControl.Instance.Args() and then opens the next view. Most buttons first
 * check whether the player is in a competition; the arena ones also check for an empty time reward
 * slot. BeforeDisplay refreshes changed asset bundles and reloads user and master data, then sets
 * the rank image, the current rank and enjoy arena ids, the enjoy banner, the season badge and the
 * competition banner. The arena ids it stores are what the arena buttons later copy into Args. Two
 * set-only flags let other code ask for a room-id view or the single battle view to open once this
 * view finishes showing.
 */
using CpsProtocol;
using Main.Battle.Common;
using Main.Battle.Custom;
using Main.Battle.Rank;
using Main.Battle.Single;
using Main.CacheData;
using Main.Common;
using MainContentView = Main.Common.MainContentView; // Main.Battle.Common has one too
using Main.Competition;
using Main.Windows;
using structure;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle
{
    class MenuListView : MainContentView
    {
        /// <summary>
        /// Season badge images. BeforeDisplay hides their shared parent when there is no current
        /// season, and otherwise shows whichever one matches the season state.
        /// </summary>
        [SerializeField]
        GameObject imgRankedSeason = null;
        [SerializeField]
        GameObject imgCountingSeason = null;
        
        /// <summary>
        /// Rank match entry button that goes to plain matchmaking (no room) through
        /// waitingRankMatch. Its image is swapped for the player's battle rank in BeforeDisplay.
        /// </summary>
        [SerializeField]
        Button btnPrepareRankMatch0 = null;
        [SerializeField]
        Image imgRankMatch0 = null;

        /// <summary>
        /// Sprite names under "BattleMenu/", indexed directly by the player's battleRank value. The
        /// array therefore needs an entry for every rank value, or the lookup in BeforeDisplay
        /// throws.
        /// </summary>
        [SerializeField]
        string[] strRankMatch0 = null;
        /// <summary>
        /// BeforeDisplay reads at least three entries here: it deactivates indices 0 to 2 and then
        /// activates exactly one of them by rank.
        /// </summary>
        [SerializeField]
        GameObject[] anmRankMatch = null;
        
        /// <summary>
        /// Joins an existing rank arena room (ArenaRoomHost false).
        /// </summary>
        [SerializeField]
        Button btnPrepareRankMatch2 = null;
        /// <summary>
        /// Creates a rank arena room as host.
        /// </summary>
        [SerializeField]
        Button btnPrepareRankMatch3 = null;
        [SerializeField]
        Image imgEnjoyMatch = null;
        /// <summary>
        /// Web-loaded enjoy match banner, sized from layoutEnjoyMatchWeb's preferred width and
        /// height when a texture arrives.
        /// </summary>
        [SerializeField]
        RawImage imgEnjoyMatchWeb = null;
        [SerializeField]
        LayoutElement layoutEnjoyMatchWeb = null;
        [SerializeField]
        Button btnEnjoyMatch = null;
        [SerializeField]
        Button btnEnjoyMatchJoin = null;
        [SerializeField]
        Button btnEnjoyMatchCreate = null;
        [SerializeField]
        Text txtEnjoyArenaTitle = null;
        [SerializeField]
        Text txtEnjoyArenaInfo = null;


        /// <summary>
        /// Asset path of the competition banner sprite, loaded only when the competition entries
        /// are visible.
        /// </summary>
        [SerializeField]
        string strCompeBannerPath = null;
        [SerializeField]
        Image imgCompe = null;
        [SerializeField]
        Button btnCompe = null;

        [SerializeField]
        Button btnJoinCustomRoom = null;
        [SerializeField]
        Button btnCreateCustomRoom = null;
        /// <summary>
        /// Room-id entry view opened when joining a custom room. Joining an arena room uses
        /// battleRoomIdView instead.
        /// </summary>
        [SerializeField]
        BattleRoomIdView menuInputRoomId = null;

        [SerializeField]
        Single.SingleMenuView menuChallengePanel00 = null;
        [SerializeField]
        Button btnSelectSingleHero = null;


        [SerializeField]
        StageListView menuCustomStage = null;
        /// <summary>
        /// Used both for joining arena rooms and for reopening a room id through the isShowIdroom
        /// flag.
        /// </summary>
        [SerializeField]
        BattleRoomIdView battleRoomIdView = null;
        [SerializeField]
        ArenaRoomView arenaRoomView = null;
        [SerializeField]
        WaitingRankMatch waitingRankMatch = null;

        [SerializeField]
        SingleBattleView singleBattleView = null;

        /// <summary>
        /// Enjoy match objects, shown only while a current enjoy arena exists (currentEnjoyArenaId
        /// not 0).
        /// </summary>
        [SerializeField]
        GameObject[] enjoymatches = null;
        /// <summary>
        /// Competition objects, shown or hidden together according to the COMPE_DISABLE_SWITCH
        /// value.
        /// </summary>
        [SerializeField]
        GameObject[] compematches = null;

        /// <summary>
        /// One-shot request, set through IsShowIdRoom. It is consumed and cleared on the next
        /// OnViewComplate and takes priority over isShowChallengeView.
        /// </summary>
        bool isShowIdroom = false;
        /// <summary>
        /// One-shot request to open singleBattleView on the next OnViewComplate. It is left set if
        /// isShowIdroom was handled in the same pass.
        /// </summary>
        bool isShowChallengeView = false;

        /// <summary>
        /// Arena ids chosen in BeforeDisplay from the master data's current arena. 0 means there is
        /// none.
        /// </summary>
        int currentRankArenaId = 0;
        /// <summary>
        /// Besides being copied into Args, this doubles as a cache key: the enjoy title, info and
        /// banner are only reloaded when the current enjoy arena's id differs from it.
        /// </summary>
        int currentEnjoyArenaId = 0;

        public bool IsShowIdRoom
        {
            set { isShowIdroom = value; }
        }

        public bool IsShowChallengeView
        {
            set { isShowChallengeView = value; }
        }

        /// <summary>
        /// Wires every button once. The handlers read currentRankArenaId and currentEnjoyArenaId at
        /// click time, so they use whatever the latest BeforeDisplay stored.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // The arena tutorial plays first through SelectMany, and the handler body runs when
            // that observable emits. A competition entry stops the handler before any Args are
            // written.
            btnPrepareRankMatch0.OnClickAsObservable()
                .SelectMany(_ => AcTutorialManager.Instance.PlayTutorialAsObservable((int)TutorialId.BATTLE_ARENA_START, true))
                .Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.NORMAL;
                MainControl.Instance.Args().ArenaId = currentRankArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                // ArenaRoomHost is not written here. It keeps its last value, which BeforeDisplay
                // resets to false.
                MainControl.Instance.Args().ArenaRoomMatch = false;
                // Rank modes go through ConfirmTimeRewardSlot, which lets the player continue
                // after a dialog even with no free slot.
                ConfirmTimeRewardSlot(waitingRankMatch);
            });
            btnPrepareRankMatch2.OnClickAsObservable()
                .SelectMany(_ => AcTutorialManager.Instance.PlayTutorialAsObservable((int)TutorialId.BATTLE_ARENA_START, true))
                .Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.NORMAL;
                MainControl.Instance.Args().ArenaId = currentRankArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;

                // Room join: the player is matched into a room as a guest, so the room id entry
                // view comes next.
                MainControl.Instance.Args().ArenaRoomHost = false;
                MainControl.Instance.Args().ArenaRoomMatch = true;
                ConfirmTimeRewardSlot(battleRoomIdView);
            });
            btnPrepareRankMatch3.OnClickAsObservable()
                .SelectMany(_ => AcTutorialManager.Instance.PlayTutorialAsObservable((int)TutorialId.BATTLE_ARENA_START, true))
                .Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.NORMAL;
                MainControl.Instance.Args().ArenaId = currentRankArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;

                // Room creation as host leads to arenaRoomView instead of the id entry view.
                MainControl.Instance.Args().ArenaRoomHost = true;
                MainControl.Instance.Args().ArenaRoomMatch = true;
                ConfirmTimeRewardSlot(arenaRoomView);
            });
            // Enjoy buttons skip the tutorial step and use WarnningTimeRewardSlot, which blocks
            // entry entirely when no time reward slot is free.
            btnEnjoyMatch.OnClickAsObservable().Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.ENJOY;
                MainControl.Instance.Args().ArenaId = currentEnjoyArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                MainControl.Instance.Args().ArenaRoomMatch = false;
                WarnningTimeRewardSlot(waitingRankMatch);
            });
            btnEnjoyMatchJoin.OnClickAsObservable().Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.ENJOY;
                MainControl.Instance.Args().ArenaId = currentEnjoyArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                MainControl.Instance.Args().ArenaRoomHost = false;
                MainControl.Instance.Args().ArenaRoomMatch = true;
                WarnningTimeRewardSlot(battleRoomIdView);
            });
            btnEnjoyMatchCreate.OnClickAsObservable().Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.ARENA;
                MainControl.Instance.Args().RankMatchMode = RankMatchMode.ENJOY;
                MainControl.Instance.Args().ArenaId = currentEnjoyArenaId;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                MainControl.Instance.Args().ArenaRoomHost = true;
                MainControl.Instance.Args().ArenaRoomMatch = true;
                WarnningTimeRewardSlot(arenaRoomView);
            });

            // Opens the competition list without the competition-entry check the other buttons
            // perform.
            btnCompe.OnClickAsObservable().Subscribe(_ =>
            {
                CompeMenuManager.Instance.ShowList(true);
            });

            // Custom room entries set only BattleViewMode, hero, costume, deck and host. ArenaId
            // and RankMatchMode keep their last values.
            btnJoinCustomRoom.OnClickAsObservable().Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.CUSTOM;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                MainControl.Instance.Args().CustomRoomHost = false;
                menuInputRoomId.Show();
            });
            btnCreateCustomRoom.OnClickAsObservable().Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                MainControl.Instance.Args().BattleViewMode = BattleViewMode.CUSTOM;
                MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                MainControl.Instance.Args().CustomRoomHost = true;
                menuCustomStage.Show();
            });

            // BattleViewMode is set to SINGLE in Do, before the tutorial and before the
            // competition check. It stays SINGLE even when the check aborts and the challenge
            // panel is never shown.
            btnSelectSingleHero.OnClickAsObservable()
                .Do(_ => MainControl.Instance.Args().BattleViewMode = BattleViewMode.SINGLE)
                .SelectMany(_ => AcTutorialManager.Instance.PlayTutorialAsObservable((int)TutorialId.BATTLE_SINGLE_HERO_SELECT, true))
                .Subscribe(_ =>
            {
                if (CompeUtility.CheckJoinCompeAndDispNotice())
                {
                    return;
                }
                menuChallengePanel00.Show();
            });

            // Handles the one-shot requests made through IsShowIdRoom and IsShowChallengeView once
            // this view has finished showing.
            this.OnViewComplate.AsObservable().Subscribe(_ =>
            {
                if (isShowIdroom)
                {
                    // -1 marks "no room id". The id is taken from the arena or custom field
                    // according to the current BattleViewMode, and nothing opens if it is -1.
                    int id = -1;
                    if (MainControl.Instance.Args().BattleViewMode == BattleViewMode.ARENA)
                    {
                        id = MainControl.Instance.Args().ArenaRoomId;
                    }
                    else
                    {
                        id = MainControl.Instance.Args().CustomRoomId;
                    }
                    if (id != -1)
                    {
                        battleRoomIdView.TmpRoomId = id;
                        battleRoomIdView.Show();
                    }
                    // Cleared even when no view was opened, so a request is honoured at most once.
                    isShowIdroom = false;
                }
                else if (isShowChallengeView)
                {
                    singleBattleView.Show();
                    isShowChallengeView = false;
                }
            });
        }

        /// <summary>
        /// Shows nextView directly when a time reward slot is free. With zero or fewer free slots,
        /// the NoDataSlot dialog is shown and nextView opens only if that dialog reports true.
        /// </summary>
        protected void ConfirmTimeRewardSlot(MainContentView nextView)
        {
            if (ObservableUserData.EmptyTimeRewardSlot() <= 0)
            {
                WindowsManager.Instance.Show<NoDataSlot, bool>((b) => {
                    if (b)
                    {
                        nextView.Show();
                    }
                });
            }
            else
            {
                nextView.Show();
            }
        }
        /// <summary>
        /// Unlike ConfirmTimeRewardSlot, offers no way to continue: with no free slot only
        /// NoDataSlot2 is shown and nextView is never opened.
        /// </summary>
        protected void WarnningTimeRewardSlot(MainContentView nextView)
        {
            if (ObservableUserData.EmptyTimeRewardSlot() <= 0)
            {
                WindowsManager.Instance.Show<NoDataSlot2>();
            }
            else
            {
                nextView.Show();
            }
        }

        /// <summary>
        /// Emits a single true once all data is loaded and the menu widgets are set up, or a single
        /// false if any step in the chain fails. Failures are reported through that value rather
        /// than as an error.
        /// </summary>
        public override IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            return Observable.Create<bool>(obs =>
            {
                // Changed asset bundles are downloaded first. The user and master data loads start
                // only after that finishes, and LoadInformation runs after every WhenAll member
                // completes.
                LcAssetBundleLoaderEx.Instance.SetDirty(false);
                LcAssetBundleLoaderEx.Instance.DownloadAllChangedAssetsAsObservable()
                    .SelectMany(_ => Observable.WhenAll(
                        ObservableUserData.GetHighlight(true),

                        // 初期の取得マスタ
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.COMMON),
                        ObservableMasterData.Load<AcMasterDataAccount>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
                        ObservableMasterData.Load<AcMasterDataHero>(),
                        ObservableMasterData.Load<AcMasterDataHeroLevel>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CHALLENGE),
                        ObservableMasterData.Load<AcMasterDataHeroChallenge>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
                        ObservableMasterData.Load<AcMasterDataCard>(),
                        ObservableMasterData.Load<AcMasterDataCardExp>(),
                        ObservableMasterData.Load<AcMasterDataCardSkill>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.ARENA),
                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.ARENATEXT),
                        ObservableMasterData.Load<AcMasterDataArenaRankMatch>(),
                        ObservableMasterData.Load<AcMasterDataArenaEnjoyMatch>(),
                        ObservableMasterData.Load<AcMasterDataArenaCustomRule>(),
                        ObservableMasterData.Load<AcMasterDataCustomRule>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.REWARD),
                        ObservableMasterData.Load<AcMasterDataReward>(),

                        ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT),
                        ObservableMasterData.Load<AcMasterDataChip>(),
                        ObservableMasterData.Load<AcMasterDataSeason>(),
                        ObservableMasterData.Load<AcMasterDataTicket>(),

                        ObservableMasterData.Load<AcMasterDataAll>(),

                        ObservableUserData.GetFollow(true),
                        ObservableUserData.GetHero(true),
                        ObservableUserData.GetCard(true),
                        ObservableUserData.GetDeck(true),
                        ObservableUserData.GetMission(false, true),
                        ObservableUserData.GetTicket(true)
                    ))
                    .SelectMany(ObservableMasterData.LoadInformation())
                    .Subscribe(_ =>
                    {
                        // Clears all three rank animations so that only the one chosen below is
                        // active, even if the rank changed since the last display.
                        for (int i = 0; i < 3; ++i)
                        {
                            anmRankMatch[i].SetActive(false);
                        }
                        // battleRank is used as the index into strRankMatch0. The sprite load is
                        // asynchronous and may finish after this observable has already emitted
                        // true; a null sprite leaves the current image in place.
                        int rankGroup = (int)ObservableUserData.User.battleRank;
                        LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("BattleMenu/" + strRankMatch0[rankGroup], true)
                            .Subscribe(spr =>
                            {
                                if (spr != null)
                                {
                                    imgRankMatch0.sprite = spr;
                                }
                            });
                        // Rank values of 6 or more use animation 2, exactly 5 uses animation 1,
                        // and anything lower uses animation 0. For example, rank 5 fails the first
                        // test and passes the second.
                        if (rankGroup >= 6)
                        {
                            anmRankMatch[2].SetActive(true);
                        }
                        else if (rankGroup >= 5)
                        {
                            anmRankMatch[1].SetActive(true);
                        }
                        else
                        {
                            anmRankMatch[0].SetActive(true);
                        }

                        // With no current rank arena the id becomes 0. The rank buttons still copy
                        // that 0 into Args.ArenaId.
                        var rankArena = Singleton<AcMasterDataArenaRankMatch>.Instance.CurrentArena();
                        if (rankArena == null)
                        {
                            currentRankArenaId = 0;
                        }
                        else
                        {
                            currentRankArenaId = rankArena.id;
                        }

                        var enjoyArena = Singleton<AcMasterDataArenaEnjoyMatch>.Instance.CurrentArena();
                        // Setting the id to 0 here also means that when an arena returns later,
                        // its id will differ and its text and banner will be reloaded.
                        if (enjoyArena == null)
                        {
                            currentEnjoyArenaId = 0;
                        }
                        else
                        {
                            // Skips the title, info and banner work when the same enjoy arena is
                            // still current from a previous display.
                            if (currentEnjoyArenaId != enjoyArena.id)
                            {
                                currentEnjoyArenaId = enjoyArena.id;
                                // ここで任意の感じで画像をダウンロードして入れる
                                txtEnjoyArenaTitle.text = enjoyArena.Title();
                                txtEnjoyArenaInfo.text = enjoyArena.Info();

                                // The static enjoy image is hidden whenever a new arena is loaded.
                                // Only the web banner, if a URL and texture are available, takes
                                // its place.
                                imgEnjoyMatch.gameObject.SetActive(false);
                                string url = enjoyArena.banner_url.ToString();
                                url = MainUtility.GetInfomationBannerUrl(TEXT_GROUP_INDEX.ARENA, url);
                                // An empty resolved URL hides the web banner, so no stale texture
                                // from an earlier arena is shown.
                                if (!string.IsNullOrEmpty(url))
                                {
                                    Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(url, false).Subscribe(tex =>
                                      {
                                          // A null texture hides the banner. Otherwise the
                                          // banner's size is computed by
                                          // MainUtility.GetPreserveAspect from the layout's
                                          // preferred size and the texture's pixel size.
                                          if (tex == null)
                                          {
                                              imgEnjoyMatchWeb.gameObject.SetActive(false);
                                          }
                                          else
                                          {
                                              imgEnjoyMatchWeb.gameObject.SetActive(true);
                                              imgEnjoyMatchWeb.texture = tex;
                                              imgEnjoyMatchWeb.rectTransform.sizeDelta
                                                = MainUtility.GetPreserveAspect(
                                                        layoutEnjoyMatchWeb.preferredWidth,
                                                        layoutEnjoyMatchWeb.preferredHeight,
                                                        tex.width, tex.height);
                                          }
                                      }, (e) =>
                                      {

                                      });
                                }
                                else
                                {
                                    imgEnjoyMatchWeb.gameObject.SetActive(false);
                                }
                            }
                        }
                        // Enjoy match objects follow currentEnjoyArenaId: hidden when it is 0,
                        // shown for any other id.
                        enjoymatches.ForEachIdx((go, i) =>
                        {
                            go.SetActive(currentEnjoyArenaId != 0);
                        });
                        // Resets the shared Args to the main hero, its costume and the main deck,
                        // and clears both host flags, so a return to this menu starts from those
                        // defaults.
                        MainControl.Instance.Args().HeroId = ObservableUserData.User.mainHeroId;
                        MainControl.Instance.Args().VariationNo = ObservableUserData.Hero.Get(ObservableUserData.User.mainHeroId).costumeNo;
                        MainControl.Instance.Args().DeckIndex = ObservableUserData.User.mainDeckNo;
                        MainControl.Instance.Args().CustomRoomHost = false;
                        MainControl.Instance.Args().ArenaRoomHost = false;

                        // withBanner is set up only when it is a BannerView. Any other type, or
                        // null, is skipped.
                        BannerView v = withBanner as BannerView;
                        if (v != null)
                        {
                            v.Setup();
                        }

                        // With no current season the whole badge parent is hidden. If the state is
                        // neither RANKED nor TOTALING, both badges are hidden while the parent
                        // stays visible.
                        AcMasterDataSeason.SeasonInfo sInfo = Singleton<AcMasterDataSeason>.Instance.GetCurrentSeason();
                        bool visible = sInfo != null;
                        imgRankedSeason.transform.parent.gameObject.SetActive(visible);
                        if (visible)
                        {
                            imgRankedSeason.SetActive(sInfo.state == AcMasterDataSeason.State.RANKED);
                            imgCountingSeason.SetActive(sInfo.state == AcMasterDataSeason.State.TOTALING);
                        }

                        // 他イベントへ誘導の為一旦強制的に非表示にする
                        bool isCompeVisible = true;
                        // param1 equal to 1 keeps the competition visible but not clickable. Above
                        // 1 hides it and leaves interactable as it was. Anything else makes the
                        // button clickable again.
                        if (AcMasterDataAll.GetById("COMPE_DISABLE_SWITCH").param1 == 1.0f)
                        {
                            btnCompe.interactable = false;
                        }
                        else if (AcMasterDataAll.GetById("COMPE_DISABLE_SWITCH").param1 > 1.0f)
                        {
                            isCompeVisible = false;
                        }
                        else
                        {
                            btnCompe.interactable = true;
                        }

                        if (isCompeVisible)
                        {
                            // The competition banner sprite is assigned as loaded, including a
                            // null result.
                            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(strCompeBannerPath, true).Subscribe(obj =>
                            {
                                imgCompe.sprite = obj;
                            });
                        }
                        // All competition objects share the same visibility flag computed above.
                        compematches.ForEachIdx((go, i) =>
                        {
                            go.SetActive(isCompeVisible);
                        });
                        // Reports success only after the synchronous setup above has run. The
                        // rank, competition and enjoy banner images may still be loading at this
                        // point.
                        obs.OnNext(true);
                        obs.OnCompleted();
                    },
                    (e) =>
                    {
                        // スルー
                        obs.OnNext(false);
                        // Completes after the false value, so callers receive exactly one result
                        // either way.
                        obs.OnCompleted();
                    });

                // Disposing the subscription runs an empty action and does not stop the loads
                // already started.
                return Disposable.Create(() =>
                {
                });
            });
        }
    }
}
