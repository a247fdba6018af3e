using HomeLib.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Competition
{
	/// <summary>
	/// コンペバトル開始時のエフェクト再生クラス
	/// </summary>
	public class CompeTopStartEffect : CompeEffectCommon
	{
		#region Ref

		/// <summary>
		/// 参加しているメンバーのエフェクトルート
		/// </summary>
		[SerializeField]
		private GameObject[] m_joinMemberEffect;

		#endregion

		/// <summary>
		/// コンペロビー側から呼ぶ。バトル開始の演出を再生
		/// 以下の状態なので想定。
		/// ・チーム参加中
		/// ・チーム未参加で、チーム参加不可
		/// ※チーム未参加で、チーム参加可能の場合はチーム参加演出を再生するのでこちらは呼ばれない。
		/// </summary>
		public void Play(bool aIsJoinBattle)
		{
			// 初期化
			for (int i = 0; i < m_joinMemberEffect.Length; i++)
			{
				// Every member effect is shown at the start of each play only when joining the
				// battle, and hidden otherwise.
				m_joinMemberEffect[i].SetActive(aIsJoinBattle);
			}

			gameObject.SetActive(true);
			
			// SE
			Singleton<MainControl>.Instance.HomeUtil.PlaySe(Main.Util.SoundSeMain.SE_UI_COMP_START00);
		}
	}
}
