/*
 * Shows the current user's profile summary from ObservableUserData.User. It refreshes the summary
 * each time the view becomes visible and whenever a child view returns to it.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using Main.Common;
using Main.CacheData;

namespace Main.Account
{
	class SNSMyProfileView : MainContentView
	{
		[SerializeField]
		private Image imgIcon;
		[SerializeField]
		private Image imgHero;
		[SerializeField]
		private GameObject isPremium;
		[SerializeField]
		private Text primeRemainingDays;
		[SerializeField]
		private Text txtName;
		[SerializeField]
		private Text txtLevel;
		[SerializeField]
		private Text followNum;
		[SerializeField]
		private Text followNumMax;
		[SerializeField]
		private Text followerNum;
		[SerializeField]
		private Image imgRank;

		public override void SetVisible(bool visible)
		{
			if (visible)
			{
				// The view is refreshed before base.SetVisible so that it is populated by the time
				// it is shown.
				UpdateView();
			}

			base.SetVisible(visible);
		}

		public void UpdateView()
		{
			// Text fields are set at once, while the icon, hero and rank sprite loads assign their
			// images when they finish. For non-prime users the remaining-days label's whole parent
			// is hidden. The prime end date is formatted with a format string from the text
			// master. The maximum follow count is derived from the follower count through the
			// master data instead of being read from the user.
			var user = ObservableUserData.User;

			//利用アカウント情報からアイコンアセットを取得
			user.IconPath()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj =>
				{
					imgIcon.sprite = obj;
				});
			//利用アカウント情報からヒーローアセットを取得
			user.HeroMenuPath()
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj =>
				{
					imgHero.sprite = obj;
				});

			//プライムユーザか
			isPremium.SetActive(user.IsPrime());
			//親ごと表示切り替え
			primeRemainingDays.transform.parent.gameObject.SetActive(user.IsPrime());
			//プライムアカウントだった時
			if (user.IsPrime())
			{
				//プライム終了日を取得
				primeRemainingDays.text = user.GetPrimeEndDate().ToString(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_MAIN_SNSVIEW_ROOT_PRIME_LIMIT));
			}

			//利用アカウント名を設定
			txtName.text = user.name;
			//利用アカウントの現在レベルを設定
			txtLevel.text = StringBufferTemporary.Sbt.ToString(user.Level());
			//利用アカウントの現在フォロー数を設定
			followNum.text = StringBufferTemporary.Sbt.ToString(user.followNum);

			//利用アカウント最大フォロー数を取得
			var followCount = Singleton<AcMasterDataAll>.Instance.GetMaxFollowNum(user.followerNum);
			//最大フォローをセット
			followNumMax.text = StringBufferTemporary.Sbt.ToString(followCount);

			//利用アカウントフォロワー数を表示
			followerNum.text = StringBufferTemporary.Sbt.ToString(user.followerNum);
			//利用アカウントのランクを取得
			EnumeExt.RankPath(user.battleRank)
				.LoadAssetAsObservable<Sprite>(true)
				.Subscribe(obj =>
				{
					imgRank.sprite = obj;
				});
		}

		/// <summary>
		/// 子から戻った時
		/// </summary>
		/// <param name="preview"></param>
		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			UpdateView();
		}

	}
}
