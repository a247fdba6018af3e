/*
 * Draws one cell of a single-player challenge board, choosing among three layouts from the item
 * flags: a right-end reward marker, a bottom-end reward marker for the next round, or a numbered
 * challenge cell. If both end flags are set, rightEnd wins. The child that is shown also gives its
 * LayoutElement size to the cell, so the parent layout reserves the right space. Pressing an
 * unlocked challenge cell stores its challengeNo in the shared MainControl args, and
 * FriendDeckListView reads that value when it builds the battle.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using ExSpan = ExtensionSpan;
using SliderEx = ES2.SliderEx;
using structure;

namespace Main.Battle.Single
{
	public class ChallengePanel : FixedListPanelComponent<ChallengePanelItem>
	{
		//コンテンツチャレンジは左から右で１巡
		//その際の始点と終点表示
		[SerializeField]
		GameObject objRightEnd;
		[SerializeField]
		Text txtRewardCountR;
		[SerializeField]
		Image imgRewardR;

		//次巡の始点表示
		[SerializeField]
		GameObject objBottomEnd;
		[SerializeField]
		Text txtRewardCountB;
		[SerializeField]
		Image imgRewardB;

		//コンテンツチャレンジ
		[SerializeField]
		GameObject objChallenge;
		[SerializeField]
		Text txtNo;
		[SerializeField]
		GameObject imgLock;
		[SerializeField]
		GameObject imgClear;
		[SerializeField]
		Button btnSubmit;
		[SerializeField]
		Image imgHero;
		[SerializeField]
		GameObject imgBingo;
		[SerializeField]
		GameObject imgFlash;

		/// <summary>
		/// Grid origin used to place the hero image; SetData adds each cell's column and row offset
		/// to it.
		/// </summary>
		[SerializeField]
		Vector2 upperLeft;

		protected override void Start()
		{
			base.Start();

			//ハンドラの登録

			//戦闘開始
			btnSubmit.OnClickAsObservable()
				.Subscribe(_ =>
				{
					// Item is the value last passed to SetData, so the number stored is the one
					// for the cell as it is currently bound.
					MainControl.Instance.Args().SingleChallengeNo = Item.challengeNo;
				});
		}

		// コマをセットする.
		override public void SetData(ChallengePanelItem item)
		{
			Item = item;

			//コンテンツチャレンジの始点と終点
			if (item.rightEnd)
			{
				objRightEnd.SetActive(true);
				objBottomEnd.SetActive(false);
				objChallenge.SetActive(false);
				// Copying the visible child's preferred size makes the parent layout size this
				// cell to that variant, whatever the other hidden children measure.
				GetComponent<LayoutElement>().preferredHeight = objRightEnd.GetComponent<LayoutElement>().preferredHeight;
				GetComponent<LayoutElement>().preferredWidth = objRightEnd.GetComponent<LayoutElement>().preferredWidth;

				//報酬取得
				AcMasterDataRewardRecord reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.rewardId);

				// item.rewardId must name an existing reward record, because reward.value is read
				// directly from the lookup result.
				txtRewardCountR.text = StringBufferTemporary.Sbt.ToString(reward.value);

				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(AcMasterDataUtility.RewardIconDetail(reward), true)
				.Subscribe(obj => imgRewardR.sprite = obj);
			}
			else if (item.bottomEnd)
			{
				objRightEnd.SetActive(false);
				objBottomEnd.SetActive(true);
				objChallenge.SetActive(false);
				GetComponent<LayoutElement>().preferredHeight = objBottomEnd.GetComponent<LayoutElement>().preferredHeight;
				GetComponent<LayoutElement>().preferredWidth = objBottomEnd.GetComponent<LayoutElement>().preferredWidth;

				//報酬取得
				AcMasterDataRewardRecord reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(item.rewardId);

				txtRewardCountB.text = StringBufferTemporary.Sbt.ToString(reward.value);

				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(AcMasterDataUtility.RewardIconDetail(reward), true)
				.Subscribe(obj => imgRewardB.sprite = obj);

			}
			else
			{
				objRightEnd.SetActive(false);
				objBottomEnd.SetActive(false);
				objChallenge.SetActive(true);
				GetComponent<LayoutElement>().preferredHeight = objChallenge.GetComponent<LayoutElement>().preferredHeight;
				GetComponent<LayoutElement>().preferredWidth = objChallenge.GetComponent<LayoutElement>().preferredWidth;
				// challengeNo is zero-based, so adding 1 shows challenge 0 as number 1.
				txtNo.text = StringBufferTemporary.Sbt.i + "//" + StringBufferTemporary.Sbt.ToStringBuilder(item.challengeNo + 1, 2);

				imgBingo.SetActive(item.exeAnimBingo);
				imgFlash.SetActive(item.exeAnimFlash);
				imgLock.SetActive(item.isLock);
				// A locked cell shows its lock image and cannot be pressed, so it never writes
				// SingleChallengeNo.
				btnSubmit.interactable = !item.isLock;
				imgClear.SetActive(item.state == SingleChallenge.State.CLEAR);

				//ヒーローマスターデータ取得
				AcMasterDataHeroRecord hero = AcMasterDataHero.GetById(item.challengeHeroId);

				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(hero.UiManMenu(), true)
				.Subscribe(obj => imgHero.sprite = obj);

				float c_width = objChallenge.GetComponent<LayoutElement>().preferredWidth;
				float c_height = objChallenge.GetComponent<LayoutElement>().preferredHeight;
				// Cells run in rows of four. For example, challengeNo 6 gives rank 1 and row 2, so
				// posX = upperLeft.x + 2 × width and posY = upperLeft.y + 1 × height.
				int rank = item.challengeNo / 4;
				int row = item.challengeNo % 4;
				float posX = upperLeft.x + (c_width * row);
				float posY = upperLeft.y + (c_height * rank);

				// Only X is negated, so in anchored coordinates the hero image shifts left as the
				// column grows and up as the rank grows.
				imgHero.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-posX, posY);
			}
		}
	}
}
