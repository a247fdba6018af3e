/*
 * Shows four volume rows (SE, BGM, voice and system voice), each with a minus button, a plus
 * button and a number. A click passes -1 or +1 to that row's OnButton, which changes the matching
 * level in AcConfigParam.Sound and then redraws the row from the level read back. Open redraws
 * every row from the stored levels, so the rows match the settings each time the window appears.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

public class AcConfigMenuContentSoundVolume : AcConfigMenuContentBase
{
	#region フィールド/プロパティ

	/// <summary>SE設定パーツ</summary>
	[SerializeField]
	public Item m_ItemSE;
	/// <summary>BGM設定パーツ</summary>
	[SerializeField]
	public Item m_ItemBGM;
	/// <summary>VOICE設定パーツ</summary>
	[SerializeField]
	public Item m_ItemVoice;
	/// <summary>SYSTEM VOICE設定パーツ</summary>
	[SerializeField]
	public Item m_ItemSystemVoice;

	/// <summary>設定パーツ</summary>
	[System.Serializable]
	public class Item
	{
		/// <summary>ボタン(マイナス)</summary>
		[SerializeField]
		public Button m_ButtonDown;
		/// <summary>ボタン(プラス)</summary>
		[SerializeField]
		public Button m_ButtonUp;
		/// <summary>テキスト(音量)</summary>
		[SerializeField]
		public Text m_TextVolume;
		/// <summary>押下コールバック</summary>
		public System.Action<int> OnButton;

		/// <summary>ビュー更新</summary>
		public void UpdateView(int value)
		{
			// At the bounds a button is disabled: a value equal to VOLUME_MIN greys out minus, and
			// one equal to VOLUME_MAX greys out plus, so the row offers no step beyond either end.
			m_ButtonDown.interactable = value > AcConfigParam.SoundSetting.VOLUME_MIN;
			m_ButtonUp.interactable = value < AcConfigParam.SoundSetting.VOLUME_MAX;
			m_TextVolume.text = value.ToString();
		}
	}

	#endregion

	#region オーバーライド

	/// <summary>初期化時処理</summary>
	protected override void _onStart()
	{
		base._onStart();

		m_ItemSE.OnButton = (int v) =>
		{
			AcConfigParam.Sound.SE.AddLevel(v);

			// The view is drawn from Level after AddLevel rather than from v, so it shows whatever
			// value the setting actually holds after the change.
			m_ItemSE.UpdateView(AcConfigParam.Sound.SE.Level);
		};
		m_ItemBGM.OnButton = (int v) =>
		{
			AcConfigParam.Sound.BGM.AddLevel(v);

			m_ItemBGM.UpdateView(AcConfigParam.Sound.BGM.Level);

			// Only BGM is pushed to live players. Every BGM player gets the new BaseVolume, but
			// its AudioSource volume is set directly only while no fade is playing, so a running
			// fade keeps control of the source volume.
			var bgmPlayers = Singleton<AcAudioManager>.Instance.AudioBgmPlayers;

			foreach (AcAudioPlayer player in bgmPlayers)
			{
				player.BaseVolume = AcConfigParam.Sound.BGM.Volume;

				if (false == player.IsFadePlaying)
				{
					player.Source.volume = AcConfigParam.Sound.BGM.Volume;
				}
			}
		};
		m_ItemVoice.OnButton = (int v) =>
		{
			AcConfigParam.Sound.Voice.AddLevel(v);

			m_ItemVoice.UpdateView(AcConfigParam.Sound.Voice.Level);
		};
		m_ItemSystemVoice.OnButton = (int v) =>
		{
			AcConfigParam.Sound.SystemVoice.AddLevel(v);

			m_ItemSystemVoice.UpdateView(AcConfigParam.Sound.SystemVoice.Level);
		};

		// The OnButton handlers are assigned above, before these subscriptions, and each click
		// reads OnButton at the moment it is pressed.
		m_ItemSE.m_ButtonDown.OnClickAsObservable().Subscribe(_ => m_ItemSE.OnButton(-1));
		m_ItemSE.m_ButtonUp.OnClickAsObservable().Subscribe(_ => m_ItemSE.OnButton(+1));
		m_ItemBGM.m_ButtonDown.OnClickAsObservable().Subscribe(_ => m_ItemBGM.OnButton(-1));
		m_ItemBGM.m_ButtonUp.OnClickAsObservable().Subscribe(_ => m_ItemBGM.OnButton(+1));
		m_ItemVoice.m_ButtonDown.OnClickAsObservable().Subscribe(_ => m_ItemVoice.OnButton(-1));
		m_ItemVoice.m_ButtonUp.OnClickAsObservable().Subscribe(_ => m_ItemVoice.OnButton(+1));
		m_ItemSystemVoice.m_ButtonDown.OnClickAsObservable().Subscribe(_ => m_ItemSystemVoice.OnButton(-1));
		m_ItemSystemVoice.m_ButtonUp.OnClickAsObservable().Subscribe(_ => m_ItemSystemVoice.OnButton(+1));
	}

	/// <summary>オープンしたとき</summary>
	public override void Open()
	{
		base.Open();

		m_ItemSE.UpdateView(AcConfigParam.Sound.SE.Level);
		m_ItemBGM.UpdateView(AcConfigParam.Sound.BGM.Level);
		m_ItemVoice.UpdateView(AcConfigParam.Sound.Voice.Level);
		m_ItemSystemVoice.UpdateView(AcConfigParam.Sound.SystemVoice.Level);
	}

	#endregion
}
