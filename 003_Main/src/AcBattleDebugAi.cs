using UnityEngine;
using BehaviorDesigner.Runtime;


/// <summary>
/// AI デバッグ情報.
/// </summary>
public class AcBattleDebugAi : Singleton<AcBattleDebugAi>
{
	/// <summary>
	/// 自分自身のAIを有効にするかのフラグ.
	/// </summary>
	[SerializeField]
	private bool m_isDefaultEnableAiMyself;

	/// <summary>
	/// テスト用BT.
	/// </summary>
	[SerializeField]
	private ExternalBehaviorTree m_testBt;

	/// <summary>
	/// AILv.
	/// </summary>
	[SerializeField]
	private int m_aiLevel;

	/// <summary>
	/// 自分がAIを有効にしているかのフラグ.
	/// </summary>
	public static bool IsDefaultEnableAiMyself
	{
		get
		{
			// When IsValid is false, each getter returns a default (false, null or 0) without
			// touching Instance.
			if ( !IsValid ) {
				return false;
			}

			return Instance.m_isDefaultEnableAiMyself;
		}
	}

	/// <summary>
	/// テスト用BT.
	/// </summary>
	public static ExternalBehaviorTree TestBt
	{
		get
		{
			if ( !IsValid ) {
				return null;
			}

			return Instance.m_testBt;
		}
	}

	/// <summary>
	/// AIのレベル.
	/// </summary>
	public static int AiLivel
	{
		get
		{
			if ( !IsValid ) {
				return 0;
			}

			return Instance.m_aiLevel;
		}
	}
}
