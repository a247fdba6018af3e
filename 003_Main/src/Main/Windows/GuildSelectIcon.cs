/*
 * Lets the player choose a guild icon and hands the chosen id back through the submit callback on
 * OK. The window is opened with the current icon id, which starts as the selection. Taps only move
 * the selection, and OK submits it even when it is unchanged.
 */
using Network.WebSocket;
using structure;
using message;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UniRx;
using Main.Community.UserGuild;
using Main.CacheData;
using Main.Common;

namespace Main.Windows
{
	/// <summary>
	/// ギルドアイコン選択
	/// </summary>
	public class GuildSelectIcon : BaseWindowCallback<int, int>
	{
		[SerializeField] private Button m_btnOk;
		[SerializeField] private GuildIconList m_guildIconList;
		private int m_selectIconId;

		// --------------------------------------------------------------
		protected override void Start()
		{
			base.Start();
			Singleton<WindowsManager>.Instance.Add<GuildSelectIcon>(this);

			// 選択中のアイコンIDを返す
			m_btnOk.OnClickAsObservable()
				.Subscribe(_ =>
				{
					DoSubmitDelegate(m_selectIconId);
					Close();
				});

			gameObject.SetActive(false);  
		}

		// ---------------------------------------------
		protected override void BeforeOpen(int aIconId)
		{
			m_selectIconId = aIconId;
			
			// アイコンリスト取得
			ObservableMasterData.Load<AcMasterDataExItemGuildIcon>()
				.Subscribe(_ =>
				{
					var resultList = new List<GuildIconItem>();
					foreach (var iconRecord in AcMasterDataExItemGuildIcon.GetAvailableRecordList())
					{
						var guildIconItem = new GuildIconItem(iconRecord, false, _onTapIconCallback);
						resultList.Add (guildIconItem);
					}
					m_guildIconList.SetData(resultList);
					m_guildIconList.UpdateSelection(aIconId);
				});
		}
		
		// ------------------------------------------
		// アイコンが選択されたとき
		private void _onTapIconCallback(int aIconId)
		{
			// Stores the tapped id for OK and moves the highlight to it.
			m_selectIconId = aIconId;
			m_guildIconList.UpdateSelection(aIconId);
		}
	}
}
