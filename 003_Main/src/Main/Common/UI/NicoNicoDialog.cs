/*
 * Dialog that offers starting or editing a publish and opening the portal view, and switches its
 * buttons by AcNicoNicoManager's IsPublishing flag. Start registers the window with
 * WindowsManager, hides it, sets the button state and wires the click streams. Update then polls
 * IsPublishing each frame and refreshes the buttons only when the value changes. The start and
 * watch buttons block input while text or master data loads, then open the matching manager view
 * and close the window; the edit button opens the publish view at once. The open context only
 * decides whether the watch button's badge is shown.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Common.UI
{
	public class NicoNicoDialog :
		Main.Windows.BaseWindow<NicoNicoDialog.OpenContext>
	{
		[SerializeField]
		private Button startPublishButton;

		[SerializeField]
		private Button editPublishButton;

		[SerializeField]
		private Button watchButton;

		[SerializeField]
		private Image watchButtonBadge;

		public struct OpenContext
		{
			public bool isEnableWatchButtonBadge;
		}

		public NicoNicoDialog()
		{
		}

		protected override void Start()
		{
			base.Start();

			Singleton<Main.Windows.WindowsManager>.Instance.Add(this);
			this.gameObject.SetActive(false);

			// ボタンの表示を設定する
			this.UpdateButtonStatus();

			// ボタンのハンドラを登録
			this.SubscribeButtonEvents();
		}

		// ボタン系のイベント・ハンドラを登録する
		private void SubscribeButtonEvents()
		{
			startPublishButton.OnClickAsObservable()
				.SelectMany(_ =>
				{
					Singleton<Main.MainControl>.Instance.SetBlocking(true);
					return CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK);
				})
				.OnErrorRetry((Exception e) => Singleton<Main.MainControl>.Instance.SetBlocking(false))
				.Subscribe(
					_ =>
					{
						Singleton<Main.MainControl>.Instance.SetBlocking(false);
						CreatableSingleton<AcNicoNicoManager>.Instance.ShowPublishView();
						Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
					},
					e =>
					{
						Singleton<Main.MainControl>.Instance.SetBlocking(false);
					}
				)
				.AddTo(this);

			editPublishButton.OnClickAsObservable()
				.Subscribe(_ =>
				{
					CreatableSingleton<AcNicoNicoManager>.Instance.ShowPublishView();
					Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
				})
				.AddTo(this);

			watchButton.OnClickAsObservable()
				.SelectMany(_ =>
				{
					Singleton<Main.MainControl>.Instance.SetBlocking(true);
					// Both the network text group and the AcMasterDataNiconico table must finish
					// loading before the portal view opens.
					return Observable.WhenAll(
						CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.NETWORK),
						CacheData.ObservableMasterData.Load<AcMasterDataNiconico>()
					);
				})
				.OnErrorRetry((Exception e) => Singleton<Main.MainControl>.Instance.SetBlocking(false))
				.Subscribe(
					_ =>
					{
						Singleton<Main.MainControl>.Instance.SetBlocking(false);
						CreatableSingleton<AcNicoNicoManager>.Instance.ShowPortalView();
						if (Singleton<MainControl>.IsValid)
						{
							Singleton<MainControl>.Instance.SNSViewControl.Home.UpdateNicoNico();
						}
						Singleton<Main.Windows.WindowsManager>.Instance.CloseWindow();
					},
					e =>
					{
						Singleton<Main.MainControl>.Instance.SetBlocking(false);
					}
				)
				.AddTo(this);
		}

		protected override void BeforeOpen()
		{
			this.watchButtonBadge.gameObject.SetActive(this.item.isEnableWatchButtonBadge);
		}

		/// <summary>
		/// Last IsPublishing value Update saw; it starts false, and Start's UpdateButtonStatus call
		/// covers the initial state.
		/// </summary>
		private bool previousIsPublishing = false;

		private void Update()
		{
			if (this.previousIsPublishing != CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing)
			{
				this.previousIsPublishing = (CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing);
				this.UpdateButtonStatus();
			}
		}

		// パブリッシュ中か否かでボタンの表示状態を切り替える
		private void UpdateButtonStatus()
		{
			// While publishing, watch is disabled and the start button is swapped for the edit
			// button; otherwise the reverse.
			watchButton.interactable = (!CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing);
			startPublishButton.gameObject.SetActive(!CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing);
			editPublishButton.gameObject.SetActive(CreatableSingleton<AcNicoNicoManager>.Instance.IsPublishing);
		}
	}
}
