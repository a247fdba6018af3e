/*
 * Lets the player choose which of three rewards in a consecutive-login reward record to reserve.
 * BeforeOpen waits for the needed master data to load, stores the record id, turns on the toggle
 * for the reward already reserved and keeps its index in tmpIndex, then fills the three slots. On
 * submit the selected toggle is compared with tmpIndex. A changed choice is sent to the server
 * and, on success, the chosen reward id goes to the callback; an unchanged or empty choice just
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using Uniclient;

namespace Main.Windows
{
	/// <summary>
	/// 連続ログイン選択予約楽屋
	/// </summary>
	public class LoginRewardChange : BaseWindowCallback<structure.RewardLoginStraight, int>
	{
		[SerializeField]
		Toggle tglSelect0;
		[SerializeField]
		Toggle tglSelect1;
		[SerializeField]
		Toggle tglSelect2;
		[SerializeField]
		Text txtSelect0;
		[SerializeField]
		Text txtSelect1;
		[SerializeField]
		Text txtSelect2;
		[SerializeField]
		Image imgSelect0;
		[SerializeField]
		Image imgSelect1;
		[SerializeField]
		Image imgSelect2;
		[SerializeField]
		GameObject imgLock;
		[SerializeField]
		Button btnSubmit;

		/// <summary>
		/// Set in BeforeOpen and read again by UpdateRewardView2 and OnClickReserveButton to look
		/// up the same master record.
		/// </summary>
		int rewardLoginStraightId;	// 報酬対象の連続ログイン報酬マスタ
		/// <summary>
		/// Index 0 to 2 of the reward reserved when the window opened, or -1; submit compares
		/// against it.
		/// </summary>
		int tmpIndex;				// 選択した予約報酬の一時保存先

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<LoginRewardChange>(this);

			btnSubmit.OnClickAsObservable().Subscribe(_ =>
			{
				OnClickReserveButton();
			});

			gameObject.SetActive(false);
		}

		protected override void BeforeOpen(structure.RewardLoginStraight rls)
		{
			// The body runs only after every listed master table and text group has loaded, so the
			// record lookups and reward texts below have their data.
			UniRx.Observable.WhenAll(
				Main.CacheData.ObservableMasterData.Load<AcMasterDataRewardLoginStraight>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataReward>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataExItemIcon>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataChip>(),
				Main.CacheData.ObservableMasterData.Load<AcMasterDataTicket>(),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.CARD),
				Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.GACHATEXT)
			).Subscribe(_ =>
			{
				// parameter
				rewardLoginStraightId = rls.rewardLoginStraightId;
				AcMasterDataRewardLoginStraightRecord rlsmdr = AcMasterDataRewardLoginStraight.Instance.GetRecordById(rewardLoginStraightId);

				// If reserveRewardId matches none of the three slots, tmpIndex is -1 and no
				// toggle is on.
				if (rls.reserveRewardId == rlsmdr.reward_id00)
				{
					this.tmpIndex = 0;
					tglSelect0.isOn = true;
					tglSelect1.isOn = false;
					tglSelect2.isOn = false;
				}
				else if (rls.reserveRewardId == rlsmdr.reward_id01)
				{
					this.tmpIndex = 1;
					tglSelect0.isOn = false;
					tglSelect1.isOn = true;
					tglSelect2.isOn = false;
				}
				else if (rls.reserveRewardId == rlsmdr.reward_id02)
				{
					this.tmpIndex = 2;
					tglSelect0.isOn = false;
					tglSelect1.isOn = false;
					tglSelect2.isOn = true;
				}
				else
				{
					this.tmpIndex = -1;
					tglSelect0.isOn = false;
					tglSelect1.isOn = false;
					tglSelect2.isOn = false;
				}

				// Called inside the subscription so the slots are filled from loaded data.
				UpdateRewardView2();
			});
		}

		/// <summary>
		/// 表示を更新する
		/// </summary>
		private void UpdateRewardView2()
		{
			AcMasterDataRewardLoginStraightRecord rlsmdr = AcMasterDataRewardLoginStraight.Instance.GetRecordById(rewardLoginStraightId);

			// 0
			AcMasterDataRewardRecord rmdr0 = AcMasterDataReward.Instance.GetRecordById(rlsmdr.reward_id00);
			txtSelect0.text = rmdr0.Value();

			// A slot whose reward value text is empty hides its parent, so an empty Value() for
			// slot 1 leaves only slots 0 and 2 visible.
			txtSelect0.transform.parent.gameObject.SetActive(txtSelect0.text.Length != 0);
			// The icon sprite loads asynchronously and is set when the asset arrives.
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(rmdr0.Icon(), true).Subscribe(obj => imgSelect0.sprite = obj);

			// 1
			AcMasterDataRewardRecord rmdr1 = AcMasterDataReward.Instance.GetRecordById(rlsmdr.reward_id01);
			txtSelect1.text = rmdr1.Value();

			txtSelect1.transform.parent.gameObject.SetActive(txtSelect1.text.Length != 0);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(rmdr1.Icon(), true).Subscribe(obj => imgSelect1.sprite = obj);

			// 2
			AcMasterDataRewardRecord rmdr2 = AcMasterDataReward.Instance.GetRecordById(rlsmdr.reward_id02);
			txtSelect2.text = rmdr2.Value();

			txtSelect2.transform.parent.gameObject.SetActive(txtSelect2.text.Length != 0);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(rmdr2.Icon(), true).Subscribe(obj => imgSelect2.sprite = obj);

			var isPrime = Main.CacheData.ObservableUserData.User.IsPrime(); // プライムオンラインを契約しているか？
			// The lock overlay shows only when IsPrime is false.
			imgLock.gameObject.SetActive(!isPrime);
		}

		#region Reserve
		/// <summary>
		/// 予約処理
		/// </summary>
		private void OnClickReserveButton()
		{
			AcMasterDataRewardLoginStraightRecord rlsmdr = AcMasterDataRewardLoginStraight.Instance.GetRecordById(rewardLoginStraightId);

			// 予約番号（0,1,2） -1は無し
			int reserveIndex = -1;
			int rewardId = 0;	// 報酬ID
			// Toggles are checked in the order 0, 1, 2, so the first one that is on wins.
			if (tglSelect0.isOn)
			{
				reserveIndex = 0;
				rewardId = rlsmdr.reward_id00;
			}
			else if (tglSelect1.isOn)
			{
				reserveIndex = 1;
				rewardId = rlsmdr.reward_id01;
			}
			else if (tglSelect2.isOn)
			{
				reserveIndex = 2;
				rewardId = rlsmdr.reward_id02;
			}

			// リクエストを飛ばす
			if (reserveIndex != -1 && this.tmpIndex != reserveIndex)
			{
				var req = new message.ReqReserveLoginReward();
				req.rewardLoginStraightId = rewardLoginStraightId;
				req.rewardIndex = reserveIndex;

				//--> message送信
				Network.WebSocket.ObservableSocket.Request<message.ResReserveLoginReward>(req).Subscribe(r =>
				{
					// The callback and Close run only after a successful response; an error leaves
					// the window open.
					DoSubmitDelegate(rewardId);
					Close();
				}, e =>
				{
				});
				//<-- message送信
			} else {
				Close();
			}
		}
		#endregion
	}
}
