/*
 * Shows either the success or the failure object for the battle's challenge when the result screen
 * starts, and puts the rule text in its label.
 */
using message;
using structure;
using uTools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 創意工夫報酬表示の有無.
/// </summary>
public class AcBattleGuiResultChallenge : LcMonoBehaviour {
    [SerializeField]
    private GameObject m_goSuccess = null;
    [SerializeField]
    private GameObject m_goFail = null;
    [SerializeField]
    Text m_txtChallenge = null;

    /// <summary>
    /// Awake直後に呼ばれる.
    /// </summary>
    protected override void _onStart() {
        base._onStart();


        // Success needs both a player win and a met challenge; a loss always shows the failure
        // object.
        bool isSucc = AcBattleController.IsPlayerWon() && AcBattleController.IsChallengeSuccess;

        LcUtility.SetIsGameObjectActive(m_goSuccess, isSucc);
        LcUtility.SetIsGameObjectActive(m_goFail, !isSucc);

        string ruleText = AcBattleController.RuleText;
        // An empty rule text leaves the label unchanged.
        if (!string.IsNullOrEmpty(ruleText)) {
            m_txtChallenge.text = ruleText;
        }
    }
}
