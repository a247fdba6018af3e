/*
 * Shows a player's summed battle statistics for one chosen hero, or for all heroes, as 15 labelled
 * rows in a record panel. BeforeDisplay loads text, heroes, score totals and hero-type icons
 * together, then builds the hero dropdown and fills the rows. Picking a dropdown entry maps its
 * index back to a hero id and refills the rows. The dropdown uses heroId2Idx and typeSpriteMap, so
 * BeforeDisplay must finish before a selection can resolve to a hero.
 */
using Helper;
using Main.Common;
using Main.CacheData;
using System;
using UnityEngine;
using LC.Util;
using UniRx;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using Net;

namespace Main.Account.Analyze
{
	public class BattleRecordView : MainContentView
	{
		[SerializeField] private BattleRecordPanel battleRecordPanel;
		[SerializeField] private Dropdown drdHero;

		/// <summary>
		/// Row labels, built by InitRedords. The field is static, so every instance shares it.
		/// </summary>
		private static string[] txtRecordLabel;
		private Dictionary<int, int> heroId2Idx = new Dictionary<int, int>();
		private Dictionary<int, Sprite> typeSpriteMap = new Dictionary<int, Sprite>();

		protected override void Start()
		{
			base.Start();

			drdHero.onValueChanged.AsObservable().Subscribe(
				idx=>{
					// Reverse lookup from dropdown index to hero id. If no entry matches,
					// FirstOrDefault returns a default pair whose Key is 0, which means all
					// heroes.
					var heroId = heroId2Idx.Where(x => x.Value == idx).FirstOrDefault().Key;
					SetRecords(heroId);
				}
			);
		}

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Create<bool>(
				obs => {
					Observable.WhenAll(
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
						ObservableUserData.GetHero(true),
						Main.CacheData.ObservableUserData.GetBattleScoreTotal(true),
						ObservableMasterData.Load<AcMasterDataHero>().SelectMany(_ => LoadHeroTypeIcon())
					).Subscribe(
						_ => {
							var heroId = Singleton<MainControl>.Instance.Args().ConfirmHeroId;
							// A ConfirmHeroId of 0 means no hero was requested, so the user's main
							// hero is shown.
							if (heroId == 0) {
								heroId = ObservableUserData.User.mainHeroId;
							}
							InitHeroDropDown();
							drdHero.value = heroId2Idx.Get(heroId);

							SetRecords(heroId);
							obs.OnNext(true);
							obs.OnCompleted();
						},
						e => {
							obs.OnNext(false);
							obs.OnCompleted();
						}
					);

					return Disposable.Create(
						() => {
						}
					);
				}
			);
		}

		/// <summary>
		/// Loads one icon per hero type, taken from the first hero of each type, and emits a Unit
		/// for each icon it stores. If the map already has icons, it returns one Unit at once so
		/// icons are not loaded again.
		/// </summary>
		private UniRx.IObservable<Unit> LoadHeroTypeIcon() {
			if (typeSpriteMap.Count > 0) {
				return Observable.Return(Unit.Default);
			}
			return AcMasterDataHero.GetRecordList()
				.GroupBy(hero=>hero.hero_type)
				.Select(_=>_.First())
				.ToObservable()
				.SelectMany(hero=>hero.UiIcon()
					.LoadAssetAsObservable<Sprite>().Select(
						sprite => typeSpriteMap.Put(hero.hero_type, sprite) //not use
					)
				)
				.SelectMany(map=>Observable.Return(Unit.Default))
			;
		}

