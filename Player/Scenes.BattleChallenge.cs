// The Game scene's single challenge condition (under the battle controller): the rule's in-game text, and for a
// counted rule its condition, the progress, a slash and the needed count, and the complete effect's animator
// (off until the count is met) with the objects it shows; inactive until a single's setup turns it on.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void GameChallenge(GameObject game)
    {
        var condition = game.GetComponentInChildren(GameAssembly.GetType("AcBattleGuiChallengeCondition"), true);
        Set(condition, "m_txtChallenge", Child<Text>(condition.gameObject, "Challenge"));
        var rule = Blank(condition.gameObject, "RuleCond");
        Set(condition, "m_goRuleCond", rule);
        Set(condition, "m_txtProgress", Child<Text>(rule, "Progress"));
        var slash = Child<Text>(rule, "Slash");
        slash.text = "/";
        Set(condition, "m_txtSlash", slash);
        Set(condition, "m_txtNeed", Child<Text>(rule, "Need"));
        var complete = Child<Animator>(condition.gameObject, "Complete");
        Set(condition, "m_animComp", complete);
        Set(condition, "m_objCompList", Objects(complete.gameObject, "Comp", 1));
        condition.gameObject.SetActive(false);
    }
}
