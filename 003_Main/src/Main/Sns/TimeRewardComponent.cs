/*
 * Shows one time-reward slot in a fixed list and handles its open button. SetData chooses which
 * images show from the item's lock flag and state. MakeWaiting draws the countdown text and fill
 * bar, and a one-second interval reruns it while the item is waiting. A waiting slot opens through
 * the TimeRewardOpen window, while a complete slot sends ReqOpenTimeReward directly. Both paths
 * then load master data, show the card-get window, handle level-ups and remove the slot from the
 * home view. ForceAnalyzeAsObservable runs the countdown down visibly over a given number of
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Main.Common;
using Main.CacheData;
using UnityEngine;
using UnityEngine.UI;
using message;
using structure;
using Main.Util;
using Main.Windows;
using Main.World;
using Network.WebSocket;
using UniRx;
using UniRx.Triggers;

namespace Main.Sns {
    public class TimeRewardComponent : FixedListPanelComponent<TimeRewardItem>
    {
		[SerializeField]
		private Button btnOpen;
        public Button BtnOpen
        {
            get { return btnOpen; }
        }

        [SerializeField]
        private Image imgLock;
        [SerializeField]
        private Image m_ImgChipIcon;
        [SerializeField]
        private Image m_ImgChipEffectWaiting;
        [SerializeField]
        private Image m_ImgChipEffectComplete;
        [SerializeField]
        private Image imgCountDownBar;
        [SerializeField]
        private Text txtCountDown;

		public override void SetData(TimeRewardItem item)
        {
			this.Item = item;
            // A waiting item whose open date has arrived is promoted to complete before drawing,
            // so the complete branch below is taken. The change is written into the item object
            // itself.
            if(item.state == TimeReward.State.waiting){
                if((item.openDate - ServerDateTime.Now()).Ticks <= 0){
                    item.state = TimeReward.State.complete;
                }
            }
            if(item.isLocked){
            	m_ImgChipIcon.gameObject.SetActive(false);
            	imgCountDownBar.transform.parent.gameObject.SetActive(false);
				imgLock.gameObject.SetActive(true);
            }else{
             	imgLock.gameObject.SetActive(false);
				switch(item.state){
					// empty
					case TimeReward.State.initial:
                        m_ImgChipIcon.gameObject.SetActive(false);
                        imgCountDownBar.transform.parent.gameObject.SetActive(false);
						break;
					// waiting
					case TimeReward.State.waiting:
						m_ImgChipIcon.gameObject.SetActive(true);
						// Each image gets its sprite only when the observable emits; both waiting
						// images use the same imagePath.
						item.imagePath.LoadAssetAsObservable<Sprite>(true).Subscribe((Sprite obj)=>{
							m_ImgChipIcon.sprite = obj;
						});
						m_ImgChipEffectWaiting.gameObject.SetActive(true);
						item.imagePath.LoadAssetAsObservable<Sprite>(true).Subscribe((Sprite obj)=>{
							m_ImgChipEffectWaiting.sprite = obj;
						});
						m_ImgChipEffectComplete.gameObject.SetActive(false);
						// MakeWaiting shows the countdown bar, fills in the remaining time and may
						// itself mark the item complete.
						MakeWaiting(item);
						break;
					// complete
					case TimeReward.State.complete:
						m_ImgChipIcon.gameObject.SetActive(true);
						item.imagePath.LoadAssetAsObservable<Sprite>(true).Subscribe((Sprite obj)=>{
							m_ImgChipIcon.sprite = obj;
						});
						m_ImgChipEffectWaiting.gameObject.SetActive(false);
						m_ImgChipEffectComplete.gameObject.SetActive(true);
						item.imagePath.LoadAssetAsObservable<Sprite>(true).Subscribe((Sprite obj)=>{
							m_ImgChipEffectComplete.sprite = obj;
						});
						// Called for complete items too; with no time left it clears the text and
						// fills the bar.
						MakeWaiting(item);
						break;
				}
            }
		}

		protected override void Start()
		{
			base.Start();

			// Redraws only waiting items. Once MakeWaiting sets the state to complete, the tick
			// stops changing anything. AddTo ties the subscription to this component.
			Observable.Interval(TimeSpan.FromSeconds(1f))
				.Subscribe(_ => {
                    if(this.Item == null){
                        return;
                    }
					if (this.Item.state == TimeReward.State.waiting)
					{
                        MakeWaiting(this.Item);
					}
				})
				.AddTo(this);
			
			btnOpen.OnClickAsObservable().Subscribe(_ =>
			{
				switch (this.Item.state)
				{
					case TimeReward.State.initial:
                        // An initial slot reacts only when locked, replacing the current window
                        // with RecommendPrime.
                        if(this.Item.isLocked){
    						AcAudioManager.PlaySe(SoundSeMainExt.Name(SoundSeMain.SE_UI_WINDOW_CLOSE00));
    						Singleton<WindowsManager>.Instance.CloseWindow();
    						Singleton<WindowsManager>.Instance.Show<RecommendPrime>();
                        }
						break;
					case TimeReward.State.waiting:
					{
                        // Counts slots that are complete or whose EndDate has passed, before
                        // opening. Later the reward list window reopens only if this is at least
                        // 1, no level-up happened and the card window opened nothing else.
                        int openedItemNum = ObservableUserData.TimeReward.List().Count(i => i.state == TimeReward.State.complete || (i.EndDate() - ServerDateTime.Now()).Ticks <= 0);

                        AcAudioManager.PlaySe(SoundSeMainExt.Name(SoundSeMain.SE_UI_WINDOW_CLOSE00));
						Singleton<WindowsManager>.Instance.CloseWindow();
						// Everything after this runs in the callback TimeRewardOpen gives with the
						// server result.
						Singleton<WindowsManager>.Instance.Show<TimeRewardOpen, TimeRewardItem, ResOpenTimeReward>(this.Item,
							res =>
							{
								// The card display waits on WhenAll until the account, card, card
								// text and card-exp master data have all loaded.
								var waiter = Observable.WhenAll(
									ObservableMasterData.Load<AcMasterDataAccount>(),
									ObservableMasterData.Load<AcMasterDataCard>(),
									ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
									ObservableMasterData.Load<AcMasterDataCardExp>());

								waiter.Subscribe(_1 =>
								{
									Singleton<MainControl>.Instance.Args().CardId = res.cardInfo.cardId;
									Singleton<MainControl>.Instance.Args().ShowCardImage = true;;
									Singleton<MainControl>.Instance.Args().HideCardImage = true;;

									AcAudioManager.PlaySe("se_ui_reward00");
									
									bool isLevelUp = res.levels.Any();
									Singleton<WindowsManager>.Instance.Show<TimeRewardCardGet, ResOpenTimeReward, bool>(res, isOpenOtherWindow =>
									{
									if (!isLevelUp && !isOpenOtherWindow && openedItemNum >= 1)
									{
										Singleton<WindowsManager>.Instance.Show<TimeRewardWindow>();
									}
									});

									if (isLevelUp)
									{
                                        Singleton<WindowsManager>.Instance.Show<LvUpRewardGet, List<int>>(res.levels);
                                        Singleton<HeroManager>.Instance.PlayVoice(85);
										// The home reward count grows by nowNewRewardCnt, e.g. 3
										// shown plus 2 new gives UpdateRewardBox(5).
										int rewardNum = Singleton<MainControl>.Instance.SNSViewControl.Home.RewardNum;
										rewardNum += res.nowNewRewardCnt;
										Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateRewardBox(rewardNum);
									}

									Singleton<MainControl>.Instance.SNSViewControl.Home.RemoveTimeRewardItemById(this.Item.index);
								});
							});
						break;
					}
                    case TimeReward.State.complete:
						Singleton<WindowsManager>.Instance.CloseWindow();
                        // Same count as on the waiting path, but here the threshold checked later
                        // is 2.
                        int openedItemNum3 = ObservableUserData.TimeReward.List().Count(i => i.state == TimeReward.State.complete || (i.EndDate() - ServerDateTime.Now()).Ticks <= 0);
                        var request2 = new ReqOpenTimeReward { index = this.Item.index };
						ObservableSocket.Request(request2)
							.Subscribe(res =>
							{
								var card = res.cardInfo;
								var timeReward = res.timeReward;
								// Server totals overwrite the local user values, and the returned
								// time reward replaces the stored one.
								ObservableUserData.User.battleExp = res.totalBattleExp;
								ObservableUserData.User.exp = res.totalUserExp;
								ObservableUserData.User.moneyCharge = res.moneyCharge;
								ObservableUserData.User.moneyFree = res.moneyFree;
								ObservableUserData.TimeReward.Put(timeReward);

								// A null result from Card.Put is treated as a newly obtained card,
								// which is added to the new-card list and saved.
								var putResult = ObservableUserData.Card.Put(card);
								if (putResult == null)
								{
									ObservableUserData.DeckNewCardIdList.Add(card.cardId);
									AcSave.SaveHomeNewCardId(ObservableUserData.DeckNewCardIdList);
								}

								Singleton<FooterMenu>.Instance.SetRedrawFlgViewCard();

								// The slot takes its state and type from the server reply before
								// SetData redraws it.
								this.Item.openDate = DateTime.MinValue;
                                this.Item.state = timeReward.state;
                                this.Item.type = timeReward.type;
								SetData(Item);

								var waiter = Observable.WhenAll(
									ObservableMasterData.Load<AcMasterDataAccount>(),
									ObservableMasterData.Load<AcMasterDataCard>(),
									ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
									ObservableMasterData.Load<AcMasterDataCardExp>());

								waiter.Subscribe(__ =>
								{
									Singleton<MainControl>.Instance.Args().CardId = res.cardInfo.cardId;
									Singleton<MainControl>.Instance.Args().ShowCardImage = true;;
									Singleton<MainControl>.Instance.Args().HideCardImage = true;;

									AcAudioManager.PlaySe("se_ui_reward00");

									bool isLevelUp = res.levels.Any();
									Singleton<WindowsManager>.Instance.Show<TimeRewardCardGet, ResOpenTimeReward, bool>(res, isOpenOtherWindow =>
									{
									if (!isLevelUp && !isOpenOtherWindow && openedItemNum3 >= 2)
									{
										Singleton<WindowsManager>.Instance.Show<TimeRewardWindow>();
									}
									});

									if (isLevelUp)
									{
                                        Singleton<WindowsManager>.Instance.Show<LvUpRewardGet, List<int>>(res.levels);
                                        Singleton<HeroManager>.Instance.PlayVoice(85);
										int rewardNum = Singleton<MainControl>.Instance.SNSViewControl.Home.RewardNum;
										rewardNum += res.nowNewRewardCnt;
										Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateRewardBox(rewardNum);
									}

									Singleton<MainControl>.Instance.SNSViewControl.Home.RemoveTimeRewardItemById(this.Item.index);
								});
							}, e => {});
						break;
				}
			});
        }

        private void MakeWaiting(TimeRewardItem item)
        {

            // Initial slots have no timer, so the bar is hidden and nothing is computed.
            if(item.state == TimeReward.State.initial){
                imgCountDownBar.transform.parent.gameObject.SetActive(false);
                return;
            }else{
                imgCountDownBar.transform.parent.gameObject.SetActive(true);
            }

            // Worked case: start 10:00, open 11:00, now 10:45 gives current = 15 min. The text
            // uses the minutes-seconds format, and the bar fills to 1 - 900/3600 = 0.75.
            var length = item.openDate - item.startDate;
            var current = item.openDate - ServerDateTime.Now();
            if (current.Ticks > 0)
            {
                // One or more days uses days and hours; under a day but at least an hour uses
                // hours and minutes; otherwise minutes and seconds.
                this.txtCountDown.text = current.Days < 1
                    ? (current.Hours < 1
                        ? string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_MS_FORMAT), current.Minutes, current.Seconds)
                        : string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_HM_FORMAT), current.Hours, current.Minutes))
                    : string.Format(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_TIMEREWARD_LEFT_DH_FORMAT), current.Days, current.Hours);

                // Clamp01 keeps the fill within 0 to 1, e.g. when now is still before startDate.
                var per = Mathf.Clamp01(1.0f - (float)(current.TotalSeconds / length.TotalSeconds));
                imgCountDownBar.fillAmount = per;
            }
            else
            {
                this.txtCountDown.text = string.Empty;
                this.imgCountDownBar.fillAmount = 1.0f;
                // Time is up, so the text is cleared and the bar filled. Setting the state to
                // complete stops the interval redraw and ends the ForceAnlyze loop.
                item.state = TimeReward.State.complete;
            }
        }

        public UniRx.IObservable<Unit> ForceAnalyzeAsObservable(float time)
		{
			return Observable.FromCoroutine(() => ForceAnlyzeCoroutine(time));
		}

		private IEnumerator ForceAnlyzeCoroutine(float time)
		{
			// A duration of zero or less opens the slot at once: openDate becomes now, and
			// MakeWaiting then finds no time left.
			if (time <= 0)
			{
				Item.openDate = ServerDateTime.Now();
				MakeWaiting(Item);
				yield break;
			}

			// speed maps the full cost time onto the requested duration, e.g. a 60-minute cost
			// over 2 seconds gives 3600 / 2 = 1800. Each frame then moves openDate earlier by
			// deltaTime × 1800 seconds.
			var timeCost = TimeSpan.FromMinutes(AcMasterDataAll.GetTimeRewardCostTime(Item.type));
			var speed = (float)(timeCost.TotalSeconds / time);
			// Advances one frame per iteration until MakeWaiting reports the slot complete.
			while (Item.state != TimeReward.State.complete)
			{
				Item.openDate -= TimeSpan.FromSeconds(Time.deltaTime * speed);
				MakeWaiting(Item);
				yield return null;
			}
		}
	}
}
