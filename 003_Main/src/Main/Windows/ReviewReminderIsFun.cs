/*
 * First dialog of the review flow. OpenAsObservable shows the dialog, loads its image and returns
 * a fresh AsyncSubject. The yes or no buttons store a close delegate that pushes true or false
 * into the subject and completes it when the window closes.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Cute;
using Main;
using Main.Common;
using Main.Common.OptionMenu;
using Main.Common.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uTools;

namespace Main.Windows
{
	/*
	 * ウィンドウ「ReviewDialogIsFun」
	 */
	public class ReviewReminderIsFun : BaseWindow<VoidItem>
	{
		private const string IMG_MAIN_PATH = "Main/ui_Battle_RewardRoot_ReviewDialog00";

		[SerializeField]
		private Button m_btnOk;
		[SerializeField]
		private Button m_btnCancel;
		[SerializeField]
		private Image m_imgMain;

		/// <summary>
		/// Replaced on every OpenAsObservable call; the buttons read it when clicked.
		/// </summary>
		AsyncSubject<bool> m_onCloseSubject;

		/// <summary>
		/// ダイアログを開く.
		/// </summary>
		/// <returns>でレゲートを渡す</returns>
		public UniRx.IObservable<bool> OpenAsObservable()
		{
			// 表示
			Open(); 

			// The sprite arrives after the window is already shown.
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(IMG_MAIN_PATH, true).Subscribe(
				obj =>
				{
					m_imgMain.sprite = obj;
				});
			// ダイアログが消えたタイミングで渡すオブザーバブルを作成
			m_onCloseSubject = new AsyncSubject<bool>();
			// An AsyncSubject keeps its final value, so a subscriber that comes after the close
			// still gets the answer.
			return m_onCloseSubject;
		}

		protected override void Start()
		{
			base.Start();

			// "はい"ボタンを押した際
			m_btnOk.OnClickAsObservable().Subscribe(_ =>
			{
				// クローズデレゲートにイベントを登録
				// こうすると"Close" が呼ばれたタイミングでイベントが呼ばれる
				closeDelegate = ()=>
				{
					// "はい"を押下したと伝える
					m_onCloseSubject.OnNext(true);
					// OnCompleted is required, because an AsyncSubject hands out its value only on
					// completion.
					m_onCloseSubject.OnCompleted();
				};
				Close();
			});

			// "いいえ"ボタンを押した際
			m_btnCancel.OnClickAsObservable().Subscribe(_ =>
			{
				// クローズデレゲートにイベントを登録
				// こうすると"Close" が呼ばれたタイミングでイベントが呼ばれる
				closeDelegate = ()=>
				{
					// "いいえ"を押下したと伝える
					m_onCloseSubject.OnNext(false);
					m_onCloseSubject.OnCompleted();
				};
				Close();
			});
			gameObject.SetActive(false);
		}
	}
}
