/*
 * On start, lays out the end-of-battle panel from the capture scores. It sets the score digit
 * sprites, shows the local player's side group, and swaps the left and right positions when the
 * local group is not Blue. It then picks Win, Lose or Draw by comparing the scores and fills in
 * the winning side's MVP names. Single battles then override this: they hide the finish display
 * unless the player won and the challenge succeeded, and they always hide the MVP.
 */
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// WIN/LOSE表示.
/// </summary>
public class AcBattleGuiResultWinLose : LcMonoBehaviour {

	// ------------------------------------------------
	// 定数・enum

	/// <summary>WIN LOSE DRAWの列挙.</summary>
	private enum EWinLoseDrawIndex
	{
		/// <summary>
		/// These values index m_goWinLoseDrawList, so its inspector order must be Win, Lose, Draw.
		/// </summary>
		Win  = 0,
		Lose = 1,
		Draw = 2,
	}

	//
	// 定数・enum
	// ------------------------------------------------


	// ------------------------------------------------
	// メンバ変数

	/// <summary>終了メッセージ.</summary>
	[SerializeField]
	private Text m_txtMessage = null;

	/// <summary>MVPユーザー名.</summary>
	[SerializeField]
	private Text m_txtMvpUserName = null;

	/// <summary>MVPヒーロー名.</summary>
	[SerializeField]
	private Text m_txtMvpHeroName = null;

	/// <summary>MVPのルート要素. ( Winner, Loserを表示 )</summary>
	[SerializeField]
	private GameObject[] m_goMvpRootList = null;

	/// <summary>スコア表示Blue.</summary>
	[SerializeField]
	private Image m_imgScoreBlue = null;

	/// <summary>スコア表示Red.</summary>
	[SerializeField]
	private Image m_imgScoreRed = null;

	/// <summary>自軍Side ( Blue Red )で入れ替え.</summary>
	[SerializeField]
	private GameObject[] m_goGroupSideList = null;

	/// <summary>WIN LOSE DRAW表示.</summary>
	[SerializeField]
	private GameObject[] m_goWinLoseDrawList = null;

	/// <summary>勝利/敗北表示のルート.</summary>
	[SerializeField]
	private GameObject m_goFinishRoot = null;

	/// <summary>スコアの表示.</summary>
	[SerializeField]
	private GameObject[] m_goScoreRoot = null;

	//
	// メンバ変数
	// ------------------------------------------------


	// ------------------------------------------------
	// エンジンイベント