		private void InitHeroDropDown()
		{
			// Options are built only once. A second pass would make heroId2Idx.Add throw on keys
			// that already exist.
			if (drdHero.options.Count == 0) {
				AcMasterDataHero.GetRecordList().ToList().ForEachIdx(
					(hero, i) => {
						drdHero.options.Add(new Dropdown.OptionData() {
							image = typeSpriteMap.Get(hero.hero_type),
							text = hero.Name
						});
						// Options start empty, so i is also this hero's option index.
						heroId2Idx.Add(hero.id, i);
					}
				);
				drdHero.options.Add(new Dropdown.OptionData() {
					image = null,
					text = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ALL_HERO)
				});
				// Id 0 is kept for the all-heroes entry, which is always the last option.
				heroId2Idx.Add(0, drdHero.options.Count - 1);

				drdHero.RefreshShownValue();
			}
		}

		private void SetRecords(int heroId)
		{
			var battleScores = ObservableUserData.BattleScoreTotal.List()
				.Where(s => {
					// With heroId 0 no score is filtered out, so every hero's totals are summed.
					if (heroId != 0 && s.heroId != heroId) {
						return false;
					}
					return true;
				}).ToList();

			battleRecordPanel.DataSource.BeginUpdate();

			// The 15 rows and their labels are created lazily on first use, inside the update
			// block.
			if (battleRecordPanel.DataSource.Count == 0) {
				InitRedords();
			}

			if (battleScores.Count > 0) {
				// Row indices follow the label order in InitRedords. For example, two scores with
				// battleCount 3 and 5 show "8" in row 0.
				battleRecordPanel.DataSource[0].value = battleScores.Sum(s => s.battleCount).ToString("0");
				battleRecordPanel.DataSource[1].value = battleScores.Sum(s => s.winCount).ToString("0");
				battleRecordPanel.DataSource[2].value = battleScores.Sum(s => s.bestPlayerCount).ToString("0");
				battleRecordPanel.DataSource[3].value = battleScores.Sum(s => s.captureCount).ToString("0");
				battleRecordPanel.DataSource[4].value = battleScores.Sum(s => s.killCount).ToString("0");
				battleRecordPanel.DataSource[5].value = battleScores.Sum(s => s.killAssistCount).ToString("0");
				battleRecordPanel.DataSource[6].value = battleScores.Sum(s => s.assistCount).ToString("0");
				battleRecordPanel.DataSource[7].value = battleScores.Sum(s => s.cardSkillCount).ToString("0");
				battleRecordPanel.DataSource[8].value = battleScores.Sum(s => s.specialSkillCount).ToString("0");
				battleRecordPanel.DataSource[9].value = battleScores.Sum(s => s.sentDamage).ToString("0");
				battleRecordPanel.DataSource[10].value = battleScores.Sum(s => s.heal).ToString("0");
				battleRecordPanel.DataSource[11].value = battleScores.Sum(s => s.movingDistance).ToString("0");
				battleRecordPanel.DataSource[12].value = battleScores.Sum(s => s.expandingAreaTimeSeconds).ToString("0");
				battleRecordPanel.DataSource[13].value = battleScores.Sum(s => s.deathCount).ToString("0");
				battleRecordPanel.DataSource[14].value = battleScores.Sum(s => s.receivedDamage).ToString("0");
			} else {
				// No scores for this hero: every row is reset to "0".
				for (int i = 0; i < txtRecordLabel.Length; i++) {
					battleRecordPanel.DataSource[i].value = "0";
				}
			}
			
			battleRecordPanel.DataSource.EndUpdate();
			battleRecordPanel.UpdateItems();
		}

		/// <summary>
		/// Rebuilds the panel rows from scratch, one row per label, each starting at "0".
		/// </summary>
		private void InitRedords()
		{
			battleRecordPanel.DataSource.Clear();

			// The order of this array sets the row index that SetRecords writes each sum to.
			txtRecordLabel = new string[]
			{
				// 1:対戦回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM01),
				// 2:勝利回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM02),
				// 3:MVP回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM03),
				// 4:貫通回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM04),
				// 5:キル数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM05),
				// 6:キルアシスト数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM06),
				// 7:アシスト数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM07),
				// 8:カードスキル発動回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM08),
				// 9:スペシャルスキル発動回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM09),
				// 10:与ダメージ
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM10),
				// 11:治療量
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM11),
				// 12:移動距離
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM12),
				// 13:エリア拡張時間
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM13),
				// 14:死亡回数
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM14),
				// 15:被ダメージ
				AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_GLAPH_VIEW_LOG_ITEM15),
			};

			for (int i = 0; i < txtRecordLabel.Length; i++) {
				var item = new BattleRecordItem();
				item.label = txtRecordLabel[i];
				item.value = "0";
				battleRecordPanel.DataSource.Add(item);
			}
		}
	}
}
