/*
 * A singleton skip button that hides itself at Start and, when pressed, asks the tutorial manager
 * to skip the battle tutorial.
 */
using UnityEngine;

/// <summary>
/// バトルチュートリアルのスキップボタン
/// </summary>
public class AcBattleGuiTutorialSkipButton : Singleton<AcBattleGuiTutorialSkipButton>
{
	public static void
	SetIsEnable( bool	aIsEnable )
	{
		// Needs a live instance, since it reads Instance without a check.
		LcUtility.SetIsGameObjectActive( Singleton<AcBattleGuiTutorialSkipButton>.Instance.gameObject , aIsEnable );
	}

	void
	Start()
	{
		SetIsEnable( false );
	}
	/// <summary>
	/// スキップボタンを押したとき
	/// </summary>
	public void
	OnButtonSkip()
	{
		AcTutorialManager.Instance.SkipBattleTutorial();
	}
}
