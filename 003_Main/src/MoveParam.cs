using UnityEngine;

/// <summary>
/// As a struct, calling ResetState on a copy leaves the original's flags set.
/// </summary>
public struct MoveParam
{
	public Vector3	move;	// 移動量.
	public Vector3	addMove;// 加算移動量.

	public bool	isAttack;	// 攻撃中.
	public bool	isStan;		// 硬直中.
	public bool	isDown;		// ダウン中.
	public bool	isDead;		// 死亡中.
	public bool	isRebirth;	// 再生復活フラグ.
	public bool isMove;		// 移動中.
	public bool isDash;		// 疾走中.
	public bool isWall;		// 壁ずり中.
	public bool isGameStart;// ゲーム開始時フラグ.

	// ========================================================================
	/*!	@brief      フラグ状態を初期状態に戻す.
		@return     void ---.
	*/
	public void ResetState()
	{
		// Only flags are cleared; move and addMove keep their values.
		isAttack	= false;
		isStan		= false;
		isDown		= false;
		isDead		= false;
		isRebirth	= false;
		isMove		= false;
		isDash		= false;
		isWall		= false;
		isGameStart	= false;
	}
};
