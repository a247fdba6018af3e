/*
 * Fills one row of the mission list from a MissionItem. The mission's type selects which master
 * table supplies the title, info text, reward, progress and banner, and the matching MissionHeader
 * entry supplies the title color and, for the first row of a group, the header icon and texts.
 * Sprites and the banner texture arrive asynchronously and are applied when their loads finish.
 * SetData runs each time the row is given an item. Start wires the take button to
 * MissionPanel.OnTakeReward and the banner button to the URL stored by the latest SetupBanner
 * call, and SetData ends by recomputing the body's minimum height so a banner has room.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine; 
using UnityEngine.UI;
using UniRx;
using UIWidgets;
using Cute;
using Network.WebSocket;

namespace Main.Sns.Mission
{
	//===============================================
	public class MissionComponent : Main.Common.CustomListViewItem<MissionItem>
	{
		/// <summary>
		/// Header presets scanned by type in SetData; each entry whose type equals the mission's
		/// type sets the title color, so with several matches the last one wins.
		/// </summary>
		[SerializeField]
		private MissionHeader[] header;
		[SerializeField]
		Image imgTitleColor;
		[SerializeField]
		Image imgBodyColor;
		[SerializeField]
		Image imgHeader;
		[SerializeField]
		Text txtHeaderTitle;
		[SerializeField]
		Text txtHeaderMemo;
		[SerializeField]
		GameObject imgBanner;
		[SerializeField]
		Text txtMissionTitle;
		[SerializeField]
		Text txtMissionTime;
		[SerializeField]
		Text txtMissionInfo;
		[SerializeField]
		Image imgMissionProgress;
		[SerializeField]
		Text txtMissionProgress;
		[SerializeField]
		Image imgReward;
		[SerializeField]
		Text txtRewardName;
		[SerializeField]
		GameObject imgRewardGet;
		[SerializeField]
		GameObject imgNew;
		[SerializeField]
		Button btnTake;
		[SerializeField]
		Button btnBanner;
		[SerializeField]
		Button btnBannerWeb;
		[SerializeField]
		RawImage imgBannerWeb;
		/// <summary>
		/// The preferred width and height of this element feed the banner size calculation, and
		/// SetupBanner writes the result into its minimum width and height.
		/// </summary>
		[SerializeField] UnityEngine.UI.LayoutElement layoutBannerWeb;
		/// <summary>
		/// Its minHeight is set at the end of SetData from the mission element, the body padding
		/// and, when a banner exists, the banner element.
		/// </summary>
		[SerializeField] UnityEngine.UI.LayoutElement layoutElementBody;
		[SerializeField] UnityEngine.UI.VerticalLayoutGroup verticalLayoutGroupBody;
		[SerializeField] UnityEngine.UI.LayoutElement layoutElementBanner;
		[SerializeField] UnityEngine.UI.LayoutElement layoutElementMission;
		[SerializeField]
		MissionPanel missionPanel;

		/// <summary>
		/// Link opened by the banner button; every SetupBanner call overwrites it, so a reused row
		/// opens the URL of its latest mission, and random missions store an empty string.
		/// </summary>
		private string URL
		{
			get;
			set;
		}

		public override void SetData(MissionItem item)
		{
			Item = item;
			// The header block is shown only for the first row of a group, and the header texts
			// and icon below are written only in that case.
			imgHeader.transform.parent.gameObject.SetActive(item.isTop);

			// These defaults are kept when missionType matches none of the three branches:
			// progress visible, no banner.
			var showMissionProgress = true;
			var existBanner = false;
			if (item.mission.missionType == structure.Mission.Type.ACHIEVEMENT)
			{
				AcMasterDataMissionRecord mission = Singleton<AcMasterDataMission>.Instance.GetRecordById(item.mission.missionId);
				AcMasterDataRewardRecord reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(mission.reward00);
				header
					.ForEach((h) =>
					{
						if (h.type == mission.type)
						{
							// Header設定
							if (item.isTop)
							{
								// The icon is assigned when the asynchronous load emits, which can
								// be after this method has returned.
								h.txtIconPath.LoadAssetAsObservable<Sprite>(true).Subscribe(obj =>
								{
									imgHeader.sprite = obj;
								});
								txtHeaderTitle.text = h.title;
								txtHeaderMemo.text = h.memo;
							}

							imgTitleColor.color = h.color;
						}
					});

				// 期間ミッションのみ表示
				var showTime = mission.type == 10;
				// For achievements the shown time is the second item of the Term computed from the
				// date the mission was accepted.
				txtMissionTime.gameObject.SetActive(showTime);
				if (showTime) {
					txtMissionTime.text = mission.Term(item.mission.accept_date).Item2.Format04 ();
				}

				// タイトル
				txtMissionTitle.text = mission.text_title();
				txtMissionInfo.text = mission.GetInfoText();

				// 報酬
				txtRewardName.text = reward.Value();
				// The reward label's parent is hidden when reward.Value() yields an empty string.
				txtRewardName.transform.parent.gameObject.SetActive(txtRewardName.text.Length != 0);
				AcMasterDataUtility.RewardIconDetail(reward)
					.LoadAssetAsObservable<Sprite>(true)
					.Subscribe(obj =>
					{
						imgReward.sprite = obj;
					});
				imgReward.rectTransform.sizeDelta = AcMasterDataUtility.RewardIconDetailSize(reward.type);

				// 進捗状態
				imgMissionProgress.fillAmount = (float)item.mission.total / mission.param0;
				txtMissionProgress.text = new StringBuilder().Append(item.mission.total).Append("/").Append(mission.param0).ToString();

				// Read here but applied after the branches, where a completed mission hides the
				// bar regardless of this flag.
				showMissionProgress = mission.IsShowCount;

				// True only when the master record has a non-empty web banner path.
				existBanner = SetupBanner(mission.PathWebBanner, mission.URL);
			}
			else if (item.mission.missionType == structure.Mission.Type.MISSION_FOR_ALL)
			{
				AcMasterDataMissionForAllRecord mission = Singleton<AcMasterDataMissionForAll>.Instance.GetRecordById(item.mission.missionId);
				AcMasterDataRewardRecord reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(mission.reward00);
				header
					.ForEach((h) =>
					{
						if (h.type == mission.type)
						{
							// Header設定
							if (item.isTop)
							{
								h.txtIconPath.LoadAssetAsObservable<Sprite>(true).Subscribe(obj =>
								{
									imgHeader.sprite = obj;
								});
								txtHeaderTitle.text = h.title;
								txtHeaderMemo.text = h.memo;
							}

							imgTitleColor.color = h.color;
						}
					});

				// 期間ミッションのみ表示
				var showTime = mission.type == 10;
				txtMissionTime.gameObject.SetActive(showTime);
				if (showTime)
				{
					// Mission-for-all rows take the end time straight from the master end_day
					// value rather than from the accept date.
					txtMissionTime.text = Network.WebSocket.ServerDateTime.FromUnixTimeTicks(mission.end_day).Format04();
				}

				// タイトル
				txtMissionTitle.text = mission.text_title();
				txtMissionInfo.text = mission.GetInfoText();

				// 報酬
				txtRewardName.text = reward.Value();
				txtRewardName.transform.parent.gameObject.SetActive(txtRewardName.text.Length != 0);
				AcMasterDataUtility.RewardIconDetail(reward)
					.LoadAssetAsObservable<Sprite>(true)
					.Subscribe(obj =>
					{
						imgReward.sprite = obj;
					});
				imgReward.rectTransform.sizeDelta = AcMasterDataUtility.RewardIconDetailSize(reward.type);

				// 進捗状態
				imgMissionProgress.fillAmount = (float)item.mission.total / mission.param0;
				txtMissionProgress.text = new StringBuilder().Append(item.mission.total).Append("/").Append(mission.param0).ToString();

				showMissionProgress = mission.IsShowCount;

				existBanner = SetupBanner(mission.PathWebBanner, mission.URL);
			}
			else if (item.mission.missionType == structure.Mission.Type.RANDOM)
			{
				AcMasterDataRandomMissionRecord mission = Singleton<AcMasterDataRandomMission>.Instance.GetRecordById(item.mission.missionId);
				AcMasterDataRewardRecord reward = Singleton<AcMasterDataReward>.Instance.GetRecordById(mission.reward00);
				header
					.ForEach((h) =>
					{
						// Random mission records expose Type, cast to int here to compare with the
						// header type.
						if (h.type == (int)mission.Type)
						{
							// Header設定
							if (item.isTop)
							{
								h.txtIconPath.LoadAssetAsObservable<Sprite>(true).Subscribe(obj =>
								{
									imgHeader.sprite = obj;
								});
								txtHeaderTitle.text = h.title;
								txtHeaderMemo.text = h.memo;
							}

							imgTitleColor.color = h.color;
						}
					});

				// 期間ミッションのみ表示
				var showTime = false;
				txtMissionTime.gameObject.SetActive(showTime);
				if (showTime) {
					txtMissionTime.text = mission.Term(item.mission.accept_date).Item2.Format04 ();
				}

				// タイトル
				txtMissionTitle.text = mission.text_title();
				txtMissionInfo.text = mission.GetInfoText();

				// 報酬
				txtRewardName.text = reward.Value();
				txtRewardName.transform.parent.gameObject.SetActive(txtRewardName.text.Length != 0);
				AcMasterDataUtility.RewardIconDetail(reward)
					.LoadAssetAsObservable<Sprite>(true)
					.Subscribe(obj =>
					{
						imgReward.sprite = obj;
					});
				imgReward.rectTransform.sizeDelta = AcMasterDataUtility.RewardIconDetailSize(reward.type);

				// 進捗状態
				imgMissionProgress.fillAmount = (float)item.mission.total / mission.param0;
				txtMissionProgress.text = new StringBuilder().Append(item.mission.total).Append("/").Append(mission.param0).ToString();

				showMissionProgress = mission.IsShowCount;

				// An empty path and URL mean random rows always hide the web banner and clear URL.
				existBanner = SetupBanner(string.Empty, string.Empty);
			}

			imgNew.gameObject.SetActive(item.mission.isNew);
			// A completed mission shows the take button and the reward-got mark and hides the
			// progress bar.
			var showReward = item.mission.isCompleted;
			btnTake.gameObject.SetActive(showReward);
			imgRewardGet.gameObject.SetActive(showReward);

			// ボタン表示、ミッション整理
			imgMissionProgress.transform.parent.gameObject.SetActive(showReward ? false : showMissionProgress);

			// ミッションの高さ調整
			var bodyMinHeight = layoutElementMission.preferredHeight + verticalLayoutGroupBody.padding.vertical;
			if (existBanner)
			{
				bodyMinHeight += layoutElementBanner.minHeight;
			}
			layoutElementBody.minHeight = bodyMinHeight;
		}

		/// <summary>
		/// Subscriptions are made once per component; Index and URL are read at click time, so they
		/// follow whatever the last SetData set.
		/// </summary>
		protected override void Start()
		{
			btnTake.OnClickAsObservable().Subscribe(_ =>
			{
				// Passes this row's Index, which OnTakeReward uses to look up the mission in the
				// panel's DataSource.
				missionPanel.OnTakeReward(Index);
			});
			btnBannerWeb.OnClickAsObservable().Subscribe(_ =>
			{
				Singleton<MainControl>.Instance.SimpleHtmlWindow.OpenBannerView(URL);
			});
		}

		/// <summary>
		/// Stores the link, hides the static banner and starts loading the web banner texture when
		/// a path is given; returns whether a banner path exists, which SetData uses for the
		/// height.
		/// </summary>
		private bool SetupBanner(string _banner, string _url)
		{
			URL = _url;

			var existBanner = string.IsNullOrEmpty(_banner) ? false : true;
			// This parses as (existBanner && URL empty) ? false : true, so inside the banner
			// branch the button is clickable only when a URL is present.
			var urlActive = existBanner && string.IsNullOrEmpty(URL) ? false : true;

			imgBanner.SetActive(false);
			if (existBanner)
			{
				imgBannerWeb.gameObject.SetActive(true);
				// The object is shown but the image is not drawn until a texture arrives, so the
				// previous texture of a reused row stays hidden meanwhile.
				imgBannerWeb.enabled = false;

				Singleton<WebTextureCache>.Instance.LoadTextureAsObservable(_banner, false)
				.Subscribe(tex =>
				{
					// A null texture hides the banner image entirely, while a load error runs the
					// empty handler and leaves the object active but not drawn.
					if (tex == null)
					{
						imgBannerWeb.gameObject.SetActive(false);
					}
					else
					{
						imgBannerWeb.texture = tex;
						imgBannerWeb.enabled = true;

						// The size returned by MainUtility.GetPreserveAspect, computed from the
						// preferred box and the texture's width and height, becomes the element's
						// minimum size.
						var size = MainUtility.GetPreserveAspect(layoutBannerWeb.preferredWidth, layoutBannerWeb.preferredHeight, tex.width, tex.height);
						layoutBannerWeb.minWidth = size.x;
						layoutBannerWeb.minHeight = size.y;
					}
				}, 
				error => {
				});
	
				btnBannerWeb.interactable = urlActive;
			}
			else
			{
				imgBannerWeb.gameObject.SetActive(false);
			}

			return existBanner;
		}
	}
}
