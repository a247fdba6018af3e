using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// デバッグ用の標準操作機能.
/// </summary>
public class AcBattleDebugCommon : Singleton<AcBattleDebugCommon>
{
	//===========================================================================
	// インスペクタ.
	//===========================================================================
	/// <summary>
	/// UIのルートオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_UiRoot = null;

	/// <summary>
	/// ステージのルートオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_stageRoot = null;

	/// <summary>
	/// 深度バッファをクリアするだけのプロジェクション直交投影のみのカメラ.
	/// </summary>
	[SerializeField]
	private GameObject m_DepthClearCamera = null;

	/// <summary>
	/// デバッグ用の位置調整等を表示する前面のRaw画像.
	/// </summary>
	[SerializeField]
	private RawImage m_uiDebugFrontImage = null;

	/// <summary>
	/// シーンモードがゲームの場合に非表示にするゲームオブジェクト.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_hideUIObjects = null;

	/// <summary>
	/// 必殺技カットインを自分の必殺にも呼び出すか.
	/// </summary>
	[SerializeField]
	private bool m_isShowSelfSpecialCutin;
}
