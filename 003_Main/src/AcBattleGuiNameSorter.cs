/*
 * Keeps registered name widgets layered by depth. Objects register and unregister through the
 * static methods, and LateUpdate reorders their transforms among their siblings. On the first pass
 * during a running battle it records each object's current sibling index as its sort index. After
 * that, every two seconds of game time, it swaps sort indices between pairs that are out of order
 * and, if any swap happened, applies them with SetSiblingIndex. The whole pass is skipped when the
 * quality setting disables name sorting.
 */
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// バトル中のGUI要素を行うクラスの登録とソートを管理するクラス
/// </summary>
public class AcBattleGuiNameSorter : Singleton<AcBattleGuiNameSorter>
{
	//=========================================================================
	// 定数定義
	//-------------------------------------------------------------------------
	private enum EUpdateState
	{
		FirstUpdate,
		Running,
	}
	

	/// <summary>
	/// ソート間隔時間 ( Second )
	/// </summary>
	private const float INTERVAL_UPDATE_SORT = 2f;
	
	
	//=========================================================================
	// メンバ変数
	//-------------------------------------------------------------------------
	private List<AcBattleGuiNameBase>	m_sortObjectList			= null;
	
	
	// ソート間隔時間の計測用
	private float						m_elapsedTime				= 0f;
	
	
	// UI更新の状態 : 機能追加でソート処理を統合する際に利用する
	private EUpdateState				m_updateState				= EUpdateState.FirstUpdate;
	
	
	//=========================================================================
	// static関数
	//-------------------------------------------------------------------------
	/// <summary>
	/// ソートするオブジェクトの登録
	/// </summary>
	public static void RegistSortObject( AcBattleGuiNameBase aSortObject )
	{
		if (Singleton<AcBattleGuiNameSorter>.IsValid == false)
		{
			return;
		}
		
		Singleton<AcBattleGuiNameSorter>.Instance._registSortObject( aSortObject );
	}
	
	
	/// <summary>
	/// ソートするオブジェクトの登録解除
	/// </summary>
	public static void UnregisterSortObject( AcBattleGuiNameBase aSortObject )
	{
		if (Singleton<AcBattleGuiNameSorter>.IsValid == false)
		{
			return;
		}
		
		Singleton<AcBattleGuiNameSorter>.Instance._unregistSortObject( aSortObject );
	}
	
	
	#region Monobehaviour methods & neighbors
	//-------------------------------------------------------------------------
	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		m_sortObjectList.Clear();
		
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化 : 1
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		m_sortObjectList	= new List<AcBattleGuiNameBase>();
		m_elapsedTime		= 0f;
		
		// 0 : 先頭で初期値を記録するフレーム 1 : 本格的にソートを行うフレーム
		m_updateState		= EUpdateState.FirstUpdate;
	}


	/// <summary>
	/// 更新 : Post Update 相当の位置で呼ばれるよう更新
	/// </summary>
	void LateUpdate()
	{
		// 品質設定で処理間引きが行われている場合は終了
		if ( AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_GUI_PLAYER_NAME_SORT ) == false )
		{
			return;
		}
		
		// バトル中ではない
		if (AcBattleUtility.IsBattleRunning() == false)
		{
			return;
		}

		if ( m_updateState == EUpdateState.FirstUpdate )
		{
			// 初期インデックス値を保存
			for (int i=0; i<m_sortObjectList.Count; ++i)
			{
				// Only objects registered by this first pass take their index from the hierarchy;
				// objects added later keep whatever sort index they already hold.
				m_sortObjectList[i].SetSortIndex( m_sortObjectList[i].TransformLink.GetSiblingIndex() );
			}
			
			// 更新状態を変更
			m_updateState = EUpdateState.Running;
		}
		
		_sort();
	}
	
	#endregion
	
	
	//-------------------------------------------------------------------------
	private void _sort()
	{
		// Time accumulates only on frames that reach this point, and any overshoot past two
		// seconds is dropped when the timer resets.
		m_elapsedTime += AcTimer.GetTimer(TIMER.GAME).deltaTime;
		if (m_elapsedTime < INTERVAL_UPDATE_SORT)
		{
			return;
		}
		m_elapsedTime = 0f;
		
		bool isSwap = false;
		
	    // 挿入ソートを利用する
	    for(int i = m_sortObjectList.Count-1; 1 <= i; --i)
	    {
			AcBattleGuiNameBase sortObject = m_sortObjectList[i];
			
	        for(int j = i-1; 0 <= j; --j)  // i-1 から 先頭に移動しながらすでに比較済みの要素を取得していく
	        {
	            AcBattleGuiNameBase beforeSortObject = m_sortObjectList[j];
				
				// The wanted order gives the larger GetSortPosZ the smaller sort index; on equal
				// depth, the earlier list entry keeps the smaller index. A pair already in that
				// order is skipped; otherwise the two sort indices are exchanged while list
				// positions stay unchanged.
				if (sortObject.GetSortPosZ() <= beforeSortObject.GetSortPosZ())	// GetSortPosZ と GetSortIndex は逆順
				{
					if (beforeSortObject.GetSortIndex() < sortObject.GetSortIndex())
					{
						continue;
					}
				}
				else
				{
					if (sortObject.GetSortIndex() < beforeSortObject.GetSortIndex())
					{
						continue;
					}
				}
				
				// 表示インデックスを入れ替える
				int sortIndex			= beforeSortObject.GetSortIndex();
				// Example: A at list position 0 with index 3 and depth 5, B at position 1 with
				// index 4 and depth 10. B is deeper but holds the larger index, so A becomes 4 and
				// B becomes 3.
				beforeSortObject.SetSortIndex( sortObject.GetSortIndex() );
				sortObject.SetSortIndex( sortIndex );
				
				isSwap = true;
	        }
	    }
	    
	    
		// 入れ替えが存在しない場合はソートしない
	    if (isSwap == false)
	    {
			return;
		}
		
		for (int i=0; i<m_sortObjectList.Count; ++i)
		{
			AcBattleGuiNameBase sortObject = m_sortObjectList[i];
			// Objects are placed in list order, each at its own sort index.
			sortObject.TransformLink.SetSiblingIndex( sortObject.GetSortIndex() );
		}
	}
	
	
	//-------------------------------------------------------------------------
	private void _registSortObject( AcBattleGuiNameBase aSortObject )
	{
		if (aSortObject == null)
		{
			return;
		}
		
		// Entries keep their registration order, which decides ties; duplicates are not filtered.
		m_sortObjectList.Add( aSortObject );
	}
	
	
	//-------------------------------------------------------------------------
	private void _unregistSortObject( AcBattleGuiNameBase aSortObject )
	{
		if (aSortObject == null)
		{
			return;
		}
		
		// Remove takes out only the first matching entry.
		m_sortObjectList.Remove( aSortObject );
	}
}
