/*
 * Edits a comment within a length limit and returns the text through the submit callback. The
 * window is opened with the previous comment and the limit. Both BeforeOpen and the end of editing
 * pass text through MainUtility.InputAfterProc with that limit. Submitting runs a word check
 * first.
 */
using Network.WebSocket;
using structure;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UniRx;
using Main.Common;

namespace Main.Windows
{
	/// <summary>
	/// コメント入力用ウィンドウ基本形
	/// </summary>
	public class InputComment : BaseWindowCallback<UniRx.Tuple<string, int>, string>
	{
		[SerializeField] private InputField m_inputComment;
		[SerializeField] private Button m_btnSubmit;
		private string m_prevComment;
		private int m_commentLimit;

		// ----------------------------------------------

		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<InputComment>(this);

			// 入力後
			m_inputComment.OnEndEditAsObservable()
				.Subscribe(input =>
				{
					MainUtility.InputAfterProc(input, m_inputComment, null, m_commentLimit);
				});

			// 入力終了
			m_btnSubmit.OnClickAsObservable()
				.Subscribe(_ =>
				{
					if (_checkInputTxt()) {
						DoSubmitDelegate(m_inputComment.text);
						// The text is sent and the window closed only if the check passes;
						// otherwise the window stays open with the dialog shown.
						Close ();
					}
				});
			
			gameObject.SetActive(false);  
		}

		// ------------------------------------------------
		// 開く前に呼ばれる
		protected override void BeforeOpen(UniRx.Tuple<string, int> aCommentAndLimit)
		{
			m_prevComment = aCommentAndLimit.Item1;
			m_commentLimit = aCommentAndLimit.Item2;
			
			// 入力制限
			MainUtility.InputAfterProc(m_prevComment, m_inputComment, null, m_commentLimit);
		}

		/// <summary>
		/// Empty text passes without being checked. Otherwise CheckWord gets the text by ref; when
		/// it returns false, the possibly altered text is written back to the field and a dialog is
		/// shown.
		/// </summary>
		private bool _checkInputTxt()
		{
			string outputText = m_inputComment.text;
			if (string.IsNullOrEmpty (outputText)) {
				return true;
			}
			if (Singleton<AcMasterDataNgword>.Instance.CheckWord (ref outputText)) {
				return true;
			}
			m_inputComment.text = outputText;
			string title = AcMasterDataText.GetText (TEXT_GROUP_INDEX.MAIN, -675112901);
			string desc = AcMasterDataText.GetText (TEXT_GROUP_INDEX.MAIN, -795128999);
			Singleton<MainControl>.Instance.ShowInfomationDialog (title, desc, null, null);
			return false;
		}
	}
}
