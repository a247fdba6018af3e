/*
 * Edits the user's name and icon. BeforeDisplay loads the text, icon and NG-word masters plus the
 * owned icons, fills the field and grid from the cached user, and disables submit. Name edits and
 * icon clicks update tmpName and tmpIconNo, and submit is enabled only when one of them differs
 * from the cached user. Submit checks the name against the NG-word master, then sends the name and
 * selected icon to the server and copies the reply into the cache.
 */
using System;
using UniRx;
using UnityEngine;
using Main.Common;
using Main.CacheData;
using UnityEngine.UI;
using message;
using Network.WebSocket;
using structure;
using System.Linq;

namespace Main.Account.Profile
{
	public class ProfileView : MainContentView
	{
		// プロフィールの名前を記入するテキストフィールド
		[SerializeField]
		private InputField nameField;

		// プロフィールで編集するアイコンを表示
		[SerializeField]
		private ProfileIconList profileIconList;
		
		[SerializeField]
		private Button btnSubmit;

		/// <summary>
		/// tmpName and tmpIconNo are working copies, compared against ObservableUserData.User to
		/// decide whether submit is enabled.
		/// </summary>
		private string tmpName;

		private int tmpIconNo;

		protected override void Start()
		{
			base.Start();

			btnSubmit.OnClickAsObservable().Subscribe(_ =>
			{
				string name = nameField.text;

				//チャット等で使用出来ない文字が入っていたらはじく
				if (AcMasterDataNgword.Instance.CheckWord(ref name) == false)
				{
					// CheckWord takes the name by ref, and whatever it leaves there is written
					// back into the field before the dialog shows.
					nameField.text = name;

					MainControl.Instance.ShowInfomationDialog(
						AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
						AcMasterDataText.GetText(TEXT_ID_MAIN.TX_PROFILE_MSG_01));
				}
				else
				{
					var user = new User();
					user.name = nameField.text;
					user.iconNo = profileIconList.SelectedIconId();

					var req = new ReqUpdateProfile();
					req.user = user;
					ObservableSocket.Request(req).Subscribe(r =>
					{
						//アイコンとプロフィールを反映
						ObservableUserData.User.name = r.user.name;
						ObservableUserData.User.iconNo = r.user.iconNo;
						MainControl.Instance.PlayerInfo().UpdateView();

						SubmitButtonInteractable();
						
						// SubmitButtonInteractable has just run against the updated cache, so
						// submit turns off once the saved values match the working copies.
						MainControl.Instance.ShowInfomationDialog(
							AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_INFO),
							AcMasterDataText.GetText(TEXT_ID_MAIN.TX_PROFILE_MSG_02));

					}, (e) =>
					{
					});
				}
			});

			nameField
				.OnValueChangedAsObservable()
				.Subscribe(input =>
				{
					// Surrogate code units, which UTF-16 uses for characters outside the Basic
					// Multilingual Plane such as many emoji, are removed before the text is kept.
					tmpName = new string(input.Where(n => char.IsSurrogate(n) == false).ToArray());
					nameField.text = tmpName;

					SubmitButtonInteractable();
				});
		}
		
		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{

			return Observable.Create<bool>(obs =>
			{
				// 画面情報のセットアップ
				var setMaster = Observable.WhenAll(
											ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
											ObservableMasterData.Load<AcMasterDataExItemIcon>(),
											ObservableMasterData.Load<AcMasterDataNgword>(),
											ObservableUserData.GetIcon());

				setMaster.Subscribe(_ =>
				{
					nameField.text = ObservableUserData.User.name;
					tmpName = ObservableUserData.User.name;
					tmpIconNo = ObservableUserData.User.iconNo;

					profileIconList.SetData();
					btnSubmit.interactable = false;
					obs.OnNext(true);
					obs.OnCompleted();
				}, (e) =>
				{
					obs.OnNext(false);
					obs.OnCompleted();
				});

				return Disposable.Create(() =>
				{
				});
			});
		}

		public void SelectProfileIcon(int iconId)
		{
			profileIconList.UpdateSelection(iconId);
			tmpIconNo = iconId;

			SubmitButtonInteractable();
		}

		void SubmitButtonInteractable()
		{
			if (ObservableUserData.User == null)
			{
				return;
			}

			// An empty name does not count as a change, and it keeps the button off even when the
			// icon has changed.
			var nameValid = tmpName.Length > 0 && !ObservableUserData.User.name.Equals(tmpName);
			var iconValid = ObservableUserData.User.iconNo != tmpIconNo;
			btnSubmit.interactable = tmpName.Length > 0 && (nameValid || iconValid);
		}
	}
}
