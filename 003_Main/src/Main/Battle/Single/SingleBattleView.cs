/*
 * Shows a hero's challenge board as rows of four cells and plays the bingo animation for cells
 * that were newly cleared. BeforeDisplay loads the masters and rebuilds the panel list with
 * SetData. It then reports every CLEAR cell to the server and records the returned completed lines
 * in three lists. The OnViewComplate handler set up in Start plays the animation from those lists,
 * opens the reward window for completed lines and empties the lists. Effect prefabs are
 * instantiated on the first bingo and reused afterwards, and BeforeDisplay hides them before each
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Single
{
	/// <summary>
	/// 小手調べバトルビュー
	/// </summary>
	internal class SingleBattleView : Main.Common.MainContentView
	{
		[SerializeField]
		private ChallengeList challengeList;

		/// <summary>
		/// Durations in seconds of the timed animation steps in Start, read as animTime[0] to
		/// animTime[3], so the array needs at least four entries.
		/// </summary>
		[SerializeField]
		private float[] animTime;

		/// <summary>
		/// These are instantiated children of this view, created the first time a bingo is animated
		/// and null until then; later steps check each one for null because a failed load leaves it
		/// null.
		/// </summary>
		private GameObject imgLineLightHorizontal = null;
		private GameObject imgLineLightVertical   = null;
		private GameObject imgBingoTitle          = null;

		/// <summary>
		/// Set in BeforeDisplay and read later by the OnViewComplate handler, so the animation
		/// works on the hero of the latest display.
		/// </summary>
		private int singleHeroId;

		/// <summary>
		/// Cell numbers of every cell on a line the server reported as completed; a cell on both a
		/// row and a column that complete together appears twice.
		/// </summary>
		private List<int> challengeNoBingo = new List<int>();
		/// <summary>
		/// Cells that were CLEAR and have just been reported; an empty list means nothing is
		/// animated.
		/// </summary>
		private List<int> challengeNoFlash = new List<int>();
		/// <summary>
		/// Completed line numbers from the response: 0 to 3 are treated as rows and 4 to 7 as
		/// columns, matching the reward keys used in SetData.
		/// </summary>
		private List<int> lineNoFlash      = new List<int>();
	
		public SingleBattleView()
			: base()
		{
		}

		/// <summary>
		/// メインコンテンツを使用するかどうか
		/// </summary>
		// 適当に戻り値返す
		public override bool UseMainArgs()
		{
			return true;
		}

		// Use this for initialization
		protected override void Start()
		{
			base.Start();

			OnViewComplate.AsObservable().Subscribe(_ => {

				// Unlocks the Challenge achievement whose targetId is this hero; this check runs
				// on each completed display, whether or not anything is animated.
				bool isClearAll = Main.CacheData.ObservableUserData.IsClearAllSingleChalleng(singleHeroId);
				if (isClearAll) {
					var list = AcAchievementManager.GetAchievementData(AcAchievementManager.AchievementType.Challenge);
					var title = list.FirstOrDefault(i => i.targetId == singleHeroId);
					if (title != null) {
						AcAchievementManager.UnlockAchievement(title);
					}
				}

				// Nothing was newly reported, so no animation plays and input is not blocked.
				if (challengeNoFlash.Count == 0) {
					return;
				}
				// Input stays blocked for the whole sequence and is released only in the final
				// Subscribe, which still runs when the effect loads fail because that step turns
				// errors into a normal value.
				Singleton<MainControl>.Instance.SetBlocking(true);

				// Each SelectMany step updates the panels and then waits by returning a delayed
				// value, so the steps run one after another in this order.
				var seq = Observable.Return(Unit.Default)
				.SelectMany(_2 => {
					// Step one: cells on completed lines play the bingo animation.
					challengeList.DataSource.ForEach((ChallengePanelItem item) => {
						if (challengeNoBingo.Contains(item.challengeNo)) {
							item.exeAnimBingo = true;
						}
					});
					challengeList.UpdateItems();

					return Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(animTime[0]));
				})
				.SelectMany(_2 => {
					// Step two: the bingo flag is cleared, and each reported cell is shown as OPEN
					// while its flash animation plays.
					challengeList.DataSource.ForEach((ChallengePanelItem item) => {
						item.exeAnimBingo = false;
						if (challengeNoFlash.Contains(item.challengeNo)) {
							item.state       = structure.SingleChallenge.State.OPEN;
							item.exeAnimFlash = true;
						}
					});
					challengeList.UpdateItems();

					return Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(animTime[1]));
				})
				.SelectMany(_2 => {

					// Effect objects are loaded only when there is a bingo and they do not yet
					// exist; otherwise this step passes straight on.
					if (challengeNoBingo.Count <= 0 || imgBingoTitle != null) {
						return Observable.Return(Unit.Default);
					}

					return Observable.Create<Unit>((UniRx.IObserver<Unit> obs) => {
						var loadSpriteObjects = Observable.WhenAll(
							ObservableResources.LoadAsset<GameObject>("Home/UI/Battle/HorizontalLight"),
							ObservableResources.LoadAsset<GameObject>("Home/UI/Battle/VerticalLight"),
							ObservableResources.LoadAsset<GameObject>("Home/UI/Battle/BingoTitle")
						);

						var loadSpriteTitle = Observable.WhenAll(
							LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Main/MenuBattleRoot/ui_Main_MenuBattleRoot_Challenge_BINGO_text00"),
							LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Main/MenuBattleRoot/ui_Main_MenuBattleRoot_Challenge_BINGO_text01")
						);

						// Each prefab is copied under this view with worldPositionStays false so
						// it keeps its local layout, and the title sprites are requested after
						// that.
						loadSpriteObjects.SelectMany(ga => {
							imgLineLightHorizontal = ga[0];
							if (imgLineLightHorizontal != null) {
								imgLineLightHorizontal = GameObject.Instantiate(imgLineLightHorizontal);
								imgLineLightHorizontal.transform.SetParent(gameObject.transform, false);
							}

							imgLineLightVertical = ga[1];
							if (imgLineLightVertical != null) {
								imgLineLightVertical = GameObject.Instantiate(imgLineLightVertical);
								imgLineLightVertical.transform.SetParent(gameObject.transform, false);
							}

							imgBingoTitle = ga[2];
							if (imgBingoTitle != null) {
								imgBingoTitle = GameObject.Instantiate(imgBingoTitle);
								imgBingoTitle.transform.SetParent(gameObject.transform, false);
							}

							return loadSpriteTitle;
							 
						}).Subscribe(sprites => {
							if (imgBingoTitle != null) {
								var title00 = imgBingoTitle.transform.Find("Title00");
								if (title00 != null) {
									var img = title00.GetComponent<Image>();
									if (img != null) {
										img.sprite = sprites[0];
									}
								}

								var title01 = imgBingoTitle.transform.Find("Title01");
								if (title01 != null) {
									var img = title01.GetComponent<Image>();
									if (img != null) {
										img.sprite = sprites[1];
									}
								}

								var title02 = imgBingoTitle.transform.Find("Title02");
								if (title02 != null) {
									var img = title02.GetComponent<Image>();
									if (img != null) {
										// Title02 gets the same sprite as Title00, since only two
										// sprites are loaded.
										img.sprite = sprites[0];
									}
								}
							}
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
						}, e => {
							// A failed load still emits a value, so the sequence continues without
							// the effects and reaches the step that unblocks input.
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
						});

						return UniRx.Disposable.Empty;
					});
				})
				.SelectMany(_2 => {
					challengeList.DataSource.ForEach((ChallengePanelItem item) => {
						item.exeAnimFlash = false;
					});

					lineNoFlash.ForEach((int lineNo) => {
						if (lineNo <= 3) {
							if (imgLineLightHorizontal != null) {
								var pos = imgLineLightHorizontal.GetComponent<RectTransform>().anchoredPosition;
								imgLineLightHorizontal.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, (-220.0f * lineNo));
								imgLineLightHorizontal.SetActive(true);
							}
						} else {
							if (imgLineLightVertical != null) {
								var pos = imgLineLightVertical.GetComponent<RectTransform>().anchoredPosition;
								imgLineLightVertical.GetComponent<RectTransform>().anchoredPosition = new Vector2((220.0f * (lineNo-4) + 220.0f), pos.y);
								imgLineLightVertical.SetActive(true);
							}
						}
					});

					return Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(animTime[2]));
				})
				.SelectMany(_2 => {
					// Step five shows the bingo title only if at least one line was completed.
					if (challengeNoBingo.Count > 0) {
						if (imgBingoTitle != null) {
							imgBingoTitle.SetActive(true);
						}
					}
					return Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(animTime[3]));
				})
				.Subscribe(_3 => {
					// Final step: the effects are hidden, the panels are redrawn with the flash
					// flags cleared in step four, and then input is unblocked.
					if (imgLineLightHorizontal != null) {
						imgLineLightHorizontal.SetActive(false);
					}
					if (imgLineLightVertical != null) {
						imgLineLightVertical.SetActive(false);
					}
					if (imgBingoTitle != null) {
						imgBingoTitle.SetActive(false);
					}
					challengeList.UpdateItems();
					
					Singleton<MainControl>.Instance.SetBlocking(false);

					// Each completed line maps to a reward through the board reward master keyed
					// by hero and line number; for example, row 1 and column 5 completing together
					// give two reward ids in one window.
					if (lineNoFlash.Count > 0) {

						var rewardIdList = new List<int>();
						for (int i = 0; i < lineNoFlash.Count; i++) {
							AcMasterDataSingleBoardRewardRecord singleBoardRewardMaster = Singleton<AcMasterDataSingleBoardReward>.Instance.GetRecordByKey(singleHeroId, lineNoFlash[i]);
							rewardIdList.Add(singleBoardRewardMaster.reward_id);
						}

						Main.Windows.WindowsManager windows = Singleton<Main.Windows.WindowsManager>.Instance;
						var item = Main.Windows.SimpleRewardGet.Item.Create(new List<int>(rewardIdList), false);
						windows.Show<Main.Windows.SimpleRewardGet, Main.Windows.SimpleRewardGet.Item>(item);
					}

					// The lists are emptied so a later view completion does not replay the same
					// animation or show the reward window again.
					challengeNoFlash.Clear();
					challengeNoBingo.Clear();
					lineNoFlash.Clear();
				});

			});
		}

		/// <summary>
		/// データ取得・表示前の処理
		/// </summary>
		/// <param name="preview">1つ前に表示されていたメインコンテンツ</param>
		/// <returns>処理の終了通知を発行するストリーム</returns>
		public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			return Observable.Create<bool>(obs => {

				var master = Observable.WhenAll(
					Main.CacheData.ObservableMasterData.Load<AcMasterDataAccount>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroLevel>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroChallenge>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardExp>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardSkill>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleChallenge>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleBoardReward>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataSingleBot>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(),
					Main.CacheData.ObservableUserData.GetSingleBoard(),
					Main.CacheData.ObservableUserData.GetFollow()
				);

				master.SelectMany(_ => {
					// Effects left visible by an earlier display are hidden before the board is
					// rebuilt.
					if (imgLineLightHorizontal != null) {
						imgLineLightHorizontal.SetActive(false);
					}
					if (imgLineLightVertical != null) {
						imgLineLightVertical.SetActive(false);
					}
					if (imgBingoTitle != null) {
						imgBingoTitle.SetActive(false);
					}

					singleHeroId = Singleton<MainControl>.Instance.Args().SingleHeroId;

					// This local list of CLEAR cell numbers shadows the challengeList field only
					// inside this lambda; the Subscribe callback below works on the field.
					List<int> challengeList = SetData(singleHeroId);
					if (challengeList.Count > 0) {
						message.ReqFinishHeroChallenge ft_request = new message.ReqFinishHeroChallenge();
						ft_request.heroId = singleHeroId;
						ft_request.challengeNo.AddRange(challengeList);

						// Reports the CLEAR cells to the server; the response lists the lines
						// those cells completed.
						return Network.WebSocket.ObservableSocket.Request(ft_request);
					}

					// A null response means nothing was reported, so the subscriber sets up no
					// animation.
					return Observable.Return<message.ResFinishHeroChallenge>(null);

				}).Subscribe(res => {
					if (res != null) {
						challengeList.DataSource.ForEach((ChallengePanelItem item) => {
							// Reward end items are skipped; only play cells that are CLEAR in the
							// rebuilt list are marked to flash.
							if (!item.rightEnd && !item.bottomEnd && (item.state == structure.SingleChallenge.State.CLEAR)) {
								challengeNoFlash.Add(item.challengeNo);
								// The server made the reported cell COMPLETE: so does the cache (not
								// fetched again), or every display would report and flash it again.
								Main.CacheData.ObservableUserData.SingleBoard.Get(singleHeroId).challengeList.Find(c => c.challengeNo == item.challengeNo).state = structure.SingleChallenge.State.COMPLETE;
							}
						});

						res.challengeLineNo.ForEach((int no) => {
							if (no <= 3) {
								for (int i = 0; i <= 3; i++) {
									challengeNoBingo.Add(no * 4 + i);
								}
							} else {
								for (int i = 0; i <= 3; i++) {
									challengeNoBingo.Add(no - 4 + (i * 4));
								}
							}
						});
						lineNoFlash.AddRange(res.challengeLineNo);
					}

					// Completes with true even when nothing was reported; a load or request error
					// completes with false instead.
					obs.OnNext(true);
					obs.OnCompleted();

				}, e => {
					obs.OnNext(false);
					obs.OnCompleted();
				});

				return Disposable.Create(() => {
				});
			});
		}

		/// <summary>
		/// Rebuilds the panel list from the cached board and masters. Each row of four play cells
		/// is followed by a right-end reward item for that row, and the bottom-end reward items for
		/// the columns are appended last. Returns the numbers of the cells in CLEAR state.
		/// </summary>
		private List<int> SetData(int singleHeroId)
		{
			List<int> challengeList = new List<int>();

			// The list is cleared first so that repeated displays rebuild it rather than append to
			// it.
			this.challengeList.DataSource.Clear();

			for (int i = 0; i < AcMasterDataUtility.HERO_CHALLENGE_COUNT; ++i) {

				// チャレンジ
				ChallengePanelItem item = new ChallengePanelItem();
				item.rightEnd       = false;
				item.bottomEnd      = false;

				item.rewardId       = 0;
				item.challengeHeroId = singleHeroId;
				item.challengeNo    = i;
				item.state          = Main.CacheData.ObservableUserData.SingleBattleState(singleHeroId, i);

				if (item.state == structure.SingleChallenge.State.CLEAR) {
					challengeList.Add(i);
				}
				item.isLock = true;

				AcMasterDataSingleChallengeRecord singleChallengeMaster = Singleton<AcMasterDataSingleChallenge>.Instance.GetRecordByKey(singleHeroId, i);
				if (singleChallengeMaster.open_type == structure.BattleChallenge.OPEN_TYPE.JOIN_BINGO) {
					// This cell unlocks once the cell named by open_param_1 is cleared.
					item.isLock = !Main.CacheData.ObservableUserData.IsClearSingleBattle(singleHeroId, singleChallengeMaster.open_param_1);

				} else if (singleChallengeMaster.open_type == structure.BattleChallenge.OPEN_TYPE.CLEAR_ANOTHER_CHALLENGE) {

					// This cell unlocks when any of its four neighbours is cleared. The i % 4
					// checks stop left and right from wrapping into the adjacent row; for example,
					// cell 4 has no left neighbour even though cell 3 precedes it.
					bool isClear_TOP = Main.CacheData.ObservableUserData.IsClearSingleBattle(singleHeroId, i - 4);
					bool isClear_BOTTOM = Main.CacheData.ObservableUserData.IsClearSingleBattle(singleHeroId, i + 4);
					bool isClear_LEFT = ((i % 4) != 0 && Main.CacheData.ObservableUserData.IsClearSingleBattle(singleHeroId, i - 1));
					bool isClear_RIGHT = ((i % 4) != 3 && Main.CacheData.ObservableUserData.IsClearSingleBattle(singleHeroId, i + 1));

					item.isLock = !(isClear_TOP || isClear_BOTTOM || isClear_LEFT || isClear_RIGHT);
				} else {
					item.isLock = false;
				}

				this.challengeList.DataSource.Add(item);

				// 右端
				if (((i % 4) == 3)) {
					item = new ChallengePanelItem();

					item.rightEnd    = true;
					item.bottomEnd   = false;

					int lineNo = i / 4;
					AcMasterDataSingleBoardRewardRecord singleBoardRewardMaster = Singleton<AcMasterDataSingleBoardReward>.Instance.GetRecordByKey(singleHeroId, lineNo);

					// ビンゴマスとビンゴ報酬の定義がセットになってるので本来はありえない（保険）
					if (singleBoardRewardMaster != null) {
						// ビンゴ
						item.rewardId = singleBoardRewardMaster.reward_id;
						this.challengeList.DataSource.Add(item);
					}
				}
			}

			// 下端
			for (int i = 4; i <= 7; i++) {
				ChallengePanelItem item = new ChallengePanelItem();
				item = new ChallengePanelItem();
				item.rightEnd    = false;
				item.bottomEnd   = true;

				AcMasterDataSingleBoardRewardRecord singleBoardRewardMaster = Singleton<AcMasterDataSingleBoardReward>.Instance.GetRecordByKey(singleHeroId, i);

				// ビンゴマスとビンゴ報酬の定義がセットになってるので本来はありえない（保険）
				if (singleBoardRewardMaster != null) {
					// ビンゴ
					item.rewardId = singleBoardRewardMaster.reward_id;
					this.challengeList.DataSource.Add(item);
				}
			}

			// Redraws the panels from the rebuilt list.
			this.challengeList.UpdateItems();

			return challengeList;
		}
	}
}
