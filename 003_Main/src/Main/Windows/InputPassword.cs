/*
 * Collects a four-digit password from number buttons and hands it to the submit callback. Once
 * _clear has run, the queue holds four entries, with empty strings for unfilled slots. Each new
 * digit pushes out the oldest entry, and _updatePasswordTxt copies the queue into the four text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;
using UniRx;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace Main.Windows
{
	/// <summary>
	/// パスワード入力ウィンドウ
	/// </summary>
	public class InputPassword : BaseWindowCallback<string, string>
	{
		const int PASSWORD_NUM_DIGITS = 4;
		[SerializeField] private Text m_txtInputPass0;
		[SerializeField] private Text m_txtInputPass1;
		[SerializeField] private Text m_txtInputPass2;
		[SerializeField] private Text m_txtInputPass3;
		[SerializeField] private Button[] m_btnInput;
		[SerializeField] private Button m_btnClear;
		[SerializeField] private Button m_btnSubmit;
		[SerializeField] private Button m_btnClose;

		private Queue<string> m_inputPassword = new Queue<string>();

		// ---------------------------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<InputPassword>(this);

			// 番号ボタン
			m_btnInput.ForEachIdx((button, index) =>
			{
				// The button's index is the digit it enters, so the button at index 3 enters "3".
				button.OnClickAsObservable()
					.Subscribe(_ =>
					{
						_inputNo(index.ToString());	
					});
			});

			// パスをクリア
			m_btnClear.OnClickAsObservable()
				.Subscribe(_ =>
				{
					_clear();
				});

			// パス書き込んだら閉じる
			m_btnSubmit.OnClickAsObservable()
				.Subscribe(_ =>
				{
					// Joins the four slots, which fill from the right: typing 5 then 7 leaves "",
					// "", "5", "7", giving "57". That is neither empty nor four long, so it is not
					// submitted.
					var password = m_inputPassword.Aggregate((d, b) => { return d + b; });
					if (password.Length == 0 || password.Length == PASSWORD_NUM_DIGITS) {
						DoSubmitDelegate(password);
						// Submit clears closeDelegate before closing; the close button closes with
						// it still set.
						closeDelegate = null;
						Close();
					}
				});

			// Close button
			m_btnClose.OnClickAsObservable()
				.Subscribe(_ =>
				{
					Close();
				});
			gameObject.SetActive(false); 
		}

		// ------------------------------------------------

		protected override void BeforeOpen()
		{
			_clear();
			// 開いている時に再度押されたとき
			if (!string.IsNullOrEmpty(item))
			{
				// Each character of item is replayed as a key press, so an item of "1234" refills
				// all four slots.
				for (int i=0; i<item.Length; i++) {
					_inputNo(item[i].ToString());
				}
			}
		}

		//入力番号
		private void _inputNo(string aInputNumber)
		{
			if (m_inputPassword.Count >= PASSWORD_NUM_DIGITS)
			{
				m_inputPassword.Dequeue();
			}
			m_inputPassword.Enqueue(aInputNumber);
			_updatePasswordTxt();
		}

		// 入力しているパスワードの表示を更新
		private void _updatePasswordTxt()
		{
			// Slot 0, the oldest entry, goes to the first text field. The submit button is enabled
			// only when all four entries are empty or none of them is.
			m_inputPassword.ForEachIdx((id, i) =>
			{
				if (i == 0) { m_txtInputPass0.text = id; }
				else if (i == 1) { m_txtInputPass1.text = id; }
				else if (i == 2) { m_txtInputPass2.text = id; }
				else if (i == 3) { m_txtInputPass3.text = id; }
			});

			// 全て空か全て入力済みなら有効
			m_btnSubmit.enabled = m_inputPassword.All(string.IsNullOrEmpty) || !m_inputPassword.Contains(string.Empty);
		}

		// 表示とキューをクリア
		private void _clear()
		{
			m_inputPassword.Clear();
			for (int i=0; i<PASSWORD_NUM_DIGITS; i++) {
				m_inputPassword.Enqueue(string.Empty);
			}
			_updatePasswordTxt();
		}
	}
}
