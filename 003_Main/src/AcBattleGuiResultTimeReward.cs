/*
 * On start, shows the first newly earned time reward from the battle result: it loads the icon
 * asynchronously, sets the info text, enables the matching effect and plays the get sound. The
 * object destroys itself when there is no result or no new time reward.
 */
using UnityEngine;

using UnityEngine.UI;



/// <summary>
/// バトルリザルト時のタイム報酬獲得画面.
/// </summary>
public class AcBattleGuiResultTimeReward : LcMonoBehaviour {



	// ------------------------------------------------
	// メンバ変数

	/// <summary>エフェクト.</summary>
	[SerializeField]
	private GameObject[] m_goEffectList = new GameObject[0];

	/// <summary>アイコン.</summary>
	[SerializeField]
	private AcUguiImage m_imgIcon = null;

	/// <summary>加算表示用.</summary>
	[SerializeField]
	private Image m_imgColorAdd = null;

	/// <summary>獲得情報.</summary>
	[SerializeField]
	private Text m_txtInfo = null;

	//
	// ------------------------------------------------



	// ------------------------------------------------
	// エンジンイベント



	protected override void _onStart()
	{
		base._onStart();


		// ユーザー入手報酬を参照する.
		message.ResFinishBattle req = AcBattleGuiController.GetBattleResult();
		if( req == null ){ Destroy( gameObject ); return; }
		if( LcUtility.IsNullOrEmptyList( req.newTimeReward )	== true ){ Destroy( gameObject ); return; }

		// 画像.
		structure.TimeReward timeReward = req.newTimeReward[ 0 ];
		// The icon and the add-colour image are set to white only in the load callback, after the
		// icon has finished loading.
		m_imgIcon.LoadAsync( timeReward.ImagePath(),
			delegate( AcUguiImage aImg ) {

				aImg.SetColor( Color.white );
				m_imgColorAdd.color = Color.white;
			}
			);

		// 獲得情報テキスト.
		m_txtInfo.text = timeReward.TextGet();

		// エフェクト.
		_activateEffect( timeReward.type );

		// 獲得SE再生.
		timeReward.PlayGetSE();
	}


	/// <summary>
	/// エフェクトのアクティベート.
	/// </summary>
	private void _activateEffect( structure.TimeReward.Type aType )
	{
		// Effects are indexed by the reward type's integer value: type 2 keeps index 2 and turns
		// all others off, so the array needs an entry for every type value used.
		for( int i = 0; i < m_goEffectList.Length; i++ )
		{
			// 要素番号とアイテム番号を一致させていること.
			if( ( int )aType == i ){ continue; }
			LcUtility.SetIsGameObjectActive( m_goEffectList[ i ], false );
		}

		LcUtility.SetIsGameObjectActive( m_goEffectList[ ( int )aType ], true );
	}



	//
	// エンジンイベント
	// ------------------------------------------------


}
