/*
 * Shows battle announcement prefabs, such as finish, win/lose, time warnings and rewards, by
 * loading them asynchronously and placing them under this object. There are two independent slots,
 * main (m_go, m_coroutine) and sub (m_goSub, m_coroutineSub), and each one holds one live object
 * and one running load coroutine. A new call on a slot stops that slot's pending coroutine and
 * starts a fresh one. When the load is done, the optional onReplaceOld callback receives the
 * slot's previous object before the new one replaces it. Rematch stops both slots' coroutines and
 * destroys both objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class AcBattleGuiGameCallManager : Singleton<AcBattleGuiGameCallManager> {
	/// <summary>
	/// Object currently shown in the main slot, or null. It is replaced when a later main call
	/// completes its load.
	/// </summary>
	private GameObject m_go;
	private Coroutine m_coroutine;

	/// <summary>
	/// Sub-slot object, kept separately so that a sub announcement can sit alongside the main one.
	/// </summary>
	private GameObject m_goSub;
	private Coroutine m_coroutineSub;



	/// <summary>
	/// Only reports whether an instance exists and shows nothing.
	/// </summary>
	public static bool CallStart() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Starts both a main and a sub announcement, and each one destroys the previous object in its
	/// own slot. With these fixed non-empty names both starts succeed, so false comes only from a
	/// missing instance.
	/// </summary>
	public static bool CallFinish() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		// メインのコール
		if ( !Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallFinish", 0.0f, true, 0.0f, ( GameObject aOld ) => {
			// 旧コールオブジェクト削除

			Object.Destroy( aOld );
		} ) ) {
			return false;
		}


		// サブコール
		if ( !Singleton<AcBattleGuiGameCallManager>.Instance._callSub( "GameCallBattleTransitionL", 0.0f, true, 0.0f, ( GameObject aOld ) => {
			// 旧コールオブジェクト削除

			Object.Destroy( aOld );
		} ) ) {
			return false;
		}

		return true;
	}

	public static bool CallWinLose() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		// When the win/lose object replaces the previous main object, the callback also clears the
		// sub slot, for example the transition object that CallFinish placed.
		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallWinLose", 0.0f, true, 0.0f, ( GameObject aOld ) => {
			Object.Destroy( aOld );
			Singleton<AcBattleGuiGameCallManager>.Instance._clearSubGameObject();
		} );
	}

	public static bool CallGameSetDark() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		// The sound plays at once, before the load finishes. The null callback means the previous
		// main object is not destroyed; it stays in the scene and this manager stops tracking it.
		AcAudioManager.PlaySe( "se_common/se_ui_window_open00", 0, 0, false );
		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameSetDark", 0.0f, true, 0.0f, null );
	}

	public static bool CallGameSetLight() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		AcAudioManager.PlaySe( "se_common/se_ui_window_open00", 0, 0, false );
		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameSetLight", 0.0f, true, 0.0f, null );
	}

	public static bool CallGameSetDraw() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		AcAudioManager.PlaySe( "se_common/se_ui_window_open00", 0, 0, false );
		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameSetDraw", 0.0f, true, 0.0f, null );
	}

	public static bool CallLast1min() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCall1min", 0.0f, true, 0.0f, null );
	}

	public static bool CallLast30sec() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCall30Sec", 0.0f, true, 0.0f, null );
	}

	public static bool CallLast10sec() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallCountDdown", 0.0f, true, 0.0f, null );
	}

	public static bool CallReward() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallBattleReward", 0.0f, true, 0.0f, null );
	}

	public static bool CallRewardLose() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallBattleRewardLose", 0.0f, true, 0.0f, null );
	}

	public static bool CallRewardNoSlot() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallBattleRewardNoSlot", 0.0f, true, 0.0f, null );
	}

	public static bool CallCardEnergyReward() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		// Uses the sub slot, so it does not interrupt or replace the current main announcement.
		return Singleton<AcBattleGuiGameCallManager>.Instance._callSub( "GameCallBattleRewardEnergy", 0.0f, true, 0.0f, null );
	}

	public static bool CallChallengeResult() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._call( "GameCallChallengeResult", 0.0f, true, 0.0f, null );
	}



	public static bool Rematch() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return false;
		}

		return Singleton<AcBattleGuiGameCallManager>.Instance._rematch();
	}

	public static void ClearGameObject() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return;
		}

		// Does not stop the main coroutine, so a load that is still in progress will place its
		// object afterwards.
		Singleton<AcBattleGuiGameCallManager>.Instance._clearGameObject();
	}

	public static void ClearSubGameObject() {
		if ( Singleton<AcBattleGuiGameCallManager>.IsValid == false ) {
			return;
		}

		Singleton<AcBattleGuiGameCallManager>.Instance._clearSubGameObject();
	}



	/// <summary>
	/// Takes the field by ref so that the caller's stored handle is nulled after the coroutine is
	/// stopped.
	/// </summary>
	private void _clearCoroutine( ref Coroutine aCoroutine ) {
		if ( aCoroutine != null ) {
			StopCoroutine( aCoroutine );
			aCoroutine = null;
		}
	}



	/// <summary>
	/// Stops the coroutines before destroying the objects, so that no pending load places a new
	/// object after the clear.
	/// </summary>
	private bool _rematch() {
		// コルーチン停止
		_clearCoroutine( ref m_coroutine );

		_clearCoroutine( ref m_coroutineSub );


		_clearGameObject();
		_clearSubGameObject();

		return true;
	}


	private void _clearGameObject() {
		if ( m_go != null ) {
			Destroy( m_go );
		}
		m_go = null;
	}

	private void _clearSubGameObject() {
		if ( m_goSub != null ) {
			Destroy( m_goSub );
		}
		m_goSub = null;
	}



	/// <summary>
	/// Only an empty name is rejected. Starting the coroutine always succeeds, so the result does
	/// not tell whether the asset loaded.
	/// </summary>
	private bool _call( string aPfbName, float aDuration, bool aIsInitPosition, float aDelay, System.Action<GameObject> onReplaceOld ) {
		if ( string.IsNullOrEmpty( aPfbName ) ) {
			return false;
		}

		// コルーチンの停止と使い回し
		_clearCoroutine( ref m_coroutine );
		m_coroutine = StartCoroutine( _crtnCall( aPfbName, aDuration, aIsInitPosition, aDelay, onReplaceOld ) );

		return true;
	}


	private bool _callSub( string aPfbName, float aDuration, bool aIsInitPosition, float aDelay, System.Action<GameObject> onReplaceOld ) {
		if ( string.IsNullOrEmpty( aPfbName ) ) {
			return false;
		}

		// コルーチンの停止と使い回し
		_clearCoroutine( ref m_coroutineSub );
		m_coroutineSub = StartCoroutine( _crtnCallSub( aPfbName, aDuration, aIsInitPosition, aDelay, onReplaceOld ) );

		return true;
	}


	private IEnumerator _crtnCall( string aPfbName, float aDuration, bool aIsInitPosition, float aDelay, System.Action<GameObject> onReplaceOld ) {
		// ディレイがあればここで#
		if ( 0.0f <= aDelay ) {
			// The condition also holds at 0, so with the delay of 0.0 that every caller passes the
			// coroutine still yields once before loading.
			yield return new WaitForSeconds( aDelay );
		}


		// バッファの読み込み
		bool isLoading = true;
		GameObject aGo = null;

		// Loads "Battle/UI/" plus the prefab name and creates the instance at x = 10000, away from
		// its final position until it is parented below. AddTo ties the subscription to this
		// component's lifetime.
		ObservableResources.LoadAsset<GameObject>( StringBufferTemporary.Sbt.i + _getResourcePath() + aPfbName ).Subscribe( ( GameObject aObj ) => {
			if ( aObj != null ) {
				aGo = Instantiate( aObj, new Vector3( 10000.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
			}

			isLoading = false;
		} ).AddTo( this );

		// Polls once per frame until the load callback clears the flag, whether or not an asset
		// was found.
		while ( isLoading ) {
			yield return 0;
		}

		// A failed load leaves the slot and its current object untouched.
		if ( aGo == null ) {
			yield break;
		}



		// 配置
		aGo.transform.SetParent( this.transform,!aIsInitPosition );
		if ( aIsInitPosition ) {
			aGo.transform.localPosition = Vector3.zero;
		}
		aGo.transform.localScale = Vector3.one;

		LcUtility.SetIsGameObjectActive( aGo, true );

		// 入れ替え通知
		if ( onReplaceOld != null ) {
			// The previous object may be null. Destroying it or keeping it is left entirely to the
			// callback.
			onReplaceOld( m_go );
		}

		// 参照をメンバへ
		m_go = aGo;

		// 自動削除
		if ( 0.0f < aDuration ) {
			// m_go was just set to aGo, so a positive duration always clears the slot; the timed
			// Destroy then owns the object. Every shown caller passes 0, so objects stay until
			// they are replaced or cleared.
			if ( m_go == aGo ) {
				m_go = null;
			}
			Destroy( aGo, aDuration );
		}

		// main End
		m_coroutine = null;
	}


	/// <summary>
	/// Matches _crtnCall but works on the sub fields, and its SetParent always keeps world position
	/// regardless of aIsInitPosition.
	/// </summary>
	private IEnumerator _crtnCallSub( string aPfbName, float aDuration, bool aIsInitPosition, float aDelay, System.Action<GameObject> onReplaceOld ) {
		// ディレイがあればここで#
		if ( 0.0f <= aDelay ) {
			yield return new WaitForSeconds( aDelay );
		}


		// バッファの読み込み
		bool isLoading = true;
		GameObject aGo = null;

		ObservableResources.LoadAsset<GameObject>( StringBufferTemporary.Sbt.i + _getResourcePath() + aPfbName ).Subscribe( ( GameObject aObj ) => {
			if ( aObj != null ) {
				aGo = Instantiate( aObj, new Vector3( 10000.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
			}

			isLoading = false;
		} ).AddTo( this );

		while ( isLoading ) {
			yield return 0;
		}

		if ( aGo == null ) {
			yield break;
		}



		// 配置
		aGo.transform.SetParent( this.transform);
		if ( aIsInitPosition ) {
			aGo.transform.localPosition = Vector3.zero;
		}
		aGo.transform.localScale = Vector3.one;

		LcUtility.SetIsGameObjectActive( aGo, true );

		// 入れ替え通知
		if ( onReplaceOld != null ) {
			onReplaceOld( m_goSub );
		}

		// 参照をメンバへ
		m_goSub = aGo;

		// 自動削除
		if ( 0.0f < aDuration ) {
			if ( m_goSub == aGo ) {
				m_goSub = null;
			}
			Destroy( aGo, aDuration );
		}

		// main End
		m_coroutineSub = null;
	}



	/// <summary>
	/// Folder prefix joined in front of each prefab name for both slots.
	/// </summary>
	private string _getResourcePath() {
		return "Battle/UI/";
	}
}
