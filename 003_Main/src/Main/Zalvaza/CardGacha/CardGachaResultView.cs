/*
 * Loads the master data and card cache a drawn-card result screen needs, then reads one card from
 * the card gacha response in MainControl's Args at GachaCardIndex. It shows that card's battle-exp
 * gain and bonus and animates their total. It fills level, limit-break and skill text through
 * SetData, which reads the card id that BeforeDisplay stores first. A lone single-copy draw only
 * records the card id; otherwise the card back is shown through CardImageControl before display is
 * reported. Going back hides the card image, and returning from CardInfoView refreshes the texts.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;
using Main;
using UniRx;
using Main.CacheData;

namespace Main.Zalvaza.CardGacha
{
	//召喚演出画面
	class CardGachaResultView : Main.Common.MainContentView
	{
		[SerializeField]
		private Text txtCardLevel = null;

		[SerializeField]
		private Text txtAquiredCount = null;

		[SerializeField]
		private Text txtRequireCount = null;

		[SerializeField]
		private Text txtLimitBreakable = null;

		[SerializeField]
		private Text txtPar = null;

		[SerializeField]
		private GameObject imgLimitBreakable = null;

		[SerializeField]
		private Text txtSkillInfo = null;

		[SerializeField]
		private Text txtSkillCoolDown = null;

		[SerializeField]
		private Text txtSkillCast = null;


		[SerializeField]
		private Text txtAddBattleExp = null;

		[SerializeField]
		private Text txtAddBonusBattleExp = null;

		[SerializeField]
		private uTweenText twnAddTotalBattleExp = null;

		[SerializeField]
		private Button btnToReinforce = null;


		public override bool UseMainArgs()
		{
			return true;
		}

		/// <summary>
		/// Card id at the current GachaCardIndex. BeforeDisplay sets it before calling SetData,
		/// which uses it for every lookup.
		/// </summary>
		int tmpCardId;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			btnToReinforce
				.OnClickAsObservable()
				.Subscribe(_ =>
				{
				});

			BtnBack2BtnOther = true;
			base.Start();
		}

		/// <summary>
		/// Emits true once loading and setup succeed, or false on any error, and completes either
		/// way. The transition effect is hidden on both paths.
		/// </summary>
		public override IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			Singleton<MainControl>.Instance.PlayerInfo().UpdateView();

			return Observable.Create<bool>(obs =>
			{
				// All loads run together, and the setup below starts only after every one has
				// finished.
				Observable
					.WhenAll(
						ObservableMasterData.Load<AcMasterDataAccount>(),
						ObservableMasterData.Load<AcMasterDataHero>(),
						ObservableMasterData.Load<AcMasterDataHeroLevel>(),
						ObservableMasterData.Load<AcMasterDataCard>(),
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.COMMON),
						ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
						ObservableMasterData.Load<AcMasterDataCardSkill>(),
						ObservableMasterData.Load<AcMasterDataCardExp>(),
						ObservableMasterData.Load<AcMasterDataReward>(),
						ObservableMasterData.Load<AcMasterDataTicket>(),
						ObservableUserData.GetCard(true))
					.SelectMany(__ =>
					{

						Singleton<MainControl>.Instance.Args().ShowCardImage = false;
						Singleton<MainControl>.Instance.Args().HideCardImage = false;

						var res = Singleton<MainControl>.Instance.Args().ResPlayCardGacha;

						int resIndex = Singleton<MainControl>.Instance.Args().GachaCardIndex;

						tmpCardId = res.forUpdate[resIndex].cardId;

						//更新後のカード情報を取得
						var info_update = res.forUpdate[resIndex];
						//追加したカード情報
						var info_effect = res.forEffect[resIndex];

						//引いたカードのBP
						int addBbattleExp = res.addBbattleExp[resIndex];

						// ボーナスBP
						int addBonusBbattleExp = 0;
						// Without an entry at this index the bonus stays 0.
						if (res.addBattleExpPrime.IsDefinedAt(resIndex))
						{
							addBonusBbattleExp = res.addBattleExpPrime[resIndex];
						}


						txtAddBattleExp.text = StringBufferTemporary.Sbt.ToString(addBbattleExp);
						txtAddBonusBattleExp.text = StringBufferTemporary.Sbt.ToString(addBonusBbattleExp);
						twnAddTotalBattleExp.from = 0;
						// For example, a gain of 120 with a bonus of 30 tweens the total from 0 to
						// 150.
						twnAddTotalBattleExp.to = addBbattleExp + addBonusBbattleExp;
						twnAddTotalBattleExp.RePlayCustom(uTools.PlayDirection.Forward);

						SetData();

						//追加更新前のカード情報取得
						var masterDataBeforeExp = AcMasterDataCardExp.Instance.GetLevelInfoByExp(info_update.cardId, info_update.count - info_effect.count, info_update.exp - info_effect.exp, info_update.limitBreak);
						var masterDataAfterExp = AcMasterDataCardExp.Instance.GetLevelInfoByExp(info_update.cardId, info_update.count, info_update.exp, info_update.limitBreak);

						//単発演出か
						if (res.forEffect.Count == 1 && res.forEffect[0].count == 1)
						{
							Singleton<MainControl>.Instance.Args().CardId = res.forEffect[0].cardId;

							return Observable.ReturnUnit();
						}
						else
						{
							//辞めるか継続するか
							var c_Update = ObservableUserData.Card.Get(info_update.cardId);

							return Singleton<Main.World.CardImageControl>.Instance.ShowCardBackAsObservable(c_Update.cardId, c_Update.limitBreak);
						}
					})
					.Subscribe(__ =>
					{
						obs.OnNext(true);
						obs.OnCompleted();
						Singleton<HomeTransitionEffect>.Instance.HideEffect();

					},e=>
					{
						obs.OnNext(false);
						obs.OnCompleted();
						Singleton<HomeTransitionEffect>.Instance.HideEffect();
					}
				);

				return Disposable.Create(() =>
				{

				});
			}
			);
		}

		private void SetData()
		{
			//カード情報
			var card_info = AcMasterDataCard.Instance.GetRecordById(tmpCardId);

			//保持スキル情報
			var skill_id = card_info.skill_id;
			var skill_info = AcMasterDataCardSkill.Instance.GetRecordById(skill_id);

			var card = ObservableUserData.Card.Get(tmpCardId);
			var levelData = AcMasterDataCardExp.Instance.GetLevelInfoByExp(tmpCardId, card.count, card.exp, card.limitBreak);

			// At or above maxLimitBreak the required count shows "-". Limit break is offered while
			// the card's limitBreak is below the level's limitBreak; for example, 2 against 3
			// shows the image with the second color and text.
			bool limitbreakmax = card.limitBreak >= levelData.maxLimitBreak;
			bool limitbreakable = card.limitBreak < levelData.limitBreak;
			imgLimitBreakable.SetActive(limitbreakable);


			if (limitbreakmax)
			{
				txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(levelData.acquiredCount);
				txtRequireCount.text = "-";
			}
			else
			{
				txtAquiredCount.text = StringBufferTemporary.Sbt.ToString(levelData.acquiredCount);
				txtRequireCount.text = StringBufferTemporary.Sbt.ToString(levelData.requireCount);
			}

			txtLimitBreakable.color = !limitbreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
			txtLimitBreakable.text = !limitbreakable ? AcMasterDataUtility.LIMIT_BREAK_TEXT01 : AcMasterDataUtility.LIMIT_BREAK_TEXT02;

			txtAquiredCount.color = !limitbreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02; 
			txtPar.color = !limitbreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;
			txtRequireCount.color = !limitbreakable ? AcMasterDataUtility.LIMIT_BREAK_COLOR01 : AcMasterDataUtility.LIMIT_BREAK_COLOR02;

			txtCardLevel.text = StringBufferTemporary.Sbt.ToString(levelData.level);
			txtSkillInfo.text = skill_info.Info();
			txtSkillCoolDown.text = StringBufferTemporary.Sbt.ToString((int)card_info.timer_skill_max);

			Text temptxt = txtSkillCast;
			string use = skill_info.CastTime();
			temptxt.text = use;
			txtSkillCast.text = use;
		}


		/// <summary>
		/// Hides the card image and always allows going back.
		/// </summary>
		public override IObservable<bool> OnBackButton(Main.Common.MainContentView preview)
		{
			Singleton<Main.World.CardImageControl>.Instance.Hide(0.3f);
			return Observable.Return(true);
		}
		public override void BeforeDisplayOnBack(Main.Common.MainContentView preview)
		{
			// Returning from CardInfoView redraws the texts from the current cached card; after
			// other views they stay as they were set.
			if (preview is CardInfoView)
			{
				SetData();
			}
		}
	}
}
