/*
 * Shows a full description string in a text field with a close button; each opening replaces the
 * text with the string the window was given.
 */
using Network.WebSocket;
using structure;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UniRx;
using Main.Community.UserGuild;
using Main.CacheData;
using Main.Common;

namespace Main.Windows
{
	/// <summary>
	/// 説明文全文表示用
	/// </summary>
	public class GuildDescriptionAll : BaseWindow<string>
	{
		[SerializeField] private Text m_txtDescription;
		[SerializeField] private Button m_btnClose;

		// -----------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<GuildDescriptionAll>(this);

			m_btnClose.OnClickAsObservable()
				.Subscribe(_ =>
				{
					Close();
				});

			gameObject.SetActive(false); 
		}

		// 開く前の処理
		protected override void BeforeOpen(string aDescription)
		{
			m_txtDescription.text = aDescription;
		}
	}
}