	/// <summary>スタート時の処理.</summary>
	protected override void _onStart()
	{
		base._onStart();

		// Rect位置の調整. ( 念のため強制初期化 )
		RectTransform rtTransform = transform as RectTransform;
		if( rtTransform != null )
		{
			// Zero offsets make the rect match its anchors exactly, whatever offsets the prefab
			// carried.
			rtTransform.offsetMin = new Vector2( 0f, 0f );
			rtTransform.offsetMax = new Vector2( 0f, 0f );
		}

		// 自陣Group.
		EGroupId groupId = ( EGroupId )AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();

		// スコアの表示.
		int scoreBlue = 0;
		int scoreRed  = 0;
		AcBattleUtility.GetCaptureScore( ref scoreBlue, ref scoreRed );

		// Sprites arrive through the callback, so the images update whenever GetNum delivers them.
		AcBattleGuiResourceHolder.GetNum( scoreBlue, ( Sprite aSp ) => { m_imgScoreBlue.sprite = aSp; } );
		AcBattleGuiResourceHolder.GetNum( scoreRed,  ( Sprite aSp ) => { m_imgScoreRed.sprite  = aSp; } );

		// 自分自身がBlueかRedかで表示を入れ替える.
		LcUtility.SetIsGameObjectActiveArray( m_goGroupSideList, false );
		// The side group is picked by GetMyGroupSideIndex, which is a separate value from groupId;
		// elements 0 and 1 must both exist.
		LcUtility.SetIsGameObjectActive( m_goGroupSideList[ ( int )AcBattlePlayerManager.GetMyGroupSideIndex() ], true );

		// WINかLOSEかの表示.
		LcUtility.SetIsGameObjectActiveArray( m_goWinLoseDrawList, false );

		bool isGroupIdBlue = ( groupId == EGroupId.Blue );

		// 左右で表示を切り替える.
		if( isGroupIdBlue == false )
		{
			// For a non-Blue player, elements 0 and 1 trade positions in both the side-group and
			// score arrays, mirroring the layout left to right.
			Vector3 posTemp = m_goGroupSideList[ 0 ].transform.position;
			m_goGroupSideList[ 0 ].transform.position = m_goGroupSideList[ 1 ].transform.position;
			m_goGroupSideList[ 1 ].transform.position = posTemp;

			posTemp = m_goScoreRoot[ 0 ].transform.position;
			m_goScoreRoot[ 0 ].transform.position = m_goScoreRoot[ 1 ].transform.position;
			m_goScoreRoot[ 1 ].transform.position = posTemp;
		}

		// 勝ち負けの表示.
		EGroupId winnerGroupId =
			scoreBlue == scoreRed ? EGroupId.None :
			( scoreBlue >= scoreRed ) ? EGroupId.Blue : EGroupId.Red;

		// 引き分けはMVPは表示しない.
		if( winnerGroupId == EGroupId.None )
		{
			LcUtility.SetIsGameObjectActiveArray( m_goMvpRootList, false );
			LcUtility.SetIsGameObjectActive( m_goWinLoseDrawList[ ( int )EWinLoseDrawIndex.Draw ], true );
		}
		else
		{
			// The outcome is shown from the local group's view, and any group other than Blue is
			// treated as the Red side.
			if( isGroupIdBlue == true )
			{
				if( winnerGroupId == EGroupId.Red )
				{
					LcUtility.SetIsGameObjectActive( m_goWinLoseDrawList[ ( int )EWinLoseDrawIndex.Lose ], true );
				}
				else
				{
					LcUtility.SetIsGameObjectActive( m_goWinLoseDrawList[ ( int )EWinLoseDrawIndex.Win  ], true );
				}
			}
			else
			{
				if( winnerGroupId == EGroupId.Red )
				{
					LcUtility.SetIsGameObjectActive( m_goWinLoseDrawList[ ( int )EWinLoseDrawIndex.Win  ], true );
				}
				else
				{
					LcUtility.SetIsGameObjectActive( m_goWinLoseDrawList[ ( int )EWinLoseDrawIndex.Lose ], true );
				}
			}

			// 勝利側のMVP.
			AcBattlePlayer mvpPlayer = AcBattlePlayerManager.GetMvpPlayer( winnerGroupId );
			if( mvpPlayer == null )
			{
				LcUtility.SetIsGameObjectActiveArray( m_goMvpRootList, false );
			}
			else
			{
				m_txtMvpUserName.text = mvpPlayer.GetName();
				m_txtMvpHeroName.text = mvpPlayer.GetHeroName();
				LcUtility.SetIsGameObjectActiveArray( m_goMvpRootList, true );
			}
		}



		// シングルバトルは勝利、敗北がないので非表示に.
		if( AcBattleController.IsSingle() == true )
		{
			// This runs after the Win/Lose branches, so in a single battle it overrides them: the
			// finish root stays visible only when both the win and the challenge-success flags are
			// true.
			bool isSuccess = AcBattleController.IsPlayerWon() && AcBattleController.IsChallengeSuccess;
			if( isSuccess == false )
			{
				LcUtility.SetIsGameObjectActive( m_goFinishRoot, false );
			}

			// ミッション達成したか否かに関わらず、MVPは非表示
			LcUtility.SetIsGameObjectActiveArray( m_goMvpRootList, false );
		}
	}


	//
	// エンジンイベント
	// ------------------------------------------------


}
