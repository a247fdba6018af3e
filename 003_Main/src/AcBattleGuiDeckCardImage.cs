/*
 * Shows one deck card picture in the battle GUI: LoadImage requests a sprite through a resource
 * holder callback and records loading progress, and the PlayTween methods start tween lists for
 * appearing, selecting, and skill or equip setup and execution. _onAwake hides the picture,
 * disables the tween lists and sets the image to zero scale. Enabling through SetIsEnable replays
 * the appear tweens. CbPlayTweenSkillExec puts the card back after an execution tween by resetting
 * its position and stopping position tweens.
 */
using UnityEngine;

//! Gui デッキ カード イメージクラス
public class			AcBattleGuiDeckCardImage
	: LcMonoBehaviour
{
	/// <summary>
	/// Running is set only by PlayTweenSkillExec and PlayTweenEquipExec. It goes back to None only
	/// in _onAwake and CbPlayTweenSkillExec, so IsSkillExecAnimationRunning stays true until that
	/// callback runs.
	/// </summary>
	private enum ESkillExecAnimationState
	{
		None,		//! なし
		Running,	//! 実行中
	}

	[SerializeField]
	private AcUguiImage						m_uguiImage;						//! UIイメージ
	[SerializeField]
	private uTools.uTweener[]				m_twListApear;						//! TWリスト出現
	[SerializeField]
	private uTools.uTweener[]				m_twListSkillSetup;					//! TWリストスキル起動
	[SerializeField]
	private uTools.uTweener[]				m_twListSkillExec;					//! TWリストスキル実行
	[SerializeField]
	private uTools.uTweener[]				m_twListSelect;						//! TWリスト選択
	[SerializeField]
	private uTools.uTweener[]				m_twListEquipSetup;					//! TWリスト装備起動
	[SerializeField]
	private uTools.uTweener[]				m_twListEquipExec;					//! TWリスト装備実行
	[SerializeField]
	private UnityEngine.UI.Image			m_imgRarity;						//! レアリティ画像

	private ESkillExecAnimationState		m_skillExecAnimationState;			//! スキル実行画像の状態

	private ELoadState						m_loadState;						//! 読み込み状態

	//! getter
	//------------------------------------------------------------------
	//! uiイメージ
	public AcUguiImage						UguiImage{ get{ return m_uguiImage; } }

	//! 画像読み込み
	public void								LoadImage(string aFileShortcutName, bool aIsHero)
	{
		// Set before the request so that a callback which runs at once, inside the call, still
		// leaves the state at Complete instead of being overwritten with Loading.
		m_loadState =		ELoadState.Loading;
		// aIsHero only chooses the lookup, hero deck icon or card; both callbacks set the sprite
		// and mark the load complete in the same way.
		if(aIsHero){
			AcBattleGuiResourceHolder.GetHeroDeckIcon(
				aFileShortcutName,
				(Sprite aSp)=>{
					m_uguiImage.SetSprite(aSp);
					m_loadState =				ELoadState.Complete;
				}
			);
		} else {
			AcBattleGuiResourceHolder.GetCard(
				aFileShortcutName,
				(Sprite aSp)=>{
					m_uguiImage.SetSprite(aSp);
					m_loadState =				ELoadState.Complete;
				}
			);
		}
	}

	//! イネーブル設定
	public void								SetIsEnable(bool aIsEnable)
	{
		_setIsEnable(aIsEnable);
	}

	//! Tween出現再生
	public void								PlayTweenApear(bool aIsForward)
	{
		AcGameUtility.PlayTweenListBegining(m_twListApear, aIsForward);
	}

	//! Tweenスキル起動再生
	public void								PlayTweenSkillSetup(bool aIsForward)
	{
		AcGameUtility.PlayTweenListBegining(m_twListSkillSetup, aIsForward);
	}

	//! Tweenスキル実行再生
	public void								PlayTweenSkillExec(bool aIsForward)
	{
		m_skillExecAnimationState =	ESkillExecAnimationState.Running;

		AcGameUtility.PlayTweenListBegining(m_twListSkillExec, aIsForward);
	}

	//! Tween選択再生
	public void								PlayTweenSelect(bool aIsForward)
	{
		AcGameUtility.PlayTweenListBegining(m_twListSelect, aIsForward);
	}

	//! Tween装備起動再生
	public void								PlayTweenEquipSetup(bool aIsForward)
	{
		AcGameUtility.PlayTweenListBegining(m_twListEquipSetup, aIsForward);
	}

	//! Tween装備実行再生
	public void								PlayTweenEquipExec(bool aIsForward)
	{
		m_skillExecAnimationState =	ESkillExecAnimationState.Running;

		AcGameUtility.PlayTweenListBegining(m_twListEquipExec, aIsForward);
	}

	//! スキル実行画像の実行中か
	public bool								IsSkillExecAnimationRunning()
	{
		return(m_skillExecAnimationState == ESkillExecAnimationState.Running);
	}

	//! 画像読み込み中か
	//-return bool						読み込み中
	public bool								IsLoading()
	{
		return(m_loadState == ELoadState.Loading);
	}

	//! 画像読み込みが完了しているか
	public bool								IsLoadComplete()
	{
		return(m_loadState == ELoadState.Complete);
	}

	//! 破壊時
	protected override void					_onDestroy()
	{
		//イメージ破棄
		m_uguiImage.Dispose();

		base._onDestroy();
	}

	//! 起動時_初期化
	protected override void					_onAwake()
	{
		base._onAwake();

		//! 非表示
		_setIsEnable(false);

		//! 無効化
		AcGameUtility.SetIsEnableTweenList(m_twListApear, false);
		// The two equip lists are checked for null or empty before use, while the other four lists
		// are passed in directly.
		AcGameUtility.SetIsEnableTweenList(m_twListSkillSetup, false);
		AcGameUtility.SetIsEnableTweenList(m_twListSkillExec, false);
		AcGameUtility.SetIsEnableTweenList(m_twListSelect, false);
		if(!LcUtility.IsNullOrEmptyArray(m_twListEquipSetup)){
			AcGameUtility.SetIsEnableTweenList(m_twListEquipSetup, false);
		}
		if(!LcUtility.IsNullOrEmptyArray(m_twListEquipExec)){
			AcGameUtility.SetIsEnableTweenList(m_twListEquipExec, false);
		}

		//出現前の縮小
		if(m_uguiImage.IsValid()){
			// The image starts at zero scale, ahead of the appear tween; this step is skipped when
			// the image is not valid.
			m_uguiImage.ImageLink.transform.localScale =	Vector3.zero;
		}

		m_skillExecAnimationState  = ESkillExecAnimationState.None;
	}
	//! 状態設定
	private void							_setIsEnable(bool aIsEnable)
	{
		// With an invalid image nothing changes: the rarity image keeps its state and no appear
		// tween is played.
		if(m_uguiImage.IsValid()){
			m_uguiImage.SetIsEnable(aIsEnable);
			if(m_imgRarity != null){
				m_imgRarity.enabled = aIsEnable;	
			}

			// Only enabling plays a tween; disabling does not play the appear tween backward.
			if(aIsEnable){
				//出現再生
				PlayTweenApear(true);
			}
		}
	}

	/// <summary>
	/// Puts the card back at its local origin, replays the appear tween and clears the running flag
	/// so IsSkillExecAnimationRunning returns false. It then stops the position tweens in the skill
	/// and equip setup and exec lists.
	/// </summary>
	public void								CbPlayTweenSkillExec()
	{
		transform.localPosition = Vector3.zero;

		PlayTweenApear(true);

		m_skillExecAnimationState  = ESkillExecAnimationState.None;

		for(int i = 0; i < m_twListSkillExec.Length; i++)
		{
			// Only uTweenPosition entries are stopped; other tweener types in the same list are
			// left as they are.
			var tv = m_twListSkillExec[i] as uTools.uTweenPosition;
			if(tv != null)
			{
				tv.Stop();
			}
		}

		for(int i = 0; i < m_twListSkillSetup.Length; i++)
		{
			var tv = m_twListSkillSetup[i] as uTools.uTweenPosition;
			if(tv != null)
			{
				tv.Stop();
			}
		}

		for(int i = 0; i < m_twListEquipExec.Length; i++)
		{
			var tv = m_twListEquipExec[i] as uTools.uTweenPosition;
			if(tv != null)
			{
				tv.Stop();
			}
		}

		for(int i = 0; i < m_twListEquipSetup.Length; i++)
		{
			var tv = m_twListEquipSetup[i] as uTools.uTweenPosition;
			if(tv != null)
			{
				tv.Stop();
			}
		}
	}
}
