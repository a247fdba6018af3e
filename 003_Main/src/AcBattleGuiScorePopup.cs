/*
 * Shows a score number that pops out at a random offset and hands the score to a callback when its
 * tween group ends. _onAwake sets up the target, the group and the end callback, which hides the
 * target and clears the pending callback. A new EmitScore during a running emit stops the group
 * and fires the pending callback with the old score before taking the new one.
 */
using System;
using UnityEngine;

using uTools;


/// <summary>
/// スコアポップアップ.
/// </summary>
public class AcBattleGuiScorePopup : LcMonoBehaviour {



	// ------------------------------------------------
	// メンバ変数

	/// <summary>スコア表示テキスト.</summary>
	[SerializeField]
	private UnityEngine.UI.Text m_txtScore = null;

	/// <summary>ターゲット.</summary>
	[SerializeField]
	private AcTweenTarget m_twTarget = null;

	/// <summary>ポップアップ時のグループ.</summary>
	[SerializeField]
	private AcUguiTweenGroup m_twgrpEmit = null;

	/// <summary>位置のTween.</summary>
	[SerializeField]
	private uTweenPosition m_twPos = null;

	/// <summary>実行中.</summary>
	private bool m_isRunning = false;

	/// <summary>コールバック エミット終了時.</summary>
	private System.Action< int > m_callback = null;

	/// <summary>スコア.</summary>
	private int m_score = 0;

	/// <summary>位置座標のランダム指定範囲X.</summary>
	[SerializeField]
	private float m_randomEmitPositionRangeX = 30.0f;

	/// <summary>位置座標のランダム指定範囲Y.</summary>
	[SerializeField]
	private float m_randomEmitPositionRangeY = 30.0f;

	/// <summary>前回の位置座標のランダム補正.</summary>
	private Vector3 m_lastRandomEmitPosition = Vector3.zero;
	
	//
	// メンバ変数
	// ------------------------------------------------



	// ------------------------------------------------
	// 各種処理



	/// <summary>
	/// スコアのエミット.
	/// </summary>
	/// <param name="aScore">スコア.</param>
	/// <param name="aCb">エミット終了時のコールバック.</param>
	public bool EmitScore( int aScore, System.Action< int > aCb )
	{
		if( m_isRunning == true )
		{
			// An interrupted emit still reports its own score before m_score and m_callback are
			// overwritten below.
			m_twgrpEmit.Stop();

			// コールバック呼び出し.
			LcUtility.ExecAction( m_callback, m_score );

			// 実行済み演出を強制終了させる.
			m_isRunning = false;
		}


		m_isRunning = true;
		m_score		= aScore;

		// スコアのテキスト設定.
		m_txtScore.text = StringBufferTemporary.Sbt.ToString( aScore );
		m_callback = aCb;

		// 位置座標のランダム設定.
		Vector3 v = new Vector3(
			UnityEngine.Random.Range( -m_randomEmitPositionRangeX, m_randomEmitPositionRangeX ),
			UnityEngine.Random.Range( -m_randomEmitPositionRangeY, m_randomEmitPositionRangeY ),
			0.0f
			);
		// The previous emit's offset is taken back, so offsets from successive emits don't add up.
		m_twPos.from += v - m_lastRandomEmitPosition;
		// Storing v lets the next emit subtract it: from a base B, v=(10,0) gives B+(10,0), and a
		// following v=(-5,3) gives B+(-5,3), not B+(5,3).
		m_lastRandomEmitPosition = v;

		// ターゲットの有効化.
		m_twTarget.SetIsTargetActive( true );


		m_twgrpEmit.Play( true );

		// The method returns true on every path, including when it interrupts a running emit.
		return true;
	}


	/// <summary>初期化処理.</summary>
	protected override void _onAwake()
	{
		base._onAwake();

		m_twTarget.Initialize( false );
		m_twgrpEmit.Initialize();

		// The end handler clears m_callback, so a later EmitScore does not fire the finished
		// callback a second time.
		AcGameUtility.RegistTweenListEndCallback( m_twgrpEmit.TweenList,
			delegate(){

				m_twTarget.SetIsTargetActive( false );
				// コールバック呼び出し.
				LcUtility.ExecAction( m_callback, m_score );

				m_callback = null;
				m_isRunning = false;
			}
		);
	}


	// ------------------------------------------------
	// エンジンイベント

	/// <summary>開始時のイベント.</summary>
	protected override void _onStart()
	{
		base._onStart();

		m_twTarget.SetIsTargetActive( false );
	}



	//
	// エンジンイベント
	// ------------------------------------------------


}
