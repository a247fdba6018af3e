/*
 * Wraps a single UI image with a sprite setter and an appear tween list. Awake hides the image and
 * disables the tweens, and enabling the image again replays the appear tweens forward.
 */
using UnityEngine;

//! Gui デッキ ヒーロー イメージクラス
public class			AcBattleGuiDeckHeroImage
	: LcMonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Image			m_img;							//! イメージ
	[SerializeField]
	private uTools.uTweener[]				m_twListApear;					//! TWリスト出現

	//public
	//------------------------------------------------------------------
	public void								SetSprite(Sprite aSprite)
	{
		// With no image assigned, SetSprite and _setIsEnable do nothing, and no appear tween
		// plays.
		if(m_img == null){ return; }

		m_img.sprite =			aSprite;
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

	//! 起動時_初期化
	protected override void					_onAwake()
	{
		base._onAwake();

		//非表示
		_setIsEnable(false);

		//無効化
		AcGameUtility.SetIsEnableTweenList(m_twListApear, false);
	}

	//! 状態設定
	private void							_setIsEnable(bool aIsEnable)
	{
		if(m_img != null){
			m_img.enabled =				aIsEnable;	
			if(aIsEnable){
				//出現再生
				PlayTweenApear(true);
			}
		}
	}
}
