/*
 * Button handler that switches AI control of the player's own hero on or off. It refreshes the
 * input stick visibility unless the footer is slid out, and, when a battle controller exists,
 * cancels pending input and disables actions on the local hero control.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiAiButton : Singleton<AcBattleGuiAiButton>
{
    private void Start()
    {
    }
    
    public void OnButtonAi()
    {
        AcBattlePlayerManager.SwitchIsEnableBattleHeroAiMyself();
        if (!AcBattleGuiFooter.IsSlideOut())
        {
            AcBattleUtility.UpdateInputStickVisibleForAi();
        }
        if (Singleton<AcBattleController>.IsValid)
        {
            AcBattleController.CancelInput();
            AcBattleHeroControl heroControl = AcBattleController.GetLocalHeroControl();
            if (heroControl != null)
            {
                heroControl.IsHeroActionEnabled = false;
            }
        }
    }
}
