/*
 * Fills the base-destruction result panel. It reads both teams' capture scores and shows them as
 * number sprites, and swaps the two score roots when the local player is on Red. It then reorders
 * and tints the base icons so the player's own side's bases come first, unowned bases sit in the
 * middle and the enemy's bases come last. The static OpenResult is the entry point and does
 * nothing unless the singleton reports itself valid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 戦績表示：拠点破壊.
/// </summary>
public class AcBattleGuiResultInfoBaseDestruction : Singleton<AcBattleGuiResultInfoBaseDestruction>
{
	//------------------------------
	// メンバ変数.
	//------------------------------

	/// <summary>
	/// 拠点リスト.
	/// </summary>
	[SerializeField]
	private GameObject[] m_goBaseList;

	/// <summary>
	/// スコアリスト.
	/// </summary>
	[SerializeField]
	private Image[] m_imgScoreList;

	/// <summary>
	/// スコアRootリスト.
	/// </summary>
	[SerializeField]
	private GameObject[] m_goScoreRootList;



	//------------------------------
	// Function.
	//------------------------------

	/// <summary>
	/// 結果表示.
	/// </summary>
	public static void OpenResult()
	{
		// The static entry point returns quietly when no usable singleton instance exists, so
		// callers need no null check.
		if( !IsValid )
		{
			return;
		}

		Instance._openResult();
	}


	//------------------------------
	// MonoBehaviour.
	//------------------------------

	/// <summary>
	/// 結果表示.
	/// </summary>
	private void _openResult()
	{
		int teamAScore = 0;
		int teamBScore = 0;
		// Both scores start at zero and are filled through the ref parameters.
		AcBattleUtility.GetCaptureScore( ref teamAScore, ref teamBScore );

		// The sprite is assigned inside the callback; image slot 0 always shows team A and slot 1
		// always shows team B.
		AcBattleGuiResourceHolder.GetNum( teamAScore, ( aSp ) =>
		{
			m_imgScoreList[ 0 ].sprite = aSp;
		} );
		AcBattleGuiResourceHolder.GetNum( teamBScore, ( aSp ) =>
		{
			m_imgScoreList[ 1 ].sprite = aSp;
		} );

		// 自プレイヤーの陣営ID
		int playerGroupId = AcBattlePlayerManager.GetBattlePlayerOwnerGroupId();

		// Only the root positions are exchanged, so the sprite slots set above keep their team
		// mapping.
		if( (EGroupId)playerGroupId == EGroupId.Red )
		{
			// 自分が赤（Red）陣営なので、スコア表示位置を入れ替え
			Vector3 work = m_goScoreRootList[ 0 ].transform.position;
			m_goScoreRootList[ 0 ].transform.position = m_goScoreRootList[ 1 ].transform.position;
			m_goScoreRootList[ 1 ].transform.position = work;
		}

		// 結果画面用に並べ替えた状態で取得.
		List<AcStageLand> stageLandList = AcBattleGuiStageBaseObserver.GetStageLandListResultSorted();

		// A null or empty list skips all reordering and leaves the icons in their scene order and
		// colors.
		if( !LcUtility.IsNullOrEmptyList( stageLandList ) )
		{
			// 拠点Icon並び変え
			List<AcStageLand> sortedStageLandList = null;

			// Any group id other than Blue takes the else branch and sorts with Red first.
			if( (EGroupId)playerGroupId == EGroupId.Blue )
			{
				sortedStageLandList = this._sortBase(
					EGroupId.Blue, 
					EGroupId.Red, 
					stageLandList
				);
			}
			else
			{
				sortedStageLandList = this._sortBase(
					EGroupId.Red, 
					EGroupId.Blue, 
					stageLandList
				);
			}

			for( int i = 0; i < sortedStageLandList.Count; ++i )
			{
				// Land index ids are treated as 1-based. For example, an id mapping to 3 uses
				// m_goBaseList[2], which becomes sibling i, so the first sorted land goes to the
				// front.
				int idx = AcBattleUtility.GetLandIndexId( sortedStageLandList[ i ].Id ) - 1;
				m_goBaseList[ idx ].transform.SetSiblingIndex( i );

				// 拠点アイコンの色指定.
				Image imgBase = m_goBaseList[ idx ].GetComponent<Image>();
				// The tint follows the land's current owner group, not the side it was sorted
				// into.
				imgBase.color = AcColorDefine.GetTeamSideColorIcon( (EGroupId)sortedStageLandList[ i ].GroupId );
			}

			// 一旦TurnOffして、並びを再計算させる.
			LcUtility.SetIsGameObjectActiveArray( m_goBaseList, false );
			LcUtility.SetIsGameObjectActiveArray( m_goBaseList, true );
		}
	}

	/// <summary>
	/// 拠点リザルト用にソートし直す.
	/// </summary>
	/// <param name="aForwardGroupId">前に出すグループID.</param>
	/// <param name="aReverseGroupId">後に出すグループID.</param>
	/// <param name="aStageList">ステージリスト.</param>
	/// <returns>ソート後の拠点リスト.</returns>
	private List<AcStageLand> _sortBase( EGroupId aForwardGroupId, EGroupId aReverseGroupId, List<AcStageLand> aStageList )
	{
		// Lands are split into three buckets: the viewer's side, the opposing side, and everything
		// else.
		List<AcStageLand> forwardList = new List<AcStageLand>();
		List<AcStageLand> reverseList = new List<AcStageLand>();
		List<AcStageLand> footholdList = new List<AcStageLand>();

		// 前後、フィールドで分ける.
		for( int i = 0; i < aStageList.Count; ++i )
		{
			// A land whose GroupId matches neither id, such as a neutral one, goes to
			// footholdList. That list is never sorted and keeps its input order.
			if( aStageList[ i ].GroupId == (int)aForwardGroupId )
			{
				forwardList.Add( aStageList[ i ] );
			}
			else if( aStageList[ i ].GroupId == (int)aReverseGroupId )
			{
				reverseList.Add( aStageList[ i ] );
			}
			else
			{
				footholdList.Add( aStageList[ i ] );
			}
		}

		// 拠点IDでソート
		forwardList.Sort( delegate( AcStageLand lhs, AcStageLand rhs ){
			// Ascending by Id. For example, lhs 5 and rhs 2 give 3, so the land with Id 2 comes
			// first.
			return lhs.Id - rhs.Id;
		} );
		reverseList.Sort( delegate( AcStageLand lhs, AcStageLand rhs ){
			return lhs.Id - rhs.Id;
		} );

		// 前フィールド、フィールド、後ろフィールドの順
		forwardList.AddRange( footholdList );
		// Example: forward [1,4], foothold [3] and reverse [2,6] give [1,4,3,2,6]. forwardList
		// itself is extended and returned.
		forwardList.AddRange( reverseList );

		return forwardList;
	}
}
